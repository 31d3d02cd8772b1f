using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's upgrade level per category, saved as a player attribute and copied into each team of
/// a game. A category without an entry is at level 0.
/// </summary>
[Serializable]
[XmlType("UpgradesOwned")]
public class UpgradesOwned : Serializable<UpgradesOwned>
{
    [XmlElement("Upgrade")]
    public List<UpgradeLevel> Items = new List<UpgradeLevel>();

    public int GetUpgradeLevel(EUpgradeCategory category)
    {
        UpgradeLevel entry = Items.Find(x => x.Category == category);
        return entry == null ? 0 : entry.Level;
    }

    public void SetUpgradeLevel(EUpgradeCategory category, int level)
    {
        UpgradeLevel entry = Items.Find(x => x.Category == category);
        if (entry == null)
        {
            entry = new UpgradeLevel();
            entry.Category = category;
            Items.Add(entry);
        }
        entry.Level = level;
    }

    /// <summary>
    /// Sum of the levels of every category, the upgrade part of a team's strength.
    /// </summary>
    public float GetUpgradesOverallRatings()
    {
        int total = 0;
        foreach (EUpgradeCategory category in Enum.GetValues(typeof(EUpgradeCategory)))
        {
            total += GetUpgradeLevel(category);
        }
        return total;
    }

    /// <summary>
    /// True when every category has the same level in both (a missing set counts as all zero).
    /// </summary>
    public static bool AreTwoSetsOfUpgradeLevelsTheSame(UpgradesOwned a, UpgradesOwned b)
    {
        foreach (EUpgradeCategory category in Enum.GetValues(typeof(EUpgradeCategory)))
        {
            int levelA = a == null ? 0 : a.GetUpgradeLevel(category);
            int levelB = b == null ? 0 : b.GetUpgradeLevel(category);
            if (levelA != levelB)
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// One category's level.
/// </summary>
[Serializable]
[XmlType("UpgradeLevel")]
public class UpgradeLevel
{
    [XmlAttribute("Category")]
    public EUpgradeCategory Category { get; set; }

    [XmlAttribute("Level")]
    public int Level { get; set; }
}
