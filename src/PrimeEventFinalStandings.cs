/*
 * One final-standings bracket read from XML: a place range from MinPlace to MaxPlace with the
 * reward items given for it.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("PrimeEventFinalStandings")]
public class PrimeEventFinalStandings : Serializable<PrimeEventFinalStandings>
{
    #region Fields


    [XmlAttribute("MinPlace")]
    public int MinPlace
    {
        get;
        set;
    }

    [XmlAttribute("MaxPlace")]
    public int MaxPlace;

    [XmlElement("RewardData")]
    public RewardData[] Items;

    #endregion
}
