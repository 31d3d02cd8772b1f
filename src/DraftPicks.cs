using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("DraftPicks")]
public class DraftPicks : Serializable<DraftPicks>
{
    [XmlElement("DraftPick")]
    public DraftPick[] Items;

    /// <summary>
    /// The pick with that ID, or null (also when the list is empty).
    /// </summary>
    public DraftPick FindByID(string strID)
    {
        if (Items != null)
        {
            foreach (DraftPick dp in Items)
            {
                if (dp.ID == strID)
                {
                    return dp;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// First pick with that sort index, or null; menus walk indexes 1 to Items.Length.
    /// </summary>
    public DraftPick GetBySortIndex(int iSortIndex)
    {
        if (Items != null)
        {
            foreach (DraftPick dp in Items)
            {
                if (dp.SortIndex == iSortIndex)
                {
                    return dp;
                }
            }
        }
        return null;
    }
}
