/*
 * Root of the game configuration read from XML. Each property maps one named child element to its
 * own section type, covering tournaments, leagues, drafts, store packs and prices, consumables,
 * uniforms, rewards, events and other app settings. Other code reaches this object through the
 * storage manager, as BracketTournamentData does for tournaments and ConsumablePack does for packs
 * and item sales. Two helper methods resolve IDs within the draft-pick and mystery-box sections.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("Configuration")]
public class Configuration : Serializable<Configuration>
{
    [XmlElement("BracketTournaments")]
    public BracketTournaments BracketTournaments { get; set; }

    [XmlElement("LocalNotificationConfig")]
    public LocalNotificationConfig LocalNotificationConfig { get; set; }

    [XmlElement("LeagueConfigs")]
    public LeagueConfigs LeagueConfigs { get; set; }

    [XmlElement("NewUserDefaults")]
    public NewUserDefaults NewUserDefaults { get; set; }

    [XmlElement("TradeData")]
    public TradeData TradeData { get; set; }

    [XmlElement("EndOfGameRewardPayoffMappings")]
    public EndOfGameRewardPayoffMappings EndOfGameRewardPayoffMappings { get; set; }

    [XmlElement("MysteryBoxes")]
    public MysteryBoxes MysteryBoxes { get; set; }

    [XmlElement("MultiDrafts")]
    public MultiDrafts MultiDrafts { get; set; }

    /// <summary>
    /// Three properties share the DraftPicks type but read different element names, so the same
    /// structure is loaded from three separate XML sections.
    /// </summary>
    [XmlElement("DraftPicks")]
    public DraftPicks DraftPicks { get; set; }

    [XmlElement("PositionBasedDraftPicks")]
    public DraftPicks PositionBasedDraftPicks { get; set; }

    [XmlElement("EliteDraftPicks")]
    public DraftPicks EliteDraftPicks { get; set; }

    [XmlElement("FreeAgentCosts")]
    public FreeAgentCosts FreeAgentCosts { get; set; }

    [XmlElement("ConsumablePacks")]
    public ConsumablePacks ConsumablePacks { get; set; }

    [XmlElement("Consumables")]
    public Consumables Consumables { get; set; }

    [XmlElement("Upgrades")]
    public Upgrades Upgrades { get; set; }

    [XmlElement("UpgradeCosts")]
    public UpgradeCosts UpgradeCosts { get; set; }

    [XmlElement("UniformCosts")]
    public UniformCosts UniformCosts { get; set; }

    [XmlElement("RewardPayoffTables")]
    public RewardPayoffTables RewardPayoffTables { get; set; }

    [XmlElement("ProgressionDivisions")]
    public ProgressionDivisions ProgressionDivisions { get; set; }

    [XmlElement("Uniforms")]
    public Uniforms Uniforms { get; set; }

    [XmlElement("SoftCurrencyPacks")]
    public SoftCurrencyPacks SoftCurrencyPacks { get; set; }

    [XmlElement("HardCurrencyPacks")]
    public HardCurrencyPacks HardCurrencyPacks { get; set; }

    /// <summary>
    /// The sale variants reuse the regular pack types under their own element names, which gives a
    /// separate set of sale pack lists.
    /// </summary>
    [XmlElement("SoftCurrencyPacksSale")]
    public SoftCurrencyPacks SoftCurrencyPacksSale { get; set; }

    [XmlElement("HardCurrencyPacksSale")]
    public HardCurrencyPacks HardCurrencyPacksSale { get; set; }

    [XmlElement("HardToSoftConversionPacks")]
    public HardToSoftConversionPacks HardToSoftConversionPacks { get; set; }

    [XmlElement("AchievementRewards")]
    public AchievementRewards AchievementRewards { get; set; }

    /// <summary>
    /// A complete UserData object is embedded in the configuration, using the same type as the
    /// user's own saved data.
    /// </summary>
    [XmlElement("TutorialUserData")]
    public UserData TutorialUserData { get; set; }

    [XmlElement("PlayoffRosters")]
    public PlayoffRosters PlayoffRosters { get; set; }

    [XmlElement("DefaultRosters")]
    public RosterDataList DefaultRosters { get; set; }

    [XmlElement("ABTests")]
    public ABTests ABTests { get; set; }

    [XmlElement("SpecialtyPacks")]
    public SpecialtyPacks SpecialtyPacks { get; set; }

    [XmlElement("LoginStreakDays")]
    public LoginStreakDays LoginStreakDays { get; set; }

    [XmlElement("PlayerPacks")]
    public PlayerPacks PlayerPacks { get; set; }

    [XmlElement("FranchisePlayers")]
    public FranchisePlayers FranchisePlayers { get; set; }

    [XmlElement("BattingBoosts")]
    public BattingBoosts BattingBoosts { get; set; }

    /// <summary>
    /// Searches DraftPicks first and tries PositionBasedDraftPicks only when that returns null.
    /// EliteDraftPicks is never searched. An ID present in both sections resolves to the regular
    /// entry.
    /// </summary>
    public DraftPick GetDraftPick(string ID)
    {
        DraftPick dp = DraftPicks.FindByID(ID);
        if (dp == null)
        {
            dp = PositionBasedDraftPicks.FindByID(ID);
        }
        return dp;
    }

    /// <summary>
    /// Passes straight through to MysteryBoxes.FindByID. Unlike GetDraftPick, it has no second
    /// section to fall back to.
    /// </summary>
    public MysteryBox GetMysteryBox(string ID)
    {
        var mysteryBox = MysteryBoxes.FindByID(ID);
        return mysteryBox;
    }

    [XmlElement("LeaderboardRewards")]
    public LeaderboardRewards LeaderboardRewards { get; set; }

    [XmlElement("TieredSpenderEvents")]
    public TieredSpenderEvents TieredSpenderEvents { get; set; }

    [XmlElement("ItemSales")]
    public ItemSales ItemSales { get; set; }

    [XmlElement("DeepLinkingData")]
    public DeepLinkingData DeepLinkingData { get; set; }

    [XmlElement("MiscAppConfig")]
    public MiscAppConfig MiscAppConfig { get; set; }

    [XmlElement("MiscGameConfig")]
    public MiscGameConfig MiscGameConfig { get; set; }

    [XmlElement("PrimeEventsList")]
    public PrimeEventsList PrimeEventsList { get; set; }

    [XmlElement("WelcomePackages")]
    public WelcomePackages WelcomePackages { get; set; }
}
