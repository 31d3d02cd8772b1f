/*
 * Holds the hard-to-soft currency packs read from XML and finds a pack by its sort index with a
 * linear scan.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("HardToSoftConversionPacks")]
public class HardToSoftConversionPacks : Serializable<HardToSoftConversionPacks>
{
    [XmlElement("HardToSoftConversionPack")]
    public HardToSoftConversionPack[] Items;

    /// <summary>
    /// First pack with that sort index, or null.
    /// </summary>
    public HardToSoftConversionPack GetBySortIndex(int iSortIndex)
    {
        // A null Items array gives null here rather than throwing.
        if (Items != null)
        {
            foreach (HardToSoftConversionPack pack in Items)
            {
                if (pack.SortIndex == iSortIndex)
                {
                    return pack;
                }
            }
        }
        return null;
    }
}
