using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The strategy choices offered to the batting side and what choosing them does.</summary>
public class StrategyTests
{
	static string Fastest(IEnumerable<string> ids)
	{
		return ids.OrderByDescending(id => Game.SM.PlayerDataList.getByID(id).SpeedRating).First();
	}

	[Fact]
	public void AFastRunnerOnFirstIsOfferedTheStealAndTakingItSendsHimWithTheOutcomeDecidedBeforeThePitch()
	{
		GameData game = Game.AtTheUsersFirstHalf();
		GameplayManager gameplay = GameplayManager.Instance;
		Game.SeedUsersHalves(gameplay, 3);
		// A runner of speed 9 (the best the team has, made faster) leads off first in a tied game.
		PlayerData runner = Game.SM.PlayerDataList.getByID(Fastest(game.HomeTeam.BattingOrder));
		int speed = runner.SpeedRating;
		runner.SpeedRating = 9;
		try
		{
			game.Scoreboard.PlayerOnFirst = runner.ID;
			game.Scoreboard.VisitingTeamScore = game.Scoreboard.HomeTeamScore;
			DialogStartOfInning inning = Game.Dialog<DialogStartOfInning>();
			inning.force = true;
			inning.Dismiss();
			DialogPitcherCentered pitcher = Game.Dialog<DialogPitcherCentered>();
			pitcher.force = true;
			pitcher.OkAction();

			Game.RunUntil(() => Game.Dialog<DialogBatterChoices>() != null, 60);
			DialogBatterChoices choices = Game.Dialog<DialogBatterChoices>();
			Assert.True(choices.stealOption.activeSelf);
			choices.StealAction();
			Game.RunUntil(() => gameplay.baseballSim.IsHitResultAStealAttempt(), 300);

			Assert.True(gameplay.IsStealing);
			Assert.Contains(gameplay.baseballSim.hitResult, new[] { BaseballSim.EHitResult.SafeOnSteal, BaseballSim.EHitResult.OutOnSteal, BaseballSim.EHitResult.OutOnPickoff });
			Assert.Equal(runner.ID, gameplay.baseballSim.strIDMostRecentBaseStealer);
		}
		finally
		{
			runner.SpeedRating = speed;
		}
	}

	[Fact]
	public void EachChoiceIsOfferedOnlyInItsSituation()
	{
		GameData game = Game.AtTheUsersFirstHalf();
		BaseballSim sim = GameplayManager.Instance.baseballSim;
		ScoreboardData score = game.Scoreboard;
		PlayerData[] players = Game.SM.PlayerDataList.Players;
		string fast = players.First(p => p.SpeedRating == 9).ID;
		string slow = players.First(p => p.SpeedRating == 1 && p.ID != game.HomeTeam.RosterData.Sub1).ID;
		game.HomeTeam.Gameplan.ConsiderStealing = Gameplan.EFrequency.Average;
		score.VisitingTeamScore = score.HomeTeamScore;
		// Fresh pitchers, whatever the simulated first half did to them.
		foreach (TeamData team in new[] { game.HomeTeam, game.VisitingTeam })
		{
			team.CurrentPitcherInningsPitched = 0;
			team.CurrentPitcherRunsAllowed = 0;
		}

		// Steal: a fast runner alone on first, before two strikes.
		score.PlayerOnFirst = fast;
		Assert.True(sim.ShouldUserGetChoiceForSteal());
		score.Strikes = 2;
		Assert.False(sim.ShouldUserGetChoiceForSteal());
		score.Strikes = 0;
		score.PlayerOnSecond = slow;
		Assert.False(sim.ShouldUserGetChoiceForSteal());
		score.PlayerOnFirst = slow;
		score.PlayerOnSecond = "-1";
		Assert.False(sim.ShouldUserGetChoiceForSteal());

		// Bunt, for a team that bunts a lot, from the 2nd inning: with a runner on and fewer than two outs.
		game.HomeTeam.Gameplan.ConsiderBunting = Gameplan.EFrequency.Extreme;
		score.Inning = 2;
		Assert.True(sim.ShouldUserGetChoiceForBunt());
		score.Outs = 2;
		Assert.False(sim.ShouldUserGetChoiceForBunt());
		score.Outs = 0;
		score.PlayerOnFirst = "-1";
		Assert.False(sim.ShouldUserGetChoiceForBunt());
		score.PlayerOnFirst = slow;

		// Extra base: a runner on third after a double, or tagging on a fly ball before the third out.
		score.PlayerOnThird = fast;
		sim.hitResult = BaseballSim.EHitResult.Double;
		Assert.True(sim.ShouldUserGetChoiceForExtraBase(false));
		sim.hitResult = BaseballSim.EHitResult.FlyOut;
		Assert.True(sim.ShouldUserGetChoiceForExtraBase(false));
		score.Outs = 3;
		Assert.False(sim.ShouldUserGetChoiceForExtraBase(false));
		score.Outs = 0;
		score.PlayerOnThird = "-1";
		sim.hitResult = BaseballSim.EHitResult.Double;
		Assert.False(sim.ShouldUserGetChoiceForExtraBase(false));

		// Pinch runner (a much faster unused sub for a slow runner) and relief only late in the game.
		PlayerData sub = Game.SM.PlayerDataList.getByID(game.HomeTeam.RosterData.Sub1);
		int subSpeed = sub.SpeedRating;
		sub.SpeedRating = 9;
		try
		{
			Assert.False(sim.ShouldUserGetChoiceForPinchRunner());
			Assert.False(sim.ShouldUserGetChoiceForReliefPitcher());
			score.Inning = 8;
			score.VisitingTeamScore = score.HomeTeamScore + 1;
			Assert.True(sim.ShouldUserGetChoiceForPinchRunner());
			Assert.True(sim.ShouldUserGetChoiceForReliefPitcher());
			score.VisitingTeamScore = score.HomeTeamScore + 3;
			Assert.False(sim.ShouldUserGetChoiceForPinchRunner());
		}
		finally
		{
			sub.SpeedRating = subSpeed;
		}
	}

