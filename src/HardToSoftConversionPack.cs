using System;
using System.Xml.Serialization;

/// <summary>
/// Trades HardCost hard currency for SoftAmount soft currency.
/// </summary>
[Serializable]
[XmlType("HardToSoftConversionPack")]
public class HardToSoftConversionPack
{
    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("HardCost")]
    public int HardCost { get; set; }

    [XmlAttribute("SoftAmount")]
    public int SoftAmount { get; set; }
}
