using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// IDs of the uniforms the user owns, saved as a player attribute.
/// </summary>
[Serializable]
[XmlType("UniformsOwned")]
public class UniformsOwned : Serializable<UniformsOwned>
{
    [XmlElement("UniformID")]
    public List<string> Items = new List<string>();
}
