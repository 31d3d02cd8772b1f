/*
 * Describes one day of a login streak, read from XML attributes: its day number, a reward name, a
 * quantity and whether it can be offered as a short-term goal. GetRewardTypeFromReward turns the
 * Reward text into a RewardType value.
 */
using System;
using System.Xml.Serialization;

[Serializable()]
[XmlTypeAttribute("LoginStreakDay")]
public class LoginStreakDay : Serializable<LoginStreakDay>
{   
    [XmlAttribute("Day")]
    public int Day { get; set; }
    
    [XmlAttribute("Reward")]
    public string Reward { get; set; }
    
    [XmlAttribute("Quantity")]
    public int Quantity { get; set; }
    
    [XmlAttribute("PossibleShortTermGoal")]
    public bool PossibleShortTermGoal { get; set; }

    /// <summary>
    /// Matching is exact and case-sensitive, so a value such as "softcurrency" does not match any
    /// case.
    /// </summary>
    public RewardType GetRewardTypeFromReward()
    {
        // Any Reward text that no case matches, including null, leaves the result as
        // RewardType.Nothing.
        RewardType rewardType = RewardType.Nothing;     
        switch (Reward)
        {
        case "SoftCurrency":    
            rewardType = RewardType.SoftCurrency;
            break;
        case "HardCurrency":
            rewardType = RewardType.HardCurrency;
            break;
        case "NumberOneDraftPick":  //Legacy translation of "NumberOneDraftPick" to the Number1DraftPick rewardType
            rewardType = RewardType.Number1DraftPick;
            break;
        case "FirstRoundDraftPick":
            rewardType = RewardType.FirstRoundDraftPick;
            break;
        case "SecondRoundDraftPick":
            rewardType = RewardType.SecondRoundDraftPick;
            break;
        case "LateRoundDraftPick":
            rewardType = RewardType.LateRoundDraftPick;
            break;          
        }   
        return rewardType;
    } 
}
