/*
 * Collects every pending achievement reward in one tap. Set shows the prompt and resets the reward
 * totals. CollectAction snapshots the stored achievement data as XML, moves each achievement's
 * collected level up one tier at a time to its unlocked level, sums the hard and soft rewards, and
 * saves. Hard currency is granted first and the soft grant is chained from its callback, so the
 * two requests run in sequence. DisplayRewardsCollected ends the chain with a summary dialog, and
 * a failed grant restores the snapshot through RestoreLevelsBeforeCollect.
 */
using Zenmetor.Localization;
using UnityEngine;

public class AchievementCollectAllItem : MonoBehaviour {
    public UILabel textLabel;
    public GameObject collectButton;
    public UILabel collectButtonLabel;
    public Transform HelpCollectLocation;

    /// <summary>
    /// Sums of the rewards for every tier collected by one CollectAction; the currency callbacks
    /// and DisplayRewardsCollected read them after CollectAction returns, so they are kept as
    /// fields rather than locals.
    /// </summary>
    private int _softRewardCollectedAmount;
    private int _hardRewardCollectedAmount;
    /// <summary>
    /// XML copy of the stored achievement data taken before any level is changed;
    /// RestoreLevelsBeforeCollect deserializes it to undo a collect.
    /// </summary>
    private string _achievementsBeforeCollect;

    /// <summary>
    /// The totals are reset here and nowhere else; CollectAction hides the button, so it is not
    /// tapped twice without a new Set.
    /// </summary>
    public void Set(int iItemsReadyToCollect){
        _softRewardCollectedAmount = 0;
        _hardRewardCollectedAmount = 0;

        // Set Strings
        if (textLabel != null) {
            // The localized template has to keep its {0} placeholder; with 3 ready items the label
            // reads "You have earned 3 achievements that you can collect now!".
            textLabel.text = string.Format(Strings.GetString("You have earned {0} achievements that you can collect now!"), iItemsReadyToCollect);
        }
        if (collectButton != null) {
            collectButton.SetActive(true);
        }
        if (collectButtonLabel != null){
            collectButtonLabel.text = Strings.GetString("Collect All");

        }
    }

