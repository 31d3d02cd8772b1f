/*
 * Request for the leaderboard handler carrying hit, run and win counts, the same three stats
 * AddToLeaderboardEntryAction sends directly.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class UpdateLeaderboardEntriesRequest : BaseRequest
{
	
	
	
	public UpdateLeaderboardEntriesRequest()
	{
		requestHandler = "baseball.handlers.UpdateLeaderboardEntriesHandler";
	}
	
	public int Hits
	{ get; set; }
	public int Runs
	{ get; set; }
	public int Wins
	{ get; set; }
	
}
