/*
 * Fills an introduction dialog for one tiered spending event and keeps its countdown text updating
 * while the dialog is open. Set reads the user's progress and the event configuration by the same
 * ID and derives a coming, complete, almost-done or running state. From that state it chooses the
 * title, which time area is shown and which buttons are active. It also picks up to three tiers to
 * display, preferring tiers that offer a player reward, and fills each slot's reward items. Update
 * then refreshes either the time-remaining text or the time-until-start text each frame, and the
 * button handlers run the callbacks stored by Set before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class DialogTieredSpenderIntroduction : UIDialog
{
    // STATIC LABELS
    public UILabel OverallTitleLabel;
    public UILabel FanRewardsLabel;
    public UILabel OverallTimeframeLabel;
    public GameObject TimeRemainingArea;
    public UILabel TimeRemainingLabel;
    public UILabel EventDescriptionLabel;
    public GameObject ComingSoonTopSection;
    public GameObject CancelButton;

    //TROPHY ROOT
    public GameObject Tier1ThreeRewardRoot;
    /// <summary>
    /// The Tier1 roots are filled by the third chosen tier and the Tier3 roots by the first. Each
    /// tier has a three-reward and a two-reward layout, and only one of them is active at a time.
    /// </summary>
    public GameObject Tier1TwoRewardRoot;
    public GameObject Tier2ThreeRewardRoot;
    public GameObject Tier2TwoRewardRoot;
    public GameObject Tier3ThreeRewardRoot;
    public GameObject Tier3TwoRewardRoot;

    //THRESHOLD FIELDS
    public UILabel TierOneLabel;
    public UILabel TierOneThresholdLabel;
    public UILabel TierTwoLabel;
    public UILabel TierTwoThresholdLabel;
    public UILabel TierThreeLabel;
    public UILabel TierThreeThresholdLabel;
    
    // BUTTON FIELDS
    public GameObject BuyGoldNowButton;
    public UILabel GetGold1Label;
    public UILabel GetGold2Label;

    public GameObject SeeEventStatusButton;
    public UILabel SeeEventStatusLabel;

    public GameObject CollectButton;

    public GameObject ShowDetailsInformation;
    public UILabel  ShowDetailsLabel;


    /// <summary>
    /// Both callbacks are stored by Set and may be null, in which case the matching button only
    /// closes the dialog.
    /// </summary>
    private Action _getGoldAction;
    private Action<string> _seeEventAction;
    /// <summary>
    /// Read again by Update and SetupTier after Set returns.
    /// </summary>
    private TieredSpenderEvent _tse = null;
    private string _strEventID = string.Empty;
    /// <summary>
    /// Becomes true when formatting the start and end dates throws, and Update then writes live
    /// countdown text into the timeframe label.
    /// </summary>
    bool _dynamicTimeBeforeStartText = false;

    /// <summary>
    /// If either the user record or the configuration is missing, only the ID and the callbacks are
    /// stored and no label or button is changed.
    /// </summary>
    public void Set(string strEventID, Action getGoldAction, Action<string> seeEventAction)
    {
        UserTieredSpendingEventData userTSEventData = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.GetByID(strEventID);
        TieredSpenderEvent conTSEventData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(strEventID);
        _strEventID = strEventID;
        _tse = conTSEventData;

        _getGoldAction = getGoldAction;
        _seeEventAction = seeEventAction;


        if (userTSEventData != null && conTSEventData != null)
        {
            //setup logic flags
            bool bComing = false;
            bool bComplete = false;

            bool bAlmost = false;
            bool bShowCollect = false;

            // An inactive event is complete or coming depending on its Complete flag. An active
            // event is almost done only when the user has already been alerted, and counts as
            // running otherwise. For example, Active false and Complete false gives the coming
            // state.
            if (!userTSEventData.Active)
            {
                if (userTSEventData.Complete)
                {
                    bComplete = true;
                }
                else
                {
                    bComing = true;
                }
            }
            else if (userTSEventData.UserAlertedThatEventAlmostComplete)
            {
                bAlmost = true;
            }
            // Collect is offered when a higher threshold is unlocked than collected, for example
            // unlocked 2 and collected 1.
            if (userTSEventData.iHighestThresholdUnlocked > userTSEventData.iHighestThresholdCollected)
            {
                bShowCollect = true;
            }
            else
            {
                bShowCollect = false;
            }

            if (OverallTitleLabel != null)
            {
                // The title takes the first flag that holds, checking coming, then complete, then
                // almost done, and falls back to started.
                if (bComing)
                {
                    OverallTitleLabel.text = String.Format(Strings.GetString("{0} IS COMING!"), conTSEventData.Name); 
                }
                else if (bComplete)
                {
                    OverallTitleLabel.text = String.Format(Strings.GetString("{0} IS COMPLETE!"), conTSEventData.Name); 
                }
                else if (bAlmost)
                {
                    OverallTitleLabel.text = String.Format(Strings.GetString("{0} IS ALMOST DONE!"), conTSEventData.Name); 
                }
                else
                {
                    OverallTitleLabel.text = String.Format(Strings.GetString("{0} HAS STARTED!"), conTSEventData.Name);
                }
            }
            if (FanRewardsLabel != null)
            {
                FanRewardsLabel.text = Strings.GetString("TAP SPORTS BASEBALL FAN REWARDS");
            }
            if (OverallTimeframeLabel != null)
            {
                // Only events that are neither personal nor Android-personal have fixed dates to
                // show as a local-time range.
                if (conTSEventData.PersonalEvent == false && conTSEventData.AndroidPersonalEvent == false)
                {
                    try
                    {
                        OverallTimeframeLabel.text = String.Format("{0} - {1}", conTSEventData.EventStartDate.ToLocalTime().ToString("MM/dd/yyyy hh:mmt"), conTSEventData.EventEndDate.ToLocalTime().ToString("MM/dd/yyyy hh:mmt"));
                        _dynamicTimeBeforeStartText = false;
                    }
                    catch (System.SystemException)
                    {
                        // A formatting failure leaves the label text unchanged and makes Update
                        // put countdown text in this label.
                        _dynamicTimeBeforeStartText = true;
                    }
                }
                else
                {
                    OverallTimeframeLabel.text = string.Empty;
                    _dynamicTimeBeforeStartText = false; 
                }
            }
            if (TimeRemainingArea != null)
            {
                // Coming and complete events hide the remaining-time area, which also makes Update
                // refresh the start countdown instead.
                if (bComplete || bComing)
                {
                    TimeRemainingArea.SetActive(false);
                }
                else
                {
                    TimeRemainingArea.SetActive(true);
                    if (TimeRemainingLabel != null)
                    {
                        TimeRemainingLabel.text = GetTimeRemainingText(conTSEventData);
                    }
                }
            }
            if (ComingSoonTopSection != null)
            {
                ComingSoonTopSection.SetActive(bComing);
            }
            if (EventDescriptionLabel != null)
            {
                EventDescriptionLabel.text = Strings.GetString("Spend GOLD to GET THESE GREAT REWARDS during this Event!");
            }


            // Counts the display slots filled so far, from 1 up to 3.
            int currentTier = 0;
            List<int> lTiers = new List<int>();
            // Tiers are scanned from the highest index down, and any tier with at least one player
            // reward takes the next slot at once. The scan stops when three slots are filled.
            for (int x = (_tse.GetTotalTiers() - 1); x >= 0; x--)
            {
                RewardData[] rows = _tse.GetRewardsForTier(x);
                bool couldBePlayer = false;
                foreach (RewardData rd in rows)
                {
                    if (rd.IsPlayer)
                    {
                        couldBePlayer = true;
                        break;
                    }
                }
                if (couldBePlayer)
                {
                    currentTier++;
                    SetupTier(currentTier, x);
                }
                else
                {
                    // Tiers without a player reward are buffered, three at most. When the buffer
                    // is full its third entry is replaced, so it keeps the two highest along with
                    // the most recent. With six tiers and no player rewards, the buffer ends as 5,
                    // 4, 0.
                    if (lTiers.Count == 3)
                    {
                        lTiers.RemoveAt(2);
                    }
                    lTiers.Add(x);
                }
                if (currentTier == 3)
                {
                    break;
                }
            }
            // Continuing that example, slots 1, 2 and 3 get tiers 0, 4 and 5. With five tiers
            // where only tiers 4 and 2 hold a player, slots 1 and 2 get tiers 4 and 2, and the
            // buffer 3, 1, 0 supplies tier 0 for slot 3.
            if (currentTier < 3)
            {
                // lTiers is filled in descending order, so iterating backwards assigns the lowest
                // held tier to the next free slot, until the three slots are full.
                for (int x = (lTiers.Count -1); x >= 0 && currentTier < 3; x--)
                {
                    currentTier++;
                    SetupTier(currentTier, lTiers[x]);
                }
            }


            // A coming event hides every action button and shows the time until it starts instead.
            if (bComing)
            {
                if (CollectButton != null)
                {
                    CollectButton.SetActive(false);
                }
                if (BuyGoldNowButton != null)
                {
                    BuyGoldNowButton.SetActive(false);
                }
                if (SeeEventStatusButton != null)
                {
                    SeeEventStatusButton.SetActive(false);
                }

                if (ShowDetailsInformation != null)
                {
                    ShowDetailsInformation.SetActive(true);
                }
                if (ShowDetailsLabel != null)
                {
                    ShowDetailsLabel.text = GetTimeTilEventBeginsText(conTSEventData);
                }
            }
            else if (bComplete || bAlmost)
            {
                // For complete or almost-done events, buying gold is hidden and bShowCollect
                // chooses between Collect and See My Progress.
                if (BuyGoldNowButton != null)
                {
                    BuyGoldNowButton.SetActive(false);
                }

                if (ShowDetailsInformation != null)
                {
                    ShowDetailsInformation.SetActive(false);
                }

                if (bShowCollect)
                {
                    if (CollectButton != null)
                    {
                        CollectButton.SetActive(true);
                    }
                    if (SeeEventStatusButton != null)
                    {
                        SeeEventStatusButton.SetActive(false);
                    }
                    if (SeeEventStatusLabel != null)
                    {
                        SeeEventStatusLabel.text = string.Empty;
                    }
                }
                else
                {
                    if (CollectButton != null)
                    {
                        CollectButton.SetActive(false);
                    }
                    if (SeeEventStatusButton != null)
                    {
                        SeeEventStatusButton.SetActive(true);
                    }
                    if (SeeEventStatusLabel != null)
                    {
                        SeeEventStatusLabel.text = Strings.GetString("See My Progress");
                    }
                }
            }
            else
            {
                // A running event that is not almost done offers only the buy-gold button.
                if (CollectButton != null)
                {
                    CollectButton.SetActive(false);
                }
                if (ShowDetailsInformation != null)
                {
                    ShowDetailsInformation.SetActive(false);
                }
                if (SeeEventStatusButton != null)
                {
                    SeeEventStatusButton.SetActive(false);
                }
                if (BuyGoldNowButton != null)
                {
                    BuyGoldNowButton.SetActive(true);
                }
                if (GetGold1Label != null)
                {
                    GetGold1Label.text = Strings.GetString("Get Gold!");
                }
                if (GetGold2Label != null)
                {
                    GetGold2Label.text = Strings.GetString("Get Gold!");
                }
            }
        }
    }


    /// <summary>
    /// Fills the reward slots of the root's PrimeRankedRewardItem in order and hides slots beyond
    /// the data. Nothing changes if the component or the data is missing.
    /// </summary>
    void SetupRewards(GameObject rewardRoot, RewardData[] rewardData)
    {
        PrimeRankedRewardItem rri = rewardRoot.GetComponent<PrimeRankedRewardItem>();
        if (rri != null && rewardData != null)
        {
            int lastIndex = rewardData.Length - 1;
            bool bSwapFirstTwo = false;
            // With more than two rewards the first two swap places, so A, B, C shows as B, A, C,
            // while two or fewer keep their order.
            if (rewardData.Length > 2)
            {
                bSwapFirstTwo = true;
            }
            
            for (int idx = 0; idx < rri.RewardItems.Length; idx++)
            {
                RewardItem ri = rri.RewardItems[idx];
                if (idx <= lastIndex)
                {
                    RewardData ri2 = rewardData[idx];
                    if (bSwapFirstTwo == true)
                    {
                        if (idx == 0)
                        {
                            ri2 = rewardData[1];
                        }
                        else if (idx == 1)
                        {
                            ri2 = rewardData[0];
                        }
                    }

                    ri.Set(ri2);
                    ri.gameObject.SetActive(true);
                }
                else
                {
                    ri.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Slot 1 maps to the Tier3 roots and label and slot 3 to Tier1. Any other slot number leaves
    /// all three references null.
    /// </summary>
    void SetupTier(int rewardIndex, int tierIndex)
    {

        RewardData[] rewards = _tse.GetRewardsForTier(tierIndex);
        GameObject pRRThree = null;
        GameObject pRRTwo = null;
        UILabel tierLabel = null;
        switch (rewardIndex)
        {
            case 1:
                pRRThree = Tier3ThreeRewardRoot;
                pRRTwo = Tier3TwoRewardRoot;
                tierLabel = TierThreeLabel;
                break;
            case 2:
                pRRThree = Tier2ThreeRewardRoot;
                pRRTwo = Tier2TwoRewardRoot;
                tierLabel = TierTwoLabel;
                break;
            case 3:
                pRRThree = Tier1ThreeRewardRoot;
                pRRTwo = Tier1TwoRewardRoot;
                tierLabel = TierOneLabel;
                break;
        }

        // Exactly two rewards selects the two-reward root and hides the three-reward one, and any
        // other count uses the three-reward root.
        bool useTwo = rewards.Length == 2;
        if (pRRThree != null)
        {
            pRRThree.SetActive(!useTwo);            
        }
        if (pRRTwo != null)
        {
            pRRTwo.SetActive(useTwo);
        }

        if (useTwo)
        {
            SetupRewards(pRRTwo, rewards);
        }
        else
        {
            SetupRewards(pRRThree, rewards);
        }
        if (tierLabel != null)
        {
            // Shows the one-based tier index whatever the slot, so tier index 0 reads TIER 1.
            tierLabel.text = String.Format(Strings.GetString("TIER {0}"), tierIndex + 1);
        }

    }

    /// <summary>
    /// Each button handler runs its stored callback when one was given and closes the dialog in
    /// every case. SeeEventPressed passes the event ID saved by Set.
    /// </summary>
    void GetGoldPressed()
    {
        if (_getGoldAction != null)
        {
            _getGoldAction();
        }
        Close();
    }
    void ClosePressed()
    {
        Close();
    }
    void SeeEventPressed()
    {
        if (_seeEventAction != null)
        {
            _seeEventAction(_strEventID);
        }
        Close();
    }
    /// <summary>
    /// Only one countdown is refreshed per frame: the remaining time while that area is active, and
    /// otherwise the start countdown while the details area is shown.
    /// </summary>
    void Update()
    {
       
        if (TimeRemainingArea.activeSelf)
        {
            if (TimeRemainingLabel != null && _tse != null)
            {
                TimeRemainingLabel.text = GetTimeRemainingText(_tse);
                // The timeframe label is overwritten only when date formatting failed in Set.
                if (_dynamicTimeBeforeStartText && OverallTimeframeLabel.gameObject.activeSelf == true)
                {

                    if (OverallTimeframeLabel != null && _tse != null)
                    {
                        OverallTimeframeLabel.text = GetTimeRemainingText(_tse);
                    }
                }
            }
        }
        else if (ShowDetailsInformation.activeSelf == true)
        {
            if (ShowDetailsLabel != null)
            {
                ShowDetailsLabel.text = GetTimeTilEventBeginsText(_tse);
                if (_dynamicTimeBeforeStartText && OverallTimeframeLabel.gameObject.activeSelf == true)
                {

                    if (OverallTimeframeLabel != null && _tse != null)
                    {
                        OverallTimeframeLabel.text = GetTimeTilEventBeginsText(_tse);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Events flagged personal or Android-personal count down to the user's personal end time, and
    /// all others to the configured end date. A difference of zero or less yields the completed
    /// text.
    /// </summary>
    string GetTimeRemainingText(TieredSpenderEvent tse)
    {
        string retval = null;
        TimeSpan timeDiff;
        if (tse.PersonalEvent == false && tse.AndroidPersonalEvent == false)
        {
            timeDiff = tse.EventEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
        }
        else
        {
            timeDiff = AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
        }
        if (timeDiff > TimeSpan.Zero)
        {
            retval = String.Format(Strings.GetString("{0} REMAINING"),StringUtils.GetTimeRemainingLabel(timeDiff));
        }
        else
        {
            retval = Strings.GetString("COMPLETE");
        }
        return retval;
    }
    /// <summary>
    /// Personal events always take the zero path and never show a start countdown. For other
    /// events, a start still in the future is formatted with the EVENT STARTS IN text.
    /// </summary>
    string GetTimeTilEventBeginsText(TieredSpenderEvent tse)
    {
        string retval = null;
        TimeSpan timeDiff;
        if (tse.PersonalEvent == false && tse.AndroidPersonalEvent == false)
        {
            timeDiff = tse.EventStartDate - AppManager.Instance.StorageManager.CurrentDateTime();
        }
        else
        {
            timeDiff = TimeSpan.Zero;
        }
        if (timeDiff > TimeSpan.Zero)
        {
            retval = String.Format(Strings.GetString("EVENT STARTS IN: {0}"), StringUtils.GetTimeRemainingLabel(timeDiff));
        }
        else
        {
            retval = Strings.GetString(string.Empty);
        }
        return retval;
    }
}
