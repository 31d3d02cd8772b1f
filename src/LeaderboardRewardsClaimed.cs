using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Names of the past leaderboards whose rewards the user collected, saved as a player attribute.
/// </summary>
[Serializable]
[XmlType("LeaderboardRewardsClaimed")]
public class LeaderboardRewardsClaimed : Serializable<LeaderboardRewardsClaimed>
{
    [XmlElement("LeaderboardName")]
    public List<string> Items = new List<string>();

    public bool RewardIsClaimed(string leaderboardName)
    {
        return Items.Contains(leaderboardName);
    }

    /// <summary>
    /// Awards the rewards, then marks the leaderboard claimed and saves that. The callback gets
    /// the rewards and true only when both the award and the save succeeded; a board already
    /// claimed, or no rewards, calls back false at once.
    /// </summary>
    public void CollectRewards(LeaderboardData leaderboardData, RewardData[] rewards, Action<bool, RewardData[]> callback)
    {
        string leaderboardName = leaderboardData.leaderboardName;
        if (rewards == null || rewards.Length == 0 || RewardIsClaimed(leaderboardName))
        {
            if (callback != null)
            {
                callback(false, rewards);
            }
            return;
        }

        AppManager.Instance.StorageManager.AwardListOfRewards(rewards, delegate(bool awarded)
        {
            if (!awarded)
            {
                if (callback != null)
                {
                    callback(false, rewards);
                }
                return;
            }

            Items.Add(leaderboardName);
            AppManager.Instance.StorageManager.SaveLeaderboardRewardsClaimed(delegate(bool saved)
            {
                if (callback != null)
                {
                    callback(saved, rewards);
                }
            });
        });
    }
}
