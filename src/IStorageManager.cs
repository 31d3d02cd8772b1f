using System;
using System.Collections;
using System.Collections.Generic;
using GameServer;

/// <summary>
/// This interface declares all methods to be used to communicate with the service such as game data and IAP
/// </summary>
public interface IStorageManager
{
    /// <summary>
    /// Run as a coroutine, for example with StartCoroutine; it advances as the service starts up.
    /// </summary>
    IEnumerator Init();

    PlayerDataList PlayerDataList { get; set; }
    UserData UserData { get; set; }

    /// <summary>
    /// Call once per frame to move pending service work along.
    /// </summary>
    void Update();

    // ------------------------------
    // Bad words

    string[] BadWords { get; set; }

    // ------------------------------
    // Nickname

    void ChangeNickname(string newNickname, Action<bool, List<string>> callback);

    /// <summary>
    /// Start the process of finding another player for random match.
    /// </summary>
    /// <param name="callback">Called when matching is completed or canceled</param>
    void FindRandomMatch(Action<GameData> callback);

    /// <summary>
    /// Cancel finding another player for random match.
    /// </summary>
    /// <param name="callback">Called when canceling is completed</param>
    void CancelRandomMatching(Action<bool> callback);

    /// <summary>
    /// Find another player by nickname for gameplay
    /// </summary>
    /// <param name="callback">Called when matching is completed</param>
    void NicknameMatch(string nickname, Action<StartGameParams> callback);

    /// <summary>
    /// Start league game with opponent id and league id
    /// </summary>
    void CreateLeagueGameWithOpponentIDForGivenLeagueID(string strOpponentID, string strLeagueID,
        string strOpponentLeagueName, DateTime dateTimeLeagueExpires, Action<StartGameParams> callback);

    /// <summary>
    /// Find another player by email for gameplay
    /// </summary>
    /// <param name="callback">Called when matching is completed</param>
    void EmailMatch(string email, Action<StartGameParams> callback);


    /// <summary>
    /// Find another player by facebook for gameplay
    /// </summary>
    /// <param name="callback">Called when matching is completed</param>
    void FacebookMatch(string facebookId, string facebookName, string myName, Action<StartGameParams> callback);

    /// <summary>
    /// Save the current DB roster data for the user
    /// </summary>
    /// <param name="callback">Called when saving is completed</param>
    void SaveRosterData(Action<bool> callback);

    /// <summary>
    /// Save the User stats upon playing a game
    /// </summary>
    /// <param name="callback"></param>
    void SaveUserStatsData(Action<bool> callback);

    /// <summary>
    /// Save the current IAP Amount spent data for the user
    /// </summary>
    /// <param name="callback">Called when saving is completed</param>
    void SaveIAPAmountSpent(Action<bool> callback);

    /// <summary>
    /// Save the current User Progression for the User
    /// </summary>
    /// <param name="callback">Called when saving is completed</param>
    void SaveUserProgressionData(Action<bool> callback);

    /// <summary>
    /// Save current user achievements data.
    /// </summary>
    void SaveUserAchievementData(Action<bool> callback);

    /// <summary>
    /// Download game list from Friend or Opponent server
    /// </summary>
    /// <param name="callback">Called when game list arrives</param>
    void RefreshGameList(Action<bool> callback);

    /// <summary>
    /// Load game data from server using given meta data
    /// </summary>
    void LoadActiveGame(GameMetaData gameMetaData, Action<bool> callback);

    /// <summary>
    /// Save active game
    /// </summary>
    /// <param name="callback">Called when save is completed</param>
    void SaveActiveGame(Action<bool> callback);

    /// <summary>
    /// Save only the hit results of active game not other stuff.
    /// </summary>
    /// <param name="callback">Called when save is completed</param>
    void SaveActiveGameHitResult(Action<bool> callback);

    /// <summary>
    /// Register someone as an email player
    /// </summary>
    /// <param name="email"> email address of the new registred user</param>
    /// <param name="password"></param>
    /// <param name="callback">Called when save is completed</param>
    void RegisterEmailPlayer(string email, string password, Action<bool> callback);

    /// <summary>
    /// Login someone as an email player
    /// </summary>
    /// <param name="email"></param>
    /// <param name="password"></param>
    /// <param name="callback">Called when save is completed</param>
    void LoginEmailPlayer(string email, string password, Action<bool> callback);

    /// <summary>
    /// Logout someone as an email player
    /// </summary>
    void EmailLogout();

    /// <summary>
    /// Returns status from service
    /// </summary>
    string LoginStatus();

    /// <summary>
    /// Get user data
    /// </summary>
    /// <param name="withLogin">True if it should login and sync from the server</param>
    void GetUserData(bool withLogin);

    /// <summary>
    /// Save user's pitching rotation
    /// </summary>
    /// <param name="callback">Called when save is completed</param>
    void SavePitchingRotationData(Action<bool> callback);

    /// <summary>
    /// Change the amount of currency
    /// </summary>
    void SetCurrencies(int hard, int soft, Action<bool> callback);

    /// <summary>
    /// Refresh the fields "Balance" and "CurrencyPack"
    /// </summary>
    void GetCurrencies(Action<bool> callback);

    /// <summary>
    /// Add the amount in delta to the specified currency type
    /// </summary>
    void ApplyCurrencyDelta(ECurrencyType type, int delta, Action<bool> callback);

    /// <summary>
    /// Get the latest free agent list from server
    /// </summary>
    void LoadFreeAgentData(Action<bool> callback);

    /// <summary>
    /// Save the current free agent data to the server
    /// </summary>
    void SaveFreeAgentData(Action<bool> callback);

