using System;
using System.Xml.Serialization;

/// <summary>
/// What a daily challenge objective asks for: Amount times the action Target. Description is the
/// localization key of the text shown for it.
/// </summary>
[Serializable]
[XmlType("Requirement")]
public class Requirement
{
    /// <summary>
    /// Actions a challenge can count; the Meta ones are counted by the menus as the user does them,
    /// the others (named as the EStats they read) by GameplayManager from the user's team in a game.
    /// </summary>
    public enum TargetType
    {
        None,
        PlayRandomGame,
        PlayBonusGame,
        PlayQuickBonusGame,
        Buy499GoldPack,
        Buy3PlayerPack,
        View3PlayerPacks,
        BuyFreeAgent,
        BuyFranchisePlayer,
        BuyFranchisePlayerSlot,
        BuyOpenNumber1Pick,
        BuyOpen1stRoundPick,
        BuyOpen2ndRoundPick,
        BuyOpenLateRoundPick,
        BuyPositionalDraft,
        BuyOpenMultiDraft,
        BuyOpenMysteryBoxAny,
        BuyUniform,
        BuyUpgradeAny,
        BuyOffensiveUpgradeAny,
        BuyDefensiveUpgradeAny,
        BuyUpgradeHittingCoach,
        BuyUpgradePitchingCoach,
        BuyUpgradeBaseCoach,
        BuyUpgradeTrainer,
        BuyUpgradePitchCalling,
        BuyUpgradeCatcherArm,
        BuyUpgradeInfieldHands,
        BuyUpgradeOutfieldHands,
        BuyUpgradeOutfieldArms,
        ChangeGameplanBuntingSetting,
        ChangeGameplanStealingSetting,
        ChangeGameplanInfieldInSetting,
        ChangeGameplanInfieldShiftSetting,
        ChangeGameplanIntentionalWalkSetting,
        TradeInactives,
        ViewDailyLeaderBoards,
        ViewWeeklyLeaderBoards,
        ViewEliteDrafts,
        ViewFreeGold,
        ViewPlayerCard,
        ViewStatsMenu,
        ViewStoreUniforms,
        Hits,
        HomeRuns,
        RBIs,
    }

    [XmlAttribute("Target")]
    public TargetType Target { get; set; }

    [XmlAttribute("Amount")]
    public int Amount { get; set; }

    [XmlAttribute("Description")]
    public string Description { get; set; }
}
