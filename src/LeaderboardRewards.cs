using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("LeaderboardRewards")]
public class LeaderboardRewards : Serializable<LeaderboardRewards>
{
    [XmlElement("LeaderboardReward")]
    public List<LeaderboardReward> Items = new List<LeaderboardReward>();

    /// <summary>
    /// The reward tiers of one leaderboard and scope, in list order.
    /// </summary>
    public List<LeaderboardReward> GetForLeaderboard(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope)
    {
        return Items.FindAll(r => r.LeaderboardType == leaderboardType && r.LeaderboardScope == leaderboardScope);
    }

    /// <summary>
    /// The first tier of that leaderboard and scope covering the rank (place tiers) or the
    /// percentile (percentile tiers), or null.
    /// </summary>
    public LeaderboardReward GetByPlace(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, long rank, long percentile)
    {
        foreach (LeaderboardReward reward in GetForLeaderboard(leaderboardType, leaderboardScope))
        {
            long value = reward.Percentile ? percentile : rank;
            if (value >= reward.MinPlace && value <= reward.MaxPlace)
            {
                return reward;
            }
        }
        return null;
    }
}
