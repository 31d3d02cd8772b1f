/// <summary>
/// One row of a leaderboard. Field names match the server's JSON, which LitJson maps by name.
/// </summary>
public class LeaderboardDataEntry
{
	public string playerId;
	public string nickName;
	public int rank;
	public int value;
}
