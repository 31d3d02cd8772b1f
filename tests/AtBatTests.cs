using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>B3: the live at-bat: the pitch's path, the swing meeting it, contact, hit result and the ball launched.</summary>
public class AtBatTests
{
	// GameplayManager's states the test waits for (its constants are private).
	const int PRE_PITCH = 0, PITCH_BALL = 2, TRACK_BALL_FLIGHT = 3, CHOOSE_ATHLETE_AS_PITCHER = 6;

	[Fact]
	public void APitchDownTheMiddleSwungAtInTimeIsHitAndLaunchedAtTheHitAngle()
	{
		GameData game = Game.PlayFullSimGame();
		GameplayManager gameplay = GameplayManager.Instance;
		FieldingManager field = gameplay.fieldingManager;
		Ball ball = field.Ball;
		List<int> states = new List<int>();
		gameplay.OnStateChange += (state, previous) =>
		{
			states.Add(state);
			if (state == CHOOSE_ATHLETE_AS_PITCHER)
			{
				// The user's half-inning starts the same whatever was drawn before.
				EngineHost.Seed(3);
			}
			else if (state == PRE_PITCH)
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
		Vector3 end = ball.Trajectory.Last();
		Assert.True(ball.Trajectory.First().magnitude < 5f);
		Assert.InRange((float)(System.Math.Atan2(end.z, end.x) * 180 / System.Math.PI), sim.fFinalHitAngleUsed - 1f, sim.fFinalHitAngleUsed + 1f);
		Assert.Equal(0, game.Scoreboard.Strikes);
	}
}
