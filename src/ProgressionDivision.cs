using System;
using System.Xml.Serialization;

/// <summary>
/// One division of the progression ladder (RankID 0 is the lowest). WinsToReachPlayoffs division
/// wins reach the playoffs, WinsToCompletePlayoffs playoff wins (or losses) end them. The two
/// "stay" caps skip a user past this division; 0 disables a cap.
/// </summary>
[Serializable]
[XmlType("ProgressionDivision")]
public class ProgressionDivision
{
    [XmlAttribute("RankID")]
    public int RankID { get; set; }

    /// <summary>
    /// Localization key of the division's name.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("IconName")]
    public string IconName { get; set; }

    [XmlAttribute("WinsToReachPlayoffs")]
    public int WinsToReachPlayoffs { get; set; }

    [XmlAttribute("WinsToCompletePlayoffs")]
    public int WinsToCompletePlayoffs { get; set; }

    [XmlAttribute("MaxWinsToStayInThisDivision")]
    public int MaxWinsToStayInThisDivision { get; set; }

    [XmlAttribute("MaxAvgStarRatingToStayInDivision")]
    public float MaxAvgStarRatingToStayInDivision { get; set; }

    /// <summary>
    /// Soft currency the user earns per inning played in this division.
    /// </summary>
    [XmlAttribute("SoftCurrencyInningPayout")]
    public int SoftCurrencyInningPayout { get; set; }
}
