/*
 * Drives one tournament card whose visible areas depend on the bracket tournament status read at
 * each Set call: a join prompt, a collect-reward prompt, a game entry, a four-round bracket and a
 * rewards panel with a difficulty rating. Set looks up the configured tournament for its title and
 * rewards, then chooses which areas are active and fills them through PopulateBracketRoundVisuals
 * and PopulateRewardsArea. The game button and collect button handlers act on the user's stored
 * bracket data, and after a collect attempt the card calls Set again with that stored data. Most
 * UI references are null-checked, so unassigned ones are skipped.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class TournamentStandingsItem : MonoBehaviour
{

    public UILabel TournamentTitleLabel;
    
    public GameObject CollectArea;
    public UILabel CollectYouWonLabel;
    public UILabel CollectButtonLabel;
    
    public GameObject JoinNewTournamentArea;
    public UILabel PreviousResultsLabel;
    public UILabel JoinNewTournamentLabel;

    public GameObject GameItemArea;
    public GameSinglePlayerTournamentItem gameSinglePlayerTournamentItem;

    public GameObject BracketsArea;
    public TournamentStandingsBracketRound tsbr1;
    public TournamentStandingsBracketRound tsbr2;
    public TournamentStandingsBracketRound tsbr3;
    public TournamentStandingsBracketRound tsbr4;
    public UILabel Round1Label;
    public UILabel Round1Opponent;
    public GameObject UserCap1;
    public GameObject OpponentCap1;
    public UILabel Round2Label;
    public UILabel Round2Opponent;
    public GameObject UserCap2;
    public GameObject OpponentCap2;
    public GameObject UserUnknown2;
    public GameObject OpponentUnknown2;
    public UILabel Round3Label;
    public UILabel Round3Opponent;
    public GameObject UserCap3;
    public GameObject OpponentCap3;
    public GameObject UserUnknown3;
    public GameObject OpponentUnknown3;
    public UILabel Round4Label;
    public UILabel Round4Opponent;
    public GameObject UserCap4;
    public GameObject OpponentCap4;
    public GameObject UserUnknown4;
    public GameObject OpponentUnknown4;

    public GameObject RewardsArea;
    public UILabel RewardsDescriptionLabel;
    public UILabel DifficultyTitleLabel;
    public UILabel DifficultyLabel;
    public GameObject SuperHardIcon;
    public GameObject HardIcon;
    public GameObject MediumIcon;
    public GameObject EasyIcon;
    public GameObject SuperEasyIcon;

    public RewardItem[] RewardItems;
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;

    /// <summary>
    /// Kept so the refresh after collecting can pass the same action back into Set.
    /// </summary>
    private Action _action = null;

	/// <summary>
	/// Assigned in Set from the configuration lookup, including a null result; left unchanged when
	/// the title label or the passed data is missing.
	/// </summary>
	private BracketTournament bracketTourney = null;
    /// <summary>
    /// Reward list of the configured tournament, read by BuildRewardUI.
    /// </summary>
    private RewardData[] rewards;

    public void Set(BracketTournamentData bracketTournamentData, Action action)
    {
        _action = action;

        // The status comes from BracketTournamentStatus, not from the argument; the argument only
        // supplies the id, round index and completion flag used below.
        EBracketTournamentStatus eBracketTournamentStatus = BracketTournamentStatus.GetBracketTournamentStatus();

        if (TournamentTitleLabel != null)
        {
            // Cleared first so a missing data object or configuration entry leaves the title blank
            // instead of keeping an earlier tournament's name.
            TournamentTitleLabel.text = string.Empty;

            if (bracketTournamentData != null)
            {
                BracketTournament bracketTournament = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(bracketTournamentData.BracketTournamentId);
				bracketTourney = bracketTournament;

				if (bracketTournament != null)
				{
					rewards = bracketTourney.Rewards;
					// Reward slots are rebuilt only here, so they refresh only when the title
					// label is assigned and the configured tournament is found.
					BuildRewardUI();
					TournamentTitleLabel.text = bracketTournament.Name;
				}
            }
        }

        switch (eBracketTournamentStatus)
        {
            // Unlisted status values fall through to the not-in-tournament handling.
            default:
            case EBracketTournamentStatus.NotInTournament:

                // No data or no id shows only the join prompt with an empty results line. Data
                // with an id that is not complete matches neither branch and leaves every area as
                // it was.
                if (bracketTournamentData == null || bracketTournamentData.BracketTournamentId == null)
                {
                    if (CollectArea != null)
                        CollectArea.SetActive(false);

                    if (JoinNewTournamentArea != null)
                    {
                        JoinNewTournamentArea.SetActive(true);

                        if (PreviousResultsLabel != null)
                            PreviousResultsLabel.text = string.Empty;

                        if (JoinNewTournamentLabel != null)
                            JoinNewTournamentLabel.text = "JOIN A NEW TOURNAMENT";
                    }

                    if (GameItemArea != null)
                        GameItemArea.SetActive(false);

                    if (BracketsArea != null)
                        BracketsArea.SetActive(false);

                    if (RewardsArea != null)
                        RewardsArea.SetActive(false);
                }
                else if (bracketTournamentData.Complete)
                {
                    if (CollectArea != null)
                        CollectArea.SetActive(false);

                    if (JoinNewTournamentArea != null)
                    {
                        JoinNewTournamentArea.SetActive(true);

                        if (PreviousResultsLabel != null)
                        {
                            // RoundIndex counts rounds won before the tournament ended: 4 or more
                            // means all four were won, 3 means the final was lost, and so on down
                            // to 0 for a first-round loss.
                            if(bracketTournamentData.RoundIndex >= 4)
                               PreviousResultsLabel.text = Strings.GetString("YOU WON THE TOURNAMENT!");
                            else if(bracketTournamentData.RoundIndex == 3)
                                PreviousResultsLabel.text = Strings.GetString("You lost in the Finals");
                            else if(bracketTournamentData.RoundIndex == 2)
                                PreviousResultsLabel.text = Strings.GetString("You lost in the Semi-Finals");
                            else if(bracketTournamentData.RoundIndex == 1)
                                PreviousResultsLabel.text = Strings.GetString("You were eliminated in the 2nd Round");
                            else
                                PreviousResultsLabel.text = Strings.GetString("You were eliminated in the 1st Round");
                        }

                        if (JoinNewTournamentLabel != null)
                            JoinNewTournamentLabel.text = "JOIN A NEW TOURNAMENT";
                    }

                    if (GameItemArea != null)
                        GameItemArea.SetActive(false);

                    if (BracketsArea != null)
                    {
                        BracketsArea.SetActive(true);
                        PopulateBracketRoundVisuals(bracketTournamentData);
                    }

                    if (RewardsArea != null)
                    {
                        // Example: RoundIndex 2 after a semi-final loss keeps the rewards panel
                        // visible; RoundIndex 4, the winning case, hides it.
                        if (bracketTournamentData.RoundIndex < 4)
                        {
                            RewardsArea.SetActive(true);
                            PopulateRewardsArea(bracketTournamentData);
                        }
                        else
                        {
                            RewardsArea.SetActive(false);
                        }
                    }
                }
                break;

            // A round to create or play: the game entry is shown, and the bracket and rewards
            // panels are filled; the GameInProgress case below runs the same steps.
            case EBracketTournamentStatus.NeedGameCreated:
                if (CollectArea != null)
                    CollectArea.SetActive(false);

                if (JoinNewTournamentArea != null)
                    JoinNewTournamentArea.SetActive(false);

                if (GameItemArea != null)
                {
                    GameItemArea.SetActive(true);
                    // The game item is given null here in both game states, so it receives no game
                    // data from this card.
                    if (gameSinglePlayerTournamentItem != null)
                        gameSinglePlayerTournamentItem.Set(null);
                }

                if (BracketsArea != null)
                {
                    BracketsArea.SetActive(true);
                    PopulateBracketRoundVisuals(bracketTournamentData);
                }

                if (RewardsArea != null)
                {
                    RewardsArea.SetActive(true);
                    PopulateRewardsArea(bracketTournamentData);
                }
                break;

            case EBracketTournamentStatus.GameInProgress:
                if (CollectArea != null)
                    CollectArea.SetActive(false);

                if (JoinNewTournamentArea != null)
                    JoinNewTournamentArea.SetActive(false);

                if (GameItemArea != null)
                {
                    GameItemArea.SetActive(true);
                    if (gameSinglePlayerTournamentItem != null)
                        gameSinglePlayerTournamentItem.Set(null);
                }
                
                if (BracketsArea != null)
                {
                    BracketsArea.SetActive(true);
                    PopulateBracketRoundVisuals(bracketTournamentData);
                }

                if (RewardsArea != null)
                {
                    RewardsArea.SetActive(true);
                    PopulateRewardsArea(bracketTournamentData);
                }
                break;

            // Tournament won with the reward not yet collected: the collect prompt replaces the
            // join prompt and game entry while the bracket and rewards stay visible.
            case EBracketTournamentStatus.ReadyToCollectReward:
                if (CollectArea != null)
                {
                    CollectArea.SetActive(true);

                    if (CollectYouWonLabel != null)
                        CollectYouWonLabel.text = Strings.GetString("YOU WON THE TOURNAMENT!");

                    if (CollectButtonLabel != null)
                        CollectButtonLabel.text = Strings.GetString("COLLECT REWARD");
                }

                if (JoinNewTournamentArea != null)
                    JoinNewTournamentArea.SetActive(false);

                if (GameItemArea != null)
                    GameItemArea.SetActive(false);

                if (BracketsArea != null)
                {
                    BracketsArea.SetActive(true);
                    PopulateBracketRoundVisuals(bracketTournamentData);
                }

                if (RewardsArea != null)
                {
                    RewardsArea.SetActive(true);
                    PopulateRewardsArea(bracketTournamentData);
                }
                break;
        }

    }

    /// <summary>
    /// Same slot filling as the leaderboard prize item: slots beyond the reward count are hidden,
    /// and with more than two rewards the first two swap, so A, B, C shows as B, A, C. A null
    /// reward list leaves the slots untouched.
    /// </summary>
    private void BuildRewardUI()
    {
        if (rewards != null)
        {
            int lastIndex = rewards.Length - 1;

            bool reverse = false;
            if (rewards.Length > 2)
                reverse = true;

            for (int i = 0; i < RewardItems.Length; i++)
            {
                RewardItem item = RewardItems[i];

                if (i <= lastIndex)
                {
                    // A single reward that is a player uses the large widget; with two or more
                    // rewards slot 0 uses the small one and other slots keep their own.
                    if (lastIndex == 0 && rewards[i].IsPlayer)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRoot;
                        item.FreeAgent = SingleRewardPlayerItem;
                    }
                    else if (lastIndex > 0 && i == 0)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
                        item.FreeAgent = SingleRewardPlayerItemSmall;
                    }

                    RewardData data = rewards[i];

                    if (reverse)
                    {
                        if (i == 0)
                            data = rewards[1];
                        else if (i == 1)
                            data = rewards[0];
                    }

                    item.Set(data);

                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Fills the four bracket columns. Column 1 is filled from round data index 0, and each later
    /// column up to RoundIndex from the matching index. The first column not reached shows unknown
    /// placeholders, or, when the tournament is complete, is filled through
    /// SetOpponentHatInUserHatSlot with the last reached round's data and the next index; columns
    /// beyond that show placeholders and empty opponent text.
    /// </summary>
    private void PopulateBracketRoundVisuals(BracketTournamentData btd)
    {
        // Round titles are written on every call, regardless of progress.
        if (Round1Label != null)
            Round1Label.text = string.Format(Strings.GetString("Round {0}"), 1);
        if (Round2Label != null)
            Round2Label.text = string.Format(Strings.GetString("Round {0}"), 2);
        if (Round3Label != null)
            Round3Label.text = Strings.GetString("Semi-Finals");
        if (Round4Label != null)
            Round4Label.text = Strings.GetString("Finals");



        // Column 1 has no progress check: both caps are turned on and its opponent name is written
        // whenever this method runs.
        BracketTournamentRoundData round1Data = btd.GetRoundDataFromIndex(0);

        if (UserCap1 != null)
            UserCap1.SetActive(true);
        if (OpponentCap1 != null)
            OpponentCap1.SetActive(true);
		if (tsbr1 != null)
        tsbr1.Set(round1Data);
        if (Round1Opponent != null)
            Round1Opponent.text = string.Format(Strings.GetString("vs. {0}"), round1Data.OpponentName);


        // Holds the next index's round data when a complete tournament ended before that round.
        BracketTournamentRoundData opponentData;

        // round1Data is reused for whichever round is being filled, not only round 1. Example:
        // RoundIndex 2 fills columns 1 to 3 from indexes 0, 1 and 2, then column 4 shows
        // placeholders or, if complete, data from index 3.
        if (btd.RoundIndex > 0)
        {
            //Played One Round
            round1Data = btd.GetRoundDataFromIndex(1);

            if (UserCap2 != null)
            {
                UserCap2.SetActive(true);

                if (UserUnknown2 != null)
                    UserUnknown2.SetActive(false);
            }
            if (OpponentCap2 != null)
            {
                OpponentCap2.SetActive(true);

                if (OpponentUnknown2 != null)
                    OpponentUnknown2.SetActive(false);
            }
			if (tsbr2 != null)
            tsbr2.Set(round1Data);
            if (Round2Opponent != null)
                Round2Opponent.text = string.Format(Strings.GetString("vs. {0}"), round1Data.OpponentName);

            if (btd.RoundIndex > 1)
            {
                //Played Two Round
                round1Data = btd.GetRoundDataFromIndex(2);

                if (UserCap3 != null)
                {
                    UserCap3.SetActive(true);

                    if (UserUnknown3 != null)
                        UserUnknown3.SetActive(false);
                }
                if (OpponentCap3 != null)
                {
                    OpponentCap3.SetActive(true);

                    if (OpponentUnknown3 != null)
                        OpponentUnknown3.SetActive(false);
                }
				if (tsbr3 != null)
                tsbr3.Set(round1Data);
                if (Round3Opponent != null)
                    Round3Opponent.text = string.Format(Strings.GetString("vs. {0}"), round1Data.OpponentName);

                // RoundIndex above 2 means the final was reached, so column 4 gets real caps and
                // its opponent name from index 3.
                if (btd.RoundIndex > 2)
                {
                    //Played Final round
                    if (UserCap4 != null)
                    {
                        UserCap4.SetActive(true);

                        if (UserUnknown4 != null)
                            UserUnknown4.SetActive(false);
                    }

                    if (OpponentCap4 != null)
                    {
                        OpponentCap4.SetActive(true);

                        if (OpponentUnknown4 != null)
                            OpponentUnknown4.SetActive(false);
                    }

                    round1Data = btd.GetRoundDataFromIndex(3);
					if (tsbr4 != null)
                    tsbr4.Set(round1Data);
                    if (Round4Opponent != null)
                        Round4Opponent.text = string.Format(Strings.GetString("vs. {0}"), round1Data.OpponentName);
                }
                else
                {
                    // Semi-final reached but not the final: if complete, column 4 is filled from
                    // the semi-final data and index 3 with both caps shown; otherwise unknown
                    // placeholders stand in.
                    if (btd.Complete)
                    {
                        opponentData = btd.GetRoundDataFromIndex(3);
						if (tsbr4 != null)
                        tsbr4.SetOpponentHatInUserHatSlot(round1Data, opponentData);


                        if (UserCap4 != null)
                            UserCap4.SetActive(true);

                        if (UserUnknown4 != null)
                            UserUnknown4.SetActive(false);

                        if (OpponentCap4 != null)
                            OpponentCap4.SetActive(true);

                        if (OpponentUnknown4 != null)
                            OpponentUnknown4.SetActive(false);

                    }
                    else
                    {
                        if(UserCap4 != null)
                            UserCap4.SetActive(false);

                        if(UserUnknown4 != null)
                            UserUnknown4.SetActive(true);

                        if(OpponentCap4 != null)
                            OpponentCap4.SetActive(false);

                        if(OpponentUnknown4 != null)
                            OpponentUnknown4.SetActive(true);
                    }

                    // No opponent name is written for a final that was not reached.
                    if (Round4Opponent != null)
                        Round4Opponent.text = string.Empty;
                }
            }
            else
            {
                // Round 2 was the last reached: column 3 gets the complete-or-placeholder
                // treatment from index 2, and column 4 is reset to placeholders.
                if (btd.Complete)
                {
                    opponentData = btd.GetRoundDataFromIndex(2);
					if (tsbr3 != null)
                    tsbr3.SetOpponentHatInUserHatSlot(round1Data, opponentData);

                    if (UserCap3 != null)
                        UserCap3.SetActive(true);

                    if (UserUnknown3 != null)
                        UserUnknown3.SetActive(false);

                    if (OpponentCap3 != null)
                        OpponentCap3.SetActive(true);

                    if (OpponentUnknown3 != null)
                        OpponentUnknown3.SetActive(false);

                }
                else
                {
                    if (UserCap3 != null)
                        UserCap3.SetActive(false);

                    if (UserUnknown3 != null)
                        UserUnknown3.SetActive(true);

                    if (OpponentCap3 != null)
                        OpponentCap3.SetActive(false);

                    if (OpponentUnknown3 != null)
                        OpponentUnknown3.SetActive(true);
                }

                if (Round3Opponent != null)
                    Round3Opponent.text = string.Empty;
                // Reset explicitly because Set runs again on the same card after collecting, and
                // an earlier call may have turned these caps on.
                if(UserCap4 != null)
                    UserCap4.SetActive(false);

                if(UserUnknown4 != null)
                    UserUnknown4.SetActive(true);

                if(OpponentCap4 != null)
                    OpponentCap4.SetActive(false);

                if(OpponentUnknown4 != null)
                    OpponentUnknown4.SetActive(true);

                if (Round4Opponent != null)
                    Round4Opponent.text = string.Empty;
            }
        }
        else
        {
            // Only round 1 reached: if complete, column 2 is filled from index 0 and index 1;
            // columns 3 and 4 go back to placeholders with empty opponent text.
            if (btd.Complete)
            {
                opponentData = btd.GetRoundDataFromIndex(1);
				if (tsbr2 != null)
                tsbr2.SetOpponentHatInUserHatSlot(round1Data, opponentData);

                if (UserCap2 != null)
                    UserCap2.SetActive(true);

                if (UserUnknown2 != null)
                    UserUnknown2.SetActive(false);

                if (OpponentCap2 != null)
                    OpponentCap2.SetActive(true);

                if (OpponentUnknown2 != null)
                    OpponentUnknown2.SetActive(false);

            }
            else
            {
                if (UserCap2 != null)
                    UserCap2.SetActive(false);

                if (UserUnknown2 != null)
                    UserUnknown2.SetActive(true);

                if (OpponentCap2 != null)
                    OpponentCap2.SetActive(false);

                if (OpponentUnknown2 != null)
                    OpponentUnknown2.SetActive(true);
            }

            if (Round2Opponent != null)
                Round2Opponent.text = string.Empty;
            if(UserCap3 != null)
                UserCap3.SetActive(false);

            if(UserUnknown3 != null)
                UserUnknown3.SetActive(true);

            if(OpponentCap3 != null)
                OpponentCap3.SetActive(false);

            if(OpponentUnknown3 != null)
                OpponentUnknown3.SetActive(true);

            if (Round3Opponent != null)
                Round3Opponent.text = string.Empty;
            if(UserCap4 != null)
                UserCap4.SetActive(false);

            if(UserUnknown4 != null)
                UserUnknown4.SetActive(true);

            if(OpponentCap4 != null)
                OpponentCap4.SetActive(false);

            if(OpponentUnknown4 != null)
                OpponentUnknown4.SetActive(true);

            if (Round4Opponent != null)
                Round4Opponent.text = string.Empty;
        }


    }

    /// <summary>
    /// Writes the reward text and a difficulty rating from how far the tournament's opponent
    /// division rank sits from the user's division rank.
    /// </summary>
    private void PopulateRewardsArea(BracketTournamentData btd)
    {
        if (RewardsDescriptionLabel != null)
            RewardsDescriptionLabel.text = Strings.GetString("WIN ALL FOUR ROUNDS TO EARN THIS REWARD!");

        if (DifficultyTitleLabel != null)
            DifficultyTitleLabel.text = Strings.GetString("DIFFICULTY:");

        BracketTournament bt = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(btd.BracketTournamentId);

        // divisionSplit is opponent rank minus user rank. Example: opponents 5 and user 3 give 2,
        // above 1, so ULTRA HARD; 3 and 3 give 0, MEDIUM; -2 or lower gives SUPER EASY.
        Int32 divisionSplit;
        // Without a configured tournament the split defaults to 2, which selects ULTRA HARD.
        if (bt != null)
            divisionSplit = bt.DivisionRankIDOpponents - AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
        else
            divisionSplit = 2;

        bool showSuperEasy = false;
        bool showEasy = false;
        bool showMedium = false;
        bool showHard = false;
        bool showSuperHard = false;

        // The chain covers every integer, so exactly one flag becomes true, one icon is active and
        // an assigned label gets one of the five texts.
        if (divisionSplit > 1)
        {
            showSuperHard = true;
        }
        else if (divisionSplit == 1)
        {
            showHard = true;
        }
        else if (divisionSplit == 0)
        {
            showMedium = true;
        }
        else if (divisionSplit == -1)
        {
            showEasy = true;
        }
        else
        {
            showSuperEasy = true;
        }

        if (SuperHardIcon != null)
            SuperHardIcon.SetActive(showSuperHard);
        if (HardIcon != null)
            HardIcon.SetActive(showHard);
        if (MediumIcon != null)
            MediumIcon.SetActive(showMedium);
        if (EasyIcon != null)
            EasyIcon.SetActive(showEasy);
        if (SuperEasyIcon != null)
            SuperEasyIcon.SetActive(showSuperEasy);

        if (DifficultyLabel != null)
        {
            if(showSuperHard)
                DifficultyLabel.text = Strings.GetString("ULTRA HARD");
            else if(showHard)
                DifficultyLabel.text = Strings.GetString("HARD");
            else if(showMedium)
                DifficultyLabel.text = Strings.GetString("MEDIUM");
            else if(showEasy)
                DifficultyLabel.text = Strings.GetString("EASY");
            else if(showSuperEasy)
                DifficultyLabel.text = Strings.GetString("SUPER EASY");
        }
    }

	/// <summary>
	/// Entry button handler: after the hit sound it acts only while a tournament game needs
	/// creating or is in progress; other statuses do nothing.
	/// </summary>
	public void GameButtonAction()
	{
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		EBracketTournamentStatus eBracketTournamentStatus = BracketTournamentStatus.GetBracketTournamentStatus();
		switch (eBracketTournamentStatus)
		{
			case EBracketTournamentStatus.NotInTournament:
			case EBracketTournamentStatus.ReadyToCollectReward:
			default:
			break;

			case EBracketTournamentStatus.NeedGameCreated:
			case EBracketTournamentStatus.GameInProgress:
			{
				// The current round is the entry at RoundIndex in the user's stored bracket data;
				// a null entry leaves the button without effect.
				BracketTournamentRoundData roundData = AppManager.Instance.StorageManager.UserData.BracketTournamentData.GetRoundDataFromIndex(
					AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex);

				if (roundData != null)
				{
					// A GameID other than "-1" found in the local game list opens that game; a
					// "-1" id or one not in the list shows a progress popup and starts a
					// tournament game, with ShellManager's OnStartTournamentGame as the callback.
					if (roundData.GameID != "-1")
					{
						GameMetaData gmd = AppManager.Instance.StorageManager.UserData.GameList.Get(roundData.GameID);
						if (gmd != null)
						{
							ShellManager.Instance.LoadGameForGameplay(gmd);
						}
						else
						{
							NetworkPopupsManager.Instance.ShowNetworkProgress();
							ShellManager.Instance.StartBracketTournamentGame(roundData, ShellManager.Instance.OnStartTournamentGame);
						}
					}
					else
					{
						NetworkPopupsManager.Instance.ShowNetworkProgress();
						ShellManager.Instance.StartBracketTournamentGame(roundData, ShellManager.Instance.OnStartTournamentGame);
					}
				}
			}
			break;
		}
	}

    /// <summary>
    /// Collecting is asynchronous; the outcome arrives in BracketTournamentRewardCollectedCallback.
    /// </summary>
    public void CollectRewardAction()
    {
		AppManager.Instance.StorageManager.UserData.BracketTournamentData.CollectRewards(BracketTournamentRewardCollectedCallback);
    }

    /// <summary>
    /// On success the rewards dialog is shown before the menus refresh. Set runs again with the
    /// stored bracket data whether or not collecting succeeded, so the card shows the status after
    /// the attempt.
    /// </summary>
    private void BracketTournamentRewardCollectedCallback(bool bSuccess, RewardData[] rewards)
    {
        if (bSuccess)
        {
            ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards);

            //If displaying a special reward don't display at ReceiveReward time.
            if (rewards != null && rewards.Length > 0)
            {
                // Only the first reward's free-agent id is cleared; later entries keep theirs.
                rewards[0].FreeAgentIDAwardedToLocalUser = null;
            }

            ShellManager.Instance.RefreshMenusAfterRewardAwarded();
            ShellManager.Instance.RefreshCompeteTournamentsMenu();
        }

        Set(AppManager.Instance.StorageManager.UserData.BracketTournamentData, _action);
    }

    /// <summary>
    /// Marks the post-tournament menu dismissed and saves the user's bracket data, both before the
    /// compete tournaments menu is refreshed.
    /// </summary>
    public void ForceJoinTournamentMenu()
    {
        AppManager.Instance.StorageManager.UserData.BracketTournamentData.PostTourneyMenuDismissed = true;
        AppManager.Instance.StorageManager.SaveUserAttribute<BracketTournamentData>(AppManager.Instance.StorageManager.UserData.BracketTournamentData, null);

        ShellManager.Instance.RefreshCompeteTournamentsMenu();
    }
}
