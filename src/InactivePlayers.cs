using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// IDs of the players the user owns but has not placed on the team, saved as a player attribute.
/// </summary>
[Serializable]
[XmlType("InactivePlayers")]
public class InactivePlayers : Serializable<InactivePlayers>
{
    [XmlElement("PlayerID")]
    public List<string> PlayerIds = new List<string>();
}
