/*
 * Request naming one event by EventId, routed to the server's event leaderboard handler.
 */
using System;
using System.Xml.Serialization;

public class GetEventLeaderboardEntriesRequest : BaseRequest
{
	public GetEventLeaderboardEntriesRequest () : base()
	{
		requestHandler = "baseball.handlers.GetEventLeaderboardHandler";
	}

    public String EventId { get; set; }
}
