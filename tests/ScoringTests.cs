using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays change the score, bases and pitcher decisions; innings turn over; the game ends by the rules; turns pass.</summary>
public class ScoringTests
{
	/// <summary>A game in progress against a built-in team as the active game (the user visits), and the game's simulator.</summary>
	static BaseballSim Sim(out GameData game)
	{
		Game.Boot();
		UserData user = Game.User;
		UserData ai = Game.SM.Configuration.PlayoffRosters.getByRank(0);
		game = AppManager.Instance.GameManager.CreateGame(MatchType.RandomOpponent, user.ID, user.Name, user.RosterData, null,
			user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			ai.ID, ai.Name, ai.RosterData, null, ai.UpgradesOwned, ai.Gameplan, ai.ActiveUniform, ai.UserProgressionData);
		game.CurrentInningLog = new InningLogEntry();
		AppManager.Instance.ActiveGame = game;
		return new GameObject("BaseballSim").AddComponent<BaseballSim>();
	}

	static bool Play(BaseballSim sim, BaseballSim.EHitResult result)
	{
		TeamData batting = AppManager.Instance.ActiveGame.BattingTeam;
		sim.hitResult = result;
		return sim.UpdateGameStatusAtEndOfPlay(Game.SM.PlayerDataList.getByID(batting.BattingOrder[batting.NextBatterSlot]));
	}

	[Fact]
	public void AWalkOffHomeRunWinsItForTheHomeRelieverAndBlowsTheCloserSave()
	{
		GameData game;
		BaseballSim sim = Sim(out game);
		TeamData home = game.HomeTeam, visitors = game.VisitingTeam;
		ScoreboardData board = game.Scoreboard;
		// Bottom of the 9th, two out, two on, the visitors up 3-2 with their closer on a save.
		board.Inning = 9;
		board.InningHalf = EInningHalf.Bottom;
		board.Outs = 2;
		board.VisitingTeamScore = 3;
		board.HomeTeamScore = 2;
		board.PlayerOnFirst = home.BattingOrder[0];
		board.PlayerOnSecond = home.BattingOrder[1];
		home.NextBatterSlot = 2;
		string batter = home.BattingOrder[2];
		home.Pitcher = home.RosterData.Closer;
		visitors.Pitcher = visitors.PotentialSavePitcher = visitors.RosterData.Closer;
		visitors.PotentialWinningPitcher = visitors.RosterData.SP1;

		Assert.True(Play(sim, BaseballSim.EHitResult.HomeRun));

		Assert.Equal(5, board.HomeTeamScore);
		Assert.Equal(1, board.HomeTeamHits);
		Assert.False(game.ManOnBase(1) || game.ManOnBase(2) || game.ManOnBase(3));
		Assert.Equal(3, game.CurrentInningLog.RunsCount);
		Assert.Equal(home.RosterData.Closer, home.PotentialWinningPitcher);
		Assert.Equal(visitors.RosterData.Closer, visitors.PotentialLosingPitcher);
		Assert.Equal("-1", visitors.PotentialWinningPitcher);
		Assert.Equal("-1", visitors.PotentialSavePitcher);
		Assert.Equal(1, visitors.PlayerStats.Get(visitors.RosterData.Closer, EStats.BlownSaves));
		Assert.Equal(3, home.PlayerStats.Get(batter, EStats.RBIs));
		Assert.Equal(1, home.PlayerStats.Get(batter, EStats.HomeRuns));
		Assert.True(game.IsGameNowOver());
		game.MarkComplete();
		Assert.Equal(home.UserID, game.ToMetaData().WinnerID);
		UnityEngine.Object.Destroy(sim.gameObject);
	}