    /// <summary>
    /// Save the current inactive player list to the server.
    /// </summary>
    /// <param name="callback"></param>
    void SaveInactivePlayersData(Action<bool> callback);

    /// <summary>
    /// Buy the given consumable pack
    /// </summary>
    /// <param name="callback">Called when save is completed</param>
    void BuyConsumablePack(ConsumablePack consumablePack, Action<bool> callback, bool bSupressInsufficientFundsPopup = false, bool bUseInFlowAlternatePrice = false);
    /// <summary>
    /// Set bSupressInsufficientFundsPopup to true to avoid showing the lack-of-funds dialog.
    /// </summary>
    void BuyBattingBoost(BattingBoost batBoost, Action<bool> callback, bool bSupressInsufficientFundsPopup = false);

    /// <summary>
    /// Pays iPrice in hard currency when bHardCurrency is true, otherwise in soft currency.
    /// </summary>
    void BuyTournamentGameRestart(int iPrice, bool bHardCurrency, Action<bool> callback);

    /// <summary>
    /// Use one unit of given consumable
    /// </summary>
    /// <param name="category">Category</param>
    /// <param name="callback">Called when save is completed</param>
    void UseConsumable(string category, Action<bool> callback);

    /// <summary>
    /// Buy the given uniform
    /// </summary>
    /// <param name="callback"></param>
    void BuyUniform(Uniform uniform, Action<bool> callback);

    /// <summary>
    /// Save the current uniform to the server
    /// </summary>
    void SaveActiveUniform(Action<bool> callback);

    /// <summary>
    /// Make a rematch from the given opponent
    /// </summary>
    /// <param name="opponentId">User Id of the opponent</param>
    /// <param name="callback">Called when save is completed</param>
    void Rematch(string opponentId, Action<bool> callback);

    /// <summary>
    /// Make a rematch from the given opponent specially for the Facebook Variant
    /// </summary>
    /// <param name="opponentId">User Id of the opponent</param>
    /// <param name="callback">Called when save is completed</param>
    void FacebookRematch(string opponentId, string myName, string facebookName, Action<bool, string> callback);


    /// <summary>
    /// StArt a simulation game
    /// </summary>
    /// <param name="full">Whether to run a full game</param>
    /// <param name="callback">Called when saved is completed</param>
    void StartSimGame(bool full, Action<StartGameParams> callback);

    /// <summary>
    /// These start from a GameData built by the caller and return the game through the callback.
    /// </summary>
    void StartPlayoffGame(GameData newGame, Action<GameData> callback);

    void StartTournamentGame(GameData newGame, Action<GameData> callback);
    void StartPrimeEventGame(GameData newGame, Action<GameData> callback);

    void SaveDraftPicksOwned(Action<bool> callback);
    void AddDraftPickToOwned(DraftPick dp, Action<bool> callback);
    void SaveConsumablesOwned(Action<bool> callback);
    void BuyDraftPick(DraftPick draftPick, Action<bool> callback);

    /// <summary>
    /// Convert hard to soft currency
    /// </summary>
    /// <param name="pack">Conversion pack</param>
    /// <param name="callback">Called when save is completed</param>
    void ConvertHardCurrency(HardToSoftConversionPack pack, Action<bool> callback);

    /// <summary>
    /// Expire the given game
    /// </summary>
    /// <param name="gameMetaData">Game meta data</param>
    /// <param name="callback">Called when save is completed</param>
    void ExpireGame(GameMetaData gameMetaData, Action<bool> callback);

    /// <summary>
    /// postConnectAction runs after the Facebook connection completes.
    /// </summary>
    void FacebookConnect(Action postConnectAction);
    void FacebookLogout();

    void NudgeOpponent(GameMetaData gameMetaData, Action<bool> callback);

    StorageManagerLoginType GetLoginType();

    string GetLoggedInEmailAddress();

    void MarkUserAsCannotRate(Action<bool> callback);
    void MarkUserAsCanRateLater(Action<bool> callback);

    void SaveABTestGroupInfo(Action<bool> callback);
    void SaveMiscUserData(Action<bool> callback);
    void SaveUserTieredSpendingData(Action<bool> callback);
    /// <summary>
    /// Saves several data sets in one call. Tiered spending data is included only when the flag is
    /// true.
    /// </summary>
    void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(bool bSaveUserTieredSpendingData, Action<bool> callback);
    void SaveLeaderboardRewardsClaimed(Action<bool> callback);

    /// <summary>
    /// Time source used by the game, which may differ from the device clock.
    /// </summary>
    DateTime CurrentDateTime();
    void AwardSpecialtyPack(SpecialtyPack pack, Action<bool> callback);

    /// <summary>
    /// Adds to the current leaderboard totals rather than replacing them.
    /// </summary>
    void AddToLeaderboardEntry(int hits, int runs, int wins, Action<bool> callback);
    void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency, Action<LeaderboardData> callback);
    void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, Action<bool> callback);

    void GetOpponentsForTournament(BracketTournament bracketTournament, Action<List<UserDataForTournament>> callback);
    void GetOpponentsForPrimeEventRank(int iDivisionRank, Action<List<UserDataForTournament>> callback);
    /// <summary>
    /// The callback's two strings carry extra result text alongside success.
    /// </summary>
    void ForgotEmailPassword(string email, Action<bool, string, string> callback);
    void UpdateEmailPassword(string email, string oldPassword, string newPassword, Action<bool, string> callback);
    void SendTurnPushNotification(string recepientId, string message, Action<bool> callback);
}
