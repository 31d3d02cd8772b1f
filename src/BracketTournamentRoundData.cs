/*
 * Records one round of a bracket tournament: the wins and losses, the opponent's ID, name, roster,
 * upgrades, uniform, gameplan and progression, the game ID, and both final scores from the latest
 * game. BracketTournamentData keeps a list of these and finds one by RoundIndex.
 */
using System;
using System.Xml.Serialization;

public class BracketTournamentRoundData : Serializable<BracketTournamentRoundData>
{
    [XmlAttribute("Wins")]
    public int Wins { get; set; }

    [XmlAttribute("Losses")]
    public int Losses { get; set; }

    [XmlAttribute("OpponentId")]
    public string OpponentId { get; set; }

    [XmlAttribute("OpponentName")]
    public string OpponentName { get; set; }

    [XmlAttribute("RoundIndex")]
    public int RoundIndex { get; set; }

    [XmlElement("RosterData")]
    public RosterData RosterData { get; set; }

    [XmlElement("OpponentUpgradesOwned")]
    public UpgradesOwned OpponentUpgradesOwned { get; set; }

    [XmlElement("OpponentUniform")]
    public Uniform OpponentUniform { get; set; }

    [XmlElement("OpponentGameplan")]
    public Gameplan OpponentGameplan { get; set; }

    [XmlElement("OpponentUserProgressionData")]
    public UserProgressionData OpponentUserProgressionData { get; set; }

    /// <summary>
    /// BracketTournamentStatus treats the value "-1" as meaning no game has been created for this
    /// round.
    /// </summary>
    [XmlAttribute("GameID")]
    public string GameID { get; set; }

    [XmlAttribute("FinalScoreUserMostRecentGame")]
    public int FinalScoreUserMostRecentGame { get; set; }

    [XmlAttribute("FinalScoreOpponentMostRecentGame")]
    public int FinalScoreOpponentMostRecentGame { get; set; }
}