	[Fact]
	public void ARunnerDoubledOffIsNoLongerOnBaseWhenTheNextRunScoresEarned()
	{
		GameData game;
		BaseballSim sim = Sim(out game);
		ScoreboardData board = game.Scoreboard;
		TeamData visitors = game.VisitingTeam;
		// Top of the 1st, none out, men on first and second, both reached on hits.
		board.InningHalf = EInningHalf.Top;
		board.PlayerOnFirst = board.EarnedRunPlayerOnFirst = visitors.BattingOrder[0];
		board.PlayerOnSecond = board.EarnedRunPlayerOnSecond = visitors.BattingOrder[1];
		visitors.NextBatterSlot = 2;

		// A double play takes the runner from first and the batter; the other runner moves up to third.
		Play(sim, BaseballSim.EHitResult.GroundOutPossibleDP);
		visitors.NextBatterSlot = 3;
		// A double brings him home: one run, earned.
		Assert.True(Play(sim, BaseballSim.EHitResult.Double));

		Assert.Equal(1, board.VisitingTeamScore);
		Assert.Equal(1, game.HomeTeam.PlayerStats.Get(game.HomeTeam.Pitcher, EStats.EarnedRuns));
		UnityEngine.Object.Destroy(sim.gameObject);
	}

	[Theory]
	[InlineData(4, false, false)]   // a starter short of five innings gets no win
	[InlineData(5, false, true)]
	[InlineData(2, true, true)]     // in a short game he does
	public void AStarterTakingTheLeadNeedsFiveInningsForTheWinButTheOtherStarterTakesTheLossAtOnce(int innings, bool shortGame, bool winner)
	{
		GameData game;
		BaseballSim sim = Sim(out game);
		game.Scoreboard.InningHalf = EInningHalf.Top;
		game.ShortGameLength = shortGame;
		game.VisitingTeam.CurrentPitcherInningsPitched = innings;

		Play(sim, BaseballSim.EHitResult.HomeRun);

		Assert.Equal(winner ? game.VisitingTeam.Pitcher : "-1", game.VisitingTeam.PotentialWinningPitcher);
		Assert.Equal(game.HomeTeam.Pitcher, game.HomeTeam.PotentialLosingPitcher);
		UnityEngine.Object.Destroy(sim.gameObject);
	}

	[Theory]
	[InlineData(0, 3, true)]    // a walk puts one on with a lead of 3: the tying run is on deck
	[InlineData(0, 4, false)]
	[InlineData(1, 4, true)]    // two on after the walk
	public void AReliefPitcherProtectingALeadWithTheTyingRunOnBaseAtBatOrOnDeckIsOnASave(int menOn, int lead, bool save)
	{
		GameData game;
		BaseballSim sim = Sim(out game);
		TeamData home = game.HomeTeam;
		game.Scoreboard.InningHalf = EInningHalf.Top;
		game.Scoreboard.HomeTeamScore = lead;
		game.Scoreboard.PlayerOnSecond = menOn > 0 ? game.VisitingTeam.BattingOrder[8] : "-1";
		home.PotentialWinningPitcher = home.RosterData.SP1;
		home.Pitcher = home.RosterData.Closer;

		Play(sim, BaseballSim.EHitResult.Walk);

		Assert.Equal(save ? home.RosterData.Closer : "-1", home.PotentialSavePitcher);
		UnityEngine.Object.Destroy(sim.gameObject);
	}

	[Theory]
	[InlineData(8, EInningHalf.End, 0, 0, 5, false)]   // not before the 9th
	[InlineData(9, EInningHalf.Top, 2, 1, 4, false)]   // home ahead: over once the top is done
	[InlineData(9, EInningHalf.Top, 3, 1, 4, true)]
	[InlineData(9, EInningHalf.Bottom, 0, 1, 4, true)] // a walk-off
	[InlineData(9, EInningHalf.Bottom, 2, 4, 1, false)]// visitors ahead: over after three outs in the bottom
	[InlineData(9, EInningHalf.Bottom, 3, 4, 1, true)]
	[InlineData(12, EInningHalf.End, 0, 3, 3, false)]  // a tie goes on
	public void TheGameIsOverFromTheNinthOnceTheTrailingHomeTeamHasBattedOrTheHomeTeamLeads(int inning, EInningHalf half, int outs, int visitors, int home, bool over)
	{
		GameData game;
		UnityEngine.Object.Destroy(Sim(out game).gameObject);
		game.Scoreboard.Inning = inning;
		game.Scoreboard.InningHalf = half;
		game.Scoreboard.Outs = outs;
		game.Scoreboard.VisitingTeamScore = visitors;
		game.Scoreboard.HomeTeamScore = home;

		Assert.Equal(over, game.IsGameNowOver());
	}

