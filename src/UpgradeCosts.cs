using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("UpgradeCosts")]
public class UpgradeCosts : Serializable<UpgradeCosts>
{
    [XmlElement("UpgradeCost")]
    public UpgradeCost[] Items;

    /// <summary>
    /// The cost of reaching that level, or null (e.g. past the top level).
    /// </summary>
    public UpgradeCost GetByLevel(int level)
    {
        if (Items != null)
        {
            foreach (UpgradeCost cost in Items)
            {
                if (cost.Level == level)
                {
                    return cost;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The highest level that has a cost; 0 with none.
    /// </summary>
    public int GetMaxLevel()
    {
        int maxLevel = 0;
        if (Items != null)
        {
            foreach (UpgradeCost cost in Items)
            {
                if (cost.Level > maxLevel)
                {
                    maxLevel = cost.Level;
                }
            }
        }
        return maxLevel;
    }
}
