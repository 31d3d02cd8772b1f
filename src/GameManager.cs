/*
 * Creates, advances and settles turn-based baseball games between two users, working on GameData
 * objects and on the local user's saved data reached through the AppManager.Instance singleton.
 * CreateGame copies both rosters into new team records, always making the creator the visitor and
 * the opponent the home team. It then hands off to
 * SetupBattingOrdersPitchersAndScoreboardForNewGame, which draws a starting-pitcher slot from the
 * user's saved rotation, builds both batting orders against the opposing starter and resets the
 * scoreboard. UpdateScoreboardForNewInning moves play forward one half-inning at a time. When a
 * game ends, the resign and expire methods mark it complete and decide whether it counts as a
 * played result, and the Update methods fold the outcome into division, tournament, league, prime
 * event, head-to-head and cumulative stats.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System;

/// <summary>
/// Holds no fields of its own; every method works on the GameData passed in or on
/// AppManager.Instance state, so calls from different places read and change the same user data.
/// </summary>
public class GameManager
{
	public GameManager ()
	{
		
	}
	

	/// <summary>
	/// Creates a new GameData instance when one user starts a game against another user
	/// </summary>
	public GameData CreateGame(MatchType matchType, string playerID, string playerName, RosterData playerRosterData, FranchiseRosterData playerFranchiseRosterData, 
	                           UpgradesOwned playerUpgradesOwned, Gameplan playerGameplan, Uniform playerUniform, UserProgressionData playerUserProgressionData, 
	                           string opponentID, string opponentName, RosterData opponenRostertData, FranchiseRosterData opponentFranchiseRosterData, 
	                           UpgradesOwned opponentUpgrades, Gameplan opponentGameplan, Uniform opponentUniform, UserProgressionData opponentUserProgressionData,
	                           string competitionID = null, DateTime dateTimeAutoExpire = default(DateTime))
	{
		// The game gets its own new RosterData, filled by CopyFullRosterExceptInactives, instead
		// of holding the caller's roster object; the other team fields are assigned as passed in,
		// FranchisePlayersInGame starts empty and no batting boost is set.
		TeamData playerTeamData = new TeamData();
		playerTeamData.UserID = playerID;
		playerTeamData.Name = playerName;
		playerTeamData.RosterData = new RosterData ();
		RosterData.CopyFullRosterExceptInactives (playerRosterData, playerTeamData.RosterData);
		playerTeamData.UpgradesOwned = playerUpgradesOwned;
		playerTeamData.Gameplan = playerGameplan;
		playerTeamData.FranchisePlayersInGame = new List<string> ();
		playerTeamData.BattingBoostID = null;

		TeamData opponentTeamData = new TeamData ();
		opponentTeamData.UserID = opponentID;
		opponentTeamData.Name = opponentName;
		opponentTeamData.RosterData = new RosterData ();
		RosterData.CopyFullRosterExceptInactives (opponenRostertData, opponentTeamData.RosterData);
		opponentTeamData.UpgradesOwned = opponentUpgrades;
		opponentTeamData.Gameplan = opponentGameplan;
		opponentTeamData.FranchisePlayersInGame = new List<string> ();
		opponentTeamData.BattingBoostID = null;

		GameData newGame = new GameData();
		newGame.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();
		newGame.Matchup = matchType;

		// The ID text is both user IDs followed by Time.time formatted with "00.00", and the
		// stored ID is the SHA-256 hash of that text, an underscore, then the text itself. For
		// example, IDs "A" and "B" at 7.5 seconds give "AB07.50"; past 99.99 seconds the number
		// just grows, as in "AB123.40".
		string strUnhashedID = playerID + opponentID + Time.time.ToString("00.00");
		string separator_ = "_";
		string strHashID = HashUtils.CreateSHA256Hash (strUnhashedID);
		newGame.ID = strHashID + separator_ + strUnhashedID;

		// The creating player is always the visitor and the opponent always the home team, which
		// is why the visitor takes the player's visiting uniform and the home team takes the
		// opponent's home uniform below.
		newGame.HomeTeam = opponentTeamData;
		newGame.VisitingTeam = playerTeamData;
		// Leaving Scoreboard null is what makes SetupBattingOrdersPitchersAndScoreboardForNewGame
		// choose pitchers and batting orders; with a scoreboard already present it would only
		// reset counters.
		newGame.Scoreboard = null;

		newGame.VisitingTeamUniform = playerUniform.VisitingUniform;
		newGame.VisitingTeamPrimaryDarkColor = playerUniform.PrimaryDarkColor;
		newGame.VisitingTeamPrimaryLightColor = playerUniform.PrimaryLightColor;

		
		newGame.HomeTeamUniform = opponentUniform.HomeUniform;
		newGame.HomeTeamPrimaryDarkColor = opponentUniform.PrimaryDarkColor;
		newGame.HomeTeamPrimaryLightColor = opponentUniform.PrimaryLightColor;

		newGame.Complete = false;
		newGame.RestrictGameFromShowingUpInHistoryMenu = false;
		newGame.SimulatePartsOfGame = false;
		newGame.ShortGameLength = false;
		newGame.QuickBonusGameLength = false;
		newGame.VisitingTeamUserDataPostGameUpdate = false;
		newGame.HomeTeamUserDataPostGameUpdate = false;
		newGame.VisitingTeamUserDataFirstTurnUpdate = false;
		newGame.HomeTeamUserDataFirstTurnUpdate = false;
		newGame.UseHandicaps = false;

		// With no competition ID the field keeps whatever value GameData starts with;
		// dateTimeAutoExpire is copied even when it is the default DateTime value.
		if (competitionID != null) {
			newGame.CompetitionID = competitionID;
		}

		newGame.DateTimeAutoExpire = dateTimeAutoExpire;

		// A side without progression data is placed in the division the configuration lists at
		// rank 0, taking that division's RankID.
		if (playerUserProgressionData != null) {
			newGame.VisitingTeamDivisionRank = playerUserProgressionData.DivisionRank;
		} else {
			newGame.VisitingTeamDivisionRank = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(0).RankID;
		}
		if (opponentUserProgressionData != null) {
			newGame.HomeTeamDivisionRank = opponentUserProgressionData.DivisionRank;
		} else {
			newGame.HomeTeamDivisionRank = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(0).RankID;
		}

		// The index later picks the visitor's starter slot as (index % 5) + 1, and -1 means use
		// the rotation slot. For a playoff game it is the opponent's playoff games played, e.g. 2
		// wins and 1 loss give 3 and so slot 4; opponentUserProgressionData is read without a null
		// check, so it must be set for PlayoffSimulation. For a tournament game it is 3 minus the
		// local user's RoundIndex, so round 0 gives 3 and round 2 gives 1.
		int iIndexPlayoffGame;
		if (matchType == MatchType.PlayoffSimulation) {
			iIndexPlayoffGame = opponentUserProgressionData.PlayoffWins + opponentUserProgressionData.PlayoffLosses;
		} else if (matchType == MatchType.TournamentSimulation) {
			iIndexPlayoffGame = 3 - AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex;
		} else {
			iIndexPlayoffGame = -1;
		}

		newGame.DataSavedWhenHitResultDetermined = false;
		newGame.SavedHitResult = BaseballSim.EHitResult.None;

		// Must run after both teams and the null scoreboard are in place, because it reads the
		// rosters and gameplans and writes pitchers, batting orders and a fresh scoreboard onto
		// them.
		SetupBattingOrdersPitchersAndScoreboardForNewGame (newGame, iIndexPlayoffGame);

		GameAnalytics.PlayerStartsGame(matchType);

		return newGame;
	}

	public void ApplyEnergyBar()
	{
		
	}

	/// <summary>
	/// Settles a game the opponent let expire. The opponent is recorded as the resigner, and
	/// end-of-game player stats are updated only when MarkGameAsExpiredForOpponentUser reports that
	/// the opponent was trailing; the expiry is reported to analytics in both cases.
	/// </summary>
	public void ExpireGameForOpponent(GameData gameData)
	{
		bool updatedUserStats = MarkGameAsExpiredForOpponentUser(gameData);
		if (updatedUserStats) {
			gameData.UpdateEndOfGamePlayerStatsForGivenGame();
		}
		GameAnalytics.ReportExpiredGame (gameData);
	}
	public bool IsUserCurrentlyWinningActiveGame()
	{
		return IsUserCurrentlyWinningGivenGame (AppManager.Instance.ActiveGame);
	}
	/// <summary>
	/// Treats the local user as the home side whenever the visiting UserID differs from the user's
	/// ID, and a tie counts as not winning; Scoreboard must be non-null.
	/// </summary>
	public bool IsUserCurrentlyWinningGivenGame(GameData gameData)
	{
		bool bIsUserWinning = false;

		if (gameData.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID) {
			if (gameData.Scoreboard.VisitingTeamScore > gameData.Scoreboard.HomeTeamScore) {
				bIsUserWinning = true;
			}
		} else if (gameData.Scoreboard.HomeTeamScore > gameData.Scoreboard.VisitingTeamScore) {
			bIsUserWinning = true;
		}

		return bIsUserWinning;
	}
	/// <summary>
	/// Ends the active game as resigned by the local user and returns true when it is settled as a
	/// finished game rather than dropped. MarkComplete runs before the scoreboard changes below,
	/// and the resigner's post-game update flag is set in every case.
	/// </summary>
	public bool MarkActiveGameAsResigned()
	{
		AppManager.Instance.ActiveGame.ResignedBy = AppManager.Instance.StorageManager.UserData.ID;
		AppManager.Instance.ActiveGame.MarkComplete ();

		bool bWouldHaveLostIfMidgameWhenResigned;
		bool bForceResignInMiddle = false;
		bool bResignedInMiddle = false;

		// ResignedBy was just set to the local user's ID, so this only asks whether the local user
		// is the visitor.
		if (AppManager.Instance.ActiveGame.ResignedBy == AppManager.Instance.ActiveGame.VisitingTeam.UserID) {
			AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate = true;

			// A tie counts as not losing, so resigning while level is handled the same as
			// resigning while ahead.
			if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore >=
			    AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
				bWouldHaveLostIfMidgameWhenResigned = false;
			} else {
				bWouldHaveLostIfMidgameWhenResigned = true;
			}
		} else {

			AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate = true;

			if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore >=
				AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore) {
				bWouldHaveLostIfMidgameWhenResigned = false;
			} else {
				bWouldHaveLostIfMidgameWhenResigned = true;
			}
		}

		// Tournament and league games are always settled as finished, whatever the score.
		if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation ||
		    AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation) {
			bForceResignInMiddle = true;
		}

		// Settling moves the scoreboard to at least inning 9 with the half set to End, so it reads
		// as a completed game; e.g. resigning while down 2-5 in the 4th leaves inning 9, End, and
		// returns true. Otherwise, e.g. leading 6-3 in the 7th of an ordinary game, both post-game
		// flags are set and the game is hidden from the history menu, returning false.
		if (bWouldHaveLostIfMidgameWhenResigned || bForceResignInMiddle) {
			if (AppManager.Instance.ActiveGame.Scoreboard.Inning < 9) {
				AppManager.Instance.ActiveGame.Scoreboard.Inning = 9;
			}
			AppManager.Instance.ActiveGame.Scoreboard.InningHalf = EInningHalf.End;
			bResignedInMiddle = true;
		} else {

			AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate = true;
			AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate = true;
			AppManager.Instance.ActiveGame.RestrictGameFromShowingUpInHistoryMenu = true;
		}

		GameAnalytics.ReportResignedGame (AppManager.Instance.ActiveGame);

		return bResignedInMiddle;
	}
	/// <summary>
	/// Mirror of MarkActiveGameAsResigned for an opponent who let the game expire: the resigner is
	/// whichever team is not the local user, and tournament and league games get no forced
	/// settling.
	/// </summary>
	public bool MarkGameAsExpiredForOpponentUser(GameData gameData)
	{
		string strIDForUserWhoResigned;
		bool bUserIsHomeTeam;

		if (gameData.HomeTeam.UserID == AppManager.Instance.StorageManager.UserData.ID) {
				strIDForUserWhoResigned = gameData.VisitingTeam.UserID;
			bUserIsHomeTeam = true;
		} else {
				strIDForUserWhoResigned = gameData.HomeTeam.UserID;
			bUserIsHomeTeam = false;
		}
			
		gameData.ResignedBy = strIDForUserWhoResigned;
		gameData.MarkComplete ();

		bool bWouldHaveLostIfMidgameWhenResigned;
		bool bAtMinimumStatShouldBeHalfLoss = false;

		// When the local user is home the opponent is the visitor, so the opponent would have lost
		// only if the visiting score is strictly lower; a tie counts as not losing.
		if (bUserIsHomeTeam) {
			if (gameData.Scoreboard.VisitingTeamScore >=
				gameData.Scoreboard.HomeTeamScore) {
				bWouldHaveLostIfMidgameWhenResigned = false;
			} else {
				bWouldHaveLostIfMidgameWhenResigned = true;
			}

		} else if (gameData.Scoreboard.HomeTeamScore >=
			gameData.Scoreboard.VisitingTeamScore) {
				bWouldHaveLostIfMidgameWhenResigned = false;
		} else {
			bWouldHaveLostIfMidgameWhenResigned = true;
		}

		// The return value is true only when the opponent was trailing (he would have lost), which
		// is the case that settles as a finished game.
		if (bWouldHaveLostIfMidgameWhenResigned) {
			if (gameData.Scoreboard.Inning < 9) {
				gameData.Scoreboard.Inning = 9;
			}
			gameData.Scoreboard.InningHalf = EInningHalf.End;
			bAtMinimumStatShouldBeHalfLoss = true;
		} else {

			// When the opponent was level or ahead, the game is dropped: both post-game flags are
			// set and it is hidden from the history menu.
			gameData.VisitingTeamUserDataPostGameUpdate = true;
			gameData.HomeTeamUserDataPostGameUpdate = true;
			gameData.RestrictGameFromShowingUpInHistoryMenu = true;
		}

		return bAtMinimumStatShouldBeHalfLoss;
	}
	/// <summary>
	/// Decides whether the current score and inning would stand as a full game, and a tie never
	/// does. A visiting lead needs the home team to have finished its fifth-inning turn (inning
	/// above 5, or inning 5 at End), while a home lead counts from the bottom of the fifth. For
	/// example, home up 3-1 in the bottom of the 5th gives true, but visitors up 3-1 at that point
	/// give false until the half reaches End.
	/// </summary>
	public bool IsGameALegalFullGameByBaseballRules(GameData gameData)
	{
		bool bIsLegalFullGame = false;
		if (gameData.Scoreboard.HomeTeamScore < gameData.Scoreboard.VisitingTeamScore) {
			if (gameData.Scoreboard.Inning > 5) {
				bIsLegalFullGame = true;
			} else if (gameData.Scoreboard.Inning == 5 && gameData.Scoreboard.InningHalf == EInningHalf.End) {
				bIsLegalFullGame = true;
			}
		} else if (gameData.Scoreboard.VisitingTeamScore < gameData.Scoreboard.HomeTeamScore) {
			if (gameData.Scoreboard.Inning > 5) {
				bIsLegalFullGame = true;
			} else if (gameData.Scoreboard.Inning == 5 && gameData.Scoreboard.InningHalf >= EInningHalf.Bottom) {
				bIsLegalFullGame = true;
			}
		}
		return bIsLegalFullGame;
	}
	/// <summary>
	/// Pitchers and batting orders are chosen only when the game has no scoreboard yet. The
	/// scoreboard and all per-game counters below are reset on every call, so calling this on a
	/// game in progress wipes the score but keeps the lineups.
	/// </summary>
	public void SetupBattingOrdersPitchersAndScoreboardForNewGame(GameData game, int iIndexPlayoffGame = -1)
	{
		if (game.Scoreboard == null) {
			// Called even when a playoff index overrides the visitor's slot, so each new game
			// advances and saves the local user's rotation once; the home team always starts the
			// pitcher in this slot of its own roster.
			int iInitialPitchingSlot = GetBestAvailablePitchingRotationSlotForUser ();
			if (iIndexPlayoffGame != -1) {
				// E.g. playoff index 7 gives 7 % 5 = 2 and so slot 3.
				SetStartingPitcherForTeam (game.VisitingTeam, (iIndexPlayoffGame % 5) + 1);
			} else {
				SetStartingPitcherForTeam (game.VisitingTeam, iInitialPitchingSlot);
			}
			// Both starters are set before the batting orders because each order is built against
			// the opposing team's Pitcher.
			SetStartingPitcherForTeam (game.HomeTeam, iInitialPitchingSlot);	
			//Don't randomize since we need consistent order if any AI game data is lost or transferred.
			SetBattingOrderForTeamGivenOpposingPitcher (game.VisitingTeam, game.HomeTeam.Pitcher);
			SetBattingOrderForTeamGivenOpposingPitcher (game.HomeTeam, game.VisitingTeam.Pitcher);
		}

		// The string "-1" fills player-ID fields here and below where no player is present, such
		// as an empty base or no pitcher of record yet.
		game.Scoreboard = new ScoreboardData ();
		game.Scoreboard.VisitingTeamScore = 0;
		game.Scoreboard.HomeTeamScore = 0;
		game.Scoreboard.VisitingTeamHits = 0;
		game.Scoreboard.HomeTeamHits = 0;
		game.Scoreboard.VisitingTeamErrors = 0;
		game.Scoreboard.HomeTeamErrors = 0;
		game.Scoreboard.Inning = 1;
		game.Scoreboard.InningHalf = EInningHalf.BeginningOfGame;
		game.Scoreboard.PlayerOnFirst = "-1";
		game.Scoreboard.PlayerOnSecond = "-1";
		game.Scoreboard.PlayerOnThird = "-1";
		game.Scoreboard.Balls = 0;
		game.Scoreboard.Strikes = 0;
		game.Scoreboard.Outs = 0;
		game.Scoreboard.EarnedRunPlayerOnFirst = "-1";
		game.Scoreboard.EarnedRunPlayerOnSecond = "-1";
		game.Scoreboard.EarnedRunPlayerOnThird = "-1";
		game.Scoreboard.EarnedRunOuts = 0;

		// Both teams start with the first batting-order entry due up.
		game.VisitingTeam.NextBatterSlot = 0;
		game.HomeTeam.NextBatterSlot = 0;
		game.VisitingTeam.BattingStrikeoutCredits = 0;
		game.HomeTeam.BattingStrikeoutCredits = 0;
		game.VisitingTeam.BattingWalkCredits = 0;
		game.HomeTeam.BattingWalkCredits = 0;
		game.VisitingTeam.CurrentPitcherInningsPitched = 0;
		game.VisitingTeam.CurrentPitcherRunsAllowed = 0;
		game.HomeTeam.CurrentPitcherInningsPitched = 0;
		game.HomeTeam.CurrentPitcherRunsAllowed = 0;

		game.VisitingTeam.PotentialWinningPitcher = "-1";
		game.VisitingTeam.PotentialLosingPitcher = "-1";
		game.VisitingTeam.PotentialSavePitcher = "-1";
		game.HomeTeam.PotentialWinningPitcher = "-1";
		game.HomeTeam.PotentialLosingPitcher = "-1";
		game.HomeTeam.PotentialSavePitcher = "-1";

		game.Scoreboard.BallPulledFair = 0;
		game.Scoreboard.BallPushedFair = 0;
		game.Scoreboard.WeakContacts = 0;
		game.Scoreboard.WeakContactHits = 0;
		game.Scoreboard.ExpectedWalks = 0;
		game.Scoreboard.Walks = 0;
		game.Scoreboard.Doubles = 0;
		game.Scoreboard.HRs = 0;
		game.Scoreboard.FlyoutTypes = 0;
		game.Scoreboard.GroundoutTypes = 0;

		game.Scoreboard.TotalBattingAverageUsed = 0;
		game.Scoreboard.TotalOutsAverageUsed = 0;
		game.Scoreboard.HitsOnPushedBalls = 0;
		game.Scoreboard.HitsOnPulledBalls = 0;
	}

	/// <summary>
	/// Starts the next half-inning: clears the bases, count, outs and earned-run tracking, moves
	/// the current inning log to LastInningLog and opens a new one. Without the override it does
	/// nothing unless it is this user's turn and no inning is in progress, so simulation code
	/// passes true to step through halves itself.
	/// </summary>
	public void UpdateScoreboardForNewInning(GameData gameData, bool bOverrideSafetyCheckDuringSimulation)
	{
		if (!gameData.IsYourTurn () || gameData.IsInningInProgress() ) {
			if (!bOverrideSafetyCheckDuringSimulation) {	//safety check
				return;
			}
		}

		// From End the inning number rises and play resumes at Top, so inning 3 End becomes inning
		// 4 Top; any other half just steps to the next EInningHalf value.
		if (gameData.Scoreboard.InningHalf == EInningHalf.End) {
			gameData.Scoreboard.Inning++;
			gameData.Scoreboard.InningHalf = EInningHalf.Top;
		} else {
			gameData.Scoreboard.InningHalf++;
		}
		gameData.Scoreboard.PlayerOnFirst = "-1";
		gameData.Scoreboard.PlayerOnSecond = "-1";
		gameData.Scoreboard.PlayerOnThird = "-1";
		gameData.Scoreboard.Balls = 0;
		gameData.Scoreboard.Strikes = 0;
		gameData.Scoreboard.Outs = 0;
		gameData.Scoreboard.EarnedRunPlayerOnFirst = "-1";
		gameData.Scoreboard.EarnedRunPlayerOnSecond = "-1";
		gameData.Scoreboard.EarnedRunPlayerOnThird = "-1";
		gameData.Scoreboard.EarnedRunOuts = 0;

		gameData.LastInningLog = gameData.CurrentInningLog;
		gameData.CurrentInningLog = new InningLogEntry();

		// Read after the half has been advanced, and the PlayerData is used without a null check,
		// so the pitching team's Pitcher ID must resolve in PlayerDataList.
		PlayerData pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID (gameData.PitchingTeam.Pitcher);
		gameData.CurrentInningLog.PitcherName = pitcherData.Firstname + " " + pitcherData.Lastname;
		// The incoming scores capture the score at the start of this half, before any runs scored
		// in it.
		gameData.CurrentInningLog.VisitingTeamIncomingScore = gameData.Scoreboard.VisitingTeamScore;
		gameData.CurrentInningLog.HomeTeamIncomingScore = gameData.Scoreboard.HomeTeamScore;
		gameData.CurrentInningLog.HitsCount = 0;
		gameData.CurrentInningLog.SinglesCount = 0;
		gameData.CurrentInningLog.DoublesCount = 0;
		gameData.CurrentInningLog.TriplesCount = 0;
		gameData.CurrentInningLog.HomeRunsCount = 0;
		gameData.CurrentInningLog.RunsCount = 0;
		gameData.CurrentInningLog.ErrorsCount = 0;
		gameData.CurrentInningLog.UnearnedRunsCount = 0;
		gameData.CurrentInningLog.WalksCount = 0;
		gameData.CurrentInningLog.StealsCount = 0;
		gameData.CurrentInningLog.StrikeoutCount = 0;

		// Only Top puts the visitors at bat; every other half value is logged with the home team
		// batting.
		if (gameData.Scoreboard.InningHalf == EInningHalf.Top) {
			gameData.CurrentInningLog.BattingTeamName = gameData.VisitingTeam.Name;
			gameData.CurrentInningLog.PitchingTeamName = gameData.HomeTeam.Name;
			gameData.CurrentInningLog.BattingTeamID = gameData.VisitingTeam.UserID;
		} else {
			gameData.CurrentInningLog.BattingTeamName = gameData.HomeTeam.Name;
			gameData.CurrentInningLog.PitchingTeamName = gameData.VisitingTeam.Name;
			gameData.CurrentInningLog.BattingTeamID = gameData.HomeTeam.UserID;
		}

		gameData.CurrentInningLog.InningIsComplete = false;
	}
	public void UpdateScoreboardForNewPlay(GameData gameData)
	{

	}

	/// <summary>
	/// Sets the starter and a six-entry box-score pitcher list with the starter first and "-1" in
	/// the rest. Any slot other than 2 to 5 gets SP1 through GetStartingPitcherIDForSlot's default.
	/// </summary>
	public void SetStartingPitcherForTeam(TeamData teamData, int iSlot)
	{
		teamData.Pitcher = GetStartingPitcherIDForSlot (teamData.RosterData, iSlot);
		teamData.BoxScoreOrderPitchers = new string[6];
		teamData.BoxScoreOrderPitchers [0] = teamData.Pitcher;

		for (int i = 1; i < 6; i++) {
			teamData.BoxScoreOrderPitchers [i] = "-1";
		}
	}
	/// <summary>
	/// Picks the lowest rotation slot from 1 to 5 whose starter is rested, records that this
	/// starter pitches game NextGameNumber, advances the counter and saves the rotation, so every
	/// call uses up one game number. A starter is rested when the game he last pitched is at most
	/// NextGameNumber - 5: with NextGameNumber 12 the limit is 7, so if SP1 last pitched game 10
	/// and SP2 game 7, slot 2 is returned and SP2 is stored as pitching game 12.
	/// </summary>
	public int GetBestAvailablePitchingRotationSlotForUser()
	{
		int iBestSlot = 5;
		int i;

		// A missing rotation is created with NextGameNumber 5, which makes the first rest limit 0.
		if (AppManager.Instance.StorageManager.UserData.PitchingRotationData == null) {
			AppManager.Instance.StorageManager.UserData.PitchingRotationData = new PitchingRotationData ();
			AppManager.Instance.StorageManager.UserData.PitchingRotationData.NextGameNumber = 5;
		}

		PitchingRotationData PRD = AppManager.Instance.StorageManager.UserData.PitchingRotationData;
		int iMaxLastGamePitchedForLegalSlot = PRD.NextGameNumber - 5;

		RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
		string stringSPID = null;

		// If no starter qualifies, the loop ends with the default slot 5 and stringSPID holding
		// SP5's ID, so SP5 is the one recorded as pitching.
		for (i = 1; i <= 5; i++)  {
			stringSPID = GetStartingPitcherIDForSlot (rosterData, i);
			int iLastGamePitched = PRD.Get(stringSPID);
			if (iLastGamePitched <= iMaxLastGamePitchedForLegalSlot) {
				iBestSlot = i;
				break;
			}
		}

		AppManager.Instance.StorageManager.UserData.PitchingRotationData.Set (stringSPID, PRD.NextGameNumber);
		AppManager.Instance.StorageManager.UserData.PitchingRotationData.NextGameNumber++;
		AppManager.Instance.StorageManager.SavePitchingRotationData (null);
	
		return iBestSlot;
	}
	/// <summary>
	/// Maps a rotation slot to the roster's starter ID; every value other than 2 to 5, including 0
	/// and negative numbers, falls to SP1.
	/// </summary>
	public string GetStartingPitcherIDForSlot(RosterData rosterData, int iSlot)
	{
		string strSPID;
		switch (iSlot) {
		case 1:
		default:
			strSPID = rosterData.SP1;
			break;
		case 2:
			strSPID = rosterData.SP2;
			break;
		case 3:
			strSPID = rosterData.SP3;
			break;
		case 4:
			strSPID = rosterData.SP4;
			break;
		case 5:
			strSPID = rosterData.SP5;
			break;
		}
		return strSPID;
	}
	/// <summary>
	/// Builds the nine-man batting order from the lineup positions and stores it in BattingOrder
	/// and in a twelve-entry BoxScoreOrderBatters whose last three entries are "-1". Every position
	/// ID and the opposing pitcher must resolve in PlayerDataList, because the results are used
	/// without null checks. Spots are filled in this order: third batter, then first and fourth,
	/// then second, then fifth to ninth. Each comparison uses strict greater-than, so ties go to
	/// the position listed earlier, catcher first and designated hitter last.
	/// </summary>
	public void SetBattingOrderForTeamGivenOpposingPitcher(TeamData teamData, string stringOpposingPitcher)
	{
		string[] stringPosOrder = new string[9];
		int[] iHitRatings = new int[9];
		int[] iPowerRatings = new int[9];
		int[] iSpeedRatings = new int[9];

		float[] fOBA = new float[9];
		float[] fPowerOBA = new float[9];
		float[] fPowerMultiple = new float[9];
		float[] fPowerMultipleForLeadoffRanking = new float[9];
		float[] fHitRisp = new float[9];

		string[] stringIDs = new string[9];
		int[] iOrder = new int[9];

		int i;
		PlayerData player;
		float fPlayerOBA;
		float fPlayerPower;

		const float fOBAPowerMultipler = 1.50f;
		const float fPowerOBAPowerMultipler = 1.50f;
		const float fHitPowerMultipler = 0.67f;
		const float fSpeedMultipler = 0.10f;

		PlayerData opposingPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID (stringOpposingPitcher);

		// The array index is the position index shared by every score array and by iOrder; iOrder
		// holds each position's zero-based batting spot, with -1 meaning not yet placed.
		stringIDs [0] = teamData.RosterData.Catcher;
		stringIDs [1] = teamData.RosterData.FirstBase;
		stringIDs [2] = teamData.RosterData.SecondBase;
		stringIDs [3] = teamData.RosterData.ThirdBase;
		stringIDs [4] = teamData.RosterData.Shortstop;
		stringIDs [5] = teamData.RosterData.LeftField;
		stringIDs [6] = teamData.RosterData.CenterField;
		stringIDs [7] = teamData.RosterData.RightField;
		stringIDs [8] = teamData.RosterData.DesignatedHitter;

		for (i = 0; i < 9; i++) {
			iOrder [i] = -1;
			player = AppManager.Instance.StorageManager.PlayerDataList.getByID (stringIDs [i]);
			iHitRatings [i] = player.HittingRating;
			iPowerRatings [i] = player.PowerRating;
			iSpeedRatings [i] = player.SpeedRating;

			// The base average moves by the rating offset for each hitting point away from 5. Only
			// the VsLeftAndVsRight gameplan adds platoon terms: a right-handed hitter gains
			// against a left-handed pitcher and loses otherwise, a left-handed hitter gains
			// against a right-handed pitcher and loses otherwise, and a switch hitter gets
			// neither.
			fPlayerOBA = BaseballSim.BATTING_AVERAGE_MEDIAN + ((float)(iHitRatings [i] - 5) * BaseballSim.BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET);

			if (teamData.Gameplan.BattingOrder == Gameplan.EBattingOrder.VsLeftAndVsRight) {
				if (player.Handedness == EHandedness.Right) {
					if (opposingPitcher.Handedness == EHandedness.Left) {
						fPlayerOBA += BaseballSim.BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_HITTER;
					} else {
						fPlayerOBA += BaseballSim.BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_HITTER;
					}
				} else if (player.Handedness == EHandedness.Left) {
					if (opposingPitcher.Handedness == EHandedness.Right) {
						fPlayerOBA += BaseballSim.BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_LEFT_HANDED_HITTER;
					} else {
						fPlayerOBA += BaseballSim.BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_HITTER;
					}
				}
			}


			// fOBA adds the median walk rate, while the power score below is built from the
			// average without walks.
			fOBA [i] = fPlayerOBA + BaseballSim.WALK_PERCENTAGE_MEDIAN;

			// Power is counted from a rating of 5, and under the platoon gameplan it gains one
			// point for a switch hitter or for a hitter whose hand differs from the pitcher's.
			fPlayerPower = ((float)(iPowerRatings [i] - 5));

			if (teamData.Gameplan.BattingOrder == Gameplan.EBattingOrder.VsLeftAndVsRight) {
				if (player.Handedness == EHandedness.Both || player.Handedness != opposingPitcher.Handedness) {
					fPlayerPower += 1.0f;
				} 
			}

			// The bracket sums to 1.54 + 0.07 × power, so with power 0 this is 1.54 times the
			// average and with power 2 it is 1.68 times.
			fPowerOBA [i] = fPlayerOBA + fPlayerOBA * (0.18f + fPlayerPower * 0.01f + 0.03f + (0.11f + fPlayerPower * 0.02f) * 3f);

			// fPowerMultiple ranks the third batter and the last five, while the second ranking,
			// which weights the power score by 1.5, picks the fourth batter.
			fPowerMultiple [i] = fOBA [i] + fPowerOBA [i];
			fPowerMultipleForLeadoffRanking [i] = fOBA [i] + (fOBAPowerMultipler * fPowerOBA [i]);

			// fHitRisp weights fOBA by 1.5 and the power score by 0.67, plus 0.1 × fOBA for each
			// speed point above 5, so faster hitters rank higher for the first and second spots.
			fHitRisp [i] = fPowerOBAPowerMultipler * fOBA [i] + (fHitPowerMultipler * fPowerOBA [i]) + (iSpeedRatings [i] - 5) * fSpeedMultipler * fOBA [i];
		}

		// Every entry is still -1 here, so the cleanup batter is simply the highest fPowerMultiple
		// of all nine, and he bats third (spot index 2).
		int iCleanUpPlayerIndex = -1;
		for (i = 0; i < 9; i++) {
			if (iOrder [i] == -1) {
				if (iCleanUpPlayerIndex == -1) {
					iCleanUpPlayerIndex = i;
				} else if (fPowerMultiple [i] > fPowerMultiple [iCleanUpPlayerIndex]) {
					iCleanUpPlayerIndex = i;
				}
			}
		}
		iOrder [iCleanUpPlayerIndex] = 2;

		int iTopHitRisp = -1;
		int iSecondHitRisp = -1;
		int iTopLeadoffRanking = -1;
		int iSecondLeadoffRanking = -1;
		// One pass tracks the best and second-best remaining hitters on both fHitRisp and the
		// fourth-spot ranking; a new best pushes the old best down to second.
		for (i = 0; i < 9; i++) {
			if (iOrder [i] == -1) {
				if (iTopHitRisp == -1) {
					iTopHitRisp = i;
				} else if (fHitRisp [i] > fHitRisp [iTopHitRisp]) {
					iSecondHitRisp = iTopHitRisp;
					iTopHitRisp = i;
				} else if (iSecondHitRisp == -1) {
					iSecondHitRisp = i;
				} else if (fHitRisp [i] > fHitRisp [iSecondHitRisp]) {
					iSecondHitRisp = i;
				}

				if (iTopLeadoffRanking == -1) {
					iTopLeadoffRanking = i;
				} else if (fPowerMultipleForLeadoffRanking [i] > fPowerMultipleForLeadoffRanking [iTopLeadoffRanking]) {
					iSecondLeadoffRanking = iTopLeadoffRanking;
					iTopLeadoffRanking = i;
				} else if (iSecondLeadoffRanking == -1) {
					iSecondLeadoffRanking = i;
				} else if (fPowerMultipleForLeadoffRanking [i] > fPowerMultipleForLeadoffRanking [iSecondLeadoffRanking]) {
					iSecondLeadoffRanking = i;
				}
			}
		}

		if (iTopLeadoffRanking == iTopHitRisp) {
			//The same player tops both rankings, so the ranking where he leads by the larger ratio keeps him
			float fLeadoffRatio = fPowerMultipleForLeadoffRanking [iTopLeadoffRanking] / fPowerMultipleForLeadoffRanking [iSecondLeadoffRanking];
			float fHitRatio = fHitRisp [iTopHitRisp] / fHitRisp [iSecondHitRisp];
			// E.g. if he leads the fourth-spot ranking by a ratio of 1.10 and fHitRisp by only
			// 1.05, he bats fourth and the fHitRisp runner-up leads off; otherwise he leads off
			// and the other ranking's runner-up bats fourth, and an equal ratio also sends him to
			// lead off.
			if (fLeadoffRatio > fHitRatio) {
				iTopHitRisp = iSecondHitRisp;
			} else {
				iTopLeadoffRanking = iSecondLeadoffRanking;
			}
		}


		// The best fHitRisp leads off (index 0) and the top of the other ranking bats fourth
		// (index 3); the step above keeps these two different players.
		iOrder [iTopHitRisp] = 0;
		iOrder [iTopLeadoffRanking] = 3;

		int iNextHitRisp = -1;
		// The best fHitRisp among the six hitters still unplaced bats second.
		for (i = 0; i < 9; i++) {
			if (iOrder [i] == -1) {
				if (iNextHitRisp == -1) {
					iNextHitRisp = i;
				} else if (fHitRisp [i] > fHitRisp [iNextHitRisp]) {
					iNextHitRisp = i;
				}
			}
		}

		iOrder [iNextHitRisp] = 1;

		// Exactly five positions are still unplaced at this point, so the five-entry array is
		// always filled.
		int[] iFinaliOrder = new int[5];
		int iFinalCount = 0;
		for (i = 0; i < 9; i++) {
			if (iOrder [i] == -1) {
				iFinaliOrder [iFinalCount] = i;
				iFinalCount++;
			}
		}

		// Exchange sort by falling fPowerMultiple: the best of the five bats fifth (index 4) and
		// the weakest bats ninth.
		for (i = 0; i < 4; i++) {
			for (int j = i + 1; j < 5; j++) {
				if (fPowerMultiple [iFinaliOrder [j]] > fPowerMultiple [iFinaliOrder [i]]) {
					int iTemp = iFinaliOrder [j];
					iFinaliOrder [j] = iFinaliOrder [i];
					iFinaliOrder [i] = iTemp;
				}
			}
		}
		for (i = 4; i < 9; i++) {
			iOrder [iFinaliOrder [i - 4]] = i;
		}

		// Turns position-to-spot into spot-to-ID, so stringPosOrder[0] is the leadoff hitter's
		// player ID.
		for (i = 0; i < 9; i++) {
			stringPosOrder [iOrder [i]] = stringIDs [i];
		}

		teamData.BattingOrder = stringPosOrder;
		teamData.BoxScoreOrderBatters = new string[12];

		for (i = 0; i < 9; i++) {
			teamData.BoxScoreOrderBatters [i] = stringPosOrder [i];
		}
		for (i = 9; i < 12; i++) {
			teamData.BoxScoreOrderBatters [i] = "-1";
		}
	}

	/// <summary>
	/// Applies the finished game to the local user's division and playoff progress and returns true
	/// whenever anything changed that needs saving, not only on promotion. The four Just flags are
	/// one-shot: a call clears any set by an earlier call and still returns true, so each stays set
	/// until the next game is processed.
	/// </summary>
	public bool UpdateProgressionInfoForLocalUser(GameData activeGame)
	{
		bool bUserIsNewlyPromoted = false;
		bool bUserWon = activeGame.DidCurrentUserWon ();
		// The division, and with it both playoff thresholds, is read before any promotion below,
		// so the game is judged against the division it was played in.
		ProgressionDivision division = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);

		if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustMadePlayoffs) {
			AppManager.Instance.StorageManager.UserData.UserProgressionData.JustMadePlayoffs = false;
			bUserIsNewlyPromoted = true;
		}
		if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted) {
			AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted = false;
			bUserIsNewlyPromoted = true;
		}
		if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship) {
			AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship = false;
			bUserIsNewlyPromoted = true;
		}
		if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustLostPlayoffs) {
			AppManager.Instance.StorageManager.UserData.UserProgressionData.JustLostPlayoffs = false;
			bUserIsNewlyPromoted = true;
		}

		if (AppManager.Instance.StorageManager.UserData.UserProgressionData.CurrentlyInPlayoffs) {
			// Only playoff games where both sides rank at or above the user's division count;
			// during playoffs any other game changes nothing here.
			if (activeGame.Matchup == MatchType.PlayoffSimulation &&
				activeGame.VisitingTeamDivisionRank >= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank &&
				activeGame.HomeTeamDivisionRank >= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank) {
				//false if PvE Playoff game
				if (bUserWon) {
					AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins++;
					// On reaching WinsToCompletePlayoffs the user moves up one rank, or at the top
					// rank gains a championship instead. The division counters restart:
					// DivisionWins goes to 0 and the current overall wins become the new baseline.
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins >= division.WinsToCompletePlayoffs) {
						//passed playoffs
						int maxDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank();
						AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRankForMostRecentPlayoffWin = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
						if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank >= maxDivision) {
							AppManager.Instance.StorageManager.UserData.UserProgressionData.HighestDivisionChampionships++;
							AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship = true;
						} else {
							AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank++;
							AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted = true;
						}
						AppManager.Instance.StorageManager.UserData.UserProgressionData.OverallWinsAtCurrentDivisionStart = AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins = 0;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.CurrentlyInPlayoffs = false;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins = 0;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses = 0;
					}
					bUserIsNewlyPromoted = true;
				} else {
					AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses++;

					// Losses are checked against the same WinsToCompletePlayoffs threshold. On
					// elimination DivisionWins becomes WinsToReachPlayoffs plus playoff wins minus
					// losses; with 10 needed to reach and 3 to complete, going out at 1-3 leaves
					// 10 + 1 - 3 = 8, two wins short of the playoffs.
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses >= division.WinsToCompletePlayoffs) {
						AppManager.Instance.StorageManager.UserData.UserProgressionData.JustLostPlayoffs = true;

						int iDivWinsAfterPlayoffsLost = division.WinsToReachPlayoffs +
							AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins -
							AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins = iDivWinsAfterPlayoffsLost;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.CurrentlyInPlayoffs = false;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins = 0;
						AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses = 0;
					}
					bUserIsNewlyPromoted = true;
				}
			}
		} else if (activeGame.VisitingTeamDivisionRank >= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank &&
			activeGame.HomeTeamDivisionRank >= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank) {
			if (bUserWon) {
				AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins++;
				// Reaching WinsToReachPlayoffs enters the playoffs with a fresh 0-0 record and
				// sets JustMadePlayoffs for the next call to clear.
				if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins >= division.WinsToReachPlayoffs) {
					AppManager.Instance.StorageManager.UserData.UserProgressionData.CurrentlyInPlayoffs = true;
					AppManager.Instance.StorageManager.UserData.UserProgressionData.JustMadePlayoffs = true;
					AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins = 0;
					AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses = 0;
				}
				bUserIsNewlyPromoted = true;	//always want to save user data to disk.
			} else {
				// A loss costs a division win only when both sides are in exactly the user's
				// division, the local user resigned and the game was not hidden from history;
				// DivisionWins never drops below 0.
				if (activeGame.VisitingTeamDivisionRank <= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank &&
					activeGame.HomeTeamDivisionRank <= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank) {
					if (activeGame.ResignedBy != null) {
						if (!activeGame.RestrictGameFromShowingUpInHistoryMenu) {
							if (activeGame.ResignedBy == AppManager.Instance.StorageManager.UserData.ID) {
								if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins > 0) {
									AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins--;
									bUserIsNewlyPromoted = true;
								}
							}
						}
					}
				}
			}
		}

		return bUserIsNewlyPromoted;
	}

	/// <summary>
	/// Records the finished game in the bracket round the user is on and always returns true. A win
	/// adds to the round's wins and moves RoundIndex on, and once RoundIndex reaches Rounds.Count
	/// the reward becomes collectible and is reported. A loss adds to the round's losses and ends
	/// the tournament; the advanced RoundIndex is what CreateGame turns into the next game's
	/// pitcher index.
	/// </summary>
	public bool UpdateBracketTournamentInfoForLocalUser(GameData activeGame)
	{
		bool bUserWon = activeGame.DidCurrentUserWon ();
		BracketTournamentData BTD = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
		BracketTournamentRoundData BTRD = BTD.GetRoundDataFromIndex (BTD.RoundIndex);
		if (activeGame.IsCurrentUserVisitingTeam ()) {
			BTRD.FinalScoreUserMostRecentGame = activeGame.Scoreboard.VisitingTeamScore;
			BTRD.FinalScoreOpponentMostRecentGame = activeGame.Scoreboard.HomeTeamScore;
		} else {
			BTRD.FinalScoreUserMostRecentGame = activeGame.Scoreboard.HomeTeamScore;
			BTRD.FinalScoreOpponentMostRecentGame = activeGame.Scoreboard.VisitingTeamScore;
		}

		if (bUserWon) {
			BTRD.Wins++;
			BTD.RoundIndex++;
			if (BTD.RoundIndex >= BTD.Rounds.Count) {
				BTD.CanCollectRewardNow = true;
				BracketTournament bracketTournamentConfig = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID (BTD.BracketTournamentId);
				GameAnalytics.ReportTournamentRewardAchieved (bracketTournamentConfig.Rewards);
			}
		} else {
			BTRD.Losses++;
			BTD.Complete = true;
		}
		return true;
	}

	/// <summary>
	/// Writes the user's result for this game into the league named by the game's CompetitionID and
	/// returns true only when something was written. Nothing happens if the league is missing from
	/// the user's list, has expired by the storage clock, or has no entry for the user.
	/// </summary>
	public bool UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(GameData activeGame, bool bUserResigned = false)
	{
		bool bPlayerConfigDataUpdated = false;
		bool bIsCurrentUserVisitingTeam = activeGame.IsCurrentUserVisitingTeam ();
		LeagueData leagueData = AppManager.Instance.StorageManager.UserData.LeagueList.Get (activeGame.CompetitionID);

		if (leagueData != null && leagueData.ExpirationDateTime > AppManager.Instance.StorageManager.CurrentDateTime ()) {
			LeagueUserData leagueUserData = null;
			leagueData.LeagueUserDataDictionary.TryGetValue (AppManager.Instance.StorageManager.UserData.ID, out leagueUserData);

			if (leagueUserData != null) {
				List<LeagueGameProgressionData> progressionDataList = leagueUserData.LeagueGameProgressionDataList;
				LeagueGameProgressionData data = null;
				int i;
				bool bIsNewProgressionData = false;
				// bIsNewProgressionData is set to true when an entry with this game ID already
				// exists; that entry is updated in place, and only a newly built entry is
				// appended, after its fields are filled.
				for (i = 0; i < progressionDataList.Count; i++) {
					if (progressionDataList [i].GameID == activeGame.ID) {
						data = progressionDataList [i];
						bIsNewProgressionData = true;
						break;
					}
				}

				if (!bIsNewProgressionData) {
					data = new LeagueGameProgressionData ();
					if (bIsCurrentUserVisitingTeam) {
						data.OpponentId = activeGame.HomeTeam.UserID;
					} else {
						data.OpponentId = activeGame.VisitingTeam.UserID;
					}
					data.GameID = activeGame.ID;
				}

				// A resignation is stored as 0 to 9, whatever the scoreboard showed.
				if (bUserResigned) {
					data.UserFinalScore = 0;
					data.OpponentFinalScore = 9;
				} else if (bIsCurrentUserVisitingTeam) {
					data.UserFinalScore = activeGame.Scoreboard.VisitingTeamScore;
					data.OpponentFinalScore = activeGame.Scoreboard.HomeTeamScore;
				} else {
					data.UserFinalScore = activeGame.Scoreboard.HomeTeamScore;
					data.OpponentFinalScore = activeGame.Scoreboard.VisitingTeamScore;
				}
				data.CompletionTime = AppManager.Instance.StorageManager.CurrentDateTime ();

				if (!bIsNewProgressionData) {
					progressionDataList.Add (data);
				}

				bPlayerConfigDataUpdated = true;
			}
		}
		return bPlayerConfigDataUpdated;
	}
	/// <summary>
	/// Updates the user's win streak and score in the active prime event and returns true when it
	/// did. User data whose PrimeEventID does not match the next active event in the configuration,
	/// or with no active event at all, is treated as expired and left unchanged.
	/// </summary>
	public bool UpdatePrimeEventInfoAfterGameCompleted(GameData activeGame, bool bUserResigned = false)
	{
		bool bPlayerConfigDataUpdated = false;
		bool bIsCurrentUserVisitingTeam = activeGame.IsCurrentUserVisitingTeam ();

		UserPrimeEventData userPrimeEventData = AppManager.Instance.StorageManager.UserData.PrimeEventData;

		if (userPrimeEventData != null) {
			PrimeEventConfig primeEventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive ();
			bool bAssumePrimeEventDataExpired = false;
			if (primeEventConfig == null || primeEventConfig.ID != userPrimeEventData.PrimeEventID) {
				bAssumePrimeEventDataExpired = true;
			}

			if (!bAssumePrimeEventDataExpired) {
				bool bUserWonGame = false;
				// A resigned game never counts as a win, and neither does a tie.
				if (!bUserResigned) {
					if (bIsCurrentUserVisitingTeam && activeGame.Scoreboard.VisitingTeamScore > activeGame.Scoreboard.HomeTeamScore) {
						bUserWonGame = true;
					} else if (!bIsCurrentUserVisitingTeam && activeGame.Scoreboard.HomeTeamScore > activeGame.Scoreboard.VisitingTeamScore) {
						bUserWonGame = true;
					}
				}

				if (bUserWonGame) {
					GameAnalytics.ReportUserWonAPrimeEventGame (userPrimeEventData, AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);

					// A streak continues while no expiry has been set yet (DateTime.MinValue) or
					// time remains; once the window has passed, a win restarts the streak at 1. A
					// loss sets it to 0, and in both reset cases RoundIndexForNextGame becomes -1.
					if (userPrimeEventData.TimeWinStreakExpires == System.DateTime.MinValue ||
					    userPrimeEventData.GetTimeLeftForWinningStreak () > System.TimeSpan.Zero) {
						userPrimeEventData.OverallWinStreakIndex++;
						userPrimeEventData.RoundIndexForNextGame++;
					} else {
						GameAnalytics.ReportUsersPrimeEventWinStreakExpired (userPrimeEventData, AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
						userPrimeEventData.OverallWinStreakIndex = 1;
						userPrimeEventData.RoundIndexForNextGame = -1;
					}
					// The score grows by the configured value for the streak length after this
					// game, so continuing a streak of 2 adds the value for 3.
					userPrimeEventData.Score += AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetScoreForWinningStreakLen (userPrimeEventData.OverallWinStreakIndex);
				} else {
					GameAnalytics.ReportUserLostAPrimeEventGame (userPrimeEventData, AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
					userPrimeEventData.OverallWinStreakIndex = 0;
					userPrimeEventData.RoundIndexForNextGame = -1;
				}

				// The expiry is recomputed from now on every counted game, using the new streak
				// length, including 0.
				userPrimeEventData.TimeWinStreakExpires = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetStreakExpirationTimeFromNowForWinningStreakLen (userPrimeEventData.OverallWinStreakIndex);

				bPlayerConfigDataUpdated = true;
			}
		}
		return bPlayerConfigDataUpdated;
	}
	/// <summary>
	/// Returns true for every tournament, league or prime event game. Otherwise it returns true
	/// only when the local user is strictly behind and the opponent's division rank is at or below
	/// the user's; a tie or a lead gives false.
	/// </summary>
	public bool WouldCurrentUserGetPenaltyIfHeResignedActiveGame()
	{
		bool bWouldRestrictGameFromShowingUpInHistoryMenu = false;
		GameData activeGame = AppManager.Instance.ActiveGame;

		if (activeGame.Matchup == MatchType.TournamentSimulation ||
			activeGame.Matchup == MatchType.LeagueSimulation ||
			activeGame.Matchup == MatchType.PrimeEventSimulation) {
			return true;
		}

		bool bIsCurrentUserVisitingTeam = activeGame.IsCurrentUserVisitingTeam ();
		if ((bIsCurrentUserVisitingTeam && activeGame.Scoreboard.HomeTeamScore > activeGame.Scoreboard.VisitingTeamScore) ||
			(!bIsCurrentUserVisitingTeam && activeGame.Scoreboard.VisitingTeamScore > activeGame.Scoreboard.HomeTeamScore)) {
			if ((bIsCurrentUserVisitingTeam && activeGame.HomeTeamDivisionRank <= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank) ||
				(!bIsCurrentUserVisitingTeam && activeGame.VisitingTeamDivisionRank <= AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank)) {
				bWouldRestrictGameFromShowingUpInHistoryMenu = true;
			}
		}

		return bWouldRestrictGameFromShowingUpInHistoryMenu;
	}

	/// <summary>
	/// Folds the finished active game into the local user's lifetime record: overall wins or
	/// losses, the leaderboard, overall and head-to-head streaks, and cumulative team and player
	/// stats. It also sets this user's post-game update flag on the game.
	/// </summary>
	public void UpdateAllUserTeamAndPlayerStatsForLocalUser(GameData activeGame)
	{
		bool bIsCurrentUserVisitingTeam = activeGame.IsCurrentUserVisitingTeam ();
		bool bUserWon = activeGame.DidCurrentUserWon ();
		string stringTeamUserId;
		string stringTeamUserName;
		// stringTeamUserId and stringTeamUserName hold the opponent's ID and name, which key the
		// head-to-head record.
		if (bIsCurrentUserVisitingTeam) {
			stringTeamUserId = activeGame.HomeTeam.UserID;
			stringTeamUserName = activeGame.HomeTeam.Name;
			//GAME_POST_UPDATE
			activeGame.VisitingTeamUserDataPostGameUpdate = true;
		} else {
			stringTeamUserId = activeGame.VisitingTeam.UserID;
			stringTeamUserName = activeGame.VisitingTeam.Name;
			//GAME_POST_UPDATE
			activeGame.HomeTeamUserDataPostGameUpdate = true;
		}

		UserStatData USD = AppManager.Instance.StorageManager.UserData.UserStatData;
		if (bUserWon) {
			USD.OverallWins++;
			UserWonActiveGame ();
			// The leaderboard entry is added only for users not flagged as cheaters; for a flagged
			// user the Wins leaderboard entry is also removed when CGSEnabled is false.
			if (!AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater) {
				AppManager.Instance.StorageManager.AddToLeaderboardEntry (0, 0, 1, null);
			}
			if (AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater && !AppManager.Instance.TelbetoStatus.CGSEnabled) {
				AppManager.Instance.StorageManager.RemoveLeaderboardEntry (ELeaderboardType.Wins, null);
			}
			// Streaks are signed, with positive values counting consecutive wins and negative
			// values consecutive losses, and a change of result restarts at 1 or -1; so -3
			// followed by a win gives 1, and 2 followed by a win gives 3.
			if (USD.OverallStreak > 0) {
				USD.OverallStreak++;
			} else {
				USD.OverallStreak = 1;
			}
		} else {
			USD.OverallLosses++;
			UserLostActiveGame ();
			if (USD.OverallStreak < 0) {
				USD.OverallStreak--;
			} else {
				USD.OverallStreak = -1;
			}
		}
			
		int i;
		int iSavedIndex = -1;
		bool bNewOpponent = false;

		if (USD.HeadToHeadStats == null) {
			USD.HeadToHeadStats = new List<HeadToHeadStat>();
		}

		int iCountStats = USD.HeadToHeadStats.Count;

		// Case-sensitive search for the opponent; after the break, i equals iSavedIndex, which is
		// the index read below.
		for (i = 0; i < iCountStats; i++) {
			if (string.Compare(USD.HeadToHeadStats[i].OpponentID, stringTeamUserId, false) == 0) {
				iSavedIndex = i;
				break;
			}
		}

		HeadToHeadStat HTH;
		if (iSavedIndex != -1) {
			HTH = USD.HeadToHeadStats[i];
		} else {
			bNewOpponent = true;
			HTH = new HeadToHeadStat ();
			HTH.OpponentID = stringTeamUserId;
		}

		// The stored name is refreshed on every game, so a renamed opponent shows his current
		// name.
		HTH.OpponentName = stringTeamUserName;

		if (bUserWon) {
			HTH.Wins++;
			if (HTH.Streak > 0) {
				HTH.Streak++;
			} else {
				HTH.Streak = 1;
			}
		} else {
			HTH.Losses++;
			if (HTH.Streak < 0) {
				HTH.Streak--;
			} else {
				HTH.Streak = -1;
			}
		}

		// A new opponent's record is added only after it has been filled; the trim call below may
		// then drop older opponents.
		if (bNewOpponent) {
			USD.HeadToHeadStats.Add (HTH);
		}

		AppManager.Instance.StorageManager.UserData.UpdateHeadToHeadStatsToRemoveOldOpponents ();

		if (AppManager.Instance.StorageManager.UserData.ForTeamStats == null) {
			AppManager.Instance.StorageManager.UserData.ForTeamStats = new Stats ();
		}
		if (AppManager.Instance.StorageManager.UserData.AgainstTeamStats == null) {
			AppManager.Instance.StorageManager.UserData.AgainstTeamStats = new Stats ();
		}
		Stats ForTeamStats = AppManager.Instance.StorageManager.UserData.ForTeamStats;
		Stats AgainstTeamStats = AppManager.Instance.StorageManager.UserData.AgainstTeamStats;

		if (AppManager.Instance.StorageManager.UserData.PlayerStats == null) {
			AppManager.Instance.StorageManager.UserData.PlayerStats = new DictionaryOfStats ();
		}
		DictionaryOfStats PlayerStats = AppManager.Instance.StorageManager.UserData.PlayerStats;

		Stats LocalUserTeamStats;
		Stats OtherTeamStats;
		DictionaryOfStats LocalUserPlayerStats;

		if (bIsCurrentUserVisitingTeam) {
			LocalUserTeamStats = activeGame.VisitingTeam.TeamStats;
			OtherTeamStats = activeGame.HomeTeam.TeamStats;
			LocalUserPlayerStats = activeGame.VisitingTeam.PlayerStats;
		} else {
			LocalUserTeamStats = activeGame.HomeTeam.TeamStats;
			OtherTeamStats = activeGame.VisitingTeam.TeamStats;
			LocalUserPlayerStats = activeGame.HomeTeam.PlayerStats;
		}

		// Game totals are added onto lifetime totals: the user's side into ForTeamStats, the
		// opponent's side into AgainstTeamStats, and each of the user's players into PlayerStats
		// under that player's ID.
		foreach(EStats EStat in LocalUserTeamStats.Items.Keys) {		
			ForTeamStats.AddTo (EStat, LocalUserTeamStats.Get(EStat));
		}

		foreach(EStats EStat in OtherTeamStats.Items.Keys) {		
			AgainstTeamStats.AddTo (EStat, OtherTeamStats.Get(EStat));
		}

		foreach(string strPlayerId in LocalUserPlayerStats.Items.Keys) {		
			Stats ps = LocalUserPlayerStats.Items[strPlayerId];
			foreach(EStats EStat in ps.Items.Keys) {		
				PlayerStats.AddTo (strPlayerId, EStat, ps.Get (EStat));
			}
		}

		// Once more than 30 players have lifetime stats, UpdateStatsToRemoveOldPlayers is called
		// to trim the list.
		if (PlayerStats != null && PlayerStats.Items != null && PlayerStats.Items.Count > 30) {
			AppManager.Instance.StorageManager.UserData.UpdateStatsToRemoveOldPlayers ();
		}
	}
	public void UserWonActiveGame()
	{
	}
	public void UserLostActiveGame()
	{
	}
}
