/// <summary>
/// One row of a league's standings, built by LeagueData.GetScoreboardData.
/// </summary>
public class LeagueScoreboardUser
{
	public string ID;
	public string Name;
	public int iWins;
	public int iLosses;
	/// <summary>
	/// Runs scored minus runs allowed; breaks ties in the standings.
	/// </summary>
	public int iRunDifferential;
	/// <summary>
	/// Winning percentage as ".667".
	/// </summary>
	public string PctToDisplay;
	/// <summary>
	/// Games behind the leader, "-" for teams level with the leader.
	/// </summary>
	public string GamesBack;
}
