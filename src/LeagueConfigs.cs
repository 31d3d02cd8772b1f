using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("LeagueConfigs")]
public class LeagueConfigs : Serializable<LeagueConfigs>
{
    /// <summary>
    /// Seconds after joining during which a user may still withdraw from a league that has not
    /// started.
    /// </summary>
    [XmlAttribute("WithdrawTimeSec")]
    public int WithdrawTimeSec { get; set; }

    [XmlElement("LeagueConfig")]
    public List<LeagueConfig> Leagues = new List<LeagueConfig>();

    /// <summary>
    /// The league type with that ID, or null.
    /// </summary>
    public LeagueConfig GetByID(string ID)
    {
        foreach (LeagueConfig config in Leagues)
        {
            if (config.ID == ID)
            {
                return config;
            }
        }
        return null;
    }
}