	[Fact]
	public void InningsTurnOverHalfByHalfWithAClearedBoardAndANewLogWhileTheTurnPassesBetweenTheTeams()
	{
		GameData game;
		UnityEngine.Object.Destroy(Sim(out game).gameObject);
		GameManager gm = AppManager.Instance.GameManager;
		ScoreboardData board = game.Scoreboard;
		string visitor = game.VisitingTeam.UserID, home = game.HomeTeam.UserID;

		// The visitor (the user) opens the game: his turn, the top of the 1st, the home pitcher on the mound.
		Assert.Equal(visitor, game.CalculateUserNextTurnID());
		gm.UpdateScoreboardForNewInning(game, false);
		Assert.Equal(EInningHalf.Top, board.InningHalf);
		PlayerData homePitcher = Game.SM.PlayerDataList.getByID(game.HomeTeam.Pitcher);
		Assert.Equal(homePitcher.Firstname + " " + homePitcher.Lastname, game.CurrentInningLog.PitcherName);
		Assert.Equal(game.VisitingTeam.Name, game.CurrentInningLog.BattingTeamName);

		// While the half is played the inning stays put, even when asked.
		InningLogEntry topLog = game.CurrentInningLog;
		gm.UpdateScoreboardForNewInning(game, false);
		Assert.Equal(EInningHalf.Top, board.InningHalf);

		// Three outs, a man left on: the half ends and the turn goes to the home side, whose own call is refused here.
		board.Outs = 3;
		board.Strikes = 2;
		board.PlayerOnThird = game.VisitingTeam.BattingOrder[0];
		gm.UpdateScoreboardForNewInning(game, true);
		Assert.Equal(EInningHalf.Middle, board.InningHalf);
		Assert.Same(topLog, game.LastInningLog);
		Assert.Equal(0, board.Outs + board.Strikes);
		Assert.False(game.ManOnBase(3));
		Assert.Equal(home, game.CalculateUserNextTurnID());
		Assert.False(game.IsYourTurn());
		gm.UpdateScoreboardForNewInning(game, false);
		Assert.Equal(EInningHalf.Middle, board.InningHalf);

		// The home side bats the bottom, then the turn comes back for the top of the 2nd.
		gm.UpdateScoreboardForNewInning(game, true);
		Assert.Equal(EInningHalf.Bottom, board.InningHalf);
		Assert.Equal(game.HomeTeam.Name, game.CurrentInningLog.BattingTeamName);
		gm.UpdateScoreboardForNewInning(game, true);
		Assert.Equal(EInningHalf.End, board.InningHalf);
		Assert.True(game.IsYourTurn());
		gm.UpdateScoreboardForNewInning(game, false);
		Assert.Equal(2, board.Inning);
		Assert.Equal(EInningHalf.Top, board.InningHalf);

		// A simulated game is always played on the home side's turn.
		game.SimulatePartsOfGame = true;
		Assert.Equal(home, game.CalculateUserNextTurnID());
	}

	[Theory]
	[InlineData(false, false, null, true)]    // finished, nobody has taken the result yet: the user's turn to take it
	[InlineData(true, false, null, false)]    // the user (visitor) has taken it
	[InlineData(false, true, null, true)]     // only the opponent has
	[InlineData(false, false, "user", false)] // the user resigned: nothing to take
	public void AFinishedGameIsTheUsersTurnUntilHeHasTakenTheResult(bool userUpdated, bool opponentUpdated, string resignedBy, bool yourTurn)
	{
		GameData game;
		UnityEngine.Object.Destroy(Sim(out game).gameObject);
		game.MarkComplete();
		game.VisitingTeamUserDataPostGameUpdate = userUpdated;
		game.HomeTeamUserDataPostGameUpdate = opponentUpdated;
		game.ResignedBy = resignedBy == null ? null : Game.User.ID;

		Assert.Equal(yourTurn, game.IsYourTurn());
	}
}
