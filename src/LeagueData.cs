using System;
using System.Collections.Generic;

/// <summary>
/// One league the user joined, rebuilt from the league's server group. Every member plays each
/// other member twice, once at home, and keeps the results of his own home games in his
/// LeagueUserData, so the standings are computed from all members' home games. Methods without an
/// ID argument are about the local user.
/// </summary>
public class LeagueData
{
	public string LeagueId { get; set; }

	/// <summary>
	/// ID of the LeagueConfig this league was joined from.
	/// </summary>
	public string LeagueTypeId { get; set; }

	/// <summary>
	/// Set once the league is full and play has begun.
	/// </summary>
	public bool LeagueStarted { get; set; }

	public DateTime ExpirationDateTime { get; set; }

	/// <summary>
	/// Members keyed by user ID.
	/// </summary>
	public Dictionary<string, LeagueUserData> LeagueUserDataDictionary { get; set; }

	public LeagueData() {
		LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();
	}

	/// <summary>
	/// The matchmaking bucket a join request is filed under: the user's effective division for
	/// competitions, so leagues fill with teams of like strength.
	/// </summary>
	public static string GetBucketForUser() {
		return AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions().ToString();
	}

	/// <summary>
	/// A null ID means the local user. Null when the user is not in this league.
	/// </summary>
	public LeagueUserData GetLeagueUserDataForID(string ID) {
		if (ID == null) {
			ID = AppManager.Instance.StorageManager.UserData.ID;
		}

		LeagueUserData leagueUserData = null;
		if (ID != null && LeagueUserDataDictionary != null) {
			LeagueUserDataDictionary.TryGetValue(ID, out leagueUserData);
		}
		return leagueUserData;
	}

	public int GetUsersInStartedLeague() {
		return LeagueUserDataDictionary != null ? LeagueUserDataDictionary.Count : 0;
	}

	/// <summary>
	/// One home game against each other member, e.g. 5 in a 6-member league.
	/// </summary>
	public int GetTotalNumberOfHomeGamesToPlayInLeague() {
		return Math.Max(0, GetUsersInStartedLeague() - 1);
	}

	public int GetHomeGamesAlreadyPlayedForLocalUser() {
		LeagueUserData leagueUserData = GetLeagueUserDataForID(null);
		if (leagueUserData == null || leagueUserData.LeagueGameProgressionDataList == null) {
			return 0;
		}
		return leagueUserData.LeagueGameProgressionDataList.Count;
	}

	public bool HasUserFinishedAllHomeGames() {
		return GetHomeGamesAlreadyPlayedForLocalUser() >= GetTotalNumberOfHomeGamesToPlayInLeague();
	}

	/// <summary>
	/// The first member, in order of joining, the local user has not hosted yet; null when every
	/// home game is played.
	/// </summary>
	public string GetOpponentIDForUsersNextNewHomeGame() {
		LeagueUserData me = GetLeagueUserDataForID(null);
		if (me == null) {
			return null;
		}

		string strMyID = AppManager.Instance.StorageManager.UserData.ID;
		foreach (string strOpponentID in GetMemberIDsInJoinOrder()) {
			if (strOpponentID != strMyID && !me.LeagueGameProgressionDataList.Exists(game => game.OpponentId == strOpponentID)) {
				return strOpponentID;
			}
		}
		return null;
	}

	/// <summary>
	/// A started league is complete once it has expired or every member has played all of his
	/// home games.
	/// </summary>
	public bool IsLeagueComplete() {
		if (!LeagueStarted) {
			return false;
		}
		if (AppManager.Instance.StorageManager.CurrentDateTime() >= ExpirationDateTime) {
			return true;
		}

		int iHomeGames = GetTotalNumberOfHomeGamesToPlayInLeague();
		foreach (LeagueUserData member in LeagueUserDataDictionary.Values) {
			if (member.LeagueGameProgressionDataList.Count < iHomeGames) {
				return false;
			}
		}
		return true;
	}

	public ELeagueStatus GetStatus() {
		if (!LeagueStarted) {
			return ELeagueStatus.WaitingForOthersToJoin;
		}
		if (!IsLeagueComplete()) {
			return HasUserFinishedAllHomeGames() ? ELeagueStatus.WaitingForRemainingResults : ELeagueStatus.InProgress;
		}
		if (!IsRewardCollected() && GetRewardForUser(AppManager.Instance.StorageManager.UserData.ID) != null) {
			return ELeagueStatus.WaitingToCollectReward;
		}
		return ELeagueStatus.Done;
	}

	/// <summary>
	/// A member may leave a league that has not started once the withdraw time has passed since he
	/// joined.
	/// </summary>
	public bool IsWithdrawAllowed() {
		LeagueUserData me = GetLeagueUserDataForID(null);
		if (LeagueStarted || me == null) {
			return false;
		}
		int iWithdrawTimeSec = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.WithdrawTimeSec;
		return AppManager.Instance.StorageManager.CurrentDateTime() - me.JoinedLeagueTime >= TimeSpan.FromSeconds(iWithdrawTimeSec);
	}

