using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("Upgrades")]
public class Upgrades : Serializable<Upgrades>
{
    [XmlElement("Upgrade")]
    public Upgrade[] Items;

    /// <summary>
    /// The upgrade of that category, or null.
    /// </summary>
    public Upgrade GetByCategory(EUpgradeCategory category)
    {
        if (Items != null)
        {
            foreach (Upgrade upgrade in Items)
            {
                if (upgrade.Category == category)
                {
                    return upgrade;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// First upgrade with that sort index, or null; menus walk indexes 1 to Items.Length.
    /// </summary>
    public Upgrade GetBySortIndex(int iSortIndex)
    {
        if (Items != null)
        {
            foreach (Upgrade upgrade in Items)
            {
                if (upgrade.SortIndex == iSortIndex)
                {
                    return upgrade;
                }
            }
        }
        return null;
    }
}
