/*
 * Holds the player packs read from PlayerPack XML elements.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("PlayerPacks")]
public class PlayerPacks : Serializable<PlayerPacks>
{
    [XmlElement("PlayerPack")]
    public PlayerPack[] Items;
}
