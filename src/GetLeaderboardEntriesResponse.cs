/*
 * Reply holding leaderboard data, built from JSON text by the inherited FromJSON.
 */
using System.Xml.Serialization;
using UnityEngine;
using LitJson;

public class GetLeaderboardEntriesResponse : BaseResponse<GetLeaderboardEntriesResponse>
{
    public GetLeaderboardEntriesResponse()
	{

	}

	public LeaderboardData LeaderboardData { get; set; }

}