	/// <summary>
	/// The standings, best first: ordered by games over .500, then by run differential. The home
	/// team wins a game whose recorded scores are level.
	/// </summary>
	public List<LeagueScoreboardUser> GetScoreboardData() {
		Dictionary<string, LeagueScoreboardUser> rows = new Dictionary<string, LeagueScoreboardUser>();
		List<string> memberIDs = GetMemberIDsInJoinOrder();
		foreach (string strMemberID in memberIDs) {
			LeagueScoreboardUser row = new LeagueScoreboardUser();
			row.ID = strMemberID;
			row.Name = LeagueUserDataDictionary[strMemberID].Name;
			rows[strMemberID] = row;
		}

		foreach (string strMemberID in memberIDs) {
			LeagueScoreboardUser home = rows[strMemberID];
			foreach (LeagueGameProgressionData game in LeagueUserDataDictionary[strMemberID].LeagueGameProgressionDataList) {
				LeagueScoreboardUser visitor = null;
				if (game.OpponentId != null) {
					rows.TryGetValue(game.OpponentId, out visitor);
				}

				bool bHomeWon = game.UserFinalScore >= game.OpponentFinalScore;
				int iRunDifferential = game.UserFinalScore - game.OpponentFinalScore;
				if (bHomeWon) {
					home.iWins++;
				} else {
					home.iLosses++;
				}
				home.iRunDifferential += iRunDifferential;
				if (visitor != null) {
					if (bHomeWon) {
						visitor.iLosses++;
					} else {
						visitor.iWins++;
					}
					visitor.iRunDifferential -= iRunDifferential;
				}
			}
		}

		List<LeagueScoreboardUser> scoreboard = new List<LeagueScoreboardUser>(rows.Values);
		scoreboard.Sort((a, b) => {
			int iCompare = (b.iWins - b.iLosses).CompareTo(a.iWins - a.iLosses);
			if (iCompare == 0) {
				iCompare = b.iRunDifferential.CompareTo(a.iRunDifferential);
			}
			if (iCompare == 0) {
				iCompare = string.CompareOrdinal(a.ID, b.ID);
			}
			return iCompare;
		});

		if (scoreboard.Count > 0) {
			int iBestGamesOver500 = scoreboard[0].iWins - scoreboard[0].iLosses;
			foreach (LeagueScoreboardUser row in scoreboard) {
				row.PctToDisplay = BaseballStatFormat.GetWinningPercentage(row.iWins, row.iLosses);
				row.GamesBack = BaseballStatFormat.GetGamesBack(row.iWins - row.iLosses, iBestGamesOver500);
			}
		}
		return scoreboard;
	}

	public LeagueScoreboardUser GetScoreboardForCurrentUser() {
		string strMyID = AppManager.Instance.StorageManager.UserData.ID;
		return GetScoreboardData().Find(row => row.ID == strMyID);
	}

	/// <summary>
	/// Zero-based place of the local user in the standings; -1 when he is not in the league.
	/// </summary>
	public int GetUserStanding() {
		return GetStandingForID(AppManager.Instance.StorageManager.UserData.ID);
	}

	/// <summary>
	/// True when another member has the local user's record, so run differential decided their
	/// order.
	/// </summary>
	public bool ShouldShowTiebreakerMessage() {
		List<LeagueScoreboardUser> scoreboard = GetScoreboardData();
		LeagueScoreboardUser me = scoreboard.Find(row => row.ID == AppManager.Instance.StorageManager.UserData.ID);
		if (me == null) {
			return false;
		}
		return scoreboard.Exists(row => row != me && row.iWins - row.iLosses == me.iWins - me.iLosses);
	}

	/// <summary>
	/// The league config's reward for the member's final place (Rewards[0] for first); null when
	/// that place earns nothing or the member is not in the league.
	/// </summary>
	public LeagueReward GetRewardForUser(string ID) {
		LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
		int iStanding = GetStandingForID(ID);
		if (leagueConfig == null || leagueConfig.Rewards == null || iStanding < 0 || iStanding >= leagueConfig.Rewards.Length) {
			return null;
		}
		if (RewardData.IsNullOrEmpty(leagueConfig.Rewards[iStanding])) {
			return null;
		}
		return leagueConfig.Rewards[iStanding];
	}

	public bool IsRewardCollected() {
		LeagueUserData me = GetLeagueUserDataForID(null);
		return me != null && me.RewardCollected;
	}

	/// <summary>
	/// Changes the local copy only; UpdateLeagueUserData saves it to the league.
	/// </summary>
	public void MarkRewardCollected() {
		LeagueUserData me = GetLeagueUserDataForID(null);
		if (me != null) {
			me.RewardCollected = true;
		}
	}

	private int GetStandingForID(string ID) {
		return GetScoreboardData().FindIndex(row => row.ID == ID);
	}

	/// <summary>
	/// Member IDs ordered by joining time, then by ID.
	/// </summary>
	private List<string> GetMemberIDsInJoinOrder() {
		List<string> memberIDs = new List<string>();
		if (LeagueUserDataDictionary != null) {
			foreach (KeyValuePair<string, LeagueUserData> member in LeagueUserDataDictionary) {
				if (member.Value != null) {
					memberIDs.Add(member.Key);
				}
			}
		}
		memberIDs.Sort((a, b) => {
			int iCompare = LeagueUserDataDictionary[a].JoinedLeagueTime.CompareTo(LeagueUserDataDictionary[b].JoinedLeagueTime);
			return iCompare != 0 ? iCompare : string.CompareOrdinal(a, b);
		});
		return memberIDs;
	}
}
