using System;
using System.Xml.Serialization;

/// <summary>
/// Relative weights of a box's rewards, one &lt;Weight&gt; per reward in the same order.
/// </summary>
[Serializable]
[XmlType("MysteryBoxRewardWeights")]
public class MysteryBoxRewardWeights
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlElement("Weight")]
    public float[] Items;
}
