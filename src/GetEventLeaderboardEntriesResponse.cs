/*
 * Reply holding one event's leaderboard data; FromJSON builds it from the server's JSON text.
 */
using System.Xml.Serialization;
using UnityEngine;
using LitJson;

public class GetEventLeaderboardEntriesResponse : BaseResponse<GetEventLeaderboardEntriesResponse>
{
	public GetEventLeaderboardEntriesResponse ()
	{

	}

    public LeaderboardData LeaderboardData { get; set; }
}
