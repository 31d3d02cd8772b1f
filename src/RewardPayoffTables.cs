/*
 * Describes reward payoff tables that XmlSerializer reads from and writes to XML. Each
 * RewardPayoffTable element becomes one entry in Items, and its chance and amount attributes
 * become properties. getByMapping then picks the table whose MappingID matches a caller's value.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;


[Serializable]
[XmlTypeAttribute("RewardPayoffTables")]
public class RewardPayoffTables : Serializable<RewardPayoffTables>
{
	//since this is a list, no private accessor so this is public as it should be
	[XmlElementAttribute("RewardPayoffTable")]
	public RewardPayoffTable[] Items;
	
	/// <summary>
	/// The parameterless constructor lets XmlSerializer create the object before it fills Items.
	/// </summary>
	public RewardPayoffTables() {}

	/// <summary>
	/// Scans Items in order and returns the first table whose MappingID equals iMapping, so a later
	/// table with the same ID is never returned. Returns null when nothing matches. Items must be
	/// set first, since foreach over a null array throws.
	/// </summary>
	public RewardPayoffTable getByMapping(int iMapping)
	{
		foreach(RewardPayoffTable rpt in Items)
		{
			if (rpt.MappingID == iMapping)
				return rpt;
		}
		return null;
	}
}

/// <summary>
/// Each property maps to one attribute of a RewardPayoffTable element. An attribute missing from
/// the XML leaves its property at the type default: 0 for the numbers and null for MysteryBoxID.
/// </summary>
[Serializable]
[XmlTypeAttribute("RewardPayoffTable")]
public class RewardPayoffTable : Serializable<RewardPayoffTable>
{
	/// <summary>
	/// getByMapping matches on this key.
	/// </summary>
	[XmlAttribute("MappingID")]
	public int MappingID { get; set; }
	[XmlAttribute("ChanceNothing")]
	public float ChanceNothing { get; set; }
	[XmlAttribute("ChanceLowSoftCurrency")]
	public float ChanceLowSoftCurrency { get; set; }
	[XmlAttribute("ChanceHighSoftCurrency")]
	public float ChanceHighSoftCurrency { get; set; }
	[XmlAttribute("ChanceLowHardCurrency")]
	public float ChanceLowHardCurrency { get; set; }
	[XmlAttribute("ChanceHighHardCurrency")]
	public float ChanceHighHardCurrency { get; set; }
	[XmlAttribute("ChanceMysteryBox")]
	public float ChanceMysteryBox { get; set; }
	[XmlAttribute("MysteryBoxID")]
	public string MysteryBoxID { get; set; }
	
	[XmlAttribute("ChanceLateRoundDraftPick")]
	public float ChanceLateRoundDraftPick { get; set; }
	[XmlAttribute("ChanceSecondRoundDraftPick")]
	public float ChanceSecondRoundDraftPick { get; set; }
	[XmlAttribute("ChanceFirstRoundDraftPick")]
	public float ChanceFirstRoundDraftPick { get; set; }
	[XmlAttribute("ChanceNumberOneDraftPick")]
	public float ChanceNumberOneDraftPick { get; set; }
	
	[XmlAttribute("ChanceEnergyBar")]
	public float ChanceEnergyBar { get; set; }
	
	[XmlAttribute("ChanceBonusGame")]
	public float ChanceBonusGame { get; set; }
	
	[XmlAttribute("ChanceIceWrap")]
	public float ChanceIceWrap { get; set; }
	
	[XmlAttribute("ChanceFranchisePlayerCoin")]
	public float ChanceFranchisePlayerCoin { get; set; }
	[XmlAttribute("ChanceGreenRing")]
	public float ChanceGreenRing { get; set; }
	[XmlAttribute("ChanceBlueRing")]
	public float ChanceBlueRing { get; set; }
	[XmlAttribute("ChancePurpleRing")]
	public float ChancePurpleRing { get; set; }
	
	[XmlAttribute("GreenRingAmount")]
	public int GreenRingAmount { get; set; }
	[XmlAttribute("BlueRingAmount")]
	public int BlueRingAmount { get; set; }
	[XmlAttribute("PurpleRingAmount")]
	public int PurpleRingAmount { get; set; }
	
	[XmlAttribute("LowSoftCurrencyAmount")]
	public int LowSoftCurrencyAmount { get; set; }
	[XmlAttribute("HighSoftCurrencyAmount")]
	public int HighSoftCurrencyAmount { get; set; }
	[XmlAttribute("LowHardCurrencyAmount")]
	public int LowHardCurrencyAmount { get; set; }
	[XmlAttribute("HighHardCurrencyAmount")]
	public int HighHardCurrencyAmount { get; set; }
}
