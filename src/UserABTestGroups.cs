using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The A/B test group the user was put in for each test ID, saved as a player attribute. A test the
/// user was never assigned to reads as None.
/// </summary>
[Serializable]
[XmlType("UserABTestGroups")]
public class UserABTestGroups : Serializable<UserABTestGroups>
{
    [XmlElement("ABTestGroup")]
    public List<UserABTestGroup> Items = new List<UserABTestGroup>();

    public EABTestGroup Get(int testID)
    {
        UserABTestGroup entry = Items.Find(x => x.TestID == testID);
        return entry == null ? EABTestGroup.None : entry.Group;
    }

    public void Set(int testID, EABTestGroup group)
    {
        UserABTestGroup entry = Items.Find(x => x.TestID == testID);
        if (entry == null)
        {
            entry = new UserABTestGroup();
            entry.TestID = testID;
            Items.Add(entry);
        }
        entry.Group = group;
    }
}

[Serializable]
[XmlType("UserABTestGroup")]
public class UserABTestGroup
{
    [XmlAttribute("TestID")]
    public int TestID { get; set; }

    [XmlAttribute("Group")]
    public EABTestGroup Group { get; set; }
}
