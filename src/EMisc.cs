/// <summary>
/// Starts at 1, so a default zero value is not any named state.
/// </summary>
public enum ActionState { Created = 1, Started, Finished, Terminated }
public enum BallStatus { InAir, LandedFair, WallFair, HomeRunDouble, HomeRun, LandedFoul, WallFoul, OverWallFoul }
public enum ConsumableType { FRANCHISE_PLAYER_COIN, BONUS_GAME, ICE_WRAP, ENERGY_BAR, GREEN_RING, BLUE_RING, PURPLE_RING, COUNT }
/// <summary>
/// Entries are presumably kept by position, since groups are stored per player (see ABTestGroups).
/// Add new groups only before Control to keep the existing values.
/// </summary>
public enum EABTestGroup
{
    None,
    Test,           // Tiered Spending ShowRunRate enabled
    Test2,          // Tiered Spending HidesRunRate disabled
    Test3,
    Test4,
    Test5,
    Test6,
    Test7,
    Test8,
    Control,        // Tiered Spending ShowRunRate disabled
    NotInvolved
}

public enum EAchSortCategory { Beginner, Advanced, Expert }
public enum EAchievements
{
    /// <summary>
    /// The trailing numbers give the integer value of each entry. Inserting or reordering entries
    /// would shift every later value.
    /// </summary>
    TotalUserWins,                                // 0
    TotalUserGamesPlayed,
    TotalUserTeamRunsScored,
    TotalUserTeamPitchingShutouts,
    TotalUserTeamSacrifices,
    TotalUserTeamCompleteGames,
    TotalUserTeamTriples,
    TotalUserTeamOutfieldAssists,
    TotalUserTeamHitByPitches,
    TotalUserTeamPitchingQualityStarts,
    TotalUserTeamPitchingSaves,

    TotalTeamHitsInAGame,                         // 11
    TotalTeamHRsInAGame,
    TotalTeamRunsInAGame,
    TotalTeamDoublesInAGame,
    TotalTeamTriplesInAGame,
    TotalTeamWalksInAGame,
    TotalTeamSBsInAGame,

    LongestUserWinStreak,                         // 18

    CareerHitsByAPlayer,                          // 19
    CareerHRsByAPlayer,                           // 20
    CareerRBIsByAPlayer,                          // 21
    CareerPitchingStrikeoutsByAPlayer,            // 22
}

public enum EBodyType { Short, Skinny, Average, Fat, Muscular }
public enum EBracketTournamentStatus
{
    NotInTournament,
    NeedGameCreated,
    GameInProgress,
    ReadyToCollectReward,
}
public enum ECurrencyType { HARD, SOFT }

public enum EDeliveryType { Stretch, Windup, Pickoff }
public enum EDialogPurchaseCurrencyMode
{
    HardCurrencyMode,
    SoftCurrencyMode,
    ConvertHardToSoftMode,
}
/// <summary>
/// Keys are matched by their integer position with the game server, so only append new keys. Moving
/// or removing one would make the server read a different attribute.
/// </summary>
public enum ETelbeToGroupAttributeKey
{
    //order of these should match with the game server web service

    GameMetaData,
    GameData,
    HomeTeamLastNudged,
    VisitingTeamLastNudged,
    GameHitResult,

    // this indicates that the value being stored is compressed using the DotZLib. 
    // if the value is stored as a numbers array, the array will be of bytes
    // if the values is as a json string, ASCII characters will be used
    Compressed,

