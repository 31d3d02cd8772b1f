using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("SpecialtyPacks")]
public class SpecialtyPacks : Serializable<SpecialtyPacks>
{
    [XmlElement("SpecialtyPack")]
    public SpecialtyPack[] Items;

    /// <summary>
    /// The pack with that ID, or null.
    /// </summary>
    public SpecialtyPack GetByID(string ID)
    {
        if (Items != null)
        {
            foreach (SpecialtyPack pack in Items)
            {
                if (pack.ID == ID)
                {
                    return pack;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The first "Division" pack offered to the user's division right now, or null.
    /// </summary>
    public SpecialtyPack GetDivisionBasedSpecialtyPackToShowNow()
    {
        return GetOfferedNow(SpecialtyPack.PLACEMENT_DIVISION);
    }

    /// <summary>
    /// The first "LowerFrontPage" pack scheduled for right now, or null; it takes the lower slot
    /// of the main menu before any currency pack.
    /// </summary>
    public SpecialtyPack GetLowerFrontPageSpecialtyPackToShowNow()
    {
        return GetOfferedNow(SpecialtyPack.PLACEMENT_LOWER_FRONT_PAGE);
    }

    SpecialtyPack GetOfferedNow(string placement)
    {
        if (Items == null)
        {
            return null;
        }
        DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
        int divisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
        foreach (SpecialtyPack pack in Items)
        {
            if (pack.IsOfferedNow(placement, now, divisionRank))
            {
                return pack;
            }
        }
        return null;
    }
}
