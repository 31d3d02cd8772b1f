/*
 * Holds one welcome pack's settings as XML attributes, read and written via the inherited XML
 * helpers.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[XmlType("WelcomePackInfo")]
public class WelcomePackInfo : Serializable<WelcomePackInfo> {
	/// <summary>
	/// XmlElement on the array writes each item as a sibling RewardData element with no wrapper.
	/// </summary>
	[XmlElement("RewardData")]
	public RewardData[] Items;

	[XmlAttribute("ID")]
	public int ID { get; set; }

	[XmlAttribute("MinOldSpendInCents")]
	public int MinOldSpendInCents { get; set; }

	[XmlAttribute("MaxOldSpendInCents")]
	public int MaxOldSpendInCents { get; set; }

	[XmlAttribute("MaxOldDivisionRankToOverrideSpending")]
	public int MaxOldDivisionRankToOverrideSpending { get; set; }

	[XmlAttribute("UseIfSocialNetworkDataUnavailable")]
	public bool UseIfSocialNetworkDataUnavailable { get; set; }
}
