/*
 * Abstract storage and server layer for the game. It holds the loaded player, user, configuration
 * and daily challenge data, and declares the calls that save data, buy items, start matches and
 * manage leagues and leaderboards, each reporting through a callback. The shared logic here reads
 * that loaded data to decide whether pop-up dialogs should appear and which currency packs to
 * offer. All time checks go through the subclass's CurrentDateTime. Some checks also change user
 * data and then call SaveMiscUserData, so calling them marks the event as handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using zenmetor.Telbeto;
using UnityEngine;

public abstract class BaseStorageManager
{
    /// <summary>
    /// Read-once flag: a getter that finds it set clears it and returns true. Only the first reader
    /// after a set sees the request, so reading it just to check consumes it.
    /// </summary>
    public bool RefreshNeeded
    {
        get
        {
            if (this._RefreshNeeded)
            {
                this._RefreshNeeded = false;
                return true;
            }
            return false;
        }
        set
        {
            this._RefreshNeeded = value;
        }
    }

    /// <summary>
    /// Same read-once behaviour as RefreshNeeded, kept in its own backing field.
    /// </summary>
    public bool RefreshRequested
    {
        get
        {
            if (this._RefreshRequested)
            {
                this._RefreshRequested = false;
                return true;
            }
            return false;
        }
        set
        {
            this._RefreshRequested = value;
        }
    }
    /// <summary>
    /// Plain flags with no self-clearing; Stop resets both of them.
    /// </summary>
    public bool RefreshInProgress { get; set; }
    public bool NudgeInProgress { get; set; }
    private bool _RefreshNeeded;
    private bool _RefreshRequested;

    protected BaseStorageManager()
    {

    }

    /// <summary>
    /// Moves to the Stop state and clears the in-progress flags; the two read-once refresh flags
    /// keep their values.
    /// </summary>
    public void Stop()
    {
        State = StorageManagerState.Stop;
        RefreshInProgress = false;
        NudgeInProgress = false;
    }

    public StorageManagerState State { get; set; }
    public string StateDescription { get; set; }
    /// <summary>
    /// Precondition for the dialog and pack checks below: UserData and Configuration must be
    /// loaded, since those methods dereference them directly.
    /// </summary>
    public PlayerDataList PlayerDataList { get; set; }
    public UserData UserData { get; set; }
    public string[] BadWords { get; set; }
    public DailyChallengeList DailyChallengeList { get; set; }
    public Configuration Configuration { get; set; }
    /// <summary>
    /// Init returns an IEnumerator, so its work runs only as the enumerator is stepped, as a Unity
    /// coroutine does.
    /// </summary>
    public abstract IEnumerator Init();
    public abstract void Update();
    /// <summary>
    /// The save and change calls report success through a bool callback; several make the callback
    /// optional with a null default.
    /// </summary>
    public abstract void ChangeNickname(string newNickname, Action<bool, List<String>> callback);
    public abstract void SaveRosterData(Action<bool> callback = null);
    public abstract void SaveUserStatsData(Action<bool> callback = null);
    public abstract void SaveIAPAmountSpent(Action<bool> callback);
    public abstract void SaveUserProgressionData(Action<bool> callback);
    public abstract void SaveUserAchievementData(Action<bool> callback = null);

    /// <summary>
    /// Returns the sale packs only while the current time lies inside the sale window, both ends
    /// included. With no sale configured, or outside the window, it returns the standard packs.
    /// CurrentDateTime is read once for each bound.
    /// </summary>
    public SoftCurrencyPacks GetSoftCurrencyPacks()
    {
        if (Configuration.SoftCurrencyPacksSale != null && Configuration.SoftCurrencyPacksSale.SaleStartDate <= CurrentDateTime() && Configuration.SoftCurrencyPacksSale.SaleEndDate >= CurrentDateTime())
            return Configuration.SoftCurrencyPacksSale;
        return Configuration.SoftCurrencyPacks;
    }

    /// <summary>
    /// Same rule as GetSoftCurrencyPacks, plus a log line naming which set was chosen.
    /// </summary>
    public HardCurrencyPacks GetHardCurrencyPacks()
    {
        if (Configuration.HardCurrencyPacksSale != null && Configuration.HardCurrencyPacksSale.SaleStartDate <= CurrentDateTime() && Configuration.HardCurrencyPacksSale.SaleEndDate >= CurrentDateTime())
        {
            Debug.Log("Found hard currency packs on sale");
            return Configuration.HardCurrencyPacksSale;
        }
        Debug.Log("Using standard hard currency packs");
        return Configuration.HardCurrencyPacks;
    }

    /// <summary>
    /// Match and game calls: most hand back a GameData or StartGameParams through the callback
    /// instead of a bool.
    /// </summary>
    public abstract void FindRandomMatch(Action<GameData> callback);
    public abstract void CancelRandomMatching(Action<bool> callback);
    public abstract void NicknameMatch(String nickname, Action<StartGameParams> callback);
    public abstract void CreateLeagueGameWithOpponentIDForGivenLeagueID(string strOpponentID, string strLeagueID, string strOpponentLeagueName, DateTime dateTimeLeagueExpires, Action<StartGameParams> callback);
    public abstract void EmailMatch(String email, Action<StartGameParams> callback);
    public abstract void FacebookMatch(String facebookId, String facebookName, String myName, Action<StartGameParams> callback);
    public abstract void GoogleMatch(String googleID, Action<StartGameParams> callback);
    public abstract void RefreshGameList(Action<bool> callback);
    public abstract void LoadActiveGame(GameMetaData gameMetaData, Action<bool> callback);
    public abstract void SaveActiveGame(Action<bool> callback);
    public abstract void SaveActiveGameHitResult(Action<bool> callback);
    public abstract void RegisterEmailPlayer(String email, String password, Action<bool> callback);
    public abstract void LoginEmailPlayer(String email, String password, Action<bool, String> callback);
    public abstract void EmailLogout();
    public abstract String LoginStatus();
    public abstract void SavePitchingRotationData(Action<bool> callback);
    public abstract void SetCurrencies(int hard, int soft, Action<bool> callback);
    public abstract void GetCurrencies(Action<bool> callback);
    public abstract void ApplyCurrencyDelta(ECurrencyType type, int delta, Action<bool> callback, bool suppressCannotAffordDialog = false);
    public abstract void ApplyConsumableDelta(ConsumableType type, int delta, Action<bool> callback, bool suppressCannotAffordDialog = false);
    public abstract void PurchaseFranchiseSlot(Action<bool> callback);
    public abstract void PurchaseFranchisePlayer(bool purchaseWithCoins, FranchisePlayer player, Action<bool> callback);
    public abstract void LoadFreeAgentData(Action<bool> callback);
    public abstract void SaveFreeAgentData(Action<bool> callback = null);
    public abstract void SaveInactivePlayersData(Action<bool> callback = null);

    public abstract void SaveUpgradesData(Action<bool> callback);
    public abstract void SaveGameplanData(Action<bool> callback);

    /// <summary>
    /// The optional flags let callers suppress the insufficient-funds pop-up or use an alternate
    /// in-flow price.
    /// </summary>
    public abstract void BuyConsumablePack(ConsumablePack consumablePack, Action<bool> callback, bool bSupressInsufficientFundsPopup = false, bool bUseInFlowAlternatePrice = false);
    public abstract void BuyBattingBoost(BattingBoost batBoost, Action<bool> callback, bool bSupressInsufficientFundsPopup = false);
    public abstract void UseConsumable(string category, Action<bool> callback);

    public abstract void BuyTournamentGameRestart(int iPrice, bool bHardCurrency, Action<bool> callback);

    public abstract void PurchasePlayerPack(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, int priceSC, int priceHC, Action<bool> callback);
    public abstract void PurchaseUpgrade(EUpgradeCategory category, ECurrencyType currencyType, Action<bool> callback);

    public abstract void ApplyFacebookReward(DraftPick dp, Action<bool> callback);

    public abstract void BuyEnergyRefill(Action<bool> callback);
    
    public abstract void BuyUniform(Uniform uniform, Action<bool> callback);
    public abstract void SaveActiveUniform(Action<bool> callback = null);

    public abstract void Rematch(String opponentId, Action<bool, String> callback);
    public abstract void FacebookRematch(String opponentId, String myName, String facebookName, Action<bool, String> callback);

    public abstract void StartSimGame(bool full, Action<StartGameParams> callback);
    public abstract void StartPlayoffGame(GameData newGame, Action<GameData> callback);
    public abstract void StartTournamentGame(GameData newGame, Action<GameData> callback);
    public abstract void StartPrimeEventGame(GameData newGame, Action<GameData> callback);

    public abstract void SaveDraftPicksOwned(Action<bool> callback);
    public abstract void SaveMysteryBoxesOwned(Action<bool> callback);
    public abstract void AddDraftPickToOwned(DraftPick dp, Action<bool> callback);
    public abstract void AddMysteryBoxToOwned(MysteryBox mb, Action<bool> callback);

    public abstract void SaveConsumablesOwned(Action<bool> callback);

    public abstract void BuyMultiDraft(MultiDraft multiDraft, Action<bool> callback);
    public abstract void BuyDraftPick(DraftPick draftPick, Action<bool> callback);
    public abstract void BuyMysteryBox(MysteryBox mysteryBox, Action<bool> callback);

    public abstract void ConvertHardCurrency(HardToSoftConversionPack pack, Action<bool> callback);

    public abstract void ExpireGame(GameMetaData gameMetaData, Action<bool> callback);

    //IFacebook Methods
    public abstract void FacebookConnect(Action postConnectAction);

    public abstract void FacebookLogout();

    public abstract void NudgeOpponent(GameMetaData gameMetaData, Action<bool> callback);

    public abstract StorageManagerLoginType GetLoginType();
    public abstract String GetLoggedInEmailAddress();

    public abstract void MarkUserAsCannotRate(Action<bool> callback);
    public abstract void MarkUserAsCanRateLater(Action<bool> callback);

    public abstract void SaveABTestGroupInfo(Action<bool> callback);

    public abstract void SaveMiscUserData(Action<bool> callback = null);

    public abstract void SaveUserTieredSpendingData(Action<bool> callback = null);

    public abstract void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(bool bSaveUserTieredSpendingData = false, Action<bool> callback = null);

    public abstract void SaveLeaderboardRewardsClaimed(Action<bool> callback);

    /// <summary>
    /// Decides whether to show the item sale dialog. It reads the last-shown time and sale ID but
    /// never updates them, so the caller has to record the showing.
    /// </summary>
    public bool CheckIfItemSaleDialogShouldBeShown()
    {
        bool bIsDialogShouldBeShown = false;
        ItemSale itemSale = Configuration.ItemSales.GetActiveForRightNow();

        // At most once per 12 hours: a showing 11 hours ago blocks the dialog, one 13 hours ago
        // allows it. With no active sale the result is false.
        if (itemSale != null && CurrentDateTime() - UserData.MiscUserData.ItemSaleDialogLastShown > TimeSpan.FromHours(12))
        {
            // A different sale from the one last shown always qualifies; the same sale qualifies
            // again only when it is almost over.
            if (UserData.MiscUserData.ItemSaleDialogSaleID == null || UserData.MiscUserData.ItemSaleDialogSaleID != itemSale.ID)
            {
                bIsDialogShouldBeShown = true;
            }
            else if (itemSale.SaleIsAlmostOver())
            {
                bIsDialogShouldBeShown = true;
            }
        }
        return bIsDialogShouldBeShown;
    }

    /// <summary>
    /// Scans every league to decide on a league update dialog and fills the outputs. bComplete
    /// marks a finished league with an uncollected reward. lgpdList and strOppName cover games
    /// opponents have played against this user. bTimeRunningOut marks the user's own home games
    /// lagging near expiry. All outputs start cleared, so callers get defined values even when it
    /// returns false.
    /// </summary>
    public bool CheckIfLeagueUpdateDialogShouldBeShown(out bool bComplete, out List<LeagueGameProgressionData> lgpdList, out string strOppName, out bool bTimeRunningOut)
    {
        bool bIsDialogShouldBeShown = false;
        bComplete = false;
        lgpdList = null;
        strOppName = null;
        bTimeRunningOut = false;
        LeagueList leagueList = UserData.LeagueList;
        // An empty league list skips the whole scan and returns false.
        if (leagueList.ToList().Count > 0)
        {
            List<LeagueData> listLeagues = leagueList.ToList();
            foreach (LeagueData leagueData in listLeagues)
            {
                if (leagueData.IsLeagueComplete() == true)
                {
                    // A finished league counts only once it has expired, and only if that expiry
                    // came after the dialog was last shown, so an older league is not reported
                    // again.
                    if (leagueData.ExpirationDateTime > UserData.MiscUserData.LeagueUpdateDialogLastShown && CurrentDateTime() > leagueData.ExpirationDateTime)
                    {
                        LeagueReward rewardForUser = leagueData.GetRewardForUser(UserData.ID);
                        // Shown when the user has no reward entry or the league's reward has not
                        // been collected yet.
                        if (rewardForUser == null ||
                            !leagueData.IsRewardCollected())
                        {
                            bIsDialogShouldBeShown = true;
                            bComplete = true;
                            // Stops at the first such league; lgpdList, strOppName or
                            // bTimeRunningOut set by leagues earlier in the list keep their
                            // values.
                            break;
                        }
                    }

                }
                else
                {
                    // Leagues that are neither complete nor started are skipped.
                    if (leagueData.LeagueStarted == true)
                    {
                        foreach (string strKey in leagueData.LeagueUserDataDictionary.Keys)
                        {
                            LeagueUserData leagueUserData;
                            leagueData.LeagueUserDataDictionary.TryGetValue(strKey, out leagueUserData);
                            // For another member's games, the entries where this user was the
                            // opponent and which completed after the last showing are collected.
                            if (leagueUserData != null && leagueUserData.ID != UserData.ID)
                            {
                                foreach (LeagueGameProgressionData lgpd in leagueUserData.LeagueGameProgressionDataList)
                                {
                                    if (lgpd.OpponentId == UserData.ID && lgpd.CompletionTime > UserData.MiscUserData.LeagueUpdateDialogLastShown)
                                    {
                                        bIsDialogShouldBeShown = true;
                                        if (lgpdList == null)
                                            lgpdList = new List<LeagueGameProgressionData>();
                                        lgpdList.Add(lgpd);
                                        // Overwritten on each match, so with several opponents
                                        // strOppName names the last one found.
                                        strOppName = leagueUserData.Name;
                                    }
                                }
                            }
                            else if (leagueUserData != null && leagueUserData.ID != null && leagueUserData.ID == UserData.ID)
                            {
                                // If myself and have not played enough games and 4 hours away from league expiring, show popup
                                int iNumGamesComplete = leagueUserData.LeagueGameProgressionDataList.Count;
                                // Example: 3 home games played of 5 required, with 3 hours left,
                                // sets bTimeRunningOut; with 5 hours left it does not. An expiry
                                // already passed gives a negative span, which also passes the
                                // check.
                                int iNumGamesToPlay = leagueData.GetTotalNumberOfHomeGamesToPlayInLeague();
                                if (iNumGamesComplete < iNumGamesToPlay)
                                {
                                    TimeSpan ts = leagueData.ExpirationDateTime - CurrentDateTime();
                                    if (ts < TimeSpan.FromHours(4))
                                    {
                                        bIsDialogShouldBeShown = true;
                                        bTimeRunningOut = true;
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
        return bIsDialogShouldBeShown;
    }

    /// <summary>
    /// Checks the tiered spender pop-ups in priority order and stops at the first that says yes.
    /// The order is a completed active event, then an active event, then one becoming active within
    /// twelve hours. Users who are not qualified get false and an empty eventID.
    /// </summary>
    public bool CheckForTieredSpenderEventDialogUpdate(out string eventID)
    {
        bool bIsDialogShouldBeShown = false;
        eventID = string.Empty;
        if (UserData.IsQualifiedForTieredSpenderEvents())
        {
            bIsDialogShouldBeShown = UserData.UserTieredSpendingData.ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out eventID);

            if (!bIsDialogShouldBeShown)
            {
                bIsDialogShouldBeShown = UserData.UserTieredSpendingData.ShouldShowTieredSpenderPopupNowForActiveEvent(out eventID);
            }

            if (!bIsDialogShouldBeShown)
            {
                TieredSpenderEvent upcomingEvent = Configuration.TieredSpenderEvents.GetBecomingActiveWithinNextTwelveHours();
                if (upcomingEvent != null)
                {
                    bIsDialogShouldBeShown = UserData.UserTieredSpendingData.ShouldShowTieredSpenderPopupNowForUpcomingEvent(upcomingEvent);
                    // Only the upcoming-event path sets eventID here; the first two checks write
                    // it through their own out parameters.
                    if (bIsDialogShouldBeShown)
                        eventID = upcomingEvent.ID;

                }
            }
        }
        return bIsDialogShouldBeShown;
    }

    /// <summary>
    /// Advances the daily login streak by at most one day per call, counted from
    /// LoginBonusStartTime rather than from the last call. With LoginBonusDaysSoFar at 2, at least
    /// 3 days must have elapsed. Between 3 and 4 days, the count becomes 3 and true is returned. At
    /// 4 days or more a day was missed: bStreakEnded is set with day 3 and the streak restarts from
    /// now. Under 3 days nothing changes.
    /// </summary>
    public bool CheckForLoginStreakUpdate(out bool bStreakEnded, out int iDayWhenStreakEnded)
    {
        bool bHasLoginStreakUpdate = false;
        DateTime dtLastUpdated = UserData.MiscUserData.LoginBonusStartTime;
        DateTime dtNow = CurrentDateTime();
        bStreakEnded = false;
        iDayWhenStreakEnded = -1;

        int iNumDaysSoFar = UserData.MiscUserData.LoginBonusDaysSoFar + 1;
        // Only this branch changes and saves user data.
        if (dtNow - dtLastUpdated >= TimeSpan.FromDays(iNumDaysSoFar))
        {
            if (dtNow - dtLastUpdated < TimeSpan.FromDays(iNumDaysSoFar + 1))
            {
                // Streak week day added
                UserData.MiscUserData.LoginBonusDaysSoFar++;
                bHasLoginStreakUpdate = true;

                // Past the final configured day the count wraps to 0 and the call returns false;
                // with a final day of 7, reaching 8 wraps.
                if (UserData.MiscUserData.LoginBonusDaysSoFar > Configuration.LoginStreakDays.FinalDay())
                {
                    // Max days consumed and reward should display.
                    UserData.MiscUserData.LoginBonusDaysSoFar = 0;
                    bHasLoginStreakUpdate = false;
                }
            }
            else
            {
                // You've missed a day - restart the streak
                if (UserData.MiscUserData.LoginBonusDaysSoFar > 0)
                {
                    bStreakEnded = true;
                    iDayWhenStreakEnded = iNumDaysSoFar;
                    bHasLoginStreakUpdate = true;
                }
                // The restart happens whether or not a streak was running; with a count of 0 it
                // returns false and reports nothing.
                UserData.MiscUserData.LoginBonusStartTime = dtNow;
                UserData.MiscUserData.LoginBonusDaysSoFar = 0;
            }


            // Saves with no callback, so a failed save is not reported to the caller.
            SaveMiscUserData(null);
        }

        return bHasLoginStreakUpdate;
    }

    /// <summary>
    /// Reports, once per prime event, that a Spring Training event is near its end. The out
    /// parameter always carries the user's prime event data, even when there is no update.
    /// </summary>
    public bool CheckForPrimeEventUpdate(out UserPrimeEventData primeEventData)
    {
        bool bDoesHaveUpdate = false;
        primeEventData = UserData.PrimeEventData;

        if (primeEventData != null)
        {
            // Check if we should show the prime event has a few more hours to go (before it closes, so they hopefully still
            // play a game)
            if (primeEventData.State == PrimeEventState.SpringTraining)
            {
                PrimeEventConfig primeEvent = Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);
                if (primeEvent != null)
                {
                    TimeSpan tsEndTimeLeft = primeEventData.GetTimeLeft();
                    // The window comes from the event config: with
                    // MaxHoursBeforeEventToShowAlertPopup at 6, 5 hours left qualifies and 7 hours
                    // does not.
                    if (tsEndTimeLeft < TimeSpan.FromHours(primeEvent.MaxHoursBeforeEventToShowAlertPopup))
                    {
                        if (UserData.MiscUserData.PrimeEventDialogSaleID == null || UserData.MiscUserData.PrimeEventDialogSaleID != primeEvent.ID)
                        {
                            bDoesHaveUpdate = true;
                            // Recording the event ID here keeps the alert from repeating for the
                            // same event; the save below persists it.
                            UserData.MiscUserData.PrimeEventDialogSaleID = primeEvent.ID;
                        }
                    }
                }
            }
        }

        if (bDoesHaveUpdate)
            SaveMiscUserData(null);

        return bDoesHaveUpdate;
    }

    /// <summary>
    /// Time source for every check above; sale windows, throttles and streaks all depend on what
    /// the subclass returns.
    /// </summary>
    public abstract DateTime CurrentDateTimeWithMinValue();
    public abstract DateTime CurrentDateTime();
    public abstract DateTime CurrentStartDateTimePT();


    public abstract RewardData AwardReward(RewardData reward, Action<bool> callback);

    public abstract void AwardListOfRewards(RewardData[] listRewardsData, Action<bool> callback);

    public abstract void AwardSpecialtyPack(SpecialtyPack pack, Action<bool> callback);

    public abstract void AddToLeaderboardEntry(int hits, int runs, int wins, Action<bool> callback);

    public abstract void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency, Action<LeaderboardData> callback);


    public abstract void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, Action<bool> callback);

    public abstract void GetOpponentsForTournament(BracketTournament bracketTournament, Action<List<UserDataForTournament>> callback);

    public abstract void GetOpponentsForPrimeEventRank(int iDivisionRank, Action<List<UserDataForTournament>> callback);

    // EmailPassword recovery
    public abstract void ForgotEmailPassword(String email, Action<bool, string, string> callback);
    public abstract void UpdateEmailPassword(String email, String oldPassword, String newPassword, Action<bool, string> callback);
    // Turn Notification
    public abstract void SendTurnPushNotification(String recepientId, String message, bool forNewGame, Action<bool> callback);
    /// <summary>
    /// Constrained so that T is a Serializable of itself.
    /// </summary>
    public abstract void SaveUserAttribute<T>(Serializable<T> attribute, Action<bool> callback = null) where T : Serializable<T>;
    public abstract void SaveUserStringAttribute(String attributeName, String attributeValue, Action<bool> callback);

    public abstract void StartSinglePlayerTournament(BracketTournament bracketTournament, Action<bool> callback);

    public abstract void GetOpponentsForPrimeEventForDivisionRank(int iDivisionRank, Action<bool> callback);

    public abstract void JoinLeague(String LeagueTypeId, ECurrencyType currencyType, string strBucket, Action<bool> callback);

    public abstract void RemoveFromLeague(LeagueData leagueData, Action<bool> callback);

    public abstract void UpdateLeagueUserData(LeagueData LeagueData, Action<bool> callback);

    public abstract void RefreshLeagues(Action<bool> callback);

    public abstract void AcceptGameInvites();

    public abstract void SetEventLeaderboardEntry(String eventId, int points, Action<bool> callback);

    public abstract void GetEventLeaderboardEntries(UserPrimeEventData primeEvent, Action<UserPrimeEventData, LeaderboardData> callback);

    public abstract void GetWelcomePackAttributes(Action<int, int> callback);

    /// <summary>
    /// Protected hook for the subclasses' purchase code. It takes the transaction, the game actions
    /// for provisioning the user, and separate callbacks for completion, cannot-afford and success.
    /// </summary>
    protected abstract void DoPurchaseFlow(TransactionDefinition transaction, List<GameAction> provisionUserGameActions, Action<bool> generalCompleteCallback, Action<Action<bool>, bool, int[], TransactionType> cannotAffordCallback, Func<Action<bool>, bool> transactionSuccessCallback, bool suppressNotEnoughSpentDialog = false);
}
