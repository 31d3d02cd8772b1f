/*
 * Holds a video reward type and an interval in seconds, both read from XML attributes.
 */
using System;
using System.Xml.Serialization;

[XmlTypeAttribute("CVAConfig")]
public class CVAConfig : Serializable<CVAConfig>
{   
    [XmlAttribute("Type")]
    public VideoRewardType Type;
    
    [XmlAttribute("IntervalTimeSec")]
    public int IntervalTimeSec;
}
