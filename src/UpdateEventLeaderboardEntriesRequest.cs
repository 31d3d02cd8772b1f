/*
 * Request for the event leaderboard handler, carrying an event ID and a point count for that
 * event.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class UpdateEventLeaderboardEntriesRequest : BaseRequest
{
	
	
	
	public UpdateEventLeaderboardEntriesRequest()
	{
		requestHandler = "baseball.handlers.UpdateEventLeaderboardEntriesHandler";
	}
	
	public string EventId
	{ get; set; }
	public int Points
	{ get; set; }
	
}