    GameMetaDataCompressed,         // applicable to gamemanagement server
    GameDataCompressed,             // applicable to gamemanagement server
    GameHitResultCompressed,        // applicable to gamemanagement server
    NextTurnUserId,
};
/// <summary>
/// Position must match the service side, so add new keys at the end only.
/// </summary>
public enum ETelbeToPlayerAttributeKey
{
    //order of these must match with Telbeto's Java code
    TelbetoInitialized,
    Roster, UserStatData,
    AgainstTeamStats, ForTeamStats, PlayerStats,
    PitchingRotationData,
    InactivePlayers,
    FreeAgentData,
    UpgradesOwned,
    GameplanData,
    ConsumablesOwned,
    UniformsOwned,
    ActiveUniformID,
    DraftPicksOwned,
    UserProgressionData,
    UserHasMonetized,
    AmountUserHasSpentInIAP,
    ABTestGroups,
    UserAchievementData,
    MiscUserData,
    LeaderboardRewardsClaimed,
    SaveUserTieredSpendingData,
    FranchiseRosterData,
    BracketTournamentData,
    UserEnergyData,
    UserPrimeEventData,
    UserDailyChallengeData,
    FBBusinessToken,
    MysteryBoxesOwned,
};
public enum EHandedness { Right, Left, Both }
/// <summary>
/// Starts at -1, so Center is 2 and the range runs from -1 to 5. Values are signed, so don't cast
/// them to an unsigned index without an offset.
/// </summary>
public enum EHorizontalTarget { PitchoutLeft = -1, FarLeft, NearLeft, Center, NearRight, FarRight, PitchoutRight }
/// <summary>
/// Start and None are other names for BeginningOfGame, which is the one saved.
/// </summary>
public enum EInningHalf { BeginningOfGame, Top, Middle, Bottom, End, Start = BeginningOfGame, None = BeginningOfGame }
public enum IAPEngagementType
{
    NONE,   // no IAP lightbox will be displayed
    OVERLAY,  // IAP banner will be displayed on the top of the main menu. when user closes the banner, multi deal lightbox will be shown.
    END_CARD,   // IAP lightbox will be shown after rv ad play video page has been complete. 
    //      if user dismisses the end card lightbox within 30 secs of the last ad played, IAP offers will be shown. Otherwise, main menu.

    AUTOMATIC,  // IAP banner will be shown on the top of the main menu if user has monetized, otherwise, will be same as overlay mode...
}
public enum ELeaderboardScope { Daily, Weekly, AllTime }
public enum ELeaderboardRecency { Current, Previous }
public enum ELeaderboardType { Runs, Hits, Wins }
public enum ELeagueStatus
{
    WaitingForOthersToJoin,
    InProgress,
    WaitingForRemainingResults,
    WaitingToCollectReward,
    Done,
}
[System.Serializable]
[System.Xml.Serialization.XmlType("PitchType")]
public enum EPitchType
{
    Fastball, Curve, Changeup, Knuckleball, Slider,
    Sinker, Cutter, Splitter, Screwball,
    TwoSeamFastball,
    TailingFastball,
    MovingFastball,
    Forkball,
    Slurve,
    CircleChange,
    TwelveToSixCurve,
    SidearmCurve,
    Palmball,
    Spitball,
}
public enum EPitchStyle { Fastball, FastMovement, SlowMovement, Change, Special }

/// <summary>
/// Bit flags, so one player can hold several positions, e.g. FirstBase | Outfield = 258. All is
/// 16383, which is all fourteen bits from 1 to 8192. A new flag must also be added to All.
/// </summary>
[System.Flags]
public enum EPlayerPosition
{
    None = 0,
    Catcher = 1,
    FirstBase = 2,
    SecondBase = 4,
    ThirdBase = 8,
    Shortstop = 16,
    LeftField = 32,
    CenterField = 64,
    RightField = 128,
    Outfield = 256,
    DesignatedHitter = 512,
    Starter = 1024,
    LongRelief = 2048,
    MiddleRelief = 4096,
    ShortRelief = 8192,
    All = 16383,
};
/// <summary>
/// Consecutive slot indexes from 0 to 22. Sub1 to Sub3 sit between the fielders and the pitchers,
/// and Inactive is last.
/// </summary>
public enum ERosterPositionType
{
    Catcher = 0,
    FirstBase,
    SecondBase,
    ThirdBase,
    Shortstop,
    LeftField,
    CenterField,
    RightField,
    DesignatedHitter,
    Sub1,
    Sub2,
    Sub3,
    SP1,
    SP2,
    SP3,
    SP4,
    SP5,
    LongRelief,
    RP1,
    RP2,
    SetupMan,
    Closer,
    Inactive,    // Last index so it's easier to add to Sub as needed
    CL = Closer,   // other name for Closer; Closer is the one saved
};
public enum ESkinTone { Dark, Medium, Light }

