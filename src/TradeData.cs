/*
 * Trade-up counts loaded from XML attributes named like their properties, one per half-star step
 * from 1 star to 4.5 stars; the class only stores them and applies none.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// How many inactive players of one star rating trade up for one player half a star better.
/// </summary>
[Serializable]
[XmlType("TradeData")]
public class TradeData : Serializable<TradeData>
{
    [XmlAttribute("PlayersOf1StarNeededToGetA1AndAHalfStar")] public int PlayersOf1StarNeededToGetA1AndAHalfStar { get; set; }
    [XmlAttribute("PlayersOf1AndAHalfStarsNeededToGetA2Star")] public int PlayersOf1AndAHalfStarsNeededToGetA2Star { get; set; }
    [XmlAttribute("PlayersOf2StarsNeededToGetA2AndAHalfStar")] public int PlayersOf2StarsNeededToGetA2AndAHalfStar { get; set; }
    [XmlAttribute("PlayersOf2AndAHalfStarsNeededToGetA3Star")] public int PlayersOf2AndAHalfStarsNeededToGetA3Star { get; set; }
    [XmlAttribute("PlayersOf3StarsNeededToGetA3AndAHalfStar")] public int PlayersOf3StarsNeededToGetA3AndAHalfStar { get; set; }
    [XmlAttribute("PlayersOf3AndAHalfStarsNeededToGetA4Star")] public int PlayersOf3AndAHalfStarsNeededToGetA4Star { get; set; }
    /// <summary>
    /// The top step held here: no count in this class covers trading 4.5-star players upward.
    /// </summary>
    [XmlAttribute("PlayersOf4StarsNeededToGetA4AndAHalfStar")] public int PlayersOf4StarsNeededToGetA4AndAHalfStar { get; set; }
}
