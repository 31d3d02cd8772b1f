/*
 * Maps a uniform's Type string to its UniformCost entry, read from the UniformCost XML elements.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("UniformCosts")]
public class UniformCosts : Serializable<UniformCosts>
{
    [XmlElement("UniformCost")]
    public UniformCost[] Items;

    /// <summary>
    /// The cost entry of that uniform type, or null.
    /// </summary>
    public UniformCost GetByType(string type)
    {
        if (Items != null)
        {
            foreach (UniformCost cost in Items)
            {
                // Exact, case-sensitive string match; with duplicate types the first in XML order
                // wins.
                if (cost.Type == type)
                {
                    return cost;
                }
            }
        }
        return null;
    }
}