    public void CollectAction(){
        if (collectButton != null) {
            collectButton.SetActive(false);
        }
        // Update DB
        var achievements = Achievements.Items;
        var storedAchievementChanged = false;

        if (achievements != null){
            var userStoredAchievements = AppManager.Instance.StorageManager.UserData.UserAchievementData;
            // Taken before the loop calls SetLevelCollected, so the snapshot holds the levels from
            // before this collect and a failed grant can put them back.
            _achievementsBeforeCollect = userStoredAchievements.ToXML();
            foreach (var item in achievements){
                var levelUnlocked = userStoredAchievements.GetLevelUnlocked(item.ID);
                var levelCollected = userStoredAchievements.GetLevelCollected(item.ID);
                var newCollectedLevel = EUserAchievementLevel.None;
                AchievementReward achevementReward = null;

                // Moves up one tier per pass until the collected level matches the unlocked one or
                // reaches Gold. For example, unlocked Silver and collected None: pass one collects
                // Bronze and adds its reward, pass two collects Silver and adds its reward, and
                // then both levels equal Silver and the loop stops.
                while (levelUnlocked != levelCollected && levelCollected != EUserAchievementLevel.Gold){
                    if (levelCollected == EUserAchievementLevel.None){
                        newCollectedLevel = EUserAchievementLevel.Bronze;
                        achevementReward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(item.sortCategory, EUserAchievementLevel.Bronze);
                    }
                    else if (levelCollected == EUserAchievementLevel.Bronze){
                        newCollectedLevel = EUserAchievementLevel.Silver;
                        achevementReward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(item.sortCategory, EUserAchievementLevel.Silver);
                    }
                    else if (levelCollected == EUserAchievementLevel.Silver){
                        newCollectedLevel = EUserAchievementLevel.Gold;
                        achevementReward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(item.sortCategory, EUserAchievementLevel.Gold);
                    }

                    if (newCollectedLevel != EUserAchievementLevel.None){
                        userStoredAchievements.SetLevelCollected(item.ID, newCollectedLevel);
                        storedAchievementChanged = true;
                    }
                    // A tier's reward counts as hard when its HardAmount is positive and as soft
                    // otherwise, so a reward that carries both adds only its hard amount.
                    if (achevementReward.HardAmount > 0){
                        _hardRewardCollectedAmount += achevementReward.HardAmount;
                    }
                    else if (achevementReward.SoftAmount > 0){
                        _softRewardCollectedAmount += achevementReward.SoftAmount;
                    }
                    // The levels are read back from storage so the next pass sees the tier just
                    // set; the locals are cleared so a reward from this pass cannot carry into the
                    // next one.
                    levelUnlocked = userStoredAchievements.GetLevelUnlocked(item.ID);
                    levelCollected = userStoredAchievements.GetLevelCollected(item.ID);
                    newCollectedLevel = EUserAchievementLevel.None;
                    achevementReward = null;
                }
            }
        }

        // Saved once after all achievements are processed rather than once per tier.
        if (storedAchievementChanged){
            AppManager.Instance.StorageManager.SaveUserAchievementData();
        }

        // Only one grant starts here; when the hard total is positive, the soft grant waits for
        // OnApplyHardCurrencyDelta. With nothing to grant, the summary opens at once with null
        // rewards.
        if (_hardRewardCollectedAmount > 0){
            AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, _hardRewardCollectedAmount, OnApplyHardCurrencyDelta);
        }
        else if (_softRewardCollectedAmount > 0){
            AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, _softRewardCollectedAmount, OnApplySoftCurrencyDelta);
        }
        else{
            DisplayRewardsCollected();
        }

    }
    /// <summary>
    /// On failure nothing was granted, so the levels go back to what they were before the collect.
    /// Analytics are reported only on success.
    /// </summary>
    public void OnApplyHardCurrencyDelta(bool success){
        if (success){
            GameAnalytics.ReportAchievementRewardCollectedCurrencyEarned(_hardRewardCollectedAmount, true, "Multiple", string.Empty);

            if (_softRewardCollectedAmount > 0){
                AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, _softRewardCollectedAmount, OnApplySoftCurrencyDelta);
            }
            else{
                DisplayRewardsCollected();
            }
        }
        else{
            RestoreLevelsBeforeCollect();
        }
    }

    /// <summary>
    /// The soft step ends the chain and opens the summary once it succeeds. On failure after a hard
    /// grant the levels stay collected and only the hard reward is shown; otherwise they go back.
    /// </summary>
    public void OnApplySoftCurrencyDelta(bool success){
        if (success){
            GameAnalytics.ReportAchievementRewardCollectedCurrencyEarned(_softRewardCollectedAmount, false, "Multiple", string.Empty);
            DisplayRewardsCollected();
        }
        else if (_hardRewardCollectedAmount > 0){
            // Zeroing the soft total makes DisplayRewardsCollected list only the hard amount that
            // was actually granted.
            _softRewardCollectedAmount = 0;
            DisplayRewardsCollected();
        }
        else{
            RestoreLevelsBeforeCollect();
        }
    }

    void RestoreLevelsBeforeCollect(){
        // Replaces the whole stored achievement object with one rebuilt from the snapshot, saves
        // it and refreshes the menu; no dialog is shown on this path.
        AppManager.Instance.StorageManager.UserData.UserAchievementData = Serializable<UserAchievementData>.FromXML(_achievementsBeforeCollect);
        AppManager.Instance.StorageManager.SaveUserAchievementData();
        ShellManager.Instance.RefreshStatsAchievementsMenu();
    }

    public void DisplayRewardsCollected(){
        RewardData[] rewards;
        // Hard goes in slot 0 and soft in slot 1 when both are positive. For example, hard 5 and
        // soft 100 give two entries, hard 5 alone gives one entry, and two zero totals pass null
        // to the dialog.
        if (_hardRewardCollectedAmount > 0 && _softRewardCollectedAmount > 0){
            rewards = new RewardData[2];
            rewards[0] = new RewardData();
            rewards[1] = new RewardData();
            rewards[0].HardCurrency = _hardRewardCollectedAmount;
            rewards[1].SoftCurrency = _softRewardCollectedAmount;
        }
        else if (_hardRewardCollectedAmount > 0){
            rewards = new RewardData[1];
            rewards[0] = new RewardData();
            rewards[0].HardCurrency = _hardRewardCollectedAmount;
        }
        else if (_softRewardCollectedAmount > 0){
            rewards = new RewardData[1];
            rewards[0] = new RewardData();
            rewards[0].SoftCurrency = _softRewardCollectedAmount;
        }
        else{
            rewards = null;
        }

        ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards);
        ShellManager.Instance.RefreshStatsAchievementsMenu();
    }
}
