using System;
using System.Collections.Generic;

/// <summary>
/// The user's leagues. The server's league groups are the record, so the list is rebuilt by
/// RefreshLeagueListAction and is not saved with the user data.
/// </summary>
[Serializable]
public class LeagueList
{
	private List<LeagueData> leagues = new List<LeagueData>();

	/// <summary>
	/// A copy, so callers may keep it while the list is refreshed.
	/// </summary>
	public List<LeagueData> ToList() {
		return new List<LeagueData>(leagues);
	}

	/// <summary>
	/// Null for a null or unknown league ID.
	/// </summary>
	public LeagueData Get(string leagueId) {
		if (leagueId == null) {
			return null;
		}
		return leagues.Find(league => league.LeagueId == leagueId);
	}

	public void Add(LeagueData leagueData) {
		leagues.Add(leagueData);
	}

	public void Clear() {
		leagues.Clear();
	}

	/// <summary>
	/// True when the user joined a league of this type that is still filling up.
	/// </summary>
	public bool IsWaitingForLeagueWithTypeToStart(string leagueTypeId) {
		return leagues.Exists(league => league.LeagueTypeId == leagueTypeId && !league.LeagueStarted);
	}
}
