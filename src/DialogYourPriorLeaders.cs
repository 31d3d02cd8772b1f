/*
 * Fills a leaderboard results dialog with the player's rank, top percentile, score and reward
 * state, and lets the player collect a reward. Set must run first. It stores the leaderboard data
 * and, when a reward applies, the reward array; CollectAction later passes both to the claim call.
 * Each reward branch in Set turns on one of the OK and Collect buttons and turns off the other.
 * Collecting closes the dialog at once, and CollectRewardsFinished shows the acquired rewards only
 * if the claim reports success.
 */
using UnityEngine;
using System;


public class DialogYourPriorLeaders : UIDialog
{
    public UILabel SubTitle;
    public UILabel YourScore;

    public UILabel YourRank;
    public UILabel YourPercentile;

    public GameObject RewardStatus;
    public UILabel RewardStatusLabel;
    public GameObject RewardItemsPrefab;
    public Transform RewardItemTransform;
    public GameObject OKButton;
    public GameObject CollectButton;
    /// <summary>
    /// Reward items chosen by Set and passed to the claim in CollectAction; it stays null unless a
    /// reward was found.
    /// </summary>
    RewardData[] rewards;
    /// <summary>
    /// Leaderboard data kept from Set; its name keys the claimed-reward check, and the whole object
    /// is passed to the claim.
    /// </summary>
    LeaderboardData data;

    public void Set(LeaderboardData leaderboardData, ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope)
    {
        data = leaderboardData;
        LeaderboardDataEntry userEntry = data.me;
        // With no entry for the player, a placeholder is built from the stored user name and ID.
        // Its rank and value of -1 make every display below show a dash and skip the reward
        // section.
        if (userEntry == null)
        {
            userEntry = new LeaderboardDataEntry();
            userEntry.nickName = AppManager.Instance.StorageManager.UserData.Name;
            userEntry.playerId = AppManager.Instance.StorageManager.UserData.ID;
            userEntry.rank = -1;
            userEntry.value = -1;
        }

        if (SubTitle != null)
        {
            // The text starts with a space before the localized scope word; any scope other than
            // Daily or Weekly falls to Overall.
            String subTitle = string.Empty;
            switch (leaderboardScope)
            {
                case ELeaderboardScope.Daily:
                    subTitle += " " + Zenmetor.Localization.Strings.GetString("Daily");
                    break;
                case ELeaderboardScope.Weekly:
                    subTitle +=  " " + Zenmetor.Localization.Strings.GetString("Weekly");
                    break;
                default:
                    subTitle +=" " + Zenmetor.Localization.Strings.GetString("Overall");
                    break;    
            }
          
            SubTitle.text = subTitle;
        }

        if (YourRank != null)
        {
            // A player who has a rank but a zero score still gets a dash.
            if (userEntry.rank == -1 || userEntry.value == 0)
            {
                YourRank.text = " - ";
            }
            else
            {
                YourRank.text = "#" + userEntry.rank;
            }
        }

        // Share of entries ranked ahead of the player, rounded up: rank 1 of 200 gives 0, shown as
        // Top 1%; rank 5 of 200 gives ceil(4/200*100) = 2, shown as Top 2%. The same value feeds
        // the reward lookup.
        float userPercentile = Mathf.Ceil((((float)(userEntry.rank - 1)) / ((float)(data.totalEntries))) * 100);
        if (YourPercentile != null)
        {
            if (userEntry.value == 0 || userEntry.value == -1)
            {
                YourPercentile.text = " - ";
            }
            else if (userPercentile == 0)
            {
                YourPercentile.text = Zenmetor.Localization.Strings.GetString("Top") + " 1%";
            }
            else
            {
                YourPercentile.text = Zenmetor.Localization.Strings.GetString("Top") + " " + userPercentile.ToString() + "%";
            }
        }

        if (YourScore != null)
        {
            // Zero and the -1 placeholder both show a dash; otherwise the score is followed by the
            // localized name of the leaderboard type.
            if (userEntry.value > 0)
            {
                YourScore.text = userEntry.value.ToString() + " " + Zenmetor.Localization.Strings.GetString(leaderboardType.ToString());
            }
            else
            {
                YourScore.text = " - ";
            }
        }

		// Player is participating
        if (userEntry.rank != -1)
        {
            Debug.Log("Checking on rewards for rank " + userEntry.rank + " or " + Convert.ToInt64(userPercentile) + " percentile");
            
            // The lookup gets both the rank and the rounded percentile; it runs before the
            // branches, but a zero score or an already claimed reward ignores its result.
            LeaderboardReward reward = AppManager.Instance.StorageManager.Configuration.LeaderboardRewards.GetByPlace(leaderboardType, leaderboardScope, userEntry.rank, Convert.ToInt64(userPercentile));
            // User has score of zero
            if (userEntry.value == 0)
            {
                if (OKButton != null)
                {
                    OKButton.SetActive(true);
                }
                if (CollectButton != null)
                {
                    CollectButton.SetActive(false);
                }

                if (RewardStatus != null)
                {
                    RewardStatus.SetActive(true);
                }

                Debug.Log("User's score is 0 -- no rewards");
                if (RewardStatusLabel != null)
                {
                    RewardStatusLabel.color = Color.red;
                    RewardStatusLabel.text = Zenmetor.Localization.Strings.GetString("No rewards available");
                }

            }
            // User has valid score and has already claimed the reward
            else if (AppManager.Instance.StorageManager.UserData.LeaderboardRewardsClaimed.RewardIsClaimed(data.leaderboardName))
            {
                // Claims are looked up by leaderboard name, and this test comes before the reward
                // test, so a claimed leaderboard never offers Collect again.
                if (OKButton != null)
                {
                    OKButton.SetActive(true);
                }
                if (CollectButton != null)
                {
                    CollectButton.SetActive(false);
                }
                Debug.Log("Reward has already been collected");
                if (RewardStatusLabel != null)
                {
                    RewardStatusLabel.color = Color.blue;
                    RewardStatusLabel.text = Zenmetor.Localization.Strings.GetString("Reward has been already collected");
                }

            }
            // At least one reward
            else if (reward != null)
            {
                if (OKButton != null)
                {
                    OKButton.SetActive(false);
                }
                if (CollectButton != null)
                {
                    CollectButton.SetActive(true);
                }

                if (RewardStatus != null)
                {
                    RewardStatus.SetActive(false);
                }

                // The items are kept in the field for CollectAction and shown in place of the
                // hidden status panel, but only when the array is non-null.
                rewards = reward.Items;
                if (rewards != null)
                {
                    AddRewardItems();
                }
              
            }
            // No rewards for achieved score
            else
            {
                if (OKButton != null)
                {

                    OKButton.SetActive(true);
                }
                if (CollectButton != null)
                {
                    CollectButton.SetActive(false);
                }

                if (RewardStatus != null)
                {
                    RewardStatus.SetActive(true);
                }
                Debug.Log("No rewards available");
                if (RewardStatusLabel != null)
                {
                    RewardStatusLabel.color = Color.red;
                    RewardStatusLabel.text = Zenmetor.Localization.Strings.GetString("No rewards available");
                }

            }
        }

    }

