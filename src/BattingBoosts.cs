/*
 * Holds the configured batting boosts, with each BattingBoost element in the XML becoming one
 * entry in the list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable, XmlType("BattingBoosts")]
public class BattingBoosts : Serializable<BattingBoosts>
{
    [XmlElement("BattingBoost")]
    public List<BattingBoost> Boosts { get; set; }

    /// <summary>
    /// Scans the list in order and returns the first boost whose ID matches exactly, or null if
    /// none does.
    /// </summary>
    public BattingBoost GetByID(string strID)
    {
        foreach (BattingBoost item in Boosts)
        {
            if (item.ID == strID)
            {
                return item;
            }
        }

        return null;
    }
}
