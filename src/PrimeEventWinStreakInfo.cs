using System;
using System.Xml.Serialization;

/// <summary>
/// Points a prime event win scores with a winning streak of WinStreakLen, and how long that streak
/// stays alive.
/// </summary>
[Serializable]
[XmlType("PrimeEventWinStreakInfo")]
public class PrimeEventWinStreakInfo
{
    [XmlAttribute("WinStreakLen")]
    public int WinStreakLen { get; set; }

    [XmlAttribute("Score")]
    public int Score { get; set; }

    [XmlAttribute("WinningStreakExpirationTimeInSeconds")]
    public int WinningStreakExpirationTimeInSeconds { get; set; }
}
