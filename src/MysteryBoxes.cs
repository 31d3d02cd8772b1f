using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("MysteryBoxes")]
public class MysteryBoxes : Serializable<MysteryBoxes>
{
    [XmlElement("MysteryBox")]
    public MysteryBox[] Items;

    /// <summary>
    /// The box with that ID, or null.
    /// </summary>
    public MysteryBox FindByID(string strID)
    {
        if (Items != null)
        {
            foreach (MysteryBox box in Items)
            {
                if (box.ID == strID)
                {
                    return box;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// First box with that sort index, or null; menus walk indexes 1 to Items.Length.
    /// </summary>
    public MysteryBox GetBySortIndex(int iSortIndex)
    {
        if (Items != null)
        {
            foreach (MysteryBox box in Items)
            {
                if (box.SortIndex == iSortIndex)
                {
                    return box;
                }
            }
        }
        return null;
    }
}