/// <summary>
/// Batting stats come first, then pitching, fielding and team stats. Code that relies on values or
/// ranges needs care when entries are inserted.
/// </summary>
public enum EStats
{
    GamesPlayed,
    PlateAppearances,
    AtBats,
    Hits,
    BattingAverage,
    HomeRuns,
    RBIs,
    Doubles,
    Triples,
    Walks,
    SacrificeFlies,
    HitByPitches,
    OnBasePercentage,
    SluggingPercentage,
    OnBasePlusSlugging,
    StolenBases,
    CaughtStealing,
    StolenBasePercentage,
    AtBatsVsLHP,
    HitsVsLHP,
    BattingAverageVsLHP,
    AtBatsVsRHP,
    HitsVsRHP,
    BattingAverageVsRHP,
    AtBatsPerHR,
    TotalBases,

    // Pitching Stats
    TotalBattersFaced,
    AtBatsPitched,
    OutsPitched,
    InningsPitched,
    EarnedRuns,
    EarnedRunAverage,
    Wins,
    Losses,
    Saves,
    PitchingWalks,
    PitchingStrikeouts,
    PitchingStrikeoutToWalkRatio,
    PitchingHitsAllowed,
    Whip,
    GamesStarted,
    BattingAverageAgainst,
    Holds,
    BlownSaves,

    // Fielding Stats
    Errors,
    GreatPlays,
    PoorPlays,

    // Team Stats
    Runs,
    HomeRunsPerGame,
    RunsPerGame,
    HitsPerGame,
    WalksPerGame,
    StrikeoutsPerGame,
    StealsPerGame,
    ErrorsPerGame,
    GreatPlaysPerGame,
    PoorPlaysPerGame,
    PitchingStrikeoutsPer9Innings,
    SavePercentage,
    QualityStarts,
    CompleteGames,
    Shutouts,
    SacrificeBunts,
    OutfieldAssists,
    PitchingHitByPitches,
}
public enum EUpgradeCategory
{
    PitchingCoach,
    HittingCoach,
    BaseCoach,
    Trainer,
    PitchCalling,
    CatcherArm,
    InfieldHands,
    OutfieldHands,
    OutfieldArms,
}

public enum EUserAchievementLevel
{
    None,
    Bronze,
    Silver,
    Gold
};

public enum EVerticalTarget { VeryLow, Low, Medium, High, VeryHigh }

public enum MatchType
{
    Friend,
    RandomOpponent,
    Rematch,
    Simulation,
    PlayoffSimulation,
    Tutorial,
    TournamentSimulation,
    LeagueSimulation,
    PrimeEventSimulation,
    Unknown = Friend,   // other name for Friend; Friend is the one saved
}
public enum PositionUnit { TOP_STARTERS, SECONDARY_STARTERS, SHORT_RELIEVERS, LONG_RELIEVERS, UPTHEMIDDLE, POWERPOSITIONS, OUTFIELD };
public enum RewardType
{
    Nothing,
    SoftCurrency,
    HardCurrency,
    Number1DraftPick,
    FirstRoundDraftPick,
    SecondRoundDraftPick,
    LateRoundDraftPick,
    EnergyBar,
    BonusGame,
    IceWrap,
    FranchisePlayerCoin,
    GreenRing,
    BlueRing,
    PurpleRing,
    MysteryBox
}

/// <summary>
/// ERROR is 0, so a default-initialised value reads as an error.
/// </summary>
public enum TransactionType { ERROR, CONSUMABLE, CURRENCY }
public enum VideoRewardType { Gold, Tournament, Prime, Energy, None }
