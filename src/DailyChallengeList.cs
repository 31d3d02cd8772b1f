using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Every daily challenge (DailyChallengeList.xml).
/// </summary>
[Serializable]
[XmlType("DailyChallengeList")]
public class DailyChallengeList : Serializable<DailyChallengeList>
{
    [XmlElement("DailyChallengeData")]
    public DailyChallengeData[] Items;

    /// <summary>
    /// The challenge with that ID, or null.
    /// </summary>
    public DailyChallengeData GetByID(string ID)
    {
        if (Items != null)
        {
            foreach (DailyChallengeData challenge in Items)
            {
                if (challenge.ID == ID)
                {
                    return challenge;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A random challenge of that slot, preferring ones the user does not hold yet (so the slot
    /// changes from one day to the next); null when the slot has no challenge.
    /// </summary>
    public DailyChallengeData GetValidChallengeForUserAtSlot(UserData user, int slot)
    {
        if (Items == null)
        {
            return null;
        }

        List<DailyChallengeData> slotChallenges = new List<DailyChallengeData>();
        List<DailyChallengeData> newChallenges = new List<DailyChallengeData>();
        foreach (DailyChallengeData challenge in Items)
        {
            if (challenge.Slot != slot)
            {
                continue;
            }
            slotChallenges.Add(challenge);

            bool held = user != null
                && user.UserDailyChallengeData != null
                && user.UserDailyChallengeData.GetChallengeByID(challenge.ID) != null;
            if (!held)
            {
                newChallenges.Add(challenge);
            }
        }

        List<DailyChallengeData> candidates = newChallenges.Count > 0 ? newChallenges : slotChallenges;
        if (candidates.Count == 0)
        {
            return null;
        }
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }
}
