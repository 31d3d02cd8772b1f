using UnityEngine;

public partial class BaseballSim : MonoBehaviour 
{
	/// <summary>
	/// Sets height, distance and flight time for home runs so the ball clears the wall at the
	/// chosen angle. It also assigns a primary and a secondary chasing fielder. Weak home runs
	/// barely clear the wall; pulled strong ones may go higher and further.
	/// </summary>
	private void DetermineHitBallPhysics_HomeRun(BaseballSim.LaunchBallParams launchParams)
	{
		// Reset so each branch below sets the height from the wall height.
		launchParams.fHeight = 0f;
		if (launchParams.hitResultToUse == BaseballSim.EHitResult.HomeRunWeak)
		{
			// Only weak home runs within 20 to 70 degrees are candidates for being pushed toward a
			// line.
			if (launchParams.fHitAngle > 20f && launchParams.fHitAngle < 70f)
			{
				if (Random.Range(0f, 1f) < 0.6f)
				{
					float fAngleOffset = 0f;
					// This swings the angle 25 degrees further from 45, toward the nearer foul
					// line. Example: 50 becomes 75 and 30 becomes 5.
					if (launchParams.fHitAngle > 45f)
					{
						fAngleOffset = 25f;
					}
					else
					{
						fAngleOffset = -25f;
					}
					launchParams.fHitAngle = launchParams.fHitAngle + fAngleOffset;
				}
			}
		}
		// The wall lookup must use the final angle, so it comes after any push adjustment above.
		Vector3 v3WallPos = this.fieldingManager.GetWallPosAndHeight(launchParams.fHitAngle);
		float fExtraDistanceMultiplier = 0f;
		if (launchParams.hitResultToUse == BaseballSim.EHitResult.HomeRunWeak)
		{
			launchParams.fHeight = v3WallPos.y + 2f;
		}
		else if (this.bBallPulled)
		{
			int iBatterPowerRating = this.fieldingManager.Batter.Data.PowerRating;
			string batterBattingBoostID;
			// The batting team is chosen by inning half: the visitors bat in the top half, the
			// home team in the bottom.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				batterBattingBoostID = AppManager.Instance.ActiveGame.VisitingTeam.BattingBoostID;
			}
			else
			{
				batterBattingBoostID = AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID;
			}
			if (!string.IsNullOrEmpty(batterBattingBoostID))
			{
				BattingBoost boost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(batterBattingBoostID);
				if (boost != null)
				{
					// The boost is added before the rating thresholds below, so it can lift a
					// batter into a higher tier.
					iBatterPowerRating += boost.PowerImprovement;
				}
			}
			float fMaxExtraHeightAbove40Pct = 8f;
			float fMaxExtraDistanceMultiplier = 0.035f;
			// Power ratings of 6 and below keep the defaults. Only 7, 8, 9 and above raise both
			// the height cap and the extra-distance range.
			if (iBatterPowerRating == 7)
			{
				fMaxExtraHeightAbove40Pct = 14f;
				fMaxExtraDistanceMultiplier = 0.08f;
			}
			else if (iBatterPowerRating == 8)
			{
				fMaxExtraHeightAbove40Pct = 20f;
				fMaxExtraDistanceMultiplier = 0.13f;
			}
			else if (iBatterPowerRating == 9)
			{
				fMaxExtraHeightAbove40Pct = 26f;
				fMaxExtraDistanceMultiplier = 0.20f;
			}
			else if (iBatterPowerRating > 9)
			{
				fMaxExtraHeightAbove40Pct = 30f;
				fMaxExtraDistanceMultiplier = 0.25f;
			}
			if (launchParams.fHitAngle > 35f && launchParams.fHitAngle < 55f)
			{
				// Balls toward centre field get half the extra height allowance.
				fMaxExtraHeightAbove40Pct *= 0.5f;
			}

			// Clearance ranges from 2 up to the power-based cap. A rating of 9 hit between 35 and
			// 55 degrees gets a cap of 13 (26 halved).
			launchParams.fHeight = v3WallPos.y + (Random.Range(2f, fMaxExtraHeightAbove40Pct));
			fExtraDistanceMultiplier = Random.Range(0f, fMaxExtraDistanceMultiplier);
		}
		else
		{
			launchParams.fHeight = v3WallPos.y + (Random.Range(2f, 5f));
		}
		
		Vector3 v3Base = new Vector3();
		v3Base.x = v3WallPos.x;
		v3Base.y = 0f;
		v3Base.z = v3WallPos.z;

		// Clearance over the wall. It is always at least 2, because every branch above adds at
		// least 2.
		float extraHeightFactor = launchParams.fHeight - v3WallPos.y;
		// fHRDist adds 4 units of carry per unit of clearance over the wall. Example: wall base
		// 380 and 5 above the wall gives 400.
		fHRDist = v3Base.magnitude + (extraHeightFactor * 4f);
		
		float fSpeed;
		if (launchParams.hitResultToUse == BaseballSim.EHitResult.HomeRunWeak)
		{
			if (bBallPulled)
			{
				fSpeed = Random.Range(55f, 75f);
			}
			else
			{
				fSpeed = Random.Range(40f, 65f);
			}
		}
		else if (this.bBallPulled)
		{
			fSpeed = Random.Range(100f, 140f);
		}
		else
		{
			fSpeed = Random.Range(85f, 110f);
		}
		
