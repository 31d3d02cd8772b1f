/*
 * Fills one tournament row from a BracketTournament. Set stores the tournament and a join
 * callback, writes the localized name, and lays out rewards through BuildRewardUI. It then shows
 * the join button for the entry fee currency and picks a difficulty icon and label from the gap
 * between the opponents' division rank and the user's. JoinAction later passes the stored
 * tournament to that callback, so Set must run first.
 */
using System;
using UnityEngine;

public class SinglePlayerTournamentItem : MonoBehaviour
{
    #region Inspector
    public UILabel TournamentLabel;
    public GameObject SuperHardIcon;
    public GameObject HardIcon;
    public GameObject MediumIcon;
    public GameObject EasyIcon;
    public GameObject SuperEasyIcon;
    public UILabel DifficultyLabel;
    public GameObject SoftCurrencyJoinButton;
    public UILabel SoftCurrencyJoinCostLabel;
    public GameObject HardCurrencyJoinButton;
    public UILabel HardCurrencyJoinCostLabel;

    public RewardItem[] RewardItems;
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;
    #endregion

    #region Private fields
    /// <summary>
    /// Tournament from the last Set call; JoinAction hands it back to the callback.
    /// </summary>
    private BracketTournament _tournament;
    private Action<BracketTournament> _action;
    /// <summary>
    /// Reward list copied from the tournament for BuildRewardUI; when it is null, that method
    /// changes nothing.
    /// </summary>
    private RewardData[] rewards;
    #endregion

    #region Public methods

    public void Set(BracketTournament tournament, Action<BracketTournament> action)
    {
        _action = action;
        _tournament = tournament;

        if (TournamentLabel != null)
        {
            TournamentLabel.text = Zenmetor.Localization.Strings.GetString(tournament.Name);
        }

        rewards = tournament.Rewards;
        BuildRewardUI();

        // Enum.Parse throws when the fee currency string matches no ECurrencyType name; any parsed
        // value other than HARD takes the soft currency branch.
        ECurrencyType currencyType = (ECurrencyType)Enum.Parse(typeof(ECurrencyType), tournament.EntryFeeCurrencyType);

        if (currencyType == ECurrencyType.HARD)
        {
            if (HardCurrencyJoinButton != null)
            {
                SoftCurrencyJoinButton.SetActive(false);
                HardCurrencyJoinButton.SetActive(true);

                if (HardCurrencyJoinCostLabel != null)
                    HardCurrencyJoinCostLabel.text = tournament.EntryFeeAmount.ToString();
            }
        }
        else
        {
            if (SoftCurrencyJoinButton != null)
            {
                SoftCurrencyJoinButton.SetActive(true);
                HardCurrencyJoinButton.SetActive(false);

                if(SoftCurrencyJoinCostLabel != null)
                    SoftCurrencyJoinCostLabel.text = tournament.EntryFeeAmount.ToString();
            }
        }

        //Set Difficulty
        int iDiffrence = tournament.DivisionRankIDOpponents - AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;

        // Exactly one of these flags ends up true.
        bool bSuperEasy = false;
        bool bEasy = false;
        bool bMedium = false;
        bool bHard = false;
        bool bSuperHard = false;

        // The gap is the opponents' rank minus the user's rank. For example, opponents at 5 and a
        // user at 3 give 2, which is super hard. A user at 4 gives 1 (hard), 5 gives medium and 6
        // gives easy, and anything from 7 up gives super easy.
        if (iDiffrence > 1)
        {
            bSuperHard = true;
        }
        else if (iDiffrence == 1)
        {
            bHard = true;
        }
        else if (iDiffrence == 0)
        {
            bMedium = true;
        }
        else if (iDiffrence == -1)
        {
            bEasy = true;
        }
        else
        {
            bSuperEasy = true;
        }


        // Each present icon is shown only when its flag is set, so at most one icon is visible.
        if (SuperHardIcon != null)
        {
            SuperHardIcon.SetActive(bSuperHard);
        }

        if (HardIcon != null)
        {
            HardIcon.SetActive(bHard);
        }

        if (MediumIcon != null)
        {
            MediumIcon.SetActive(bMedium);
        }

        if (EasyIcon != null)
        {
            EasyIcon.SetActive(bEasy);
        }

        if (SuperEasyIcon != null)
        {
            SuperEasyIcon.SetActive(bSuperEasy);
        }

        // The super hard case looks up the "ULTRA HARD" key; the others use keys matching their
        // tier.
        if (DifficultyLabel != null)
        {
            if (bSuperHard)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("ULTRA HARD");
            }
            else if (bHard)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("HARD");
            }
            else if (bMedium)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("MEDIUM");
            }
            else if (bEasy)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("EASY");
            }
            else if (bSuperEasy)
            {
                DifficultyLabel.text = Zenmetor.Localization.Strings.GetString("SUPER EASY");
            }
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Called from the row's UI; it does nothing until Set has supplied a callback.
    /// </summary>
    public void JoinAction()
    {
        if (_action != null)
        {
            _action(_tournament);
        }
    }

    /// <summary>
    /// One RewardItem slot is filled per reward and the remaining slots are hidden; rewards beyond
    /// the slot count are not shown. A lone player reward gets the large free agent display, and
    /// with several rewards slot 0 gets the small one.
    /// </summary>
    private void BuildRewardUI()
    {
        if(this.rewards != null)
        {
            int maxIndex = rewards.Length - 1;
            bool bSwitchPos = false;

            // With three or more rewards, slots 0 and 1 are swapped, so rewards A, B, C show as B,
            // A, C; with one or two rewards the order is kept.
            if(rewards.Length > 2)
            {
                bSwitchPos = true;
            }

            for (int rewardIndex = 0; rewardIndex < RewardItems.Length; rewardIndex++)
            {
                RewardItem rewardItem = RewardItems[rewardIndex];

                if (rewardIndex <= maxIndex)
                {
                    // The player check reads the unswapped entry. This is the same entry in this
                    // case, because a single reward never triggers the swap.
                    if (maxIndex == 0 && rewards[rewardIndex].IsPlayer)
                    {
                        rewardItem.FreeAgentRoot = SingleRewardPlayerItemRoot;
                        rewardItem.FreeAgent = SingleRewardPlayerItem;
                    }
                    else if (maxIndex > 0 && rewardIndex == 0)
                    {
                        rewardItem.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
                        rewardItem.FreeAgent = SingleRewardPlayerItemSmall;
                    }

                    RewardData reward = rewards[rewardIndex];
                    
                    if (bSwitchPos)
                    {
                        if (rewardIndex == 0)
                        {
                            reward = rewards[1];
                        }
                        else if (rewardIndex == 1)
                        {
                            reward = rewards[0];
                        }
                    }

                    // Free agent targets are assigned to the item before this call.
                    rewardItem.Set(reward);

                    rewardItem.gameObject.SetActive(true);
                }
                else
                {
                    rewardItem.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion
}
