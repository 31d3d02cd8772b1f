/*
 * Creates games against the AI or a second player through the Game helpers and checks what
 * GameManager and the storage manager make of them: both teams' set-up, the pitching rotation, the
 * tutorial start, loading back from the server, resigning, expiry, nudging and rematch. The tests
 * share the booted user and the server. Tests that change the user's rotation, game list or
 * tutorial flag put them back in finally blocks. WaitingForTheOpponent builds the saved friend
 * game that the resign, expiry and nudge tests start from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

/// <summary>
/// A game is created with both teams set up and loads back from the server as saved; the
/// tutorial game starts; a game is resigned, expired, nudged and rematched.
/// </summary>
public class MatchTests
{
	/// <summary>
	/// Read through AppManager.Instance on each use, so it follows whichever GameManager the latest
	/// boot made.
	/// </summary>
	static GameManager GM { get { return AppManager.Instance.GameManager; } }

	[Fact]
	public void CreateGameSetsUpBothTeamsFromTheRotationAndSavesTheRotation()
	{
		Game.Boot();
		UserData user = Game.User;
		UserData ai = Game.SM.Configuration.PlayoffRosters.getByRank(0);
		// A user without a rotation yet is expected to get game number 5 for his first game.
		int gameNumber = user.PitchingRotationData != null ? user.PitchingRotationData.NextGameNumber : 5;

		GameData game = Game.NewGameAgainstAI(MatchType.RandomOpponent);

		// The user starts the game and visits; each side starts the pitcher of the slot the user's rotation gave.
		Assert.Equal(user.ID, game.VisitingTeam.UserID);
		Assert.Equal(ai.ID, game.HomeTeam.UserID);
		// Single fails unless exactly one of the slots 1 to 5 holds the visiting pitcher, so the
		// starter must come from one rotation slot.
		int slot = Enumerable.Range(1, 5).Single(s => GM.GetStartingPitcherIDForSlot(user.RosterData, s) == game.VisitingTeam.Pitcher);
		Assert.Equal(GM.GetStartingPitcherIDForSlot(ai.RosterData, slot), game.HomeTeam.Pitcher);
		// The starter is stamped with this game's number and the rotation moves on by one, e.g.
		// game 5 makes NextGameNumber 6.
		Assert.Equal(gameNumber, user.PitchingRotationData.Get(game.VisitingTeam.Pitcher));
		Assert.Equal(gameNumber + 1, user.PitchingRotationData.NextGameNumber);
		foreach (TeamData team in new[] { game.VisitingTeam, game.HomeTeam })
		{
			RosterData r = team.RosterData;
			// Both sides are sorted, so only membership counts: the nine fielders and the
			// designated hitter make up the order, and the pitcher is not in it.
			Assert.Equal(new[] { r.Catcher, r.FirstBase, r.SecondBase, r.ThirdBase, r.Shortstop, r.LeftField, r.CenterField, r.RightField, r.DesignatedHitter }.OrderBy(id => id),
				team.BattingOrder.OrderBy(id => id));
			// "-1" marks an empty entry: three spare batter rows follow the nine, and five spare
			// pitcher rows follow the starter.
			Assert.Equal(team.BattingOrder.Concat(new[] { "-1", "-1", "-1" }), team.BoxScoreOrderBatters);
			Assert.Equal(new[] { team.Pitcher, "-1", "-1", "-1", "-1", "-1" }, team.BoxScoreOrderPitchers);
		}
		Assert.Equal(1, game.Scoreboard.Inning);
		Assert.Equal(EInningHalf.BeginningOfGame, game.Scoreboard.InningHalf);
		Assert.Equal("-1", game.Scoreboard.PlayerOnFirst);
		Assert.True(game.IsYourTurn());

		// The rotation is saved on the server as it advances.
		Game.RunFrames(2);
		// Two frames let the save be answered before the stored attribute is read back from the
		// server.
		Assert.Equal(gameNumber + 1, Game.Saved<PitchingRotationData>(ETelbeToPlayerAttributeKey.PitchingRotationData).NextGameNumber);
	}

	[Fact]
	public void TheRotationStartsTheFirstRestedStarterOrTheFifthWhenNoneIsRested()
	{
		Game.Boot();
		RosterData roster = Game.User.RosterData;
		PitchingRotationData saved = Game.User.PitchingRotationData;
		try
		{
			// A starter who pitched within the last four games sits; the first rested one in slot order starts.
			PitchingRotationData rotation = Game.User.PitchingRotationData = new PitchingRotationData { NextGameNumber = 20 };
			rotation.Set(roster.SP1, 19);
			rotation.Set(roster.SP2, 15);
			Assert.Equal(roster.SP2, Game.NewGameAgainstAI(MatchType.RandomOpponent).VisitingTeam.Pitcher);

			// Now game 21: SP1 (19) and SP2 (20) are tired, SP3 never pitched.
			Assert.Equal(roster.SP3, Game.NewGameAgainstAI(MatchType.RandomOpponent).VisitingTeam.Pitcher);

			// Nobody rested: the fifth starter goes again.
			foreach (string sp in new[] { roster.SP1, roster.SP2, roster.SP3, roster.SP4, roster.SP5 })
			{
				// After two games the next number is 22, so every starter stamped 21 pitched in
				// the last game.
				rotation.Set(sp, 21);
			}
			Assert.Equal(roster.SP5, Game.NewGameAgainstAI(MatchType.RandomOpponent).VisitingTeam.Pitcher);
		}
		finally
		{
			Game.User.PitchingRotationData = saved;
			// Puts the user's own rotation back and saves it, so the server copy matches for later
			// tests.
			Game.SM.SavePitchingRotationData(null);
		}
	}

	[Fact]
	public void TheTutorialGameStartsInTheGameScene()
	{
		// The gameplay builder is registered after the menu opens, so the tutorial's scene load
		// finds it.
		ShellManager shell = Game.OpenMenu();
		Game.RegisterGameplayScene();
		try
		{
			shell.StartTutorialGame();

			GameData game = AppManager.Instance.ActiveGame;
			Assert.Equal(Loading.GAMEPLAY_SCENE, Application.loadedLevelName);
			Assert.True(game.IsTutorial);
			Assert.Equal(MatchType.Tutorial, game.Matchup);
			Assert.Equal("Stars", game.VisitingTeam.Name);
			Assert.Equal("Stripes", game.HomeTeam.Name);
			Assert.Equal(Game.SM.Configuration.TutorialUserData.RosterData.Catcher, game.HomeTeam.RosterData.Catcher);
			Assert.NotNull(game.CurrentInningLog);
		}
		finally
		{
			// Returns to the menu so the next test does not start inside the game scene.
			Loading.LoadMenu();
		}
	}

	[Fact]
	public void AGameCreatedOnTheServerLoadsBackEqual()
	{
		GameData created = Game.NewSimGame();

		// Compares the serialised forms, so every field written must survive the round trip
		// through the server.
		Assert.Equal(created.ToXML(), Game.LoadGame(created).ToXML());
	}

	/// <summary>A game against the second player, the user having batted the top of the 3rd: the opponent's turn, saved.</summary>
	static GameData WaitingForTheOpponent(int userRuns, int opponentRuns)
	{
		GameData game = Game.NewFriendGame();
		// The middle of the 3rd means the visiting user has batted the top, which leaves the home
		// side's turn.
		game.Scoreboard.Inning = 3;
		game.Scoreboard.InningHalf = EInningHalf.Middle;
		game.Scoreboard.VisitingTeamScore = userRuns;
		game.Scoreboard.HomeTeamScore = opponentRuns;
		AppManager.Instance.ActiveGame = game;
		// The storage manager's save method is handed over as the callback-taking call that Answer
		// waits on.
		Assert.True(Game.Answer<bool>(Game.SM.SaveActiveGame));
		return game;
	}

	[Fact]
	public void ResigningWhileBehindEndsTheGameAsALossAfterTheNinthAndSavesIt()
	{
		GameData game = WaitingForTheOpponent(0, 2);
		Game.PlayGame(game);

		// With the opponent to move, the game scene shows the not-your-turn dialog, which offers
		// the resign button.
		Game.Dialog<DialogNotYourTurn>().ResignAction();
		DialogResignationConfirmation confirm = Game.Dialog<DialogResignationConfirmation>();
		Assert.Equal("Resigning while losing will cost you a Division Win!", confirm.textLabelInfo.text);
		confirm.YesAction();
		// Confirming sends the user back to the menu; the test waits for it before reading the
		// saved game.
		Game.RunUntil(() => Application.loadedLevelName == Loading.MENU_SCENE, 10);

		GameData saved = Game.SavedGame(game);
		Assert.True(saved.Complete);
		Assert.Equal(Game.User.ID, saved.ResignedBy);
		// Behind 0–2, the game is closed at the end of the ninth, so it counts as a finished loss.
		Assert.Equal(9, saved.Scoreboard.Inning);
		Assert.Equal(EInningHalf.End, saved.Scoreboard.InningHalf);
		Assert.True(saved.VisitingTeamUserDataPostGameUpdate);
		Assert.Equal(saved.HomeTeam.UserID, saved.ToMetaData().WinnerID);
	}

	[Fact]
	public void ResigningWhileAheadOrTiedLeavesNoResultButInLeaguesAndTournamentsItIsALoss()
	{
		Game.Boot();
		GameData game = Game.NewGameAgainstAI(MatchType.RandomOpponent);
		AppManager.Instance.ActiveGame = game;
		game.Scoreboard.Inning = 4;
		game.Scoreboard.VisitingTeamScore = 1;

		// Ahead 1–0 in the 4th of a random match: false means no penalty, and the game stays at
		// the 4th but is hidden from history.
		Assert.False(GM.MarkActiveGameAsResigned());
		Assert.True(game.Complete && game.RestrictGameFromShowingUpInHistoryMenu && game.HomeTeamUserDataPostGameUpdate);
		Assert.Equal(4, game.Scoreboard.Inning);

		game = Game.NewGameAgainstAI(MatchType.RandomOpponent);
		AppManager.Instance.ActiveGame = game;
		// The same lead in a league game is penalised: the game is settled at the ninth and kept
		// in history.
		game.Matchup = MatchType.LeagueSimulation;
		game.Scoreboard.VisitingTeamScore = 1;
		Assert.True(GM.WouldCurrentUserGetPenaltyIfHeResignedActiveGame());
		Assert.True(GM.MarkActiveGameAsResigned());
		Assert.Equal(9, game.Scoreboard.Inning);
		Assert.False(game.RestrictGameFromShowingUpInHistoryMenu);
	}

	[Theory]
	[InlineData(3, 1, true)]   // the user ahead when the opponent let the game run out: settled as finished, the opponent resigned
	[InlineData(0, 2, false)]  // behind (or tied): no result
	public void AGameTheOpponentLetRunOutIsExpiredAsResignedByTheOpponent(int userRuns, int opponentRuns, bool settled)
	{
		GameData game = WaitingForTheOpponent(userRuns, opponentRuns);
		Game.Popups();

		// Expiring the game settles it as resigned by the home opponent with the user as winner,
		// whatever the score.
		Assert.True(Game.Answer<bool>(done => Game.SM.ExpireGame(game.ToMetaData(), done)));

		GameData saved = Game.SavedGame(game);
		Assert.True(saved.Complete);
		Assert.Equal(game.HomeTeam.UserID, saved.ResignedBy);
		// Only the leading user's game is moved to the ninth; the trailing one stays at the 3rd
		// and is hidden from history.
		Assert.Equal(settled ? 9 : 3, saved.Scoreboard.Inning);
		Assert.Equal(!settled, saved.RestrictGameFromShowingUpInHistoryMenu);
		Assert.Equal(Game.User.ID, saved.ToMetaData().WinnerID);
	}

	[Fact]
	public void NudgingTheOpponentRecordsTheTimeOnTheGame()
	{
		GameData game = WaitingForTheOpponent(0, 0);

		Assert.True(Game.Answer<bool>(done => Game.SM.NudgeOpponent(game.ToMetaData(), done)));

		// The nudge time is stored as a string attribute on the game's server group and must fall
		// within the last minute.
		Assert.True(DateTime.Parse((string)Game.GameGroup(game.ID)[ETelbeToGroupAttributeKey.VisitingTeamLastNudged.ToString()]) > DateTime.UtcNow.AddMinutes(-1));
	}

	/// <summary>The Rematch button of a finished game's row, pressed with no game loaded since the start.</summary>
	[Fact]
	public void ARematchCreatesANewGameWithTheUserVisitingAndInvitesTheOpponent()
	{
		Game.SecondPlayer();
		ShellManager shell = Game.OpenMenu();
		string opponent = Game.SecondId, home = Game.User.ID;
		// Snapshot of the user's game ids, so the game the rematch creates is the only new key
		// afterwards.
		HashSet<string> before = new HashSet<string>(Game.MyGames().Keys);
		GameData finished = Game.Finish(Game.NewGame(MatchType.RandomOpponent, opponent), 5, 2);
		// The finished game is added to the user's list with no game active, which is the state in
		// which its row is checked for Rematch.
		finished.VisitingTeamUserDataPostGameUpdate = true;
		Game.User.GameList.Add(finished.ToMetaData());
		AppManager.Instance.ActiveGame = null;
		bool tutorial = Game.User.UserStatData.HasTriedTutorial;
		try
		{
			Game.User.UserStatData.HasTriedTutorial = true;
			shell.mainMenu.Refresh();
			GameInProgressItem row = shell.mainMenu.GetComponentsInChildren<GameInProgressItem>(true).Single(r => r.GameMetaData != null && r.GameMetaData.ID == finished.ID);
			Assert.Equal("Rematch", row.ActionLabel.text);
			// Tap lets a second pass first, so the shell does not drop the press as too soon after
			// an earlier one.
			Game.Tap(row.ButtonAction);
			Game.RunUntil(() => Game.MyGames().Count > before.Count, 20);
		}
		finally
		{
			Game.User.UserStatData.HasTriedTutorial = tutorial;
			Game.User.GameList.Delete(finished.ID);
		}

		GameMetaData game = Game.MyGames().Where(g => !before.Contains(g.Key)).Single().Value;
		Assert.Equal(MatchType.Rematch, game.Matchup);
		Assert.Equal(home, game.VisitingTeamUserID);
		Assert.Equal(opponent, game.HomeTeamUserID);
		// The invite is read as the second player; UseDevice(null) returns to the first.
		Game.UseDevice(Game.SecondDevice);
		try
		{
			List<ReceivedGroupInvite> invites = Game.Answer<List<ReceivedGroupInvite>>(done => Telbeto.Instance.GetMyReceivedGroupInvites("Game", m => done(m.response.receivedGroupInvites)));
			Assert.Contains(invites, i => i.senderPlayerInfo.playerId == home);
		}
		finally
		{
			Game.UseDevice(null);
		}
	}
}
