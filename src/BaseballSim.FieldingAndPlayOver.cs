/*
 * Holds the game-situation rules of the simulation, all read from AppManager.Instance.ActiveGame
 * (scoreboard and base occupancy) and from the shared hitResult field. It decides when the user
 * may bunt, searches for the bat-ball contact, chooses infield and outfield alignments, and picks
 * fielders by angle or distance. It also estimates running times and, for the current hitResult,
 * when a play is over and which runner, base or camera state to show.
 * InitAngleAndDistanceFromHomeToFielder fills the per-fielder arrays that the nearest-fielder
 * searches read, so it must run for every index 0–8 first. In those searches index 0 is the
 * pitcher, 1 the catcher, 2–5 the infielders and 6–8 the outfielders.
 */
using System;
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// Returns true only with fewer than two outs, fewer than two strikes and at least one runner.
	/// The batting team's gameplan frequency picks five thresholds, and a true result then comes
	/// from the inning, the score, the runner count or the batter's hitting rating.
	/// </summary>
	public bool ShouldUserGetChoiceForBunt() {
		bool bAssistant = false;
		int iTeamScoreDiff;
		PlayerData playerdata;
		int iPlayerRating, iMinRating;
		Gameplan.EFrequency eBuntRating;

		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
			// Score difference is taken from the batting team's side: positive means the batting
			// team leads. iMinRating holds the batting-order slot here, not a rating.
			iTeamScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
			iMinRating = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
			playerdata = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iMinRating]);
			eBuntRating = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.ConsiderBunting;
		}
		else {
			iTeamScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
			iMinRating = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
			playerdata = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iMinRating]);
			eBuntRating = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.ConsiderBunting;
		}
		if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2) {
			if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)) {
				// These are the defaults for any frequency other than Rare, Lots or Extreme.
				int iScoreDiffCutOff = 3, iInningCutOffAverage = 7, iMinRatingAverage = 4, iMinRatingClose = 3, iMinRatingLose = 6;
				if (eBuntRating == Gameplan.EFrequency.Rare) {
					iScoreDiffCutOff = 1;
					iInningCutOffAverage = 9;
					iMinRatingAverage = 2;
					iMinRatingClose = 6;
					iMinRatingLose = 3;
				}
				else if (eBuntRating == Gameplan.EFrequency.Lots) {
					iScoreDiffCutOff = 4;
					iInningCutOffAverage = 6;
					iMinRatingAverage = 5;
					iMinRatingClose = 2;
					iMinRatingLose = 7;
				}
				else if (eBuntRating == Gameplan.EFrequency.Extreme) {
					iScoreDiffCutOff = 5;
					iInningCutOffAverage = 3;
					iMinRatingAverage = 5;
					iMinRatingClose = 0;
					iMinRatingLose = 9;
				}
				// The outer gate keeps the choice to games within two runs, whatever the cutoffs.
				// With Extreme (cutoff 5) the first inner test's score bounds always hold inside
				// this gate, so only the inning matters. With Rare (cutoff 1) they become diff < 0
				// and diff > 0, which can't both hold.
				if (iTeamScoreDiff < 3 && iTeamScoreDiff > -3) {
					// Example with defaults: inning 6, tied. 6 >= 7 - 1, and 0 lies strictly
					// between -2 and 2, so the choice is offered.
					if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= iInningCutOffAverage - 1 && iTeamScoreDiff < iScoreDiffCutOff - 1 && iTeamScoreDiff > -(iScoreDiffCutOff - 1)) {
						bAssistant = true;
					}
					else if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= iInningCutOffAverage && iTeamScoreDiff < 1) {
						int iRunners = 0;
						for (int iBase = 1; iBase < 4; ++iBase) {
							if (AppManager.Instance.ActiveGame.ManOnBase(iBase)) {
								++iRunners;
							}
						}
						// Runners must at least cover the deficit. Trailing by 2 with runners on
						// first and second gives 2 >= 2, so true. When tied, any count passes.
						if (iRunners >= -iTeamScoreDiff) {
							bAssistant = true;
						}
					}
					if (!bAssistant) {
						// Worked default case: rating 5 is above iMinRatingAverage 4 but not above
						// iMinRatingLose 6. In inning 4 (> 3) with the game tied or one run down,
						// the choice is offered.
						iPlayerRating = playerdata.HittingRating;
						if (iPlayerRating <= iMinRatingAverage) {
							bAssistant = true;
						}
						else if (iPlayerRating <= iMinRatingLose && AppManager.Instance.ActiveGame.Scoreboard.Inning > iMinRatingClose) {
							if (iTeamScoreDiff == 0 || iTeamScoreDiff == -1) {
								bAssistant = true;
							}
						}
					}
				}
				// A lone runner on second with one out always overrides the result above. The
				// choice then returns only if bunting is already under way and the count is not
				// 0-0.
				if (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.Scoreboard.Outs == 1) {
					bAssistant = false;
					if (GameplayManager.Instance.IsBunting) {
						if (AppManager.Instance.ActiveGame.Scoreboard.Balls > 0 || AppManager.Instance.ActiveGame.Scoreboard.Strikes > 0) {
							bAssistant = true;
						}
					}
				}
			}
		}
		return bAssistant;
	}
	
	/// <summary>
	/// Walks time forward in 1 ms steps from the ball's current time until the earlier of swing end
	/// and flight end. At each step it tests the ball path against the bat's transform at the time
	/// since swing start. Returns true at the first contact. batAngle and hitDirection are written
	/// only on contact.
	/// </summary>
	public bool CalculateBatBallCollision(Ball ball, Bat bat, ref float collisionTime, ref float batAngle, ref Vector3 collisionWorldPos, ref Vector3 hitDirection) {
		float fStartTime = ball.CurrentTime();
		// Example: ball at 0.20 s, swing lasting 0.30 s, flight lasting 0.45 s. The end is
		// min(0.50, 0.45) = 0.45, so about 250 steps are tried.
		float fEndTime = Mathf.Min(fStartTime + bat.Duration, ball.Duration);
		float fTime;
	    for(fTime = fStartTime; fTime < fEndTime; fTime += 0.001f)
		{
			float batAngleTime = bat.GetAngleForTime(fTime - fStartTime);
	        Matrix4x4 matWorldLocalToHitLocal = bat.GetMatrixForTime(fTime - fStartTime);
	        if(TrajectoryManager.CalculateCollision(ball.Trajectory, ball.Duration, matWorldLocalToHitLocal, fTime, 0.001f, ref collisionWorldPos, ref collisionTime))
			{
	            // The angle is recomputed at the exact collision time that CalculateCollision
	            // reports, not at the step time.
	            batAngle = bat.GetNormalAngle(bat.GetAngleForTime(collisionTime - fStartTime));
	            Matrix4x4 matHitLocalToWorldLocal = matWorldLocalToHitLocal.inverse;
	            // The hit direction is the bat's local +Z axis mapped back into world-local space
	            // through the inverse transform.
	            hitDirection = matHitLocalToWorldLocal.MultiplyVector(new Vector3(0, 0, 1));
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Score difference here is from the fielding team's side: home fields in the top half. Infield
	/// calls may give double-play depth, then infield-in overrides. Outfield calls only consider
	/// infield-in. A shift is chosen only if the result is still Straightaway, so both of those
	/// take priority over shifting.
	/// </summary>
	public FieldingManager.DefenseType GetDefenseTypeForCurrentSituationAndBatter(bool bInfield) {
		FieldingManager.DefenseType eDefenseType = FieldingManager.DefenseType.Straightaway;
		PlayerData playerdataBatter, playerdataPitcher;
		Gameplan.EFrequency eInfieldShift, eInfieldIn;
		int iTeamScoreDiff;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
			iTeamScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
			playerdataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
			playerdataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
			eInfieldShift = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.InfieldShifts;
			eInfieldIn = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.InfieldIn;
		}
		else {
			iTeamScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
			playerdataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
			playerdataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
			eInfieldShift = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.InfieldShifts;
			eInfieldIn = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.InfieldIn;
		}
		if (bInfield) {
			if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) {
				eDefenseType = FieldingManager.DefenseType.DoublePlayDepth;
			}
			// Defaults are for frequencies other than Rare, Lots or Extreme. The pairs bound the
			// fielding team's score difference, and the inning cutoffs gate infield-in.
			int iHomeWinning = -3, iHomeTieOrLosing = -2, iHomeLosing = 0, iInningCutOff = 5, iInningCutOffForward = 8;
			if (eInfieldIn == Gameplan.EFrequency.Rare) {
				iHomeWinning = -1;
				iHomeTieOrLosing = 0;
				iInningCutOff = 7;
				iInningCutOffForward = 9;
			}
			else if (eInfieldIn == Gameplan.EFrequency.Lots) {
				iHomeWinning = -4;
				iHomeTieOrLosing = -3;
				iHomeLosing = 1;
				iInningCutOff = 4;
				iInningCutOffForward = 7;
			}
			else if (eInfieldIn == Gameplan.EFrequency.Extreme) {
				iHomeWinning = -5;
				iHomeTieOrLosing = -3;
				iHomeLosing = 2;
				iInningCutOff = 1;
				iInningCutOffForward = 6;
			}
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) {
				// Default example: runner on third only, fielding team tied or behind by up to 3,
				// inning 5 or later, fewer than two outs. The infield comes in. With runners on
				// first and third, the bounds narrow to -2..0 from inning 8.
				if (iTeamScoreDiff >= iHomeWinning && iTeamScoreDiff <= iHomeLosing && AppManager.Instance.ActiveGame.ManOnBase(3) && !AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Inning >= iInningCutOff) {
					eDefenseType = FieldingManager.DefenseType.InfieldIn;
				}
				else if (iTeamScoreDiff >= iHomeTieOrLosing && iTeamScoreDiff <= iHomeLosing && AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Inning >= iInningCutOffForward) {
					eDefenseType = FieldingManager.DefenseType.InfieldIn;
				}
			}
		}
		else {
			// For the outfield, infield-in applies only in the bottom of the 9th or later, tied,
			// with a runner on third and fewer than two outs.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && iTeamScoreDiff == 0 && AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom && AppManager.Instance.ActiveGame.ManOnBase(3)) {
				eDefenseType = FieldingManager.DefenseType.InfieldIn;
			}
		}
		if (eDefenseType == FieldingManager.DefenseType.Straightaway) {
			int iPower = playerdataBatter.PowerRating;
			if (playerdataBatter.Handedness != playerdataPitcher.Handedness) {
				// A platoon edge adds one to power. A switch hitter ("Both") differs from any
				// pitcher not also "Both", so he normally gets the bonus.
				++iPower;
			}
			int iMinRatingToShift = 8;
			if (eInfieldShift == Gameplan.EFrequency.Rare) {
				iMinRatingToShift = 11;
			}
			else if (eInfieldShift == Gameplan.EFrequency.Lots) {
				iMinRatingToShift = 7;
			}
			else if (eInfieldShift == Gameplan.EFrequency.Extreme) {
				iMinRatingToShift = 6;
			}
			// Example, default threshold 8: a left-handed hitter with power 7 against a
			// right-handed pitcher reaches 8 and gets ShiftForLefty. A switch hitter is shifted
			// for a lefty only against a right-handed pitcher, otherwise for a righty.
			if (iPower >= iMinRatingToShift) {
				if (playerdataBatter.Handedness == EHandedness.Left || (playerdataBatter.Handedness == EHandedness.Both && playerdataPitcher.Handedness == EHandedness.Right)) {
					eDefenseType = FieldingManager.DefenseType.ShiftForLefty;
				}
				else {
					eDefenseType = FieldingManager.DefenseType.ShiftForRighty;
				}
			}
		}
		return eDefenseType;
	}

	/// <summary>
	/// Only considered when the infield is not drawn in and there is a runner on first with second
	/// open. The answer is the same decision used for offering the user a steal.
	/// </summary>
	public bool GetShouldFirstBasemanPlayOnTheBaseToHoldARunner(FieldingManager.DefenseType defenseTypeInfield) {
		bool bValue = false;
		if (defenseTypeInfield != FieldingManager.DefenseType.InfieldIn) {
			if (AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase (2)) {
				bValue = ShouldUserGetChoiceForSteal();
			}
		}
		return bValue;
	}

	/// <summary>
	/// Stores, for one fielder index, the unsigned angle from the +X axis (0–180 degrees, the y
	/// component included) and the distance from the origin. It also stores the location itself for
	/// the distance-based search.
	/// </summary>
	public void InitAngleAndDistanceFromHomeToFielder(int iFielder, Vector3 v3Location)
	{
		float fAngle;
		// Any location with x equal to zero, including the origin itself, is given 90 degrees
		// directly instead of being passed to Vector3.Angle.
		if (v3Location.x != 0) {
			fAngle = Vector3.Angle(Vector3.right, v3Location);
		}
		else {
			fAngle = 90.0f;
		}
		afAngleFromHomeToFielders[iFielder] = fAngle;

		float fDistance = v3Location.magnitude;
		afDistanceFromHomeToFielders[iFielder] = fDistance;
		
		av3InitialLocationOfFielders[iFielder] = v3Location;
	}
	
	/// <summary>
	/// Picks the legal fielder whose stored angle is closest, by absolute difference, to the hit
	/// angle. The catcher is never a candidate. Candidates are tried pitcher, infielders, then
	/// outfielders, and a strict comparison keeps the earlier fielder on ties. Returns -1 when no
	/// group is legal.
	/// </summary>
	private int FindNearestLegalFielderForHitAngle(float fHitAngle, bool bPitcherLegal, bool bInfieldersLegal, bool bOutfieldersLegal)
	{
		int iBestFielder = -1;
		float fBestAngleDelta = 359;
		
		if (bPitcherLegal) {
			iBestFielder = 0;
			float fAngleDelta = fHitAngle - afAngleFromHomeToFielders[0];
			if (fAngleDelta < 0) {
				fAngleDelta = -fAngleDelta;
			}
			fBestAngleDelta = fAngleDelta;
		}
		
		if (bInfieldersLegal) {
			for (int iFielder = 2; iFielder <= 5; iFielder++) {
				float fAngleDelta = fHitAngle - afAngleFromHomeToFielders[iFielder];
				if (fAngleDelta < 0) {
					fAngleDelta = -fAngleDelta;
				}
				if (iBestFielder == -1 || fAngleDelta < fBestAngleDelta) {
					iBestFielder = iFielder;
					fBestAngleDelta = fAngleDelta;
				}
			}
		}
		
		if (bOutfieldersLegal) {
			for (int iFielder = 6; iFielder <= 8; iFielder++) {
				float fAngleDelta = fHitAngle - afAngleFromHomeToFielders[iFielder];
				if (fAngleDelta < 0) {
					fAngleDelta = -fAngleDelta;
				}
				if (iBestFielder == -1 || fAngleDelta < fBestAngleDelta) {
					iBestFielder = iFielder;
					fBestAngleDelta = fAngleDelta;
				}
			}
		}
		
		return iBestFielder;
	}
	
	/// <summary>
	/// Same search by flat distance to the target, with the catcher allowed and tried first. The
	/// target's height is zeroed, but stored fielder locations are used as they are. Ties keep the
	/// earlier candidate, and -1 means no group was legal.
	/// </summary>
	private int FindNearestLegalFielderForHitTarget(Vector3 v3HitTarget, bool bCatcherLegal, bool bPitcherLegal, bool bInfieldersLegal, bool bOutfieldersLegal) {
		int iBestFielder = -1;
		float fBestDistanceFromTarget = 99999;

		v3HitTarget.y = 0;
		if (bCatcherLegal) {
			float fDistanceFromTarget = (v3HitTarget - av3InitialLocationOfFielders[1]).magnitude;
			iBestFielder = 1;
			fBestDistanceFromTarget = fDistanceFromTarget;
		}
		if (bPitcherLegal) {
			float fDistanceFromTarget = (v3HitTarget - av3InitialLocationOfFielders[0]).magnitude;
			if (iBestFielder == -1 || fDistanceFromTarget < fBestDistanceFromTarget) {
				iBestFielder = 0;
				fBestDistanceFromTarget = fDistanceFromTarget;
			}
		}
		if (bInfieldersLegal) {
			for (int iFielder = 2; iFielder <= 5; iFielder++) {
				float fDistanceFromTarget = (v3HitTarget - av3InitialLocationOfFielders[iFielder]).magnitude;
				if (iBestFielder == -1 || fDistanceFromTarget < fBestDistanceFromTarget) {
					iBestFielder = iFielder;
					fBestDistanceFromTarget = fDistanceFromTarget;
				}
			}
		}
		if (bOutfieldersLegal) {
			for (int iFielder = 6; iFielder <= 8; iFielder++) {
				float fDistanceFromTarget = (v3HitTarget - av3InitialLocationOfFielders[iFielder]).magnitude;
				if (iBestFielder == -1 || fDistanceFromTarget < fBestDistanceFromTarget) {
					iBestFielder = iFielder;
					fBestDistanceFromTarget = fDistanceFromTarget;
				}
			}
		}
		
		return iBestFielder;
	}
	
	// This is just an approximation of how fast the guy can get to the spot:
	private float GetRoughMinimumTimeNeededForFielderToGetToSpot(int iFielder, Vector3 v3Spot, bool bCanGoSuperFast)
	{
		// Height is ignored so that only ground distance counts.
		v3Spot.y = 0;
		
		float fRoughDistance = (v3Spot - av3InitialLocationOfFielders[iFielder]).magnitude;
		
		float fTimeAtMaxSpeed = (bCanGoSuperFast) ? 1 : 35.0f / 13.5f; // Time needed to accelerate to full speed
		// The constants model 13.5 units/s² acceleration up to 35 units/s. Normally top speed
		// comes after 35/13.5 ≈ 2.59 s and about 45.4 units. Super-fast mode assumes one second
		// and 17.5 units.
		float fDistanceAtMaxSpeed = 35.0f * fTimeAtMaxSpeed / 2.0f;
		float fTime;
		// Example, normal mode: 20 units is under 45.4, so the time is sqrt(40 / 13.5) ≈ 1.72 s,
		// then ×1.15 ≈ 1.98 s. At 100 units: (100 − 45.4) / 35 ≈ 1.56 s plus 2.59 s ≈ 4.15 s, then
		// ≈ 4.78 s.
		if (fDistanceAtMaxSpeed > fRoughDistance) {
			// Then he accelerates the whole time and never hits full speed
			fTime = Mathf.Sqrt(2 * fRoughDistance / 13.5f);
		}
		else { // He accelerates until he's at full speed and then maintains it
			float fDistanceAtFullSpeed = fRoughDistance - fDistanceAtMaxSpeed;
			float fTimeAtFullSpeed = fDistanceAtFullSpeed / 35.0f;
			fTime = fTimeAtMaxSpeed + fTimeAtFullSpeed;
		}
		fTime *= 1.15f; // A little fudge factor for end boosts and not always running in a straight line
		return fTime;
	}
	
	public float GetRemainingTimeNeededForBatterToGetToFirstBase()
	{
		// Straight-line distance from the batter's present position to first base, covered at the
		// 35 units/s top speed with no acceleration phase. For example, 27 units gives about 0.77
		// s.
		Vector3 v3FirstBase = FieldingManager.RunnerBasePositions[1];
		float fDistanceFromFirstToBatter = (v3FirstBase - fieldingManager.Batter.GetCurrentLocation()).magnitude;
		float fTime = fDistanceFromFirstToBatter / 35.0f;
		return fTime;
	}
	
	/// <summary>
	/// Only lineouts and bunt popouts may be caught by the pitcher; every other fly type returns
	/// false.
	/// </summary>
	public bool IsPitcherAllowedToCatchCurrentFlyBallHitType() {
		if (hitResult == EHitResult.Lineout ||
		    hitResult == EHitResult.LineoutPossibleExtraOuts ||
		    hitResult == EHitResult.BuntPopout) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Says whether the ball arriving at a base (4 is home) ends the play for the current
	/// hitResult, given outs and occupied bases. Results not listed never end the play this way.
	/// </summary>
	public bool IsPlayOverWhenBallAtBase(int iBase) {
		bool bValue = false;
		switch (hitResult) {
		case EHitResult.LineoutPossibleExtraOuts:
			// With one out, reaching any occupied base ends the play.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1) {
				if (iBase == 1 && AppManager.Instance.ActiveGame.ManOnBase(1)) {
					bValue = true;
				}
				else if (iBase == 2 && AppManager.Instance.ActiveGame.ManOnBase(2)) {
					bValue = true;
				}
				else if (iBase == 3 && AppManager.Instance.ActiveGame.ManOnBase(3)) {
					bValue = true;
				}
			}
			else if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0) {
				// With no outs and a runner on first, an occupied second or third ends it. First
				// itself ends it only when second and third are empty. Without a runner on first,
				// only the highest of second and third that is occupied counts.
				if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
					if (iBase != 1) {
						if (iBase == 2 && AppManager.Instance.ActiveGame.ManOnBase(2)) {
							bValue = true;
						}
						else if (iBase == 3 && AppManager.Instance.ActiveGame.ManOnBase(3)) {
							bValue = true;
						}
					}
					else if (!AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3) && iBase == 1) {
						bValue = true;
					}
				}
				else if (AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.ManOnBase(3)) {
					if (iBase == 3) {
						bValue = true;
					}
				}
				else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
					if (iBase == 2) {
						bValue = true;
					}
				}
				else if (AppManager.Instance.ActiveGame.ManOnBase(3) && iBase == 3) {
					bValue = true;
				}
			}
			break;
		case EHitResult.GroundOutPossibleDP:
			// With two outs any base ends the play; otherwise only the throw to first does.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2) {
				bValue = true;
			}
			else if (iBase == 1) {
				bValue = true;
			}
			break;
		case EHitResult.GroundOutPossibleFieldersChoice:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2) {
				bValue = true;
			}
			else if (iBase == 1) {
				bValue = true;
			}
			else if (iBase == 2 && !ShouldFielderThrowThroughFromSecondToFirstOnPossibleFieldersChoice()) {
				bValue = true;
			}
			break;
		case EHitResult.SacrificeBuntRunnersAdvance:
		case EHitResult.SafeOnPickoff:
		case EHitResult.InfieldSingleInHole:
		case EHitResult.GroundOutRunnersAdvance:
			bValue = true;
			break;
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
			// The lead runner is retired at the base ahead of the force. Bases loaded means home,
			// first and second means third, and first only means second. Other base states never
			// end the play here.
			if (iBase == 4) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase (2) && AppManager.Instance.ActiveGame.ManOnBase (3)) {
					bValue = true;
				}
			}
			else if (iBase == 3) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase (2) && !AppManager.Instance.ActiveGame.ManOnBase (3)) {
					bValue = true;
				}
			}
			else if (iBase == 2 && AppManager.Instance.ActiveGame.ManOnBase (1) && !AppManager.Instance.ActiveGame.ManOnBase (2) && !AppManager.Instance.ActiveGame.ManOnBase (3)) {
				bValue = true;
			}
			break;
		case EHitResult.OutGoingForExtraBase:
			// The out is made at the base past the lead runner: home with a runner on third,
			// otherwise third with a runner on second.
			if (AppManager.Instance.ActiveGame.ManOnBase (3)) {
				if (iBase == 4) {
					bValue = true;
				}
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase (2) && iBase == 3) {
				bValue = true;
			}
			break;
		case EHitResult.OutOnSteal:
			// The steal out is at third if second is occupied, otherwise at second with a runner
			// on first.
			if (AppManager.Instance.ActiveGame.ManOnBase (2)) {
				if (iBase == 3) {
					bValue = true;
				}
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase (1) && iBase == 2) {
				bValue = true;
			}
			break;
		default:
			break;
		}
		return bValue;
	}
	
	/// <summary>
	/// Plain fly and foul outs end on the catch. Tag-up and extra-out types end there only when no
	/// runner can still act, meaning two outs or, as the case requires, empty bases or third empty.
	/// </summary>
	public bool IsPlayOverBallCaughtOnFly() {
		bool bValue = false;
		switch (hitResult) {
		case EHitResult.Popout:
		case EHitResult.Foulout:
		case EHitResult.Lineout:
		case EHitResult.BuntPopout:
			bValue = true;
			break;
		case EHitResult.FlyOut:
		case EHitResult.FlyOutRunnersHold:
			bValue = true;
			break;
		case EHitResult.FlyOutAllRunnersTag:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))) {
				bValue = true;
			}
			break;
		case EHitResult.FlyOutRunnerOnThirdTags:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || !AppManager.Instance.ActiveGame.ManOnBase (3)) {
				bValue = true;
			}
			break;
		case EHitResult.LineoutPossibleExtraOuts:
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))) {
				bValue = true;
			}
			break;
		default:
			break;
		}
		return bValue;
	}
	
	public bool IsPlayOverHitFieldedInOutfield() {
		bool bValue = false;
		switch (hitResult) {
		// Says whether retrieving the ball in the outfield ends the play. A conditional result
		// that returns false here is one where a runner still has to finish, as
		// DoesPlayNeedRunnerToCompleteBeforeItsOver lists.
		case EHitResult.Single:
		case EHitResult.SingleRunnersOneBase:
			bValue = true;
			break;
		case EHitResult.SingleRunnersTwoBases:
			// A two-base single ends on retrieval only when neither first nor second holds a
			// runner.
			if (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2)) {
				bValue = true;
			}
			break;
		case EHitResult.Double:
			if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				bValue = true;
			}
			break;
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.SingleAndError:
			if (!AppManager.Instance.ActiveGame.ManOnBase(2)) {
				bValue = true;
			}
			break;
		default:
			break;
		}
		return bValue;
	}
	
	/// <summary>
	/// Lists results whose end waits on base runners rather than on the ball. Several of them end
	/// earlier through the checks above in some base states.
	/// </summary>
	public bool DoesPlayNeedRunnerToCompleteBeforeItsOver() {
		bool bValue = false;
		switch (hitResult) {
		case EHitResult.Triple:
		case EHitResult.DoubleRunnersScore:
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.FlyOutAllRunnersTag:
		case EHitResult.FlyOutRunnerOnThirdTags:
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
		case EHitResult.OutOnPickoff:
		case EHitResult.WildPitch:
		case EHitResult.PassedBall:
		case EHitResult.SingleAndError:
		case EHitResult.BalkOnPickoff:
		case EHitResult.ErrorTwoBasesOnFlyBall:
			bValue = true;
			break;
		default:
			break;
		}
		return bValue;
	}
	
	/// <summary>
	/// Returns the starting base (1–3) of the runner the camera should track, favoring the lead
	/// runner for most types. Results not matched, and the doubles, give 0.
	/// </summary>
	public int GetIndexForCriticalRunnerThatCameraShouldFollow() {
		int iValue = 0;
		switch (hitResult) {
		case EHitResult.SingleRunnersTwoBases:
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iValue = 2;
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iValue = 1;
			}
			break;
		case EHitResult.DoubleRunnersScore:
			if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iValue = 1;
			}
			break;
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
			iValue = 0;
			break;
		case EHitResult.ErrorTwoBasesOnFlyBall:
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iValue = 2;
			}
			break;
		case EHitResult.PoorBuntLeadRunnerOut:
		case EHitResult.InfieldInGrounderLeadRunnerOut:
		case EHitResult.WildPitch:
		case EHitResult.PassedBall:
		case EHitResult.FlyOutAllRunnersTag:
		case EHitResult.FlyOutRunnerOnThirdTags:
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				iValue = 3;
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iValue = 2;
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iValue = 1;
			}	
			break;
		case EHitResult.SafeOnSteal:
		case EHitResult.OutOnSteal:
		case EHitResult.SafeOnPickoff:
		case EHitResult.OutOnPickoff:
			if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iValue = 2;
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
				iValue = 1;
			}
			break;
		case EHitResult.BalkOnPickoff:
			iValue = 1;
			break;
		default:
			break;
		}
		return iValue;
	}
	
	public bool IsPlayOverHitFieldedInInfield() {
		bool bValue = false;
		switch (hitResult) {
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
			bValue = true;
			break;
		default:
			break;
		}
		return bValue;
	}
	
	public bool IsPlayOverErroredBallRetrieved() {
		bool bValue = false;
		switch (hitResult) {
		case EHitResult.ErrorOneBaseOnPopUp:
		case EHitResult.ErrorOneBaseOnFlyBall:
		case EHitResult.ErrorOneBaseOnGrounderField:
		case EHitResult.ErrorOneBaseOnGrounderThrow:
			bValue = true;
			break;
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.SingleAndError:
			if (!AppManager.Instance.ActiveGame.ManOnBase(2)) {
				bValue = true;
			}
			break;
		default:
			break;
		}
		return bValue;
	}

	/// <summary>
	/// Keeps the current camera state unless the result maps to another. Results not listed fall
	/// through unchanged.
	/// </summary>
	public CameraManager.State GetPostPlayCameraStateToShow(CameraManager.State camStateCurrent) {
		CameraManager.State camStateValue = camStateCurrent;
		switch (hitResult) {
		case EHitResult.None:
			break;
		
		// Clips which look fine zoomed in on the player leaping over the plate
		case EHitResult.HomeRun:
		case EHitResult.HomeRunWeak:

		// Clips which look fine zoomed in following the runner for the entire hit
		case EHitResult.Triple:
		case EHitResult.DoubleRunnersScore:
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.Single:
		case EHitResult.SingleRunnersOneBase:
		case EHitResult.ErrorOneBaseOnPopUp:
		case EHitResult.ErrorOneBaseOnFlyBall:
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.ErrorOneBaseOnGrounderField:
		case EHitResult.ErrorOneBaseOnGrounderThrow:
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
		case EHitResult.InfieldSingleInHole:
		case EHitResult.SingleAndError:
		case EHitResult.BalkOnPickoff:
			camStateValue = CameraManager.State.FollowingPlayer;
			break;
		
		// Only works if there are guys on 2nd and 3rd - otherwise they're watching the fielder run or watching the base
		case EHitResult.Walk:
		case EHitResult.HitByPitch:
			// A walk or hit-by-pitch is followed only when runners on second and third are both
			// occupied and both active, that is, forced along.
			if (AppManager.Instance.ActiveGame.ManOnBase(2) && fieldingManager.IsRunnerActiveFromBase(1) && AppManager.Instance.ActiveGame.ManOnBase(3) && fieldingManager.IsRunnerActiveFromBase(2)) {
				camStateValue = CameraManager.State.FollowingPlayer;
			}
			break;
			
		// Base close-up when fewer than 3 outs and there are runners on base
		case EHitResult.Popout:
		case EHitResult.Lineout:
		case EHitResult.LineoutPossibleExtraOuts:
		case EHitResult.FlyOutAllRunnersTag:
		case EHitResult.FlyOutRunnerOnThirdTags:
		case EHitResult.FlyOut:
		case EHitResult.FlyOutRunnersHold:
		case EHitResult.GroundOutPossibleDP:
		case EHitResult.GroundOutPossibleFieldersChoice:
		case EHitResult.GroundOutRunnersAdvance:
		case EHitResult.BuntPopout:
		case EHitResult.SacrificeBuntRunnersAdvance:
			// Outs show a base close-up only while the inning is not over and someone is on base.
			// A fielder's choice also needs a runner on third.
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
				if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)) {
					if (hitResult != EHitResult.GroundOutPossibleFieldersChoice || AppManager.Instance.ActiveGame.ManOnBase(3)) {
						camStateValue = CameraManager.State.BaseCloseUp;
					}
				}
			}
			break;
		}
		return camStateValue;
	}
	/// <summary>
	/// Chooses which baserunner index to follow after the play. Walks return 3 when runs scored.
	/// Otherwise the choice depends on who occupied second and third and whether the runner from
	/// second is active. Unmatched results give 0.
	/// </summary>
	public int GetIndexOfBaserunnerToFollowPostPlay(bool bDidRunsScore) {
		int iValue = 0;
		switch (hitResult) {
		case EHitResult.Double:
		case EHitResult.DoubleRunnersTwoBases:
		case EHitResult.SingleRunnersTwoBases:
		case EHitResult.ErrorTwoBasesOnFlyBall:
		case EHitResult.SingleAndError:
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				iValue = 1;
			}
			break;
		case EHitResult.Single:
		case EHitResult.SingleRunnersOneBase:
		case EHitResult.ErrorOneBaseOnPopUp:
		case EHitResult.ErrorOneBaseOnFlyBall:
		case EHitResult.ErrorOneBaseOnGrounderField:
		case EHitResult.ErrorOneBaseOnGrounderThrow:
		case EHitResult.InfieldSingleInHole:
		case EHitResult.SingleOnBunt:
		case EHitResult.InfieldSingle:
			if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
				iValue = 2;
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iValue = 1;
			}
			break;
		case EHitResult.Walk:
		case EHitResult.HitByPitch:
			if (bDidRunsScore) {
				iValue = 3;
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2)) {
				if (fieldingManager.IsRunnerActiveFromBase(2)) {
					iValue = 2;
				}
				else {
					iValue = 1;
				}
			}
			else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
				iValue = 1;
			}
			break;
		case EHitResult.BalkOnPickoff:
			iValue = 1;
			break;
		default:
			break;
		}
		return iValue;
	}
	
	/// <summary>
	/// Picks the highest occupied base among third and second. It falls back to first even when the
	/// bases are empty.
	/// </summary>
	public int GetIndexOfBaseCloseupToShowPostPlay() {
		int iBaseToWatch = 1;
		if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
			iBaseToWatch = 3;
		}
		else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
			iBaseToWatch = 2;
		}
		return iBaseToWatch;
	}
}