	[Fact]
	public void APinchRunnerAPinchHitterAndAReliefPitcherTakeTheirPlacesInTheLineupAndTheBoxScore()
	{
		GameData game = Game.AtTheUsersFirstHalf();
		BaseballSim sim = GameplayManager.Instance.baseballSim;
		ScoreboardData score = game.Scoreboard;
		TeamData home = game.HomeTeam, visitors = game.VisitingTeam;

		// The home team's fourth batter reached first on the half's first play; a sub runs for him.
		string runner = home.BattingOrder[3], sub = home.RosterData.Sub1;
		game.CurrentInningLog.AddPlay(null, 0, null);
		score.PlayerOnFirst = runner;
		sim.ManualPutInPinchRunner(Game.SM.PlayerDataList.getByID(sub), home);
		Assert.Equal(sub, score.PlayerOnFirst);
		Assert.Equal(sub, home.BattingOrder[3]);
		Assert.True(sim.HasSubBeenUsedYet(sub, home));
		int boxSlot = System.Array.IndexOf(home.BoxScoreOrderBatters, runner);
		Assert.Equal(sub, home.BoxScoreOrderBatters[boxSlot + 1]);

		// Then a second sub bats for the next batter, who leaves the box score after the pinch runner.
		string batter = home.BattingOrder[home.NextBatterSlot], hitter = home.RosterData.Sub2;
		sim.ManualPutInPinchHitter(Game.SM.PlayerDataList.getByID(hitter), home);
		Assert.Equal(hitter, home.BattingOrder[home.NextBatterSlot]);
		Assert.Equal(new[] { sub, hitter }, home.UsedSubs.Take(2));
		Assert.Equal(hitter, home.BoxScoreOrderBatters[System.Array.IndexOf(home.BoxScoreOrderBatters, batter) + 1]);

		// Between the halves of the 8th the visitors, up by two, bring in their setup man, who may save it.
		score.InningHalf = EInningHalf.Middle;
		score.Inning = 8;
		score.VisitingTeamScore = score.HomeTeamScore + 2;
		string starter = visitors.Pitcher;
		visitors.PotentialWinningPitcher = starter;
		sim.ManualPutInNewPitcher(true);
		Assert.Equal(visitors.RosterData.SetupMan, visitors.Pitcher);
		Assert.Equal(starter, visitors.UsedPitchers[0]);
		Assert.Equal(new[] { starter, visitors.Pitcher }, visitors.BoxScoreOrderPitchers.Where(id => id != "-1"));
		Assert.Equal(visitors.Pitcher, visitors.PotentialSavePitcher);
		Assert.Equal(0, visitors.CurrentPitcherInningsPitched);
	}
}
