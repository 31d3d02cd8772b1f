/*
 * Holds the progression ladder's divisions, read from ProgressionDivision elements, and finds them
 * by rank or by name with linear scans over Items. A null Items array behaves like an empty one.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("ProgressionDivisions")]
public class ProgressionDivisions : Serializable<ProgressionDivisions>
{
    [XmlElement("ProgressionDivision")]
    public ProgressionDivision[] Items;

    /// <summary>
    /// The division with that rank, or null.
    /// </summary>
    public ProgressionDivision getByRank(int rank)
    {
        if (Items != null)
        {
            foreach (ProgressionDivision division in Items)
            {
                // With duplicate RankIDs the earliest entry in the array wins, and later ones are
                // never returned.
                if (division.RankID == rank)
                {
                    return division;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The division with that name, or null.
    /// </summary>
    public ProgressionDivision getByName(string name)
    {
        if (Items != null)
        {
            foreach (ProgressionDivision division in Items)
            {
                // String equality here is exact, so a name that differs only in case does not
                // match.
                if (division.Name == name)
                {
                    return division;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The highest RankID configured; 0 with none.
    /// </summary>
    public int getMaxDivisionRank()
    {
        // Starting at 0 means negative ranks never raise the result; divisions ranked 0, 2 and 5
        // give 5.
        int maxRank = 0;
        if (Items != null)
        {
            foreach (ProgressionDivision division in Items)
            {
                if (division.RankID > maxRank)
                {
                    maxRank = division.RankID;
                }
            }
        }
        return maxRank;
    }
}
