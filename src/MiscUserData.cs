using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Saved per account as XML. Attribute names are the stored keys, so renaming one loses that value
/// in existing saves, and a newly added field reads as its default (false, 0, null or DateTime
/// minimum).
/// </summary>
[System.Serializable]
[XmlTypeAttribute("MiscUserData")]
public class MiscUserData : Serializable<MiscUserData>
{
    // -------
    // OPTION1
    // -------
    [XmlAttribute("HasOpenedAnyDraftPick")]
    public bool HasOpenedAnyDraftPick { get; set; }

    [XmlAttribute("HasOpenedAMysteryBox")]
    public bool HasOpenedAMysteryBox { get; set; }

    // ----------
    // WHATS NEW1
    // ----------
    [XmlAttribute("WhatsNewVersionOneDotOneScreenShownToUser")]
    public bool WhatsNewVersionOneDotOneScreenShownToUser { get; set; }

    // ----------
    // WHATS NEW3
    // ----------
    [XmlAttribute("WhatsNewVersionOneDotThreeScreenShownToUser")]
    public bool WhatsNewVersionOneDotThreeScreenShownToUser { get; set; }

    // ------
    // RATING
    // ------
    [XmlElement("RatedAppVersion")]
    private string _ratedAppVersion;

    // --------
    // STORE HC
    // --------
    [XmlAttribute("StarterPackPurchased")]
    public bool StarterPackPurchased { get; set; }

    [XmlAttribute("SemiProPackPurchased")]
    public bool SemiProPackPurchased { get; set; }

    [XmlAttribute("ProPackPurchased")]
    public bool ProPackPurchased { get; set; }

    [XmlAttribute("WhalePackPurchased")]
    public bool WhalePackPurchased { get; set; }

    [XmlAttribute("MVPPackPurchased")]
    public bool MVPPackPurchased { get; set; }

    [XmlAttribute("MiniPackPurchased")]
    public bool MiniPackPurchased { get; set; }

    [XmlAttribute("BoostPackPurchased")]
    public bool BoostPackPurchased { get; set; }

    [XmlAttribute("BullpenPackPurchased")]
    public bool BullpenPackPurchased { get; set; }

    [XmlAttribute("StartingRotationPackPurchased")]
    public bool StartingRotationPackPurchased { get; set; }

    [XmlAttribute("PennantRacePackPurchased")]
    public bool PennantRacePackPurchased { get; set; }

    [XmlAttribute("FranchisePackLastPurchaseTime")]
    public DateTime FranchisePackLastPurchaseTime { get; set; }

    [XmlAttribute("DynastyPackLastPurchaseTime")]
    public DateTime DynastyPackLastPurchaseTime { get; set; }

    [XmlAttribute("MultiDraftPickPackPurchased")]
    public bool MultiDraftPickPackPurchased { get; set; }

    [XmlAttribute("UserDivisionRankWhenMultiDraftPickPackPurchased")]
    public int UserDivisionRankWhenMultiDraftPickPackPurchased { get; set; }

    [XmlAttribute("iHOFPackPurchased")]
    public int iHOFPackPurchased { get; set; }

    [XmlAttribute("iOverallWinsWhenHOFPackPurchased")]
    public int iOverallWinsWhenHOFPackPurchased { get; set; }

    [XmlAttribute("iOverallWinsWhenLegendPackPurchased")]
    public int iOverallWinsWhenLegendPackPurchased { get; set; }

    // ------------
    // HARD CURRENCY
    // ------------
    [XmlAttribute("MountainOfGoldPurchased")]
    public bool MountainOfGoldPurchased { get; set; }

    [XmlAttribute("TonOfGoldPurchased")]
    public bool TonOfGoldPurchased { get; set; }

    [XmlAttribute("PileOfGoldPurchased")]
    public bool PileOfGoldPurchased { get; set; }

    [XmlAttribute("HeapOfGoldPurchased")]
    public bool HeapOfGoldPurchased { get; set; }

    [XmlAttribute("StackOfGoldPurchased")]
    public bool StackOfGoldPurchased { get; set; }

    // ---------------
    // VARYING GROWING
    // ---------------

    // First Time Purchases
    [XmlAttribute("HEAP_GOLD_VGP_10Purchased")]
    public bool HEAP_GOLD_VGP_10Purchased { get; set; }

