using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Today's three daily challenges of the user, saved as a player attribute. ActiveDay is when they
/// were picked; after 24 hours new ones are picked.
/// </summary>
[Serializable]
[XmlType("UserDailyChallengeData")]
public class UserDailyChallengeData : Serializable<UserDailyChallengeData>
{
    [XmlAttribute("ActiveDay")]
    public DateTime ActiveDay { get; set; }

    [XmlElement("UserDailyChallengeEventData")]
    public List<UserDailyChallengeEventData> Items = new List<UserDailyChallengeEventData>();

    /// <summary>
    /// The user's entry for that challenge, or null.
    /// </summary>
    public UserDailyChallengeEventData GetChallengeByID(string ID)
    {
        if (Items != null)
        {
            foreach (UserDailyChallengeEventData challenge in Items)
            {
                if (challenge.ID == ID)
                {
                    return challenge;
                }
            }
        }
        return null;
    }
}
