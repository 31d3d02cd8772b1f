/*
 * Tracks two levels per achievement, unlocked and collected, in a list that is searched linearly
 * by ID. Reads never add entries, while both setters go through GetOrAdd, which appends an entry
 * on the first write.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Per achievement ID, the highest level the user unlocked and the highest whose reward was
/// collected; saved as a player attribute. Unknown achievements read as None.
/// </summary>
[Serializable]
[XmlType("UserAchievementData")]
public class UserAchievementData : Serializable<UserAchievementData>
{
    [XmlElement("Achievement")]
    public List<UserAchievementLevels> Items = new List<UserAchievementLevels>();

    public EUserAchievementLevel GetLevelUnlocked(int achievementID)
    {
        // Find returns the first match, so if loaded XML repeats an ID, the later copies are
        // neither read nor updated.
        UserAchievementLevels entry = Items.Find(x => x.ID == achievementID);
        return entry == null ? EUserAchievementLevel.None : entry.LevelUnlocked;
    }

    public EUserAchievementLevel GetLevelCollected(int achievementID)
    {
        UserAchievementLevels entry = Items.Find(x => x.ID == achievementID);
        return entry == null ? EUserAchievementLevel.None : entry.LevelCollected;
    }

    public void SetLevelUnlocked(int achievementID, EUserAchievementLevel level)
    {
        // Only the unlocked level changes here, and nothing keeps it and the collected level in
        // any order.
        GetOrAdd(achievementID).LevelUnlocked = level;
    }

    public void SetLevelCollected(int achievementID, EUserAchievementLevel level)
    {
        GetOrAdd(achievementID).LevelCollected = level;
    }

    UserAchievementLevels GetOrAdd(int achievementID)
    {
        UserAchievementLevels entry = Items.Find(x => x.ID == achievementID);
        if (entry == null)
        {
            // A new entry's other level stays at its enum's default value until it is set.
            entry = new UserAchievementLevels();
            entry.ID = achievementID;
            Items.Add(entry);
        }
        return entry;
    }
}

[Serializable]
[XmlType("UserAchievementLevels")]
public class UserAchievementLevels
{
    [XmlAttribute("ID")]
    public int ID { get; set; }

    [XmlAttribute("LevelUnlocked")]
    public EUserAchievementLevel LevelUnlocked { get; set; }

    [XmlAttribute("LevelCollected")]
    public EUserAchievementLevel LevelCollected { get; set; }
}
