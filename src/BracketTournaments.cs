/*
 * Holds the configured bracket tournaments and looks one up by SortIndex or by ID, or returns just
 * its rewards by ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable, XmlType("BracketTournaments")]
public class BracketTournaments : Serializable<BracketTournaments>
{
    [XmlElement("BracketTournament")]
    public List<BracketTournament> Tournaments { get; set; }

    /// <summary>
    /// Each lookup scans the list in order and returns the first match, so when keys are duplicated
    /// the later entries are never returned. A missed lookup returns null.
    /// </summary>
    public BracketTournament GetBySortIndex(int iSortIndex)
    {
        foreach(BracketTournament item in Tournaments)
        {
            if (item.SortIndex == iSortIndex)
            {
                return item;
            }
        }

        return null;
    }

    public BracketTournament GetByID(string strID)
    {
        foreach (BracketTournament item in Tournaments)
        {
            if (item.ID == strID)
            {
                return item;
            }
        }

        return null;
    }

    public RewardData[] GetRewardsByID(string strID)
    {
        foreach (BracketTournament item in Tournaments)
        {
            if (item.ID == strID)
            {
                return item.Rewards;
            }
        }

        return null;
    }
}
