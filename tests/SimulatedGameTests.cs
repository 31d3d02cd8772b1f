/*
 * Plays simulated games through to the end and checks which half-innings GameplayManager chooses
 * to simulate. The first test seeds the engine and autoplays a full sim game. It then checks the
 * final scoreboard against the winner flag, the end-of-game dialog, and each team's box-score and
 * team stats. The second test works on one game. It changes the one-turn auto-sim flag, the game's
 * partial-simulation setting and its completion flag, and reads both simulation checks after each
 * change.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Simulated half-innings and whole games, through GameplayManager's simulation states.</summary>
public class SimulatedGameTests
{
	[Fact]
	public void AFullSimGameAutoplayedEveryTurnEndsWithAWinnerAndABoxScoreThatMatchesTheScoreboard()
	{
		EngineHost.Seed(5);
		GameData game = Game.PlayFullSimGame();
		// The exception count is taken before autoplay, so the last assertion only fails on
		// exceptions raised while the game plays out.
		int exceptions = Game.Exceptions.Count;

		Game.AutoplayToTheEnd(game);

		ScoreboardData score = game.Scoreboard;
		Assert.True(score.Inning >= 9);
		// The game must last at least nine innings and cannot end level, and the user's win flag
		// must agree with the home side's lead.
		Assert.NotEqual(score.HomeTeamScore, score.VisitingTeamScore);
		Assert.Equal(score.HomeTeamScore > score.VisitingTeamScore, game.DidCurrentUserWon());
		Assert.NotNull(Game.Dialog<DialogEndOfGame>());
		// The box score: each team's batters add up to its runs and hits on the scoreboard, as do its team stats.
		foreach (var side in new[] { (game.HomeTeam, score.HomeTeamScore, score.HomeTeamHits), (game.VisitingTeam, score.VisitingTeamScore, score.VisitingTeamHits) })
		{
			// Entries of "-1" are skipped, and Distinct stops a batter listed in two box-score
			// slots from being counted twice.
			string[] batters = side.Item1.BoxScoreOrderBatters.Where(id => id != "-1").Distinct().ToArray();
			Assert.Equal(side.Item2, batters.Sum(id => side.Item1.PlayerStats.Get(id, EStats.Runs)));
			Assert.Equal(side.Item3, batters.Sum(id => side.Item1.PlayerStats.Get(id, EStats.Hits)));
			Assert.Equal(side.Item2, side.Item1.TeamStats.Get(EStats.Runs));
			Assert.Equal(side.Item3, side.Item1.TeamStats.Get(EStats.Hits));
		}
		Assert.Equal(exceptions, Game.Exceptions.Count);
	}

	[Fact]
	public void TheVisitorsHalvesOfAPartlySimulatedGameAndAutoplayedTurnsAreSimulatedButNotInAFinishedGame()
	{
		GameData game = Game.PlayFullSimGame();
		GameplayManager gameplay = GameplayManager.Instance;
		ScoreboardData score = game.Scoreboard;
		gameplay.bUserWantsToAutoSimOneTurn = false;
		// With one-turn auto-sim off, the visitors' top halves are simulated and the bottom halves
		// are not.
		Assert.True(gameplay.ShouldHalfInningBeSimulated(3, EInningHalf.Top));
		Assert.False(gameplay.ShouldHalfInningBeSimulated(3, EInningHalf.Bottom));
		// The half coming up: the bottom of this inning between the halves, the top of the next after it.
		score.InningHalf = EInningHalf.Middle;
		Assert.False(gameplay.SeeIfTheUpcomingHalfInningShouldBeSimulated());
		score.InningHalf = EInningHalf.End;
		Assert.True(gameplay.SeeIfTheUpcomingHalfInningShouldBeSimulated());
		score.InningHalf = EInningHalf.Top;
		Assert.False(gameplay.SeeIfTheUpcomingHalfInningShouldBeSimulated());

		// Asking to auto-sim a turn also simulates the bottom half, and it still does after
		// partial simulation is switched off.
		gameplay.bUserWantsToAutoSimOneTurn = true;
		Assert.True(gameplay.ShouldHalfInningBeSimulated(3, EInningHalf.Bottom));
		game.SimulatePartsOfGame = false;
		Assert.True(gameplay.ShouldHalfInningBeSimulated(3, EInningHalf.Bottom));
		gameplay.bUserWantsToAutoSimOneTurn = false;
		Assert.False(gameplay.ShouldHalfInningBeSimulated(3, EInningHalf.Top));
		game.SimulatePartsOfGame = true;
		// A completed game has no half simulated, even with partial simulation back on.
		game.Complete = true;
		Assert.False(gameplay.ShouldHalfInningBeSimulated(3, EInningHalf.Top));
	}
}