    public void CloseAction()
    {
        // When ProposeClick returns false, the click is dropped with no sound and the dialog stays
        // open.
        if (!ShellManager.Instance.ProposeClick(gameObject.collider))
        {
            return;
        }
        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }

    public void CollectAction()
    {
        if (!ShellManager.Instance.ProposeClick(gameObject.collider))
        {
            return;
        }
        AppManager.Instance.GameSoundManager.PlayUISlide();
        // The dialog closes without waiting for the claim; the result arrives later through
        // CollectRewardsFinished.
        AppManager.Instance.StorageManager.UserData.LeaderboardRewardsClaimed.CollectRewards(data, rewards, CollectRewardsFinished);
        Close();
    }

    /// <summary>
    /// The rewards parameter hides the field, so analytics and the rewards dialog use the array the
    /// claim hands back. On failure nothing is shown.
    /// </summary>
    void CollectRewardsFinished(bool success, RewardData[] rewards)
    {
       if (success)
        {
            GameAnalytics.ReportLeaderboardRewardEarned(rewards);
            ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards);
            ShellManager.Instance.RefreshMenusAfterRewardAwarded();
        }

    }

    void AddRewardItems()
    {
        var rewardItem = (GameObject)GameObject.Instantiate(RewardItemsPrefab);
        if (rewardItem != null)
        {
            if (RewardItemTransform != null)
            {
                // Setting the parent keeps the world placement, so the local transform is reset
                // afterwards to sit on the anchor's origin at unit scale.
                rewardItem.transform.parent = RewardItemTransform;
                rewardItem.transform.localPosition = Vector3.zero;
                rewardItem.transform.localRotation = Quaternion.identity;
                rewardItem.transform.localScale = Vector3.one;
            }


            RewardItemsItem rewardItemsItem = rewardItem.GetComponent<RewardItemsItem>();

            if (rewardItemsItem != null)
            {
                rewardItemsItem.Set(rewards);
            }

        }

    }
}
