using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Rewards by final rank in a prime event, one group per place range.
/// </summary>
[Serializable]
[XmlType("PrimeEventFinalStandingsRewards")]
public class PrimeEventFinalStandingsRewards
{
    [XmlElement("PrimeEventFinalStandings")]
    public List<PrimeEventFinalStandings> FinalStandings = new List<PrimeEventFinalStandings>();

    /// <summary>
    /// Index of the first group whose place range holds the rank (both ends inclusive), or -1.
    /// </summary>
    public int GetRewardGroupIndex(int rank)
    {
        for (int i = 0; i < FinalStandings.Count; i++)
        {
            if (rank >= FinalStandings[i].MinPlace && rank <= FinalStandings[i].MaxPlace)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The rewards for that final rank, or null when no group covers it.
    /// </summary>
    public RewardData[] GetRewardsForUserRank(int rank)
    {
        int index = GetRewardGroupIndex(rank);
        return index < 0 ? null : FinalStandings[index].Items;
    }
}