    /// <summary>
    /// Extra added on top of the original OMG set because first we did away with VGP_0
    /// so that needed changing, then we added additional purchases (still count as being
    /// a first purchase) but this time for hard currency.
    /// </summary>
    [XmlAttribute("PILE_GOLD_VGP_10Purchased")]
    public bool PILE_GOLD_VGP_10Purchased { get; set; }

    /// <summary>
    /// Extra added on top of the original OMG set because first we did away with VGP_0
    /// so that needed changing, then we added additional purchases (still count as being
    /// a first purchase) but this time for hard currency.
    /// </summary>
    [XmlAttribute("TON_GOLD_VGP_10Purchased")]
    public bool TON_GOLD_VGP_10Purchased { get; set; }

    /// <summary>
    /// Extra added on top of the original OMG set because first we did away with VGP_0
    /// so that needed changing, then we added additional purchases (still count as being
    /// a first purchase) but this time for hard currency.
    /// </summary>
    [XmlAttribute("MOUNTAIN_GOLD_VGP_10Purchased")]
    public bool MOUNTAIN_GOLD_VGP_10Purchased { get; set; }

    // Tiered Spender Event VGP_30 Purchases

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// First key is Tiered Spender Event ID.
    /// </summary>
    [XmlElement("HEAP_GOLD_VGP_30_TSE_Purchases")]
    public SerializableDictionary<string, bool> HEAP_GOLD_VGP_30_TSE_Purchases = new SerializableDictionary<string, bool>();

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// First key is Tiered Spender Event ID.
    /// </summary>
    [XmlElement("PILE_GOLD_VGP_30_TSE_Purchases")]
    public SerializableDictionary<string, bool> PILE_GOLD_VGP_30_TSE_Purchases = new SerializableDictionary<string, bool>();

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// First key is Tiered Spender Event ID.
    /// </summary>
    [XmlElement("TON_GOLD_VGP_30_TSE_Purchases")]
    public SerializableDictionary<string, bool> TON_GOLD_VGP_30_TSE_Purchases = new SerializableDictionary<string, bool>();

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// First key is Tiered Spender Event ID.
    /// </summary>
    [XmlElement("MOUNTAIN_GOLD_VGP_30_TSE_Purchases")]
    public SerializableDictionary<string, bool> MOUNTAIN_GOLD_VGP_30_TSE_Purchases = new SerializableDictionary<string, bool>();

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// </summary>
    public bool GetHEAP_GOLD_VGP_30_TSE_Purchases(string key)
    {
        // A missing event ID reads as not purchased, the same as a stored false.
        bool bResult = false;
        if (HEAP_GOLD_VGP_30_TSE_Purchases.TryGetValue(key, out bResult))
        {
            return bResult;
        }
        return false;
    }

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// </summary>
    public bool GetPILE_GOLD_VGP_30_TSE_Purchases(string key)
    {
        // A missing event ID reads as not purchased, the same as a stored false.
        bool bResult = false;
        if (PILE_GOLD_VGP_30_TSE_Purchases.TryGetValue(key, out bResult))
        {
            return bResult;
        }
        return false;
    }

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// </summary>
    public bool GetTON_GOLD_VGP_30_TSE_Purchases(string key)
    {
        // A missing event ID reads as not purchased, the same as a stored false.
        bool bResult = false;
        if (TON_GOLD_VGP_30_TSE_Purchases.TryGetValue(key, out bResult))
        {
            return bResult;
        }
        return false;
    }

    /// <summary>
    /// VGP_30 can only be bought against a tiered spender event.
    /// </summary>
    public bool GetMOUNTAIN_GOLD_VGP_30_TSE_Purchases(string key)
    {
        // A missing event ID reads as not purchased, the same as a stored false.
        bool bResult = false;
        if (MOUNTAIN_GOLD_VGP_30_TSE_Purchases.TryGetValue(key, out bResult))
        {
            return bResult;
        }
        return false;
    }

    /// <summary>
    /// Used for previous purchase counts.
    /// Another one added to this because VGP_0 had to be removed.
    /// </summary>
    public const int STACK_GOLD_VGP_20MaxPurchaseCount = 2;

    /// <summary>
    /// Used for previous purchase counts.
    /// Another one added to this because VGP_0 had to be removed().
    /// </summary>
    public const int HEAP_GOLD_VGP_10MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// Another one added to this because VGP_0 had to be removed().
    /// </summary>
    public const int HEAP_GOLD_VGP_20MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// Another one added to this because VGP_0 had to be removed().
    /// </summary>
    public const int HEAP_GOLD_VGP_30MaxPurchaseCount = int.MaxValue;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int PILE_GOLD_VGP_10MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int PILE_GOLD_VGP_20MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int PILE_GOLD_VGP_30MaxPurchaseCount = int.MaxValue;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int TON_GOLD_VGP_10MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int TON_GOLD_VGP_20MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int TON_GOLD_VGP_30MaxPurchaseCount = int.MaxValue;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int MOUNTAIN_GOLD_VGP_10MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int MOUNTAIN_GOLD_VGP_20MaxPurchaseCount = 3;

