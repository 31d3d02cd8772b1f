/*
 * Root XML type whose RosterData elements sit directly under RosterDataList and load into Rosters.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("RosterDataList")]
public class RosterDataList : Serializable<RosterDataList>
{
	public RosterDataList() {}
	
	[XmlElementAttribute("RosterData")]
	public RosterData[] Rosters { get; set; }
}
