/*
 * Root XML type holding RewardData elements placed directly under Rewards.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("Rewards")]
public class Rewards : Serializable<Rewards>
{
	[XmlElementAttribute("RewardData")]
	public RewardData[] RewardData;
	
	public Rewards() {}

}
