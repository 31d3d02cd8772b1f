using System.Collections.Generic;

/// <summary>
/// A leaderboard as shown by the leader screens: the user's own row (null when the user has no
/// entry), the top rows and the rows around the user. Field names match the server's JSON, which
/// LitJson maps by name.
/// </summary>
public class LeaderboardData
{
	public string leaderboardName;
	public int totalEntries;
	public LeaderboardDataEntry me;
	public List<LeaderboardDataEntry> top;
	public List<LeaderboardDataEntry> entries;
}
