/*
 * Fetches four opponents for a bonus-game or bracket-tournament match and hands them to the
 * callback as one list. Start asks the server for matches at the player's own bonus-game score.
 * OnGetMatchesByScoreRange then asks for five player attributes of the matched players, and
 * OnGetAttributesForPlayers deserializes those into opponent records. Whenever fewer than four
 * usable opponents come back, SetRemainingDefaultOpponents tops the list up with configured
 * playoff rosters, so each list passed to the callback holds at least four entries. When login is
 * off the action terminates and the callback is never called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using zenmetor.Telbeto;

public class GetOpponentsForTournamentAction : GameAction
{
	/// <summary>
	/// Receives the finished opponent list, once, just before Finish on each path that reaches
	/// Finish.
	/// </summary>
	private System.Action<List<UserDataForTournament>> _callback = null;
	/// <summary>
	/// Null means a non-tournament match: the score lookup passes -1 instead of the tournament's
	/// opponent division rank, and stock opponents are picked from the user's own division rank.
	/// </summary>
	private BracketTournament _bracketTournament = null;

	/// <summary>
	/// Number of matches asked of the server; the top-up loop separately fills the list to the
	/// literal 4.
	/// </summary>
	private static int NUMBER_OF_OPPONENTS_IN_TOURNAMENT = 4;

	public GetOpponentsForTournamentAction(BracketTournament bracketTournament, System.Action<List<UserDataForTournament>> callback) : base()
	{
		_bracketTournament = bracketTournament;
		_callback = callback;
	}

  public override void Start()
  {
    base.Start();

    if (Telbeto.Instance.loginType == LoginType.NONE)
    {
      Terminate();
      return;
    }
    if (_bracketTournament == null)
    {
      // Minimum and maximum score are the same value, so only players at exactly that bonus-game
      // score are matched; -1 stands in where there is no tournament division rank.
      Telbeto.Instance.GetMatchesByScoreRange(SetDivisionRankForBonusGameMatchmakingAction.DIVISION_RANK_MATCHMAKING_ID,
        PresenceType.EITHER, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(-1),
        AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(-1), NUMBER_OF_OPPONENTS_IN_TOURNAMENT, OnGetMatchesByScoreRange);
    }
    else
    {
      // Same exact-score query, but keyed on the tournament's opponent division rank.
      Telbeto.Instance.GetMatchesByScoreRange(SetDivisionRankForBonusGameMatchmakingAction.DIVISION_RANK_MATCHMAKING_ID,
        PresenceType.EITHER, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(_bracketTournament.DivisionRankIDOpponents),
        AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(_bracketTournament.DivisionRankIDOpponents), NUMBER_OF_OPPONENTS_IN_TOURNAMENT, OnGetMatchesByScoreRange);
    }
  }

  private void OnGetMatchesByScoreRange(GetMatchesByScoreRangeMessage message)
  {
    // On a failed status the caller still gets a full list of stock opponents.
    if (message.response.status == Status.SUCCESS)
    {
      // Entries carry only player IDs; the roster, upgrades, uniform, gameplan and progression
      // data come from a second request, and the action finishes in that request's callback.
      if (message.response.entries.Count > 0)
      {
        var PlayerIds = message.response.entries.Select(entry => entry.playerId);
        List<string> playerIdsToRetrieve = PlayerIds.ToList<string>();

        List<string> attributes = new List<string>();
        attributes.Add(ETelbeToPlayerAttributeKey.Roster.ToString());
        attributes.Add(ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
        attributes.Add(ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());
        attributes.Add(ETelbeToPlayerAttributeKey.GameplanData.ToString());
        attributes.Add(ETelbeToPlayerAttributeKey.UserProgressionData.ToString());

        Telbeto.Instance.GetAttributesForPlayers(playerIdsToRetrieve, attributes,
          new GetAttributesForPlayersMessage.OnResponse(OnGetAttributesForPlayers));
      }
      else
      {
        // A successful query with no matches yields a list made entirely of stock opponents.
        List<UserDataForTournament> opponents = new List<UserDataForTournament>();
        SetRemainingDefaultOpponents(opponents);
        _callback(opponents);
        Finish();
      }
    }
    else
    {
      List<UserDataForTournament> opponents = new List<UserDataForTournament>();
      SetRemainingDefaultOpponents(opponents);
      _callback(opponents);
      Finish();
    }
  }

  private void OnGetAttributesForPlayers(GetAttributesForPlayersMessage message)
  {
    // Starts empty, so a failed attributes request also falls through to four stock opponents.
    List<UserDataForTournament> opponents = new List<UserDataForTournament>();
    if (message.response.status == Status.SUCCESS)
		{
			List<PlayerAndAttributes> players = message.response.playerAndAttributesList;
			foreach (PlayerAndAttributes opponent in players)
			{
				// Find returns null for a missing attribute, so opponents lacking any of the five
				// attributes are skipped and replaced by stock teams.
				if (!opponent.attributes.Exists(a => a.name == ETelbeToPlayerAttributeKey.Roster.ToString())
				    || !opponent.attributes.Exists(a => a.name == ETelbeToPlayerAttributeKey.UpgradesOwned.ToString())
				    || !opponent.attributes.Exists(a => a.name == ETelbeToPlayerAttributeKey.ActiveUniformID.ToString())
				    || !opponent.attributes.Exists(a => a.name == ETelbeToPlayerAttributeKey.GameplanData.ToString())
				    || !opponent.attributes.Exists(a => a.name == ETelbeToPlayerAttributeKey.UserProgressionData.ToString()))
				{
					continue;
				}
				PlayerAttribute rosterAttribute = opponent.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.Roster.ToString());
				// Roster, upgrades, gameplan and progression are stored as XML strings and
				// deserialized; the uniform ID is used as a raw string.
				RosterData roster = Serializable<RosterData>.FromXML(rosterAttribute.value.ToString());
				
				PlayerAttribute upgradesOwnedAttribute = opponent.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
				UpgradesOwned upgradesOwned = Serializable<UpgradesOwned>.FromXML(upgradesOwnedAttribute.value.ToString());
				
				PlayerAttribute uniformAttribute = opponent.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());
				string activeUniformID = uniformAttribute.value.ToString();
				
				PlayerAttribute gameplanAttribute = opponent.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.GameplanData.ToString());
				Gameplan gameplan = Serializable<Gameplan>.FromXML(gameplanAttribute.value.ToString());
				
				PlayerAttribute userProgressionDataAttribute = opponent.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.UserProgressionData.ToString());
				UserProgressionData userProgressionData = Serializable<UserProgressionData>.FromXML(userProgressionDataAttribute.value.ToString());

				UserDataForTournament user = new UserDataForTournament(opponent.playerInfo.playerId, 
					                                                     opponent.playerInfo.nickName,
					                                                     roster,
					                                                     upgradesOwned,
					                                                     activeUniformID,
				                                                       gameplan,
                                                               userProgressionData);			
 
				opponents.Add(user);
			}
		}

    // Real opponents stay first in the list; stock ones are appended after them.
    SetRemainingDefaultOpponents(opponents);

    _callback(opponents);
    Finish();
  }

  /// <summary>
  /// Appends stock playoff rosters until the list holds four entries, walking rank indexes downward
  /// from a starting index and never going below 0.
  /// </summary>
  private void SetRemainingDefaultOpponents(List<UserDataForTournament> userData)
  {
    int startingIndex;

    if (_bracketTournament != null)
    {
      startingIndex = _bracketTournament.DivisionRankIDOpponents;
      // Raises the start so the downward walk has room for every missing slot: with 0 real
      // opponents and a tournament rank of 1, limit is 3 and ranks 3, 2, 1, 0 are added, four
      // distinct rosters.
      int limit = 3 - userData.Count;
      if (startingIndex < limit)
      {
        startingIndex = limit;
      }
    }
    else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0)
    {
      // Without a tournament the start is one below the user's division rank; division rank 2
      // gives indexes 1, 0, 0, 0.
      startingIndex = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank - 1;
    }
    else
    {
      startingIndex = 0;
    }

    // Does nothing when the list already has four or more entries.
    while (userData.Count < 4)
    {
      UserData rosterData = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank(startingIndex);
      UserDataForTournament tournamentUserData = new UserDataForTournament(
        rosterData.ID, rosterData.Name, rosterData.RosterData, rosterData.UpgradesOwned, rosterData.ActiveUniformID,
        rosterData.Gameplan, rosterData.UserProgressionData);
      userData.Add(tournamentUserData);
      // Once index 0 is reached it is reused for every remaining slot, which is how repeats of the
      // lowest roster appear.
      if (startingIndex > 0)
      {
        startingIndex--;
      }
    }
  }
}
