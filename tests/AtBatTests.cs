using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The live at-bat: the pitch's path, the swing meeting it, contact, hit result and the ball launched.</summary>
public class AtBatTests
{
	// GameplayManager's states the test waits for (its constants are private).
	const int PRE_PITCH = 0, PITCH_BALL = 2, TRACK_BALL_FLIGHT = 3;

	[Fact]
	public void APitchDownTheMiddleSwungAtInTimeIsHitAndLaunchedAtTheHitAngle()
	{
		GameData game = Game.PlayFullSimGame();
		GameplayManager gameplay = GameplayManager.Instance;
		FieldingManager field = gameplay.fieldingManager;
		Ball ball = field.Ball;
		List<int> states = new List<int>();
		Game.SeedUsersHalves(gameplay, 3);
		gameplay.OnStateChange += (state, previous) =>
		{
			states.Add(state);
			if (state == PRE_PITCH)
			{
				// The pitcher has chosen his pitch; this one goes down the middle.
				field.Pitcher.currentHorizontalTarget = EHorizontalTarget.Center;
				field.Pitcher.currentVerticalTarget = EVerticalTarget.Medium;
			}
		};

		// The visitors' half simulates; the user bats his own half: he closes the inning, pitcher and batter
		// dialogs, then swings half a swing before the pitch reaches the plate.
		Game.RunUntil(() =>
		{
			DialogStartOfInning inning = Game.Dialog<DialogStartOfInning>();
			if (inning != null) { inning.force = true; inning.Dismiss(); }
			DialogPitcherCentered pitcher = Game.Dialog<DialogPitcherCentered>();
			if (pitcher != null) { pitcher.force = true; pitcher.OkAction(); }
			DialogBatterCentered batter = Game.Dialog<DialogBatterCentered>();
			if (batter != null) { batter.force = true; batter.OKAction(); }
			return states.LastOrDefault() == PITCH_BALL;
		});
		Vector3 target = gameplay.baseballSim.targetBox.CalculateTargetWorldPoint((int)EHorizontalTarget.Center, (int)EVerticalTarget.Medium);
		Assert.Equal(field.Pitcher.GetReleasePosition(), ball.Trajectory.First());
		int atPlate = ball.Trajectory.FindIndex(point => (point - target).magnitude < 0.01f);
		float timeAtPlate = ball.Duration * atPlate / (ball.Trajectory.Count - 1);
		Assert.InRange(timeAtPlate, 0.3f, 0.8f);
		Game.RunUntil(() => ball.CurrentTime() >= timeAtPlate - field.Batter.Bat.Duration / 2f, 60);
		gameplay.Hit();
		Game.RunUntil(() => states.Last() == TRACK_BALL_FLIGHT, 20);

		BaseballSim sim = gameplay.baseballSim;
		Assert.Equal(BaseballSim.EContactType.GoodContact, sim.contactType);
		Assert.NotEqual(BaseballSim.EHitResult.None, sim.hitResult);
		// The ball leaves from the plate along the hit angle (0 down the first base line, 90 down the third).
		Vector3 start = ball.Trajectory.First(), flight = ball.Trajectory.Last() - start;
		Assert.True(start.magnitude < 5f);
		Assert.InRange((float)(System.Math.Atan2(flight.z, flight.x) * 180 / System.Math.PI), sim.fFinalHitAngleUsed - 0.5f, sim.fFinalHitAngleUsed + 0.5f);
		// It moves at the path's pace: the flight's ground distance over its duration.
		Vector3 ground = new Vector3(flight.x, 0f, flight.z);
		Assert.InRange(Vector3.Dot(ball.CurrentVelocity(), ground.normalized) * ball.Duration / ground.magnitude, 0.99f, 1.01f);
		Assert.Equal(0, game.Scoreboard.Strikes);
	}

	[Fact]
	public void ContactDependsOnWhereAndHowThePitchIsMetAndPitchSpeedOnItsTypeAndTheArm()
	{
		Game.PlayFullSimGame();
		BaseballSim sim = GameplayManager.Instance.baseballSim;
		PlayerData[] players = Game.SM.PlayerDataList.Players;
		PlayerData batter = players.First(p => p.Handedness == EHandedness.Right), pitcher = players.First(p => p.Handedness == EHandedness.Left);
		var cases = new[]
		{
			// Down the middle is met well; high or low over the middle pops up or grounds out weakly; high or low
			// and inside or outside is tipped foul; far off the plate is not met at all.
			(EHorizontalTarget.Center, EVerticalTarget.Medium, 45f, BaseballSim.EContactType.GoodContact, true),
			(EHorizontalTarget.Center, EVerticalTarget.High, 45f, BaseballSim.EContactType.WeakPopFly, true),
			(EHorizontalTarget.Center, EVerticalTarget.Low, 45f, BaseballSim.EContactType.WeakGrounder, true),
			(EHorizontalTarget.NearRight, EVerticalTarget.High, 45f, BaseballSim.EContactType.FoulTip, false),
			(EHorizontalTarget.FarLeft, EVerticalTarget.Medium, 45f, BaseballSim.EContactType.None, false),
			// A right-handed batter meets the pitch on his left well when he pulls it (past 45 degrees), weakly
			// when he pushes it; the pitch on his right the other way round.
			(EHorizontalTarget.NearLeft, EVerticalTarget.Medium, 60f, BaseballSim.EContactType.GoodContact, true),
			(EHorizontalTarget.NearLeft, EVerticalTarget.Medium, 30f, BaseballSim.EContactType.WeakContact, true),
			(EHorizontalTarget.NearRight, EVerticalTarget.Medium, 30f, BaseballSim.EContactType.GoodContact, true),
			(EHorizontalTarget.NearRight, EVerticalTarget.Medium, 60f, BaseballSim.EContactType.WeakContact, true),
		};
		foreach (var c in cases)
		{
			Assert.Equal(c.Item5, sim.DetrmineContactType(c.Item1, c.Item2, c.Item3, pitcher, batter));
			Assert.Equal(c.Item4, sim.contactType);
		}

		// A fastball gains 1.75 mph per arm point over 5 (arms above 9 count as 9), a curve 1 mph.
		Assert.Equal(95f + 4 * 1.75f, sim.CalculatePitchSpeedForPitchTypeAndArmRating(EPitchType.Fastball, 9));
		Assert.Equal(95f + 4 * 1.75f, sim.CalculatePitchSpeedForPitchTypeAndArmRating(EPitchType.Fastball, 12));
		Assert.Equal(75f - 4f, sim.CalculatePitchSpeedForPitchTypeAndArmRating(EPitchType.Curve, 1));
	}
}