    /// <summary>
    /// Used for previous purchase counts.
    /// We added this one to extra purchases for the same items in Hard Currency mode.
    /// </summary>
    public const int MOUNTAIN_GOLD_VGP_30MaxPurchaseCount = int.MaxValue;

    /// <summary>
    /// The number of wins needed before position draft picks are shown.
    /// </summary>
    public const int MIN_WINS_TO_DISPLAY_POSITION_DRAFT_PICKS = 5;

    /// <summary>
    /// Used for BASEBALL Game VGP Countdown Timer for Heap Of Gold when you buy within a certain time period.
    /// </summary>
    [XmlAttribute("BASEBALL_HEAP_GOLD_VGP_10LastPurchaseTime")]
    public DateTime BASEBALL_HEAP_GOLD_VGP_10LastPurchaseTime { get; set; }

    // Previous Purchase Counts
    [XmlAttribute("STACK_GOLD_VGP_20PurchaseCount")]
    public int STACK_GOLD_VGP_20PurchaseCount { get; set; }

    [XmlAttribute("HEAP_GOLD_VGP_10PurchaseCount")]
    public int HEAP_GOLD_VGP_10PurchaseCount { get; set; }

    [XmlAttribute("HEAP_GOLD_VGP_20PurchaseCount")]
    public int HEAP_GOLD_VGP_20PurchaseCount { get; set; }

