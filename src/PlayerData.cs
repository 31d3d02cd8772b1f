using System;
using System.Xml.Serialization;

/// <summary>
/// One player card of PlayerDataList.xml. Every scalar is an XML attribute, so a missing attribute
/// leaves its type default (0, false, null); Nickname alone defaults to an empty string. Ratings
/// run from 1 to 9 and OverallRating is the star rating.
/// </summary>
[Serializable]
[XmlType("PlayerData")]
public class PlayerData
{
	/// <summary>
	/// Any position flag from Starter to ShortRelief makes the player a pitcher.
	/// </summary>
	private const EPlayerPosition PitcherPositions = EPlayerPosition.Starter | EPlayerPosition.LongRelief | EPlayerPosition.MiddleRelief | EPlayerPosition.ShortRelief;

	public PlayerData() {
		Nickname = string.Empty;
	}

	[XmlAttribute("ID")]
	public string ID { get; set; }

	[XmlAttribute("Firstname")]
	public string Firstname { get; set; }

	[XmlAttribute("Lastname")]
	public string Lastname { get; set; }

	[XmlAttribute("Nickname")]
	public string Nickname { get; set; }

	/// <summary>
	/// Flags; XML lists several names separated by spaces, e.g. "FirstBase Outfield".
	/// </summary>
	[XmlAttribute("PlayerPosition")]
	public EPlayerPosition PlayerPosition { get; set; }

	[XmlAttribute("Handedness")]
	public EHandedness Handedness { get; set; }

	[XmlAttribute("OverallRating")]
	public float OverallRating { get; set; }

	[XmlAttribute("HittingRating")]
	public int HittingRating { get; set; }

	[XmlAttribute("PowerRating")]
	public int PowerRating { get; set; }

	[XmlAttribute("SpeedRating")]
	public int SpeedRating { get; set; }

	[XmlAttribute("ArmRating")]
	public int ArmRating { get; set; }

	[XmlAttribute("ControlRating")]
	public int ControlRating { get; set; }

	[XmlAttribute("StuffRating")]
	public int StuffRating { get; set; }

	/// <summary>
	/// A pitcher's repertoire, first pitch first; empty for batters.
	/// </summary>
	[XmlArray("PitchTypes")]
	[XmlArrayItem("PitchType")]
	public EPitchType[] PitchTypes { get; set; }

	[XmlAttribute("PrimePlayer")]
	public bool PrimePlayer { get; set; }

	[XmlAttribute("LegendPlayer")]
	public bool LegendPlayer { get; set; }

	/// <summary>
	/// Only active players are handed out by the store and the draft.
	/// </summary>
	[XmlAttribute("Active")]
	public bool Active { get; set; }

	public bool IsBatter() {
		return (PlayerPosition & PitcherPositions) == 0;
	}

	/// <summary>
	/// File name of the player's photo, both in the photo folder and in the local cache.
	/// </summary>
	public string ImageName() {
		return ID + ".png";
	}
}
