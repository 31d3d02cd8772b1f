using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's unopened mystery boxes, saved as a player attribute; one entry per box owned.
/// </summary>
[Serializable]
[XmlType("MysteryBoxesOwned")]
public class MysteryBoxesOwned : Serializable<MysteryBoxesOwned>
{
    [XmlElement("MysteryBox")]
    public List<MysteryBox> Items = new List<MysteryBox>();

    /// <summary>
    /// How many of the box the user owns (matched by ID).
    /// </summary>
    public int Ownes(MysteryBox box)
    {
        if (box == null)
        {
            return 0;
        }
        return Items.FindAll(x => x.ID == box.ID).Count;
    }
}
