/*
 * Holds the settings for starting a game: match type, opponent details and attributes, game data,
 * simulation and league options, an auto-expiry time and error state. Only the constructor sets
 * defaults; every other value is left for the builder to assign.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class StartGameParams
{
    public StartGameParams()
    {
        FullSimulation = false;
        Error = false;
        LeagueID = null;
        // DateTime.MaxValue compares later than any other DateTime.
        DateTimeAutoExpire = DateTime.MaxValue;
        OverrideOpponentName = null;
    }

    public MatchType MatchType { get; set; }
    public bool Error { get; set; }
    public string ErrorDescription { get; set; }
    public string OpponentID { get; set; }
    public string OpponentNickName { get; set; }
    public string OpponentFacebookName { get; set; }
    public string UserFacebookName { get; set; }
    public List<PlayerAttribute> OpponentAttributes { get; set; }
    public GameData GameData { get; set; }
    public bool FullSimulation { get; set; }
    public string LeagueID { get; set; }
    public DateTime DateTimeAutoExpire { get; set; }
    public string OverrideOpponentName { get; set; }
}
