using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's unopened draft picks, saved as a player attribute. Each owned pick is one entry, so
/// owning three of a pick means three entries with its ID.
/// </summary>
[Serializable]
[XmlType("DraftPicksOwned")]
public class DraftPicksOwned : Serializable<DraftPicksOwned>
{
    [XmlElement("DraftPick")]
    public List<DraftPick> Items = new List<DraftPick>();

    /// <summary>
    /// How many of the pick the user owns (matched by ID).
    /// </summary>
    public int Ownes(DraftPick dp)
    {
        return dp == null ? 0 : Ownes(dp.ID);
    }

    public int Ownes(string ID)
    {
        return Items.FindAll(x => x.ID == ID).Count;
    }

    /// <summary>
    /// Removes one owned pick with that ID and returns it, or returns null when none is owned.
    /// </summary>
    public DraftPick Pop(string ID)
    {
        DraftPick dp = Items.Find(x => x.ID == ID);
        if (dp != null)
        {
            Items.Remove(dp);
        }
        return dp;
    }
}
