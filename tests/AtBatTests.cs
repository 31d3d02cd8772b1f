using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>B3: the live at-bat: the pitch's path, the swing meeting it, contact, hit result and the ball launched.</summary>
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
			DialogStartOfInning inning = Game.OpenDialog<DialogStartOfInning>();
			if (inning != null) { inning.force = true; inning.Dismiss(); }
			DialogPitcherCentered pitcher = Game.OpenDialog<DialogPitcherCentered>();
			if (pitcher != null) { pitcher.force = true; pitcher.OkAction(); }
			DialogBatterCentered batter = Game.OpenDialog<DialogBatterCentered>();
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
		Assert.Equal(0, game.Scoreboard.Strikes);
	}
}
