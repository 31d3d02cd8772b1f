/*
 * Describes a reward that can grant soft or hard currency, a draft pick, a consumable, a mystery
 * box or a free agent, each stored as an XML attribute so XmlSerializer can read and write it. The
 * typed constructor fills in the ID and count pair that matches a RewardType. IsNullOrEmpty
 * decides whether anything is actually granted. The free-agent methods ask AppManagerUtils which
 * player to award to the local user's team, and an ID already stored in
 * FreeAgentIDAwardedToLocalUser takes priority.
 */
using System.Xml.Serialization;

[XmlType("RewardData")]
public class RewardData
{
    /// <summary>
    /// XmlSerializer needs a parameterless constructor to build instances while reading XML.
    /// </summary>
    public RewardData()
    {
    }	

    public RewardData(RewardType rewardType, int count, string id)
    {
        // Nothing, and any type without a case, leaves every field at its default. The id is
        // ignored for currencies, so (SoftCurrency, 50, "x") only sets SoftCurrency to 50. No case
        // sets FreeAgentID.
        switch (rewardType)
        {
        case RewardType.Nothing:
            break;

        case RewardType.SoftCurrency:
            SoftCurrency = count;
            break;
            
        case RewardType.HardCurrency:
            HardCurrency = count;
            break;
              
        // These four draft-pick types share one pair of fields, so once stored only id and count
        // are kept, not which type was given.
        case RewardType.Number1DraftPick:
        case RewardType.FirstRoundDraftPick:
        case RewardType.SecondRoundDraftPick:
        case RewardType.LateRoundDraftPick:
            DraftPickID = id;
            DraftPickCount = count;
            break;
            
        case RewardType.EnergyBar:
        case RewardType.BonusGame:
        case RewardType.IceWrap:
        case RewardType.FranchisePlayerCoin:
        case RewardType.GreenRing:
        case RewardType.BlueRing:
        case RewardType.PurpleRing:
            ConsumableID = id;
            ConsumableCount = count;
            break;
            
        case RewardType.MysteryBox:
            MysteryBoxID = id;
            MysteryBoxCount = count;
            break;
        }
    }
    
    /// <summary>
    /// This is static so that it can take a null reference. A free agent counts from its ID alone,
    /// and FreeAgentCount is not checked. The other ID kinds also need a count above zero, so
    /// ConsumableID "x" with ConsumableCount 0 is empty.
    /// </summary>
    public static bool IsNullOrEmpty(RewardData reward)
    {
        if (reward == null) {
            return true;
        }

        if (!string.IsNullOrEmpty(reward.FreeAgentID)) {
            return false;
        }
        
        if (!string.IsNullOrEmpty(reward.ConsumableID) && reward.ConsumableCount > 0) {
            return false;
        }

        if (!string.IsNullOrEmpty(reward.DraftPickID) && reward.DraftPickCount > 0) {
            return false;
        }

        if (!string.IsNullOrEmpty(reward.MysteryBoxID) && reward.MysteryBoxCount > 0) {
            return false;
        }
        
        // Zero or negative currency amounts count as nothing.
        if (reward.SoftCurrency > 0 || reward.HardCurrency > 0) {
            return false;
        }
        
        return true;
    }
    
    [XmlAttribute("FreeAgentID")] public string FreeAgentID { get; set; }

    [XmlAttribute("FreeAgentCount")] public int FreeAgentCount { get; set; }

    [XmlAttribute("ConsumableID")] public string ConsumableID { get; set; }

    [XmlAttribute("ConsumableCount")] public int ConsumableCount { get; set; }

    [XmlAttribute("SoftCurrency")] public int SoftCurrency { get; set; }

    [XmlAttribute("HardCurrency")] public int HardCurrency { get; set; }

    [XmlAttribute("DraftPickID")] public string DraftPickID { get; set; }

    [XmlAttribute("DraftPickCount")] public int DraftPickCount { get; set; }

    [XmlAttribute("MysteryBoxID")] public string MysteryBoxID { get; set; }

    [XmlAttribute("MysteryBoxCount")] public int MysteryBoxCount { get; set; }

    /// <summary>
    /// Uses the same ID-only test as IsNullOrEmpty's free-agent check.
    /// </summary>
    public bool IsPlayer
    {
        get { return !string.IsNullOrEmpty(FreeAgentID); }
    }

    public string GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster()
    {
        // Returns null, without a lookup, when no storage manager exists.
        if (AppManager.Instance.StorageManager == null) {
            return null;
        }

        return AppManagerUtils.GetRewardPlayerIDToAwardGivenLocalUsersTeam(FreeAgentID, null, null);
    }

    /// <summary>
    /// Skips the lookup and returns null when there is no FreeAgentID.
    /// </summary>
    string GetFreeAgentIDToAwardToLocalUser()
    {
        string freeAgentID = null;

        if (!string.IsNullOrEmpty(FreeAgentID)) {
            freeAgentID = GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();
        }

        return freeAgentID;
    }

    public string FreeAgentIDAwardedToLocalUser { get; set; }

    /// <summary>
    /// A stored awarded ID is returned as is. Otherwise each call runs a fresh lookup.
    /// </summary>
    public string FreeAgentIDToDisplayForLocalUser()
    {
        if (!string.IsNullOrEmpty(FreeAgentIDAwardedToLocalUser)) {
            return FreeAgentIDAwardedToLocalUser;
        }

        if (!string.IsNullOrEmpty(FreeAgentID)) {
            return GetFreeAgentIDToAwardToLocalUser();
        }

        return null;
    }

    public override string ToString()
    {
        return string.Format("[RewardData: FreeAgentID={0}, ConsumableID={1}, ConsumableCount={2}, SoftCurrency={3}, HardCurrency={4}, DraftPickID={5}, DraftPickCount={6}, MysteryBoxID={7}, MysteryBoxCount={8}, IsPlayer={9}, FreeAgentIDAwardedToLocalUser={10}]", FreeAgentID, ConsumableID, ConsumableCount, SoftCurrency, HardCurrency, DraftPickID, DraftPickCount, MysteryBoxID, MysteryBoxCount, IsPlayer, FreeAgentIDAwardedToLocalUser);
    }

}
