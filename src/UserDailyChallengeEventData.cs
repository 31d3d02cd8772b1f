using System;
using System.Xml.Serialization;

/// <summary>
/// The user's progress on one of today's daily challenges.
/// </summary>
[Serializable]
[XmlType("UserDailyChallengeEventData")]
public class UserDailyChallengeEventData
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Slot")]
    public int Slot { get; set; }

    [XmlAttribute("Count")]
    public int Count { get; set; }

    [XmlAttribute("Complete")]
    public bool Complete { get; set; }

    [XmlAttribute("RewardCollected")]
    public bool RewardCollected { get; set; }

    [XmlAttribute("TimesUserTriedToCollectReward")]
    public int iTimesUserTriedToCollectReward { get; set; }

    /// <summary>
    /// Adds to the count; reaching maxAmount caps it and completes the challenge. A completed
    /// challenge no longer counts.
    /// </summary>
    public void UpdateChallenge(int amount, int maxAmount)
    {
        if (Complete)
        {
            return;
        }

        Count += amount;
        if (Count >= maxAmount)
        {
            Count = maxAmount;
            Complete = true;
        }
    }
}
