/*
 * ThrowPitch prepares a pitch: it resets the bat, picks the target point, works out the speed,
 * fills the trajectory list and sets the spin axis and speed. It also stores the speed in feet per
 * second that Hit later reads. Hit handles swing input. It returns early after a swing, a
 * back-away, a hit-by-pitch or in practice-swing mode. In state 2 it tests bat-ball collision,
 * then contact type, then the hit result. Shared fields such as didSwing, didHit and the hit*
 * values carry results to the rest of the class.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameplayManager : MonoBehaviour {
	
	public void ThrowPitch (int targetX, int targetY, EPitchType type, EHandedness hand, int iArmRating)
	{
		fieldingManager.Batter.InitBatPosition();
		
		Vector3 releasePos = fieldingManager.Pitcher.GetReleasePosition();
		
		float curveMultiplier = fieldingManager.Pitcher.GetCurveMultiplier();
		
		this.targetPitchType = type;
		targetWorldPoint = baseballSim.targetBox.CalculateTargetWorldPoint(targetX, targetY);
		
		fSpeedCurrentPitch = baseballSim.CalculatePitchSpeedForPitchTypeAndArmRating
			(this.targetPitchType
			 , iArmRating);

		// Scales by 22/15, the ratio of miles per hour to feet per second (5280/3600), so 90
		// becomes 132.
		float targetSpeed = 22f / 15f * fSpeedCurrentPitch;
		
		// Rating 5 gives the bare multiplier, and each point above or below shifts it by one
		// offset. In the rookie case below, a rating of 7 is treated like 5.
		float adjustment = GAMEPLAY_PITCH_SPEED_MULTIPLIER + (iArmRating - 5) * GAMEPLAY_PITCH_SPEED_OFFSET_FOR_ARM_RATING;
		
		//adjust pitch speed for rookie scenario 
		//where pitches seem too fast
 		if(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 2
			&& iArmRating > 4)
			adjustment = GAMEPLAY_PITCH_SPEED_MULTIPLIER + (iArmRating - 7) * GAMEPLAY_PITCH_SPEED_OFFSET_FOR_ARM_RATING;
		
				
				
		this.targetTrajectory = new List<Vector3>();
		// The trajectory uses the adjusted speed, but the spin below gets the unadjusted
		// targetSpeed.
		TrajectoryManager.CalculateTrajectory(this.targetTrajectory
											  , ref this.targetTime
											  , releasePos
											  , this.targetWorldPoint
											  , targetPitchType
											  , curveMultiplier
											  , targetSpeed * adjustment);
		
		
		TrajectoryManager.GetSpinAngularVelocityForPitch
			(this.targetPitchType
			 , targetSpeed
			 , hand
			 , out this.targetRotationAxis
			 , out this.targetRotationSpeed);
		
		// This is the same speed given to the trajectory, so Hit's early/late estimate matches the
		// ball's path.
		fCurrentPitchFeetPerSecondUsedInGameplay = targetSpeed * adjustment;
	}

	public void Hit ()
	{
		if(didSwing)
		{
			return;
		}
		if(didBackAway)
		{
			return;
		}
		if(didHitByPitch)
		{
			return;
		}
		
		//No actual swings, only "practice swings"
		//Makes sense for over the top swinging...
		if(practiceSwingEnabled)
		{
			// The swing is only queued when the delay is under 0.75; either way no real swing
			// happens.
			if( practiceSwingDelay < 0.75f)
				practiceSwingPending = true;

			return;
		}
	
		
		didSwing = true;

		//BUNTING...
		if (isBunting)
		{
			if (!alreadyStartedBuntAnimation)
				fieldingManager.Batter.StartBunt();
		
			if(state == 0 ||  state == STATE_PITCHER_WINDING_UP)
			{
				alreadyStartedBuntAnimation = true;
				// Clearing didSwing lets a bunt started before the pitch arrives be followed by a
				// real contact check on a later call.
				didSwing = false;
				return;
			}
		}
		else
		{
			// play a regular swing animation
			fieldingManager.Batter.StartSwing();
		}
	
	
		// Collision is only tested in state 2; in other states didHit is left unchanged here.
		if (state == 2)
		{
			didHit = baseballSim.CalculateBatBallCollision(this.fieldingManager.Ball
														   , this.fieldingManager.Batter.Bat
														   , ref hitBallTime
														   , ref hitAngle
														   , ref hitPosition
														   , ref hitDirection);
			
			if (didHit)
			{
				hitPosX = baseballSim.targetBox.GetHorizontalPos(hitPosition);
				hitPosY = baseballSim.targetBox.GetVerticalPos(hitPosition);
				
				// A geometric collision can still be ruled a miss by the contact-type check.
				didHit = this.baseballSim.DetrmineContactType
					(hitPosX, hitPosY, hitAngle, this.fieldingManager.Pitcher.Data, this.fieldingManager.Batter.Data);
				
				if (didHit)
				{
					HUDController.Instance.DimScoreboard(true);
	 			
					if(AppManager.Instance.ActiveGame.IsTutorial)
						baseballSim.DetermineTutorialHitResult(AppManager.Instance.ActiveGame.TutorialStep);
					else
					{	
						// The last argument turns true once more than 45 innings have been played.
						baseballSim.DetermineHitResult(fieldingManager.Pitcher.Data, fieldingManager.Batter.Data, hitAngle,AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed,AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed>45);
						StoreGameHitResult();
					}
				}
				else
				{
					EHorizontalTarget hTarget = fieldingManager.Pitcher.currentHorizontalTarget;
					EVerticalTarget vTarget = fieldingManager.Pitcher.currentVerticalTarget;
					
					// A target outside horizontal values 1–3 or off the Medium row counts as a bad
					// pitch.
					if( (((int)hTarget < 1) || ((int)hTarget > 3)) || (vTarget != EVerticalTarget.Medium))
					{
						// this is a bad pitch, got it
						bSwungAtBadPitch = true;
					}
				}
				
			}
			else
			{
				// Estimates the swing midpoint. At 132 ft/s and 0.4 s, the ball is at 52.8 ft,
				// under 60.5, so the swing is early.
				float fBatterIntentionalSwingTimeApproximation = this.fieldingManager.Ball.CurrentTime() + (this.fieldingManager.Batter.Bat.Duration * 0.5f);
				//Feet traveled!
				float fCurrentDistanceFt = this.fCurrentPitchFeetPerSecondUsedInGameplay * fBatterIntentionalSwingTimeApproximation;
				float fEstimatedDistanceToPlate = 60.5f;
				
				if( fCurrentDistanceFt < fEstimatedDistanceToPlate )
					bSwungTooEarly = true;
				else
					bSwungTooLate = true;
				
			}

		}

		if (!didHit)
		{
			this.fieldingManager.Batter.OnMiss();
			this.fieldingManager.Pitcher.OnMiss();
			
			// With two strikes already on the scoreboard, this miss also triggers the pitcher
			// reaction.
			if( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2)
			{
				this.fieldingManager.MakePitcherHappy();
			}
		}
	}
}
