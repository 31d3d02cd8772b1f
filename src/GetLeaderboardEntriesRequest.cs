/*
 * Leaderboard query sent as JSON: the handler name plus type, scope and recency, which together
 * select the board to read.
 */
using System.Xml.Serialization;

public class GetLeaderboardEntriesRequest : BaseRequest
{
	public GetLeaderboardEntriesRequest () : base()
	{
		requestHandler = "baseball.handlers.GetLeaderboardHandler";
	}

	public ELeaderboardType LeaderboardType { get; set; }

    public ELeaderboardScope LeaderboardScope { get; set; }

    public ELeaderboardRecency LeaderboardRecency { get; set; }
}