		// Flattening y must come after fHeight was taken from the wall height, so the magnitude
		// below is ground distance only.
		v3WallPos.y = 0f;
		// Horizontal distance runs just past the wall. 1.02 puts the landing spot beyond it, and
		// fExtraDistanceMultiplier (zero unless a pulled, non-weak home run) pushes it further.
		// Example: wall 400 away with multiplier 0.1 gives 448.
		launchParams.fDistance = v3WallPos.magnitude * (1.02f + fExtraDistanceMultiplier);
		launchParams.fTime = launchParams.fDistance / fSpeed;
		
		int iFielder = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
		FieldingManager.SetFielderToPursueHomeRunOrExtraBaseHit(iFielder);
		// Fielder 7 gets a backup on the side the ball is on: 6 past 45 degrees and 8 otherwise.
		// Any other primary fielder is backed up by 7.
		if (iFielder == 7)
		{
			if (launchParams.fHitAngle > 45f)
			{
				FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(6);
			}
			else
			{
				FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(8);
			}
		}
		else
		{
			FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(7);
		}
	}

	/// <summary>
	/// Sets distance and time for triples and doubles. About half land deep toward the wall and
	/// half are gappers or shallow liners. Near a fielder the angle or distance is nudged so the
	/// ball is not an easy catch.
	/// </summary>
	private void DetermineHitBallPhysics_TripleOrDouble(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		// Triples are capped at 50 degrees.
		if (hitResult == BaseballSim.EHitResult.Triple && launchParams.fHitAngle > 50f)
		{
			// Keep triples from going all the way down the line
			launchParams.fHitAngle = 50f;
		}
		float fOutfieldHitType = Random.Range(0f, 1f);
		bool bIsSpecialHit = false;
		bool bIsShortFlyPopup = false;
		// A double hit to the empty side of a shifted infield can become a short bloop, except in
		// the tutorial.
		if ((launchParams.fHitAngle > 70f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty) || 
			(launchParams.fHitAngle < 20f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty))
		{
			if (hitResult == BaseballSim.EHitResult.Double || hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases)
			{
				// Obscure hit down the line, chance for popup flyball for singles is done through some other means than here
				if (!AppManager.Instance.ActiveGame.IsTutorial)
				{
					// Don't pull this special type of hit in the wee wee experience
					bIsShortFlyPopup = true;
				}
			}
		}
		// Below 0.5 the ball heads toward the wall. Short bloops always take the other branch.
		if (fOutfieldHitType < 0.5f && !bIsShortFlyPopup)
		{
			Vector3 wall = fieldingManager.GetWallPosAndHeight(launchParams.fHitAngle);
			// fWayToWall is read before wall.y is zeroed. It caps the height at three quarters of
			// the wall height, so the ball cannot clear the wall.
			float fWayToWall = wall.y * 0.75f;
			wall.y = 0f;
			float fFullDistanceToWall = wall.magnitude;
			if (fOutfieldHitType < 0.25f)
			{
				// Hit it halfway to the wall
				launchParams.fDistance = fFullDistanceToWall;
				launchParams.fHeight = UnityEngine.Random.Range(0.25f, fWayToWall);
			}
			else
			{
				// It's a deep shot, but not a home run
				fFullDistanceToWall = fFullDistanceToWall * 0.94f;
				// Deep shots land within 50 units short of 94% of the wall distance.
				float fClosestDistanceToWall = fFullDistanceToWall - 50f;
				int closestFielder = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
				float angleToNearestFielder = 0;
				if (launchParams.fHitAngle > this.afAngleFromHomeToFielders[closestFielder])
				{
					angleToNearestFielder = launchParams.fHitAngle - this.afAngleFromHomeToFielders[closestFielder];
				}
				else
				{
					angleToNearestFielder = this.afAngleFromHomeToFielders[closestFielder] - launchParams.fHitAngle;
				}
				// Within 4 degrees of a fielder the range collapses to one point at 96% of the
				// wall distance, so the ball is deep enough to get over the fielder.
				if (angleToNearestFielder < 4f)
				{
					// If the fielder is very close, make sure it's deep
					fFullDistanceToWall = wall.magnitude * 0.96f;
					fClosestDistanceToWall = fFullDistanceToWall;
					bIsSpecialHit = true;
				}
				// Random.Range with equal bounds returns that value, so special hits land at
				// exactly that distance.
				launchParams.fDistance = Random.Range(fClosestDistanceToWall, fFullDistanceToWall);
			}
			float fSpeed;
			if (bBallPulled)
			{
				fSpeed = Random.Range(95f, 120f);
				launchParams.fTime = (launchParams.fDistance) / fSpeed;
			}
			else
			{
				float fAverageSpeed = Random.Range(70f, 100f);
				// Non-special unpulled hits are re-rolled into a faster band. Special ones keep
				// the slower 70 to 100 roll, so they get more hang time.
				if (!bIsSpecialHit)
				{
					fAverageSpeed = Random.Range(85f, 105f);
				}
				launchParams.fTime = (launchParams.fDistance) / fAverageSpeed;
			}
		}
		else
		{
			float fLooseDribblerMinDistance = 140f;
			float fLooseDribblerMaxDistance = 250f;
			if (bIsShortFlyPopup)
			{
				fLooseDribblerMaxDistance = 45f;
				fLooseDribblerMinDistance = 15f;
			}
			launchParams.fDistance = Random.Range(fLooseDribblerMinDistance, fLooseDribblerMaxDistance);
			float fAveSpeed = Random.Range(120f, 165f);
			if (bIsShortFlyPopup)
			{
				fAveSpeed = Random.Range(110f, 130f);
			}
			launchParams.fTime = (launchParams.fDistance) / fAveSpeed;

			// Don't have outfielder run into 3 second Dribblers. Don't want to discourage outfielders too much, so we don't want to make this adjustment if the ground ball is NOT near a fielder
			int closestFielder = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
			float angleToNearestFielder = 0;
			if (launchParams.fHitAngle > this.afAngleFromHomeToFielders[closestFielder])
			{
				angleToNearestFielder = launchParams.fHitAngle - this.afAngleFromHomeToFielders[closestFielder];
			}
			else
			{
				angleToNearestFielder = this.afAngleFromHomeToFielders[closestFielder] - launchParams.fHitAngle;
			}
			// Within 6 degrees of a fielder the angle moves 6 degrees away from that fielder.
			// Example: fielder at 30 and ball at 33 gives 39.
			if (angleToNearestFielder < 6f)
			{
				float angleToOffset = 0f;
				if (launchParams.fHitAngle > this.afAngleFromHomeToFielders[closestFielder])
				{
					angleToOffset = 6f * -1f;
				}
				else
				{
					angleToOffset = 6f;
				}
				launchParams.fHitAngle = launchParams.fHitAngle - angleToOffset;
			}
			else if (launchParams.fHitAngle > 86f || launchParams.fHitAngle < 4f)
			{
				// If you hit a home run, and you would be a popup foul ball (it's nearly down the line), just make the ball stay fair
				if (angleToNearestFielder > 10f)
				{
					// don't do this if a very close outfielder tries to snag it
					if ((launchParams.fHitAngle > 86f && launchParams.fHitAngle < 96f) ||
					   (launchParams.fHitAngle < 4f && launchParams.fHitAngle > -6f) ||
					   (launchParams.fHitAngle > 354f && launchParams.fHitAngle < 364f))
					{
						float angleOffsetAdjust = 0f;
						if (launchParams.fHitAngle > 45f)
						{
							angleOffsetAdjust = 4f;
						}
						else
						{
							angleOffsetAdjust = -4f;
						}
						launchParams.fHitAngle = launchParams.fHitAngle - angleOffsetAdjust;
					}
				}
			}

			// Need to call again after angle adjustments have been made
			int mClosestFielder2 = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, true, false);
			angleToNearestFielder = Mathf.Abs(launchParams.fHitAngle - this.afAngleFromHomeToFielders[mClosestFielder2]);
			// A short ball near an infielder is pushed to at least 200 so it carries past that
			// infielder. The speed is kept, so the time grows with the distance.
			if (angleToNearestFielder < 6f && launchParams.fDistance < 200f)
			{
				// time to make this a sneaky liner that lands in shortfield
				launchParams.fDistance = Random.Range(200f, fLooseDribblerMaxDistance);
				launchParams.fTime = (launchParams.fDistance) / fAveSpeed;
			}
		}
		
		int iFielder = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
		FieldingManager.SetFielderToPursueHomeRunOrExtraBaseHit(iFielder);
		// Same backup rule as for home runs: 7 is backed by 6 or 8 depending on the side, and
		// everyone else is backed by 7.
		if (iFielder == 7)
		{
			if (launchParams.fHitAngle > 45f)
			{
				FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(6);
			}
			else
			{
				FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(8);
			}
		}
		else
		{
			FieldingManager.SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(7);
		}
	}

	/// <summary>
	/// Sets up a single that lets runners take two bases: a 140 to 220 ball toward the outfield. If
	/// the outfielder would miss the intercept, the angle or the speed is eased so the fielder can
	/// reach it. An infielder then feigns at it.
	/// </summary>
	private void DetermineHitBallPhysics_SingleRunnersTwoBases(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		float fDistance = 140f;
		float fMaxDistance = 220f;
		launchParams.fDistance = Random.Range(fDistance, fMaxDistance);
		float aveSpeed = 1f;
		if (bBallPulled)
		{
			aveSpeed = Random.Range(105f, 135f);
		}
		else
		{
			aveSpeed = Random.Range(80f, 110f);
		}
		launchParams.fTime = (launchParams.fDistance) / aveSpeed;
		
		int iFielder = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
		FieldingManager.SetFielderForGroundBall(iFielder);

		FieldingManager.SetFielderDirectionForHardGrounder(this.av3InitialLocationOfFielders[iFielder]);

		Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		Vector3 v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
		// The reachability tweak applies only to angles between -6 and 96, roughly fair territory
		// with a small margin.
		if (launchParams.fHitAngle > -6f && launchParams.fHitAngle < 96f)
		{
			float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
			float fBallTime = v3Intersection.magnitude / aveSpeed;
			if (fFielderTime > fBallTime)
			{
				// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
				// And now change the angle a bit to try to make the ball go directly to the fielder
				float average = (launchParams.fHitAngle - this.afAngleFromHomeToFielders[iFielder]) * 0.5f;
				launchParams.fHitAngle = launchParams.fHitAngle - average;
				
				// Recalculate new intersection dist
				v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
				v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
				
				fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
				fBallTime = v3Intersection.magnitude / aveSpeed;
				if (fFielderTime > fBallTime)
				{
					// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
					aveSpeed = v3Intersection.magnitude / fFielderTime;
					launchParams.fTime = (launchParams.fDistance) / aveSpeed;
				}
			}
		}
		
		// Have amateur infielders potentially indecisively run toward me
		int iFielderTryingToCatchFly = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, true, false);
		FieldingManager.SetFielderDirectionForInfielderFeigningCatch(this.av3InitialLocationOfFielders[iFielderTryingToCatchFly]);

		// Don't allow infielders to run toward soft fly balls into shortfield, though
		// Don't want to discourage outfielders too much, so we don't want to make this adjustment if the ground ball is NOT near a fielder
		float angleToNearestFielder = Mathf.Abs(launchParams.fHitAngle - this.afAngleFromHomeToFielders[iFielderTryingToCatchFly]);
		// A ball within 6 degrees of that infielder and shorter than 180 is lengthened to 180 or
		// more, so it does not drop at the infielder's feet.
		if (angleToNearestFielder < 6f && launchParams.fDistance < 180f)
		{
			// time to make this a sneaky liner that lands in shortfield or long fly
			launchParams.fDistance = Random.Range(180f, fMaxDistance);
			launchParams.fTime = (launchParams.fDistance) / aveSpeed;
		}

		// This reuses v3BallDirection from the last angle change. The intercept uses the feigning
		// direction set just above, so the order of these calls matters.
		v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iFielderTryingToCatchFly], FieldingManager.v3InfielderDirectionForFeigningCatch);
		float fFielderTimeFling = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielderTryingToCatchFly, v3Intersection, true);
		FieldingManager.SetInfielderToFeignAtOutfieldSingle(iFielderTryingToCatchFly, fFielderTimeFling);
	}

	/// <summary>
	/// Sets up a single that advances runners one base, distance 150 to 180. Hits into the gaps
	/// carry 20 further and move faster. The outfielder is helped to reach the ball, and an
	/// infielder is chosen to try for it.
	/// </summary>
	private void DetermineHitBallPhysics_SingleRunnersOneBase(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		Vector3 v3FielderTarget = Vector3.zero;
		float fDistance = 150f;
		float fMaxDistance = 180f;
		bool bIsGapHit = false;
		float fGapHitMinDegree;
		float fGapHitMaxDegree;
		// With a runner on first and fewer than two outs, the gap window narrows to 22 to 68.
		// Otherwise it is 12 to 78.
		if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
		{
			fGapHitMinDegree = 22f;
			fGapHitMaxDegree = 68f;
		}
		else
		{
			fGapHitMinDegree = 12f;
			fGapHitMaxDegree = 78f;
		}
		if (launchParams.fHitAngle > fGapHitMinDegree && launchParams.fHitAngle < fGapHitMaxDegree)
		{
			fDistance = fDistance + 20f;
			fMaxDistance = fMaxDistance + 20f;
			bIsGapHit = true;
		}
		
		launchParams.fDistance = Random.Range(fDistance, fMaxDistance);
		float fMinSpeed;
		float fMaxSpeed;
		if (bBallPulled)
		{
			fMinSpeed = 50f;
			fMaxSpeed = 80f;
		}
		else
		{
			fMinSpeed = 45f;
			fMaxSpeed = 60f;
		}
		if (bIsGapHit)
		{
			// Gap hits get a floor of 60, which replaces either base minimum, and 15 added to the
			// top speed.
			fMinSpeed = 60;
			fMaxSpeed += 15f;
		}
		
		float aveSpeed = Random.Range(fMinSpeed, fMaxSpeed);
		launchParams.fTime = (launchParams.fDistance) / aveSpeed;
		
		int iFielder = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
		FieldingManager.SetFielderForGroundBall(iFielder);
		
		FieldingManager.SetFielderDirectionForHardGrounder(this.av3InitialLocationOfFielders[iFielder]);

		Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		Vector3 v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
		if (launchParams.fHitAngle > -2f && launchParams.fHitAngle < 92f)
		{
			float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
			float fBallTime = v3Intersection.magnitude / aveSpeed;
			if (fFielderTime > fBallTime)
			{
				// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
				// And now change the angle a bit to try to make the ball go directly to the fielder
				float average = (launchParams.fHitAngle - this.afAngleFromHomeToFielders[iFielder]) * 0.5f;
				launchParams.fHitAngle = launchParams.fHitAngle - average;
				
				// Recalculate new intersection dist
				v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
				v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
				
				fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
				fBallTime = v3Intersection.magnitude / aveSpeed;
				if (fFielderTime > fBallTime)
				{
					// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
					aveSpeed = v3Intersection.magnitude / fFielderTime;
					launchParams.fTime = (launchParams.fDistance) / aveSpeed;
				}
			}
		}
		// The landing point is on the ground plane along the final direction. The infielder chosen
		// to try for it is based on that point, not on the angle.
		v3FielderTarget.x = v3BallDirection.x * launchParams.fDistance;
		v3FielderTarget.z = v3BallDirection.z * launchParams.fDistance;
		int iFielderTryingToCatchFly = FindNearestLegalFielderForHitTarget(v3FielderTarget, false, false, true, false);
		FieldingManager.SetInfielderForTryingToCatchOutfieldSingle(iFielderTryingToCatchFly);
	}
	
	/// <summary>
	/// Single. One path is a grounder through the infield, aimed between two fielders and away from
	/// the nearest one. The other is a 140 to 220 shallow outfield ball.
	/// </summary>
	private void DetermineHitBallPhysics_Single(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		float fOutfieldHitType = Random.Range(0f, 1f);
		bool bBallIsShiftAdjusted = false;
		if ((launchParams.fHitAngle > 60f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty) || 
			(launchParams.fHitAngle < 30f && fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty))
		{
			bBallIsShiftAdjusted = true;
		}
		// The grounder path is taken on a random roll, with the infield in, or when the ball goes
		// to the empty side of a shift.
		if (fOutfieldHitType < 0.6f || fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn || bBallIsShiftAdjusted)
		{
			float fMinPower = 0f;
			if (this.bBallPulled)
			{
				fMinPower = 14f;
			}
			else
			{
				fMinPower = 10f;
			}
			float fMaxPower = 35f;
			launchParams.fDistance = Random.Range(fMinPower, fMaxPower);
			float fSpeed = 0f;
			if (this.bBallPulled)
			{
				fSpeed = Random.Range(125f, 150f);
			}
			else if (bBallIsShiftAdjusted)
			{
				fSpeed = Random.Range(85f, 115f);
			}
			else
			{
				fSpeed = Random.Range(85f, 130f);
			}
			launchParams.fTime = (launchParams.fDistance) / fSpeed;

			if (launchParams.fHitAngle > -3f && launchParams.fHitAngle < 93f)
			{
				int iFielder;
				int iFielder2;
				// These choose which pair of fielder angles brackets the ball. Index choices
				// follow the stored angle order. When a pair's angles are within 8 degrees, the
				// neighbouring pair is used instead.
				if (launchParams.fHitAngle < this.afAngleFromHomeToFielders[3])
				{
					iFielder = 2;
					iFielder2 = 3;
				}
				else
				{
					float fDistToCenter;
					if (launchParams.fHitAngle < this.afAngleFromHomeToFielders[0])
					{
						// between centerfield and left center fielder
						iFielder = 3;
						iFielder2 = 0;
						
						// special case: this is close to the rightfielder's air space, so have him be the potential fielder instead
						fDistToCenter = this.afAngleFromHomeToFielders[0] - this.afAngleFromHomeToFielders[3];
						if (fDistToCenter < 0)
						{
							fDistToCenter = -fDistToCenter;
						}
						if (fDistToCenter < 8f)
						{
							iFielder = 2;
							iFielder2 = 3;
						}
					}
					else if (launchParams.fHitAngle < this.afAngleFromHomeToFielders[5])
					{
						// between left center fielder and rightfield
						iFielder = 0;
						iFielder2 = 5;
						fDistToCenter = this.afAngleFromHomeToFielders[0] - this.afAngleFromHomeToFielders[5];
						if (fDistToCenter < 0)
						{
							fDistToCenter = -fDistToCenter;
						}
						if (fDistToCenter < 8f)
						{
							iFielder = 5;
							iFielder2 = 4;
						}
					}
					else
					{
						// between rightfielder and first baseman
						iFielder = 5;
						iFielder2 = 4;
					}
				}
				float fRangeMin = this.afAngleFromHomeToFielders[iFielder];
				float fRangeMax = this.afAngleFromHomeToFielders[iFielder2];
				// Against a shift the window runs from the near fielder to that foul line (0 or
				// 90), into the vacated side.
				if (bBallIsShiftAdjusted)
				{
					if (fRangeMin < 45f)
					{
						fRangeMax = fRangeMin;
						fRangeMin = 0f;
					}
					else
					{
						fRangeMin = fRangeMax;
						fRangeMax = 90f;
					}
				}
				
				float fExpectedAngle = (fRangeMin + fRangeMax) / 2f;
				if (fExpectedAngle < fRangeMin)
				{
					fRangeMin = fRangeMax;
					fRangeMax = fExpectedAngle + (fExpectedAngle - fRangeMin);
				}
				
				// We rely on nearby infielders to do a
				// little of the heavy lifting when it comes to ground ball singles, 
				// so let's take ourselves out of the fielder-prone range a bit
				fRangeMin = fRangeMin + 5f;
				if (fRangeMin > fExpectedAngle)
				{
					fRangeMin = fExpectedAngle;
				}
				fRangeMax = fRangeMax - 5f;
				if (fRangeMax < fExpectedAngle)
				{
					fRangeMax = fExpectedAngle;
				}

				// We want to prevent groundballs from going right to other infielders, though
				fExpectedAngle = (fRangeMin + fRangeMax) / 2f;
				int iClosestFielder = FindNearestLegalFielderForHitAngle(fExpectedAngle, false, false, true);
				// If the nearest fielder is below the midpoint, the window is reflected about that
				// fielder. If the result is wider than 10, it is recentred to plus or minus 5. If
				// the fielder sits at or below the minimum, the window collapses to one angle.
				if (afAngleFromHomeToFielders[iClosestFielder] < fExpectedAngle &&
				    !bBallIsShiftAdjusted)
				{
					if (afAngleFromHomeToFielders[iClosestFielder] > fRangeMin)
					{
						fRangeMax = afAngleFromHomeToFielders[iClosestFielder] + (afAngleFromHomeToFielders[iClosestFielder] - fRangeMin);
						if (fRangeMax - fRangeMin > 10f)
						{
							// if range is too big now, then reduce it
							fExpectedAngle = (fRangeMin + fRangeMax) / 2f;
							fRangeMin = fExpectedAngle - 5f;
							fRangeMax = fExpectedAngle + 5f;
						}
					}
					else
					{
						fRangeMax = fRangeMin;
					}
				}
				else if (afAngleFromHomeToFielders[iClosestFielder] > fExpectedAngle &&
				         !bBallIsShiftAdjusted)
				{
					if (afAngleFromHomeToFielders[iClosestFielder] > fRangeMax)
					{
						fRangeMin = fRangeMax;
					}
					else
					{
						fRangeMin = fExpectedAngle - (fRangeMax - afAngleFromHomeToFielders[iClosestFielder]);
						if (fRangeMax - fRangeMin > 10f)
						{
							// if range is too big now, then reduce it
							fExpectedAngle = (fRangeMin + fRangeMax) / 2f;
							fRangeMin = fExpectedAngle - 5f;
							fRangeMax = fExpectedAngle + 5f;
						}
					}
				}
				
				// The final angle is drawn from the adjusted window and replaces the batted angle.
				fExpectedAngle = Random.Range(fRangeMin, fRangeMax);
				launchParams.fHitAngle = fExpectedAngle;
				Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
				
				FieldingManager.SetSingleTypeIsGrounder(true);
				FieldingManager.SetFielderForGroundBall(iClosestFielder);
				FieldingManager.SetFielderDirectionForHardGrounder(this.av3InitialLocationOfFielders[iClosestFielder]);
				
				Vector3 v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iClosestFielder], FieldingManager.v3FielderDirectionForHardGrounder);
				float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iClosestFielder, v3Intersection, true);
				float fBallTime = v3Intersection.magnitude / fSpeed;
				// A grounder is only slowed here, never re-aimed, so that the fielder reaches the
				// intercept in time.
				if (fFielderTime > fBallTime)
				{
					// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
					fSpeed = v3Intersection.magnitude / fFielderTime;
					launchParams.fTime = (launchParams.fDistance) / fSpeed;
				}
				
				// Have amateur infielders potentially indecisively run toward me
				int iInfielderTryingToCatchFly = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, true, false);
				FieldingManager.SetFielderDirectionForInfielderFeigningCatch(this.av3InitialLocationOfFielders[iInfielderTryingToCatchFly]);
				
				v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iInfielderTryingToCatchFly], FieldingManager.v3InfielderDirectionForFeigningCatch);
				float fInfielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iInfielderTryingToCatchFly, v3Intersection, true);
				FieldingManager.SetInfielderToFeignAtOutfieldSingle(iInfielderTryingToCatchFly, fInfielderTime);
			}
		}
		else if (fOutfieldHitType > 0.5f)
		{
			float fShallowDistance = 140f;
			float fMaxShallowDistance = 220f;
			launchParams.fDistance = Random.Range(fShallowDistance, fMaxShallowDistance);
			float fVelocity = 0f;
			if (this.bBallPulled)
			{
				fVelocity = Random.Range(105f, 135f);
			}
			else
			{
				fVelocity = Random.Range(80f, 110f);
			}
			launchParams.fTime = (launchParams.fDistance) / fVelocity;
			
			int iFielder = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, false, true);
			FieldingManager.SetFielderForGroundBall(iFielder);
			FieldingManager.SetFielderDirectionForHardGrounder(av3InitialLocationOfFielders[iFielder]);

			FieldingManager.SetSingleTypeIsGrounder(false);

			Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
			Vector3 v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
			if (launchParams.fHitAngle > -2f && launchParams.fHitAngle < 92f)
			{
				float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
				float fBallTime = v3Intersection.magnitude / fVelocity;
				if (fFielderTime > fBallTime)
				{
					// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
					// And now change the angle a bit to try to make the ball go directly to the fielder
					float fAverage = (launchParams.fHitAngle - this.afAngleFromHomeToFielders[iFielder]) * 0.5f;
					launchParams.fHitAngle = launchParams.fHitAngle - fAverage;
					
					// Recalculate new intersection dist
					v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
					v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
					
					fFielderTime = this.GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
					fBallTime = v3Intersection.magnitude / fVelocity;
					if (fFielderTime > fBallTime)
					{
						// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
						fVelocity = v3Intersection.magnitude / fFielderTime;
						launchParams.fTime = (launchParams.fDistance) / fVelocity;
					}
				}
			}
			
			// Have amateur infielders potentially indecisively run toward me
			int iInfielderTryingToCatchFly = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, false, true, false);
			FieldingManager.SetFielderDirectionForInfielderFeigningCatch(av3InitialLocationOfFielders[iInfielderTryingToCatchFly]);

			// Don't allow infielders to run toward soft fly balls into shortfield, though
			// Don't want to discourage outfielders too much, so we don't want to make this adjustment if the ground ball is NOT near a fielder
			float angleToNearestFielder = Mathf.Abs(launchParams.fHitAngle - this.afAngleFromHomeToFielders[iInfielderTryingToCatchFly]);
			// Same rule as the runners-two-bases single: a short ball within 6 degrees of the
			// feigning infielder is lengthened to at least 180.
			if (angleToNearestFielder < 6f && launchParams.fDistance < 180f)
			{
				// time to make this a sneaky liner that lands in shortfield or long fly
				launchParams.fDistance = Random.Range(180f, fMaxShallowDistance);
				launchParams.fTime = (launchParams.fDistance) / fVelocity;
			}
			
			v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, av3InitialLocationOfFielders[iInfielderTryingToCatchFly], FieldingManager.v3InfielderDirectionForFeigningCatch);
			float fInfielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iInfielderTryingToCatchFly, v3Intersection, true);
			FieldingManager.SetInfielderToFeignAtOutfieldSingle(iInfielderTryingToCatchFly, fInfielderTime);
		}
	}
	
	/// <summary>
	/// Pop-ups start at height 3.5. Angles deep behind the plate are clamped to 130 or 320 so the
	/// ball stays near the field.
	/// </summary>
	private void DetermineHitBallPhysics_PopoutFoulout(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 3.5f;
		float fPopupAngle = launchParams.fHitAngle;
		if (launchParams.fHitAngle > 130f && launchParams.fHitAngle <= 225f)
		{
			fPopupAngle = 130f;
		}
		else if (launchParams.fHitAngle >= 225f && launchParams.fHitAngle < 320f || launchParams.fHitAngle < -40f)
		{
			fPopupAngle = 320f;
		}

		Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		// The direction is rebuilt only when the clamp changed the angle.
		if (fPopupAngle != launchParams.fHitAngle)
		{
			launchParams.fHitAngle = fPopupAngle;
			v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		}

		float fMinPopupDist = 60f;
		float fMaxPopupDist = 140f;
		// With this chance the ball becomes a short 10 to 30 pop-up, and camera rotation is turned
		// off for it.
		if (Random.Range(0f, 1f) < 0.1f)
		{
			// There are different probabilities of foul / fair depending on where you hit the ball... (see BallInHandGUI for more on this)
			// However, we don't want our bunt requests to all end up as hopping foul pop ups, so we want more of them to end up as hopping pop ups (exxfoul balls).
			fMinPopupDist = 10f;
			fMaxPopupDist = 30f;
			bAllowCameraToRotate = false;
		}
		launchParams.fDistance = Random.Range(fMinPopupDist, fMaxPopupDist);
		Vector3 v3Intersection = new Vector3(v3BallDirection.x * launchParams.fDistance, launchParams.fHeight, v3BallDirection.z * launchParams.fDistance);
		
		int iFielder = this.FindNearestLegalFielderForHitTarget(v3Intersection, true, false, true, false);
		float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, false);
		
		// fouls must be catchable
		float fMinHangTime = 3f;
		// Hang time is kept within 3 to 8 seconds, but both bounds rise to the fielder's travel
		// time, so the ball is always catchable. Example: fielder needs 9, giving exactly 9.
		if (fFielderTime > 3.0f)
		{
			fMinHangTime = fFielderTime;
		}
		float fMaxHangTime = 8f;
		if (fFielderTime > 8.0f)
		{
			fMaxHangTime = fFielderTime;
		}
		launchParams.fTime = Random.Range(fMinHangTime, fMaxHangTime);
	}
	
	/// <summary>
	/// Bunt pop-up: the angle becomes a random value between 15 and 75, with a short 8 to 12 carry.
	/// Hang time stays between 2.3 and 4 but never under the fielder's travel time.
	/// </summary>
	private void DetermineHitBallPhysics_BuntPopout(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 3.5f;
		float fMinOverlapFoulBuntAngle = 15f - launchParams.fHitAngle;
		float fMaxOverlapFoulBuntAngle = 75f - launchParams.fHitAngle;
		// The offset is relative to the current angle, so the resulting angle is uniform in 15 to
		// 75 whatever came in.
		float fAngleOffset = Random.Range(fMinOverlapFoulBuntAngle, fMaxOverlapFoulBuntAngle);
		launchParams.fHitAngle = launchParams.fHitAngle + fAngleOffset;
		Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		
		float fMinPopupDist = 8f;
		float fMaxPopupDist = 12f;

		launchParams.fDistance = Random.Range(fMinPopupDist, fMaxPopupDist);
		Vector3 v3Intersection = new Vector3(v3BallDirection.x * launchParams.fDistance, launchParams.fHeight, v3BallDirection.z * launchParams.fDistance);
		
		int iFielder = this.FindNearestLegalFielderForHitTarget(v3Intersection, true, true, true, false);
		float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, false);
		
		// fouls must be catchable
		float fMinHangTime = 2.3f; 
		if (fFielderTime > fMinHangTime)
		{
			fMinHangTime = fFielderTime;
		}
		float fMaxHangTime = 4f; 
		if (fFielderTime > fMaxHangTime)
		{
			fMaxHangTime = fFielderTime;
		}
		launchParams.fTime = Random.Range(fMinHangTime, fMaxHangTime);
	}
	
	/// <summary>
	/// Sacrifice bunt: the angle lands in 55 to 68 or 22 to 35, on the side it started on. Fielder
	/// 0 fields it. If fielder 0 would be late, the ball is slowed.
	/// </summary>
	private void DetermineHitBallPhysics_SacrificeBuntRunnersAdvance(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		float fMinOverlapBuntAngle = 0f;
		float fMaxOverlapBuntAngle = 0f;
		if (launchParams.fHitAngle > 45f)
		{
			fMinOverlapBuntAngle = 55f - launchParams.fHitAngle;
			fMaxOverlapBuntAngle = 68f - launchParams.fHitAngle;
		}
		else
		{
			fMinOverlapBuntAngle = 22f - launchParams.fHitAngle;
			fMaxOverlapBuntAngle = 35f - launchParams.fHitAngle;
		}
		float fAngleOffset = Random.Range(fMinOverlapBuntAngle, fMaxOverlapBuntAngle);
		launchParams.fHitAngle = launchParams.fHitAngle + fAngleOffset;
		Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		
		float fMinAngledBuntDist = 8f;
		float fMaxAngledBuntDist = 15f;
		launchParams.fDistance = Random.Range(fMinAngledBuntDist, fMaxAngledBuntDist);
		
		float fAngledBuntSpeed = Random.Range(22f, 28f);
		launchParams.fTime = (launchParams.fDistance) / fAngledBuntSpeed;
		
		int iFielder = 0;
		FieldingManager.SetFielderForGroundBall(iFielder);
		FieldingManager.SetFielderDirectionForHardGrounder(this.av3InitialLocationOfFielders[iFielder]);
		Vector3 v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
		float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
		float fBallTime = v3Intersection.magnitude / fAngledBuntSpeed;
		if (fFielderTime > fBallTime)
		{
			// uh oh, going to be a hit that goes through. Let's slow the ball down a bit so that the fielder can get it
			fAngledBuntSpeed = v3Intersection.magnitude / fFielderTime;
			launchParams.fTime = (launchParams.fDistance) / fAngledBuntSpeed;
		}
		// Speed is recomputed from the final distance and time so the hard-hit flag reflects any
		// slowdown. At 22 to 28 it stays well under 75.
		fAngledBuntSpeed = launchParams.fDistance / launchParams.fTime;
		FieldingManager.SetGroundBallIsHitHard((fAngledBuntSpeed > 75f));
	}
	
	/// <summary>
	/// Bunt single: the angle is forced near a line (3 to 10 or 70 to 85), with a slow 7 to 10
	/// roll. It is never marked as hit hard.
	/// </summary>
	private void DetermineHitBallPhysics_SingleOnBunt(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		float fMinOverlapBuntAngle = 0f;
		float fMaxOverlapBuntAngle = 0f;
		if (launchParams.fHitAngle > 45f)
		{
			fMinOverlapBuntAngle = 70f;
			fMaxOverlapBuntAngle = 85f;
		}
		else
		{
			fMinOverlapBuntAngle = 3f;
			fMaxOverlapBuntAngle = 10f;
		}
		launchParams.fHitAngle = Random.Range(fMinOverlapBuntAngle, fMaxOverlapBuntAngle);
		
		float fMinBuntDist = 7f;
		float fMaxBuntDist = 10f;
		launchParams.fDistance = Random.Range(fMinBuntDist, fMaxBuntDist);
		
		float fBuntSpeed = Random.Range(20f, 22f);
		launchParams.fTime = (launchParams.fDistance) / fBuntSpeed;
		
		int iFielder = this.FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, true, true, false);
		FieldingManager.SetFielderForGroundBall(iFielder);
		FieldingManager.SetFielderDirectionForHardGrounder(this.av3InitialLocationOfFielders[iFielder]);
		FieldingManager.SetGroundBallIsHitHard(false);
	}
	
	/// <summary>
	/// Lead runner out: a bunt straight up the middle at 42 to 48 degrees, fielded by fielder 0. A
	/// hit-by-pitch uses a much slower roll.
	/// </summary>
	private void DetermineHitBallPhysics_LeadRunnerOut(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		
		float fMinDroppedSacAngle = 42f;
		float fMaxDroppedSacAngle = 48f;
		launchParams.fHitAngle = Random.Range(fMinDroppedSacAngle, fMaxDroppedSacAngle);
		
		Vector3 v3BallDirection = Quaternion.Euler(0, (-launchParams.fHitAngle), 0) * Vector3.right;
		
		float fMinDroppedSacDist = 8f;
		float fMaxDroppedSacDist = 15f;
		launchParams.fDistance = Random.Range(fMinDroppedSacDist, fMaxDroppedSacDist);
		
		float fDroppedSacSpeed = 1f;
		if (hitResult == BaseballSim.EHitResult.HitByPitch)
		{
			// Start out really slow so that the catch is made as slowly as possible
			fDroppedSacSpeed = Random.Range(7f, 15f);
		}
		else
		{
			fDroppedSacSpeed = Random.Range(38f, 50f);
		}

		launchParams.fTime = (launchParams.fDistance) / fDroppedSacSpeed;
		
		int iFielder = 0;
		FieldingManager.SetFielderForGroundBall(iFielder);
		FieldingManager.SetFielderDirectionForHardGrounder(this.av3InitialLocationOfFielders[iFielder]);
		Vector3 v3Intersection = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3BallDirection, this.av3InitialLocationOfFielders[iFielder], FieldingManager.v3FielderDirectionForHardGrounder);
		float fFielderTime = GetRoughMinimumTimeNeededForFielderToGetToSpot(iFielder, v3Intersection, true);
		float fBallTime = v3Intersection.magnitude / fDroppedSacSpeed;
		// When fielder 0 cannot reach the intercept, the ball is aimed straight at that fielder's
		// angle. Speed and time stay unchanged.
		if (fFielderTime > fBallTime)
		{
			// This is the change that ensures the runner can take a base.....but I don't like it.
			launchParams.fHitAngle = this.afAngleFromHomeToFielders[iFielder];
		}
		fDroppedSacSpeed = launchParams.fDistance / launchParams.fTime;
		FieldingManager.SetGroundBallIsHitHard((fDroppedSacSpeed > 75f));
	}
	
	/// <summary>
	/// Foul bunt: the angle is set outside the lines, past 100 on one side or -30 to -10 on the
	/// other. No fielder is assigned.
	/// </summary>
	private void DetermineHitBallPhysics_FoulBunt(BaseballSim.LaunchBallParams launchParams)
	{
		launchParams.fHeight = 0f;
		float fMinFoulBuntAngle = 0f;
		float fMaxFoulBuntAngle = 0f;
		if (launchParams.fHitAngle > 45f)
		{
			// overlap the line
			fMinFoulBuntAngle = 120f;
			fMaxFoulBuntAngle = 100f;
		}
		else
		{
			fMinFoulBuntAngle = -30f;
			fMaxFoulBuntAngle = -10f;
		}
		launchParams.fHitAngle = Random.Range(fMinFoulBuntAngle, fMaxFoulBuntAngle);
		
		float fMinFoulBuntDist = 8f;
		float fMaxFoulBuntDist = 15f;
		launchParams.fDistance = Random.Range(fMinFoulBuntDist, fMaxFoulBuntDist);
		
		float fFoulBuntSpeed = Random.Range(10f, 38f);
		launchParams.fTime = launchParams.fDistance / fFoulBuntSpeed;
	}
}
