/*
 * Lists the configured currency packs and finds one by SortIndex.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("CurrencyPacks")]
public class CurrencyPacks : Serializable<CurrencyPacks>
{
    [XmlElement("CurrencyPack")]
    public CurrencyPack[] Items;

    public CurrencyPack GetBySortIndex(int iSortIndex)
    {
        // A null Items array returns null, the same result as a lookup with no match.
        if (Items == null)
        {
            return null;
        }

        foreach(CurrencyPack item in Items)
        {
            if (item.SortIndex == iSortIndex)
            {
                return item;
            }
        }

        return null;
    }
}
