using System;
using System.Xml.Serialization;

/// <summary>
/// An in-app purchase that grants a bundle of items. Placement tells where it is offered:
/// "Division" packs for users whose division rank is in MinDivisionRank..MaxDivisionRank,
/// "LowerFrontPage" packs in the main menu's lower slot. StartDate/EndDate, when given, limit
/// the offer to that window.
/// </summary>
[Serializable]
[XmlType("SpecialtyPack")]
public class SpecialtyPack
{
    public const string PLACEMENT_DIVISION = "Division";
    public const string PLACEMENT_LOWER_FRONT_PAGE = "LowerFrontPage";

    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("AppleIAPProductID")]
    public string AppleIAPProductID { get; set; }

    [XmlAttribute("PriceInCents")]
    public int PriceInCents { get; set; }

    /// <summary>
    /// Saving against the items' regular price, in percent.
    /// </summary>
    [XmlAttribute("PctOff")]
    public int PctOff { get; set; }

    [XmlAttribute("Placement")]
    public string Placement { get; set; }

    [XmlAttribute("MinDivisionRank")]
    public int MinDivisionRank { get; set; }

    [XmlAttribute("MaxDivisionRank")]
    public int MaxDivisionRank = int.MaxValue;

    [XmlAttribute("StartDate")]
    public string StartDateProxy
    {
        get
        {
            return StartDate.ToString("MM/dd/yyyy HH:mm");
        }
        set
        {
            StartDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime StartDate = DateTime.MinValue;

    [XmlAttribute("EndDate")]
    public string EndDateProxy
    {
        get
        {
            return EndDate.ToString("MM/dd/yyyy HH:mm");
        }
        set
        {
            EndDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime EndDate = DateTime.MaxValue;

    [XmlElement("SpecialtyPackItem")]
    public SpecialtyPackItem[] Items;

    /// <summary>
    /// True when the pack has that placement, the date is in its window and the user's division
    /// rank in its range.
    /// </summary>
    internal bool IsOfferedNow(string placement, DateTime now, int divisionRank)
    {
        return Placement == placement
            && StartDate <= now && now <= EndDate
            && divisionRank >= MinDivisionRank && divisionRank <= MaxDivisionRank;
    }
}