    [XmlAttribute("HEAP_GOLD_VGP_30PurchaseCount")]
    public int HEAP_GOLD_VGP_30PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("PILE_GOLD_VGP_10PurchaseCount")]
    public int PILE_GOLD_VGP_10PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("PILE_GOLD_VGP_20PurchaseCount")]
    public int PILE_GOLD_VGP_20PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("PILE_GOLD_VGP_30PurchaseCount")]
    public int PILE_GOLD_VGP_30PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("TON_GOLD_VGP_10PurchaseCount")]
    public int TON_GOLD_VGP_10PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("TON_GOLD_VGP_20PurchaseCount")]
    public int TON_GOLD_VGP_20PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("TON_GOLD_VGP_30PurchaseCount")]
    public int TON_GOLD_VGP_30PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("MOUNTAIN_GOLD_VGP_10PurchaseCount")]
    public int MOUNTAIN_GOLD_VGP_10PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("MOUNTAIN_GOLD_VGP_20PurchaseCount")]
    public int MOUNTAIN_GOLD_VGP_20PurchaseCount { get; set; }

    /// <summary>
    /// Added to original OMG extra purchases.
    /// </summary>
    [XmlAttribute("MOUNTAIN_GOLD_VGP_30PurchaseCount")]
    public int MOUNTAIN_GOLD_VGP_30PurchaseCount { get; set; }

    // -------------
    // WINS COUNTERS
    // -------------
    // StoreFranchisePlayersMostRecentStartTime is to avoid the case of the user buying more than one pack
    // of pitchers etc. while at the store screen the first time before leaving and coming back and getting
    // a new batch. We want them to be able to buy several before being switched to new ones. We increment
    // the overall wins counter as soon as they have had a first purchase, we also record the start time of
    // this first purchase. We then use subsequent purchases to work out if it's the first in this instance
    // (then they get the players included in those fresh from the overall wins counter) or they are 
    // just buying another from the same batch.
    [XmlAttribute("LoginBonusStartTime")]
    public DateTime LoginBonusStartTime { get; set; }

    /// <summary>
    /// Goes from 1 - 31
    /// </summary>
    [XmlAttribute("LoginBonusDaysSoFar")]
    public int LoginBonusDaysSoFar { get; set; }

    [XmlAttribute("OverallLogins")]
    public int OverallLogins { get; set; }

    /// <summary>
    /// Compared with later purchase times to tell a repeat buy from the same batch apart from a
    /// first buy that starts a new batch.
    /// </summary>
    [XmlAttribute("StoreFranchisePlayersMostRecentStartTime")]
    public DateTime StoreFranchisePlayersMostRecentStartTime { get; set; }

    // zero-based : the user's franchise choice will start from here
    [XmlAttribute("StoreFranchisePlayersFirstIndex")]
    public int StoreFranchisePlayersFirstIndex { get; set; }

    // -------------------
    // PACK EXTRAS CONTROL
    // -------------------
    [XmlAttribute("ItemSaleDialogSaleID")]
    public string ItemSaleDialogSaleID { get; set; }

    /// <summary>
    /// Paired with ItemSaleDialogSaleID to time how often the sale dialog comes back.
    /// </summary>
    [XmlAttribute("ItemSaleDialogLastShown")]
    public DateTime ItemSaleDialogLastShown { get; set; }

    // ------------------
    // FRANCHISE COIN
    // ------------------
    [XmlAttribute("AwardedFirstFranchiseCoin")]
    public bool AwardedFirstFranchiseCoin { get; set; }

    /// <summary>
    /// Used only if the Configuration Ads Settings IsFranchiseCoinPurchaseInFranchisePackEnabled as that
    /// will then be the only way they can ever get one. Then I need to make sure they at least get one
    /// in the free set, and after that only if they pay for a franchise pack.
    /// </summary>
    [XmlAttribute("HasGottenFranchisePlayer")]
    public bool HasGottenFranchisePlayer { get; set; }

    [XmlAttribute("FrachisePlayerRunningOutLastShown")]
    public DateTime FrachisePlayerRunningOutLastShown { get; set; }

    [XmlAttribute("FranchisePlayerRunningOutLastID")]
    public string FranchisePlayerRunningOutLastID { get; set; }

    // --------------------
    // BANNER NOTIFICATIONS
    // --------------------
    [XmlAttribute("PersonalTieredSpenderEventID")]
    public string PersonalTieredSpenderEventID { get; set; }

    /// <summary>
    /// The start and end of the user's own tiered spender event, kept with its ID above.
    /// </summary>
    [XmlAttribute("PersonalTieredSpenderEventStartTime")]
    public DateTime PersonalTieredSpenderEventStartTime { get; set; }

    [XmlAttribute("PersonalTieredSpenderEventEndTime")]
    public DateTime PersonalTieredSpenderEventEndTime { get; set; }

    // -------------
    // DRAFT PICK PURCHASE COUNTER
    // -------------
    [XmlAttribute("FirstFewDraftPickCounter")]
    public int FirstFewDraftPickCounter { get; set; }

    // -------------
    // HARD CURRENCY DRAFT PICK PURCHASE COUNTER
    // -------------
    [XmlAttribute("FirstFewHardCurrencyDraftPickCounter")]
    public int FirstFewHardCurrencyDraftPickCounter { get; set; }

    // --------------------
    // LEAGUE UPDATE DIALOG
    // --------------------
    [XmlAttribute("LeagueUpdateDialogLastShown")]
    public DateTime LeagueUpdateDialogLastShown { get; set; }

    // -----------------------
    // FLAGGED AS CHEATER DATA
    // -----------------------
    [XmlAttribute("FlaggedAsCheater")]
    public bool FlaggedAsCheater { get; set; }

    // -----------------------
    // WELCOME REWARD FIRST TIME ONLY FLAG
    // -----------------------
    [XmlAttribute("WelcomeRewardCollected")]
    public bool WelcomeRewardCollected { get; set; }

    // -----------------------
    // FIRST TIME SPENDER DRAFT PICK SEC IN HOURS SINCE INSTALL FLAG
    // -----------------------
    [XmlAttribute("HasGottenFirstTimeSpenderDraftPick")]
    public bool HasGottenFirstTimeSpenderDraftPick { get; set; }

    // -----------------------
    // PRIME EVENT DRAFT PICK
    // -----------------------
    [XmlAttribute("PrimeEventDialogSaleID")]
    public string PrimeEventDialogSaleID { get; set; }

    /// <summary>
    /// Rather than this being account-specific, it's device specific, so it should be handled differently to the standard
    /// game-specific data.
    /// So for the same user, they will see the dialog again when say playing with a new character on their device. For the purposes of
    /// rating, the user is prompted/reminded only when the app version is different. So check this flag to see if the user has been
    /// asked.
    /// </summary>
    public string RatedAppVersion {
        get
        {
            return this._ratedAppVersion;
        }
        set
        {
            this._ratedAppVersion = value;
            // Only the first non-empty value ever reaches FirstRatedAppVersion. Later sets,
            // including null or empty ones, change RatedAppVersion but never overwrite or clear
            // the first one, so HasRatedAppEver stays true once any version has been recorded.
            if (string.IsNullOrEmpty(this.FirstRatedAppVersion))
            {
                // Copies through the getter just after the backing field was assigned, so this is
                // the value passed in.
                this.FirstRatedAppVersion = this.RatedAppVersion;
            }
        }
    }

    /// <summary>
    /// TESTING PURPOSES SO A DEV CAN RUN STUFF AFTER THEY ARE RATED EVENT IF RERUNNING THE TEST
    /// ON THE XCODE BUILD FROM THE TESTING DEVICE
    /// </summary>
    [XmlElement("FirstRatedAppVersion")]
    public string FirstRatedAppVersion { get; set; }

    /// <summary>
    /// True once any version has been recorded, even if RatedAppVersion was later cleared or
    /// changed.
    /// </summary>
    public bool HasRatedAppEver {
        get
        {
            if (!string.IsNullOrEmpty(this.FirstRatedAppVersion))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// The string comparison is exact and ordinal, so "1.3" and "1.3.0" count as different versions
    /// and the user would be seen as unrated for the new one.
    /// </summary>
    public bool HasRatedAppThisVersion {
        get
        {
            if (!string.IsNullOrEmpty(this.RatedAppVersion) && this.RatedAppVersion.Equals(Config.VersionNumber))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// CVA DATA
    /// </summary>
    [XmlElement("CVAData")]
    public List<CVAData> CVAData;

    /// <summary>
    /// Gets the time in seconds of the last time a CVA of the given type was claimed. If none can be found then 0 is returned.
    /// </summary>
    /// <param name="rewardType"></param>
    /// <returns>The time in seconds a CVA was last claimed : 0 if not found</returns>
    public long GetLastCVAClaimedTimeSec(VideoRewardType rewardType)
    {
        if (this.CVAData != null)
        {
            // Find returns the first entry of this type, so if duplicates exist only the earliest
            // is read or updated.
            CVAData result = this.CVAData.Find(delegate (CVAData conf)
            {
                return conf.Type == rewardType;
            });
            if (result != null)
            {
                // A claim time of 0 means the same thing as no entry at all, since 0 is also what
                // a missing type returns.
                return result.LastClaimedTimeSec;
            }
        }
        // didn't find anything
        return 0;
    }

    /// <summary>
    /// Gets how many CVAs of the given type were watched today. If none can be found then 0 is returned.
    /// </summary>
    /// <param name="rewardType"></param>
    /// <returns>The number of CVAs watched today : 0 if not found</returns>
    public int GetCVAsWatchedToday(VideoRewardType rewardType)
    {
        if (this.CVAData != null)
        {
            CVAData result = this.CVAData.Find(delegate (CVAData conf)
            {
                return conf.Type == rewardType;
            });
            if (result != null)
            {
                return result.CVAsWatchedToday;
            }
        }
        // didn't find anything
        return 0;
    }

    /// <summary>
    /// Resets the timer for the CVA to the given time.
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="timeSec"></param>
    public void SetLastCVAClaimedTimeSec(VideoRewardType rewardType, long timeSec)
    {
        if (this.CVAData == null)
        {
            // create
            this.CVAData = new List<CVAData>();
        }
        // Always true here, because the list was created just above when it was missing.
        if (this.CVAData != null)
        {
            CVAData result = this.CVAData.Find(delegate (CVAData conf)
            {
                return conf.Type == rewardType;
            });
            if (result != null)
            {
                // found it
                result.LastClaimedTimeSec = timeSec;
                // Counts claims since the entry was created. Nothing in this class resets the
                // count to zero, so a daily reset has to happen elsewhere.
                result.CVAsWatchedToday++;
            }
            else
            {
                // need to add it
                CVAData newItem = new CVAData();
                newItem.LastClaimedTimeSec = timeSec;
                newItem.Type = rewardType;
                // A new entry starts at 1 because this call is itself a claim.
                newItem.CVAsWatchedToday = 1;
                this.CVAData.Add(newItem);
            }
        }
    }

    /// <summary>
    /// We want to avoid the same from asking too many times in one game so need to record the last time
    /// the dialog was asked.
    /// </summary>
    [XmlAttribute("WinsWhenRateDialogLastShown")]
    public int WinsWhenRateDialogLastShown { get; set; }

    /// <summary>
    /// We want to avoid the same from asking too many times in one game so need to record the last win count
    /// for when the user was asked.
    /// </summary>
    public bool LegalShowRateDialogNow()
    {
        // A zero stored count means the dialog has never been shown, so it is always allowed.
        // Otherwise the user needs more than two wins since it was last shown. For example, shown
        // at 10 wins: 11 and 12 wins are refused, 13 wins and above pass.
        if ((this.WinsWhenRateDialogLastShown == 0) ||
            (AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins > (this.WinsWhenRateDialogLastShown + 2)))
        {//user has never had the dialog or has won more than two games since it was last shown
            return true;
        }

        return false;
    }

    public void UpdateFlagsAfterSpecialtyPackPurchase(SpecialtyPack specialtyPack)
    {
        // Special casing for specialty packs
        switch (specialtyPack.ID)
        {
            case "BASEBALL_STARTER_PACK":
                this.StarterPackPurchased = true;
                break;
            case "BASEBALL_SEMI_PRO_PACK":
                this.SemiProPackPurchased = true;
                break;
            case "BASEBALL_PRO_PACK":
                this.ProPackPurchased = true;
                break;
            case "BASEBALL_WHALE_PACK":
                this.WhalePackPurchased = true;
                break;
            case "BASEBALL_MVP_PACK":
                this.MVPPackPurchased = true;
                break;
            case "BASEBALL_HALL_OF_FAME_PACK":
                // Unlike the other packs, this is a running count rather than a yes/no flag, so
                // repeat purchases are kept.
                this.iHOFPackPurchased += 1;
                this.iOverallWinsWhenHOFPackPurchased =
                    AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins;
                break;
            case "BASEBALL_LEGEND_PACK":
                // Only the win count at purchase is stored, so a legend purchase made at zero wins
                // leaves this looking the same as no purchase.
                this.iOverallWinsWhenLegendPackPurchased =
                    AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins;
                break;

            case "BASEBALL_MINI_PACK":
                this.MiniPackPurchased = true;
                break;

            case "BASEBALL_MULTI_DRAFT_PICK_PACK":
                this.MultiDraftPickPackPurchased = true;
                // Records the rank at the time of purchase so it can later be compared with the
                // current rank.
                this.UserDivisionRankWhenMultiDraftPickPackPurchased =
                    AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
                break;

            case "BASEBALL_BOOST_PACK":
                this.BoostPackPurchased = true;
                break;
            case "BASEBALL_BULLPEN_PACK":
                this.BullpenPackPurchased = true;
                break;
            case "BASEBALL_STARTING_ROTATION_PACK":
                this.StartingRotationPackPurchased = true;
                break;
            case "BASEBALL_PENNANT_RACE_PACK":
                this.PennantRacePackPurchased = true;
                break;
            case "BASEBALL_FRANCHISE_PACK":
                // Franchise and dynasty packs keep a timestamp instead of a flag, so they can be
                // bought again and the last time read back.
                this.FranchisePackLastPurchaseTime = AppManager.Instance.StorageManager.CurrentDateTime();
                break;
            case "BASEBALL_DYNASTY_PACK":
                this.DynastyPackLastPurchaseTime = AppManager.Instance.StorageManager.CurrentDateTime();
                break;
        }

        //update storage
        AppManager.Instance.StorageManager.SaveMiscUserData(null);
    }

    public void UpdateFlagsAfterHardCurrencyPackPurchase(CurrencyPack hPack)
    {
        string strTieredSpenderEventID = string.Empty;//need this for dictionary bool changing

        // Special casing for Hard Currency packs
        switch (hPack.AppleIAPReferenceName)
        {
            case "BASEBALL15 MOUNTAIN_GOLD":
                this.MountainOfGoldPurchased = true;
                break;

            case "BASEBALL15 MOUNTAIN_GOLD_VGP_10":
                // Adding to currently existing XML so this field is new so starts at zero.
                this.MOUNTAIN_GOLD_VGP_10PurchaseCount += 1;
                // A VGP_10 purchase sets the per-variant flag and the plain pack flag too, so
                // checks that only look at MountainOfGoldPurchased also see it.
                this.MOUNTAIN_GOLD_VGP_10Purchased = true;
                // Also need to flag that the MountainOfGold has been purchased as the name doesn't reflect
                // on the other hand jackpot so just set both.
                this.MountainOfGoldPurchased = true;
                break;

            case "BASEBALL15 MOUNTAIN_GOLD_VGP_20":
                this.MOUNTAIN_GOLD_VGP_20PurchaseCount += 1;
                this.MountainOfGoldPurchased = true;
                break;

            case "BASEBALL15 MOUNTAIN_GOLD_VGP_30":
                // If it's in a tiered spender event then we need to mark this as purchased so the user cannot buy again
                // during this event, we want to sell this pack to another user.
                strTieredSpenderEventID = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
                // Without an active event no per-event mark is kept, but the purchase count and
                // the pack flag below still go up.
                if (!string.IsNullOrEmpty(strTieredSpenderEventID))
                {
                    // Setting an existing key and adding a new one both end with the value true,
                    // so there is one entry per event ID whichever branch runs.
                    if (this.MOUNTAIN_GOLD_VGP_30_TSE_Purchases.ContainsKey(strTieredSpenderEventID))
                    {
                        MOUNTAIN_GOLD_VGP_30_TSE_Purchases[strTieredSpenderEventID] = true;
                    }
                    else
                    {
                        MOUNTAIN_GOLD_VGP_30_TSE_Purchases.Add(strTieredSpenderEventID, true);
                    }
                }
                // The count goes up on every VGP_30 purchase, with or without an event, and its
                // max constant is int.MaxValue, so in practice there is no cap.
                this.MOUNTAIN_GOLD_VGP_30PurchaseCount += 1;
                this.MountainOfGoldPurchased = true;
                break;

            case "BASEBALL15 TON_GOLD":
                this.TonOfGoldPurchased = true;
                break;

            case "BASEBALL15 TON_GOLD_VGP_10":
                // Adding to currently existing XML so this field is new so starts at zero.
                this.TON_GOLD_VGP_10PurchaseCount += 1;
                this.TON_GOLD_VGP_10Purchased = true;
                // Also need to flag that the TonOfGold has been purchased as the name doesn't reflect
                // on the other hand jackpot so just set both.
                this.TonOfGoldPurchased = true;
                break;

            case "BASEBALL15 TON_GOLD_VGP_20":
                this.TON_GOLD_VGP_20PurchaseCount += 1;
                this.TonOfGoldPurchased = true;
                break;

            case "BASEBALL15 TON_GOLD_VGP_30":
                // If it's in a tiered spender event then we need to mark this as purchased so the user cannot buy again
                // during this event, we want to sell this pack to another user.
                strTieredSpenderEventID = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
                if (!string.IsNullOrEmpty(strTieredSpenderEventID))
                {
                    if (this.TON_GOLD_VGP_30_TSE_Purchases.ContainsKey(strTieredSpenderEventID))
                    {
                        TON_GOLD_VGP_30_TSE_Purchases[strTieredSpenderEventID] = true;
                    }
                    else
                    {
                        TON_GOLD_VGP_30_TSE_Purchases.Add(strTieredSpenderEventID, true);
                    }
                }
                this.TON_GOLD_VGP_30PurchaseCount += 1;
                this.TonOfGoldPurchased = true;
                break;

            case "BASEBALL15 PILE_GOLD":
                this.PileOfGoldPurchased = true;
                break;

            case "BASEBALL15 PILE_GOLD_VGP_10":
                // Adding to currently existing XML so this field is new so starts at zero.
                this.PILE_GOLD_VGP_10PurchaseCount += 1;
                this.PILE_GOLD_VGP_10Purchased = true;
                // Also need to flag that the PileOfGold has been purchased as the name doesn't reflect
                // on the other hand jackpot so just set both.
                this.PileOfGoldPurchased = true;
                break;

            case "BASEBALL15 PILE_GOLD_VGP_20":
                this.PILE_GOLD_VGP_20PurchaseCount += 1;
                this.PileOfGoldPurchased = true;
                break;

            case "BASEBALL15 PILE_GOLD_VGP_30":
                // If it's in a tiered spender event then we need to mark this as purchased so the user cannot buy again
                // during this event, we want to sell this pack to another user.
                strTieredSpenderEventID = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
                if (!string.IsNullOrEmpty(strTieredSpenderEventID))
                {
                    if (this.PILE_GOLD_VGP_30_TSE_Purchases.ContainsKey(strTieredSpenderEventID))
                    {
                        PILE_GOLD_VGP_30_TSE_Purchases[strTieredSpenderEventID] = true;
                    }
                    else
                    {
                        PILE_GOLD_VGP_30_TSE_Purchases.Add(strTieredSpenderEventID, true);
                    }
                }
                this.PILE_GOLD_VGP_30PurchaseCount += 1;
                this.PileOfGoldPurchased = true;
                break;

            case "BASEBALL15 HEAP_GOLD":
                this.HeapOfGoldPurchased = true;
                break;

            case "BASEBALL15 HEAP_GOLD_VGP_10":
                // This is the time PurchasedXVGPInTheLastYHours reads; no other pack records a
                // purchase time.
                this.BASEBALL_HEAP_GOLD_VGP_10LastPurchaseTime = AppManager.Instance.StorageManager.CurrentDateTime();

                // Adding to currently existing XML so this field is new so starts at zero.
                this.HEAP_GOLD_VGP_10PurchaseCount += 1;

                this.HEAP_GOLD_VGP_10Purchased = true;
                // Also need to flag that the HeapOfGold has been purchased as the name doesn't reflect
                // on the other hand jackpot so just set both.
                this.HeapOfGoldPurchased = true;
                break;

            case "BASEBALL15 HEAP_GOLD_VGP_20":
                this.HEAP_GOLD_VGP_20PurchaseCount += 1;
                this.HeapOfGoldPurchased = true;
                break;

            case "BASEBALL15 HEAP_GOLD_VGP_30":
                // If it's in a tiered spender event then we need to mark this as purchased so the user cannot buy again
                // during this event, we want to sell this pack to another user.
                strTieredSpenderEventID = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
                if (!string.IsNullOrEmpty(strTieredSpenderEventID))
                {
                    if (this.HEAP_GOLD_VGP_30_TSE_Purchases.ContainsKey(strTieredSpenderEventID))
                    {
                        HEAP_GOLD_VGP_30_TSE_Purchases[strTieredSpenderEventID] = true;
                    }
                    else
                    {
                        HEAP_GOLD_VGP_30_TSE_Purchases.Add(strTieredSpenderEventID, true);
                    }
                }
                this.HEAP_GOLD_VGP_30PurchaseCount += 1;
                this.HeapOfGoldPurchased = true;
                break;

            case "BASEBALL15 STACK_GOLD":
                this.StackOfGoldPurchased = true;
                break;

            case "BASEBALL15 STACK_GOLD_VGP_20":
                this.STACK_GOLD_VGP_20PurchaseCount += 1;
                this.StackOfGoldPurchased = true;
                break;
        }

        // Saves on every call, even when no case matched.
        AppManager.Instance.StorageManager.SaveMiscUserData(null);
    }

    /// <summary>
    /// Makes sure that a vgp hasn't been purchased or started in the last X hours, as defined by hours passed in.
    /// </summary>
    /// <param name="vgpID"></param>
    /// <param name="hours"></param>
    public bool PurchasedXVGPInTheLastYHours(string vgpID, int hours)
    {
        // Every ID except HEAP_GOLD_VGP_10, including IDs not listed below, leaves this false.
        bool bStarted = false;

        switch(vgpID)
        {
            case "BASEBALL15 MOUNTAIN_GOLD_VGP_30":
                break;
            case "BASEBALL15 MOUNTAIN_GOLD_VGP_20":
                break;
            case "BASEBALL15 MOUNTAIN_GOLD_VGP_10":
                break;

            case "BASEBALL15 TON_GOLD_VGP_30":
                break;
            case "BASEBALL15 TON_GOLD_VGP_20":
                break;
            case "BASEBALL15 TON_GOLD_VGP_10":
                break;

            case "BASEBALL15 PILE_GOLD_VGP_30":
                break;
            case "BASEBALL15 PILE_GOLD_VGP_20":
                break;
            case "BASEBALL15 PILE_GOLD_VGP_10":
                break;

            case "BASEBALL15 HEAP_GOLD_VGP_30":
                break;
            case "BASEBALL15 HEAP_GOLD_VGP_20":
                break;
            // Only this pack has a stored last-purchase time, so it is the only one that can
            // report a recent purchase.
            case "BASEBALL15 HEAP_GOLD_VGP_10":
                // CHECK IF THIS VGP HAS BEEN PURCHASED IN THE LAST GIVEN HOURS
                bStarted = !((AppManager.Instance.StorageManager.CurrentDateTime().Subtract(AppManager.Instance.StorageManager.UserData.MiscUserData.BASEBALL_HEAP_GOLD_VGP_10LastPurchaseTime) > TimeSpan.FromHours(hours)));
                break;

            case "BASEBALL15 STACK_GOLD_VGP_20":
                break;
        }

        return bStarted;
    }

    // ---------------
    // HARD CURRENCY
    // ---------------

    [XmlAttribute("TSB16DialogTime")]
    public DateTime TSB16DialogTime;
}
