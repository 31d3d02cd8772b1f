using System;
using System.Xml.Serialization;

/// <summary>
/// The computer teams users meet in playoffs and competitions, one per division rank in rank
/// order (the first is rank 0's).
/// </summary>
[Serializable]
[XmlType("PlayoffRosters")]
public class PlayoffRosters : Serializable<PlayoffRosters>
{
    [XmlElement("UserData")]
    public UserData[] Items;

    /// <summary>
    /// The team of that division rank; ranks past the list get its last (strongest) team, negative
    /// ranks the first. Null only for an empty list.
    /// </summary>
    public UserData getByRank(int rank)
    {
        if (Items == null || Items.Length == 0)
        {
            return null;
        }
        if (rank < 0)
        {
            rank = 0;
        }
        if (rank >= Items.Length)
        {
            rank = Items.Length - 1;
        }
        return Items[rank];
    }
}
