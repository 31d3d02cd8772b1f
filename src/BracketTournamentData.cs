/*
 * Tracks the user's progress through one bracket tournament: which tournament it is, the results
 * of each round, the current round index, and flags for completion, reward readiness and the
 * post-tournament menu. CollectRewards starts a chain of callbacks. It first awards the configured
 * rewards through the storage manager, then saves this object as a user attribute, showing a retry
 * popup whenever the save fails, and finally passes the award result and the rewards to the
 * caller. Three private fields carry the callback and these results across the asynchronous steps.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable, XmlType("BracketTournamentData")]
public class BracketTournamentData : Serializable<BracketTournamentData>
{
    [XmlAttribute("BracketTournamentId")]
    public string BracketTournamentId { get; set; }

    [XmlElement("Rounds")]
    public List<BracketTournamentRoundData> Rounds { get; set; }

    [XmlAttribute("Complete")]
    public bool Complete { get; set; }

    [XmlAttribute("RoundIndex")]
    public int RoundIndex { get; set; }

    [XmlAttribute("CanCollectRewardNow")]
    public bool CanCollectRewardNow { get; set; }

    [XmlAttribute("PostTourneyMenuDismissed")]
    public bool PostTourneyMenuDismissed { get; set; }

    /// <summary>
    /// Returns the first round whose stored RoundIndex equals i, or null if there is none. It
    /// matches on that index, not on the round's position in the list.
    /// </summary>
    public BracketTournamentRoundData GetRoundDataFromIndex(int i)
    {
        BracketTournamentRoundData roundData = null;
        foreach (BracketTournamentRoundData data in Rounds)
        {
            if(data.RoundIndex == i)
            {
                roundData = data;
                break;
            }
        }

        return roundData;
    }

    Action<bool, RewardData[]> _callback;
    RewardData[] _rewardsToDisplay;
    bool _awardListOfRewardsSuccess;
    public void CollectRewards(Action<bool, RewardData[]> callbackFunc)
    {
        _rewardsToDisplay = null;
        _awardListOfRewardsSuccess = false;
        _callback = callbackFunc;
        bool bCallbackNow = false;

        // Rewards are only collected when they are ready and not yet claimed. Both flags change
        // first, so a repeated call takes the else branch and gets the callback at once with false
        // and null.
        if(CanCollectRewardNow && !Complete)
        {
            CanCollectRewardNow = false;
            Complete = true;
            BracketTournament bracketTournament = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(BracketTournamentId);
            if(bracketTournament != null)
            {
                _rewardsToDisplay = bracketTournament.Rewards;
                if (_rewardsToDisplay != null)
                {
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.AwardListOfRewards(_rewardsToDisplay, OnRewardsCollected);
                }
                else
                {
                    //no rewards, just bail
                    OnRewardsCollected(false);
                }
            }
            else
            {
                // If the tournament ID is unknown, the flags have still changed, and the caller
                // gets false with null rewards.
                bCallbackNow = true;
            }
        }
        else
        {      
            bCallbackNow = true;
        }

        if (bCallbackNow && _callback != null)
        {
            _callback(_awardListOfRewardsSuccess, _rewardsToDisplay);
        }
    }

    /// <summary>
    /// On a successful award, this moves on to saving this object. On failure it skips the save and
    /// reports false.
    /// </summary>
    void OnRewardsCollected(bool bSuccess)
    {
        _awardListOfRewardsSuccess = bSuccess;
        if (bSuccess)
        {
            SaveBracketTournamentDataRewardFlow();
        }
        else
        {
            OnRewardsCollectedAndUserDataSaved(false);
        }
    }

    void OnRewardsCollectedAndUserDataSaved(bool bSuccess)
    {
        // Hides the progress popup. The caller receives the stored award result, not this method's
        // bSuccess.
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (_callback != null)
        {
            _callback(_awardListOfRewardsSuccess, _rewardsToDisplay);
        }
    }

    void SaveBracketTournamentDataRewardFlow()
    {
        AppManager.Instance.StorageManager.SaveUserAttribute<BracketTournamentData>(this, BracketTournamentSaveCompleteCallback);
    }

    void BracketTournamentSaveCompleteCallback(bool bSuccess)
    {
        // If the save fails, the retry popup runs the save again with the same stored callback
        // state. The caller is only called back after a save succeeds.
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (bSuccess)
        {
            if (_callback != null)
            {
                _callback(_awardListOfRewardsSuccess, _rewardsToDisplay);
            }
        }
        else
        {
            NetworkPopupsManager.Instance.ShowNetworkRetry(SaveBracketTournamentDataRewardFlow);
        }
    }
}
