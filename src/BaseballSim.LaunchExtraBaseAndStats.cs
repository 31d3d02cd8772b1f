using UnityEngine;

public partial class BaseballSim : MonoBehaviour {

	// ======================================================ENTRY TO GENERATE HIT PHYSICS==============================

	public void DetermineHitBallPhysicsFromHitResultThenLaunchBall(Vector3 v3BallStartPos, Vector3 v3HitDirection, float fHitAngle, out Vector3 spinRotationAxis, out float spinRotationSpeed) {
		// Both camera flags are reset at the start of every hit, so a lock or restriction from the
		// last ball does not carry over.
		bAllowCameraToRotate = true;
		bAllowCameraToPullBackFartherThanNormalOnWideRotate = true;
		LaunchBallParams launchParams = new LaunchBallParams ();
		launchParams.v3BallStartPos = v3BallStartPos;
        launchParams.hitResultToUse = hitResult;
		
		// randomly change the direction a little, keeping it away from the foul lines
		float fDeltaAngle = 8f;
		float fMinDeltaAngleToApply = -fDeltaAngle;
		float fMaxDeltaAngleToApply = fDeltaAngle;
		// Just inside 0 the window shifts up. At -3 it becomes [-2, 6].
		if (fHitAngle < 0f && fHitAngle > fMinDeltaAngleToApply) {
			fMinDeltaAngleToApply = -fHitAngle - 5f;
			fMaxDeltaAngleToApply = fMinDeltaAngleToApply + fMaxDeltaAngleToApply;
		}else if (fHitAngle > 90f && fHitAngle < (90f + fMaxDeltaAngleToApply)) {
			// Just inside 90 the window shifts down. At 93 it becomes [-6, 2].
			fMaxDeltaAngleToApply = -(fHitAngle - 90) + 5f;
			fMinDeltaAngleToApply = fMaxDeltaAngleToApply + fMinDeltaAngleToApply;
		}
		// first and second occupied with less than two outs, apply more to the left to accomodate second baseman coming over
		if (AppManager.Instance.ActiveGame.ManOnBase (1) && AppManager.Instance.ActiveGame.ManOnBase (2) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && fHitAngle > 75f && fHitAngle < 95f) {
			if(hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice || hitResult == EHitResult.GroundOutRunnersAdvance){
				fMinDeltaAngleToApply -= 20;
				fMaxDeltaAngleToApply -= 20;
			}
		}

		float fRandomHitDirectionAdjustmentFromCenterAngle = Random.Range (fMinDeltaAngleToApply, fMaxDeltaAngleToApply);
		launchParams.fHitAngle = fHitAngle + fRandomHitDirectionAdjustmentFromCenterAngle;

        float handleErrorChance;
        // if we are hit an error of some level on a play, we decide to make it one of 3 options instead of a straight out, and we apply the matching hitResult
        if (launchParams.hitResultToUse == EHitResult.ErrorOneBaseOnPopUp)
        {
            launchParams.hitResultToUse = EHitResult.Popout;
        }
        else if (launchParams.hitResultToUse == EHitResult.ErrorOneBaseOnFlyBall)
        {
            handleErrorChance = Random.Range(0f, 1f);
            if(handleErrorChance < .5f)
            {
                launchParams.hitResultToUse = EHitResult.FlyOut;
            }
            else
            {
                launchParams.hitResultToUse = EHitResult.FlyOutRunnersHold;
            }
        }
        else if (launchParams.hitResultToUse == EHitResult.ErrorTwoBasesOnFlyBall)
        {
            handleErrorChance = Random.Range(0f, 1f);
            // A two-base error on a fly ball is shown as an all-runners tag 20% of the time, and
            // otherwise as a play where only the runner on third tags.
            if(handleErrorChance < .2f)
            {
                launchParams.hitResultToUse = EHitResult.FlyOutAllRunnersTag;
            }
            else
            {
                launchParams.hitResultToUse = EHitResult.FlyOutRunnerOnThirdTags;
            }
        }
        else if(launchParams.hitResultToUse == EHitResult.ErrorOneBaseOnGrounderField)
        {
            launchParams.hitResultToUse = EHitResult.GroundOutPossibleDP;
        }
        else if(launchParams.hitResultToUse == EHitResult.ErrorOneBaseOnGrounderThrow)
        {
            launchParams.hitResultToUse = EHitResult.GroundOutRunnersAdvance;
        }

        // set the physics based on the hit result we have determined
        switch (launchParams.hitResultToUse){
		case EHitResult.None:
		case EHitResult.BalkOnPickoff:
		// Any result without its own case, including None, gets a random distance of 10 to 200.
		default:
            launchParams.fDistance = Random.Range(10f, 200f);
            launchParams.fTime = 1.5f + Random.Range(1f, 3f);
            break;
		case EHitResult.HomeRun: case EHitResult.HomeRunWeak:
            DetermineHitBallPhysics_HomeRun (launchParams);
			break;
		case EHitResult.Triple: case EHitResult.DoubleRunnersScore: case EHitResult.Double: case EHitResult.DoubleRunnersTwoBases:
            DetermineHitBallPhysics_TripleOrDouble (launchParams);
			break;
		case EHitResult.SingleRunnersTwoBases: case EHitResult.SingleAndError:
            DetermineHitBallPhysics_SingleRunnersTwoBases (launchParams);
			break;
		case EHitResult.SingleRunnersOneBase:
            DetermineHitBallPhysics_SingleRunnersOneBase (launchParams);
			break;
		case EHitResult.Single:
            DetermineHitBallPhysics_Single (launchParams);
			break;
		case EHitResult.Popout: case EHitResult.Foulout:
            DetermineHitBallPhysics_PopoutFoulout (launchParams);
			break;
		case EHitResult.BuntPopout:
            DetermineHitBallPhysics_BuntPopout (launchParams);
			// This runs after the reset at the top of the method, so the lock only affects this
			// bunt popout.
			bAllowCameraToRotate = false; //lock camera rotation on bunt popouts
			break;
		case EHitResult.SacrificeBuntRunnersAdvance:
            DetermineHitBallPhysics_SacrificeBuntRunnersAdvance (launchParams);
			break;
		case EHitResult.SingleOnBunt:
        case EHitResult.InfieldSingle:
            DetermineHitBallPhysics_SingleOnBunt (launchParams);
			break;
		case EHitResult.PoorBuntLeadRunnerOut: case EHitResult.InfieldInGrounderLeadRunnerOut: case EHitResult.HitByPitch:
            DetermineHitBallPhysics_LeadRunnerOut (launchParams);
			break;
		case EHitResult.FoulBunt:
            DetermineHitBallPhysics_FoulBunt (launchParams);
			break;
		case EHitResult.Lineout: case EHitResult.LineoutPossibleExtraOuts:
            DetermineHitBallPhysics_Lineout (launchParams);
			break;
		case EHitResult.FlyOutAllRunnersTag:
            DetermineHitBallPhysics_FlyOutAllRunnersTag (launchParams);
			break;
		case EHitResult.FlyOutRunnerOnThirdTags:
            DetermineHitBallPhysics_FlyOutRunnerOnThirdTags (launchParams);
			break;
		case EHitResult.FlyOut:
            DetermineHitBallPhysics_FlyOut (launchParams);
			break;
		case EHitResult.FlyOutRunnersHold:
            DetermineHitBallPhysics_FlyOutRunnersHold (launchParams);
			break;
		case EHitResult.GroundOutPossibleDP:
            DetermineHitBallPhysics_GroundOutPossibleDP (launchParams);
			break;
		case EHitResult.GroundOutPossibleFieldersChoice:
            DetermineHitBallPhysics_GroundOutPossibleFieldersChoice (launchParams);
			break;
		case EHitResult.InfieldSingleInHole:
            DetermineHitBallPhysics_InfieldSingleInHole (launchParams);
			break;
		case EHitResult.GroundOutRunnersAdvance:
            DetermineHitBallPhysics_GroundOutRunnersAdvance(launchParams);
			break;
		}

        // DoLaunchBall reads fFinalHitAngleUsed rather than launchParams.fHitAngle, so this must
        // be assigned before the call. ShouldUserGetChoiceForExtraBase also reads it after the
        // launch.
        fFinalHitAngleUsed = launchParams.fHitAngle;

        DoLaunchBall(launchParams, out spinRotationAxis, out spinRotationSpeed);
    }

    private void DoLaunchBall (LaunchBallParams launchParams, out Vector3 spinRotationAxis, out float spinRotationSpeed)
    {
        // from the given hit angle, get the target position on the field to hit to
        Vector3 v3TargetV2 = Quaternion.Euler(0f, -fFinalHitAngleUsed, 0f) * Vector3.right;
        Vector3 v3TargetPos = Vector3.zero;
        v3TargetPos.x = v3TargetV2.x * launchParams.fDistance;
        v3TargetPos.y = launchParams.fHeight;
        v3TargetPos.z = v3TargetV2.z * launchParams.fDistance;
        float fSpeed = launchParams.fDistance / launchParams.fTime; // in feet per second
        v3TargetPos.x += launchParams.v3BallStartPos.x;
        v3TargetPos.z += launchParams.v3BallStartPos.z;
        // The curve factor is linear in the angle: 45 degrees gives 0, 115 gives 1.0, and -25
        // gives -1.0, so balls on either side of 45 curve in opposite directions.
        float fCurveFactor = (fFinalHitAngleUsed - 45f) / 70f;
        if (fFinalHitAngleUsed > 180f) {
            // this is for looped around angles from right at the bottom side of the circle
            fCurveFactor = (fFinalHitAngleUsed - 360f - 45f) / 70f;
        }
        // The factor scales with distance. A 300 ft ball at 115 degrees gets 1.0 * 10 = 10, and
        // the 1.1 boost for fast balls is applied on top of that.
        fCurveFactor *= launchParams.fDistance / 30f; // if it's a grounder, it shouldn't curve that much, right?
        if (fSpeed > 80f) {
            fCurveFactor *= 1.1f;
        }
        // Anything shorter than 50 ft has its curve zeroed out, overriding both scalings above.
        if (launchParams.fDistance < 50f) {
            fCurveFactor = 0f;
        }

        Debug.Log(" (fFinalHitANgleUsed = " + fFinalHitAngleUsed + ")");
        Vector3 v3NewDirection;
        fieldingManager.LaunchBallAfterHit(launchParams.v3BallStartPos, v3TargetPos, fSpeed, fCurveFactor, out v3NewDirection);
        Debug.Log("HIT RESULT " + hitResult);

        // now determine the angle to animate the crowd by
        Vector3 v3AngleTarget = (v3TargetPos - launchParams.v3BallStartPos);
        // This branch avoids dividing by zero in the Atan below. A target straight along z is
        // taken as 90 degrees.
        if (v3AngleTarget.x == 0f) {
            fCameraRelativeHitAngle = 90f;
        }else {
            bool bCorrectLeft = false;
            bool bCorrectRight = false;
            if (v3AngleTarget.x < 0f) {
                v3AngleTarget.x = -v3AngleTarget.x; // make the x positive
                bCorrectLeft = true;
            }
            if (v3AngleTarget.z < 0f) {
                v3AngleTarget.z = -v3AngleTarget.z;
                bCorrectRight = true;
            }
            // Atan gives a first-quadrant angle from the absolute x and z; the flags then move it
            // to the right quadrant. With a base angle of 30: negative x only gives 150, negative
            // z only gives -30, and both give 210.
            fCameraRelativeHitAngle = Mathf.Atan(v3AngleTarget.z / v3AngleTarget.x) * 180f / Mathf.PI;
            if (bCorrectLeft && bCorrectRight) {
                fCameraRelativeHitAngle += 180f;
            }else if (bCorrectLeft) {
                fCameraRelativeHitAngle += (2 * (90 - fCameraRelativeHitAngle));
            }else if (bCorrectRight) {
                fCameraRelativeHitAngle = -fCameraRelativeHitAngle;
            }
        }

        // set up fun camera control weirdness
        if (fSpeed > 95f){
            bMostRecentContactHitWell = true;
            bMostRecentContactHitPoorly = false;
        }else if (fSpeed < 65f) {
            bMostRecentContactHitWell = false;
            bMostRecentContactHitPoorly = true;
        }else {
            bMostRecentContactHitWell = false;
            bMostRecentContactHitPoorly = false;
        }
        // These overrides run after the speed test, so the hit result wins over speed. A fast
        // grounder is never marked as hit well, and a FlyOutAllRunnersTag always is. The test uses
        // hitResult, not the remapped launchParams.hitResultToUse, so the error results are listed
        // here by their own names.
        if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice || hitResult == EHitResult.GroundOutRunnersAdvance || hitResult == EHitResult.Single || hitResult == EHitResult.ErrorOneBaseOnGrounderField || hitResult == EHitResult.ErrorOneBaseOnGrounderThrow) {
            bMostRecentContactHitWell = false;
        }else if (hitResult == EHitResult.FlyOutAllRunnersTag) {
            bMostRecentContactHitWell = true;
            bMostRecentContactHitPoorly = false;
        }else if (hitResult == EHitResult.HomeRunWeak) {
            bMostRecentContactHitPoorly = false;
        }
        // The grounder speed threshold is 75 ft/s when FieldingManager.iPrimaryFielderForGrounder
        // is 0, and 105 ft/s for any other fielder.
        if ((hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice || hitResult == EHitResult.GroundOutRunnersAdvance || hitResult == EHitResult.ErrorOneBaseOnGrounderThrow) && ((fSpeed > 75f && FieldingManager.iPrimaryFielderForGrounder == 0) || fSpeed > 105f)) {
            bGroundOutHitVeryHard = true;
        }else {
            bGroundOutHitVeryHard = false;
        }

        // if the contact was poor, restrict how far the camera pulls back on wide rotations (to add to the nervous anxiety you feel when swinging and missing ;-) )
        if (bMostRecentContactHitPoorly) {
            bAllowCameraToPullBackFartherThanNormalOnWideRotate = false;
        }

        // ball spinning - set axes of rotation from the launch direction
        float fAxis1Abs = v3NewDirection.x - v3NewDirection.z; // make sure its positive
        if (fAxis1Abs < 0) {
            fAxis1Abs = -fAxis1Abs;
        }
        float fAxis2Abs = v3NewDirection.y; // make sure its positive
        if (fAxis2Abs < 0) {
            fAxis2Abs = -fAxis2Abs;
        }
        // to the right or left of first base? determines rotation direction
        fAxis2Abs *= 1.414f;
        // Angles above 45 spin one way around y and angles at or below 45 spin the other way. The
        // size of that component is |x - z| of the launch direction.
        if (fFinalHitAngleUsed > 45f) {
            spinRotationAxis.y = -1f * fAxis1Abs;
        }else {
            spinRotationAxis.y = 1f * fAxis1Abs;
        }
        // to hit it up or slam it down? determines XZ rotation :-)
        if (v3NewDirection.y > 0f) {
            spinRotationAxis.x = -1f * fAxis2Abs;
            spinRotationAxis.z = 1f * fAxis2Abs;
        }else {
            spinRotationAxis.x = 1f * fAxis2Abs;
            spinRotationAxis.z = -1f * fAxis2Abs;
        }

        // Now set spin speed, adjusting the velocity by the launch direction's height
        float fHeight2 = v3NewDirection.y * v3NewDirection.y;
        float fDistance2 = v3NewDirection.x * v3NewDirection.x + v3NewDirection.z * v3NewDirection.z;
        float fBounceAdjustedVelocity;
        if (fDistance2 > 0) {
            fBounceAdjustedVelocity = ((fDistance2 + fHeight2) / fDistance2) * fSpeed;
        }else {
            fBounceAdjustedVelocity = fSpeed;
        }

        // compute spin rate based off velocity (fairly linear relationship)
        float fSpin = 17f + (0.295f * (fBounceAdjustedVelocity - 102f));
        fSpin *= TrajectoryManager.SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER;

        // The rate is multiplied by 360 to give degrees.
        spinRotationSpeed = fSpin * 360f;
    }

    // whether the user gets to decide if the runner goes for the extra base
    public bool ShouldUserGetChoiceForExtraBase(bool bDidRunsScore) {
        if(hitResult == EHitResult.Double && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
            return true;
        }else if(hitResult == EHitResult.Single) {
            // On a single, a runner on third always gets the choice. A runner on second gets it
            // only when the angle is below 60.
            if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1" || (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1" && fFinalHitAngleUsed < 60f)) {
                return true;
            }
        }else if(hitResult == EHitResult.FlyOut && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") { // player on third can always consider where a shorter fly ball is due to the amazing sacrifice fly rule ;-)
            return true;
        } else if((hitResult == EHitResult.FlyOut || hitResult == EHitResult.FlyOutRunnerOnThirdTags) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird == "-1" && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1" && fFinalHitAngleUsed < 42f) {
            if(hitResult != EHitResult.FlyOutRunnerOnThirdTags || !bDidRunsScore) { // no choice on a tag play where a run already scored
                return true;
            }
        }
        return false;
    }

    // use this chance to determine if the AI runner should go for extra base on a hit
    public bool SimulateDecisionForRunnerExtraBaseChoice() {
        bool bYesGo = false;
        PlayerData pdPlayerWithExtraBaseChance;
        int iSpeedRating;
        float fChanceToGo = 0f;
        // With two outs, the faster ratings go more often from third, but a runner on second never
        // goes, because both of its branches require fewer than two outs.
        bool bDoubleOut = AppManager.Instance.ActiveGame.Scoreboard.Outs == 2;

        if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
            pdPlayerWithExtraBaseChance = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
            iSpeedRating = pdPlayerWithExtraBaseChance.SpeedRating;
            // Ratings of 8 and up give a chance of 1, so Random.Range can never reach it and the
            // runner always goes.
            if (iSpeedRating > 7) { // 8 & 9 always go
                fChanceToGo = 1f;
            }else if (iSpeedRating == 7) { // go only 80% on the time
                if (bDoubleOut) {
                    fChanceToGo = 1f; // always go if double out
                }else {
                    fChanceToGo = 0.8f;
                }
            }else if (iSpeedRating > 3 && bDoubleOut) {
                fChanceToGo = 0.8f;
            }else if (iSpeedRating > 3) {
                fChanceToGo = 0.6f;
            }else if(bDoubleOut){
                // A runner on third rated 3 or lower with fewer than two outs keeps a chance of 0
                // and never goes.
                fChanceToGo = 0.3f;
            }
        }else {// otherwise the runner is on second
            // The runner on second is used whenever third is empty. This assumes second is
            // occupied.
            pdPlayerWithExtraBaseChance = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
            iSpeedRating = pdPlayerWithExtraBaseChance.SpeedRating;
            if (iSpeedRating > 6 && !bDoubleOut) {
                fChanceToGo = 0.8f;
            }else if (iSpeedRating > 3 && !bDoubleOut) {
                fChanceToGo = 0.35f;
            }
        }

        // The chance is compared with one uniform draw; a chance of 0 never passes.
        if(Random.Range(0f, 1f) < fChanceToGo) { // note: we don't factor in bases loaded here since game logic gives double plays and what not
            bYesGo = true;
        }

        return bYesGo;
    }

    public void DetermineIfRunnerMakesExtraBaseSafely(int iRating, string strRunnerID, Ball ball) {
        // calculate safe chance
        float fSafeChance, fRandomOutForceOut;
        TeamData tdHitting, tdFielding;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
            tdHitting = AppManager.Instance.ActiveGame.VisitingTeam;
            tdFielding = AppManager.Instance.ActiveGame.HomeTeam;
        }else {
            tdHitting = AppManager.Instance.ActiveGame.HomeTeam;
            tdFielding = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        strIDMostRecentRunnerExtraBaseAttempt = strRunnerID;
        if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird == strRunnerID) {
            iBaseMostRecentRunnerExtraBaseTryingFor = 4;
        }else { // strRunnerID is on second trying for third
            iBaseMostRecentRunnerExtraBaseTryingFor = 3;
        }

        if (!string.IsNullOrEmpty(tdHitting.BattingBoostID)) {
            BattingBoost bbRunnerBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(tdHitting.BattingBoostID);
            if (bbRunnerBoost != null) {
                iRating += bbRunnerBoost.SpeedImprovement;
            }
        }

        // Each point of rating below 9 costs 0.09. Rating 9 gives 0.95, rating 5 gives 0.59, and a
        // speed boost that pushes the rating above 9 raises the chance past 0.95.
        fSafeChance = 0.95f - (0.09f * (9 - iRating));
        if (ball != null) {
            Vector3 v3ExtraBaseHit = ball.CurrentPosition();
            v3ExtraBaseHit.y = 0f;
            if (iBaseMostRecentRunnerExtraBaseTryingFor == 3) {
                // For a runner heading to third, distance is measured from a point 90 units along
                // z instead of from the origin. The height is flattened first, so only ground
                // distance counts.
                v3ExtraBaseHit.z -= 90f;
            }
            float fExtraBaseBallDist = v3ExtraBaseHit.magnitude;
            if (fExtraBaseBallDist > 330f) {
                // Each band closes a share of the gap to certainty. With 0.59 and a ball past 330,
                // the chance becomes 0.59 + 0.41 * 0.75 = 0.8975. Under 225 the chance drops by a
                // quarter of the gap, so 0.59 becomes 0.4875.
                fSafeChance += (1f - fSafeChance) * 0.75f;
            }else if(fExtraBaseBallDist > 300f) {
                fSafeChance += (1f - fSafeChance) * 0.5f;
            }else if (fExtraBaseBallDist > 275f) {
                fSafeChance += (1f - fSafeChance) * 0.33f;
            }else if (fExtraBaseBallDist < 225f) {
                fSafeChance -= (1f - fSafeChance) * 0.25f;
            }
        }
        // determine out chance adjusted for fielder arms (extra outs) and runner (baseball coach), storing their respective upgrade levels
        int iRunnerBaseCoachUpgradeLevel = tdHitting.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);
        int iFieldersArmUpgradeLevel = tdFielding.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldArms);

        // The arm penalty is computed from the chance after the distance bands. At 0.59 it would
        // be 0.059 per level, which the cap cuts to 0.05, so three arm levels take off 0.15.
        float fChanceIncreasePerUpgradeLevel = fSafeChance / 10f; // every extra arms decreases runners chances to run by 1/10 of his chance if he was extremely fast
        if (fChanceIncreasePerUpgradeLevel > BaseballSim.DECREASED_EXTRA_BASE_CHANCE_PER_OUTFIELD_THROWING_UPGRADE_POINT) { // just caping what was the default for the slowest of runners max benefit. So no more than 5% more likely to be out from an outfield arm upgrade
            fChanceIncreasePerUpgradeLevel = BaseballSim.DECREASED_EXTRA_BASE_CHANCE_PER_OUTFIELD_THROWING_UPGRADE_POINT;
        }
        fSafeChance -= fChanceIncreasePerUpgradeLevel * iFieldersArmUpgradeLevel;

        float fOutChance = 1f - fSafeChance;
        // The out chance is taken after the arm penalty, so the coach bonus depends on it. For
        // example, safe 0.44 gives out 0.56, so 0.056 per level, limited by the coaching constant.
        float fChanceDecreasePerUpgradeLevel = fOutChance / 10f; // every runner base upgrade increases runners chances to run by 1/10 of his chance if he was extremely slow
        if (BaseballSim.INCREASED_EXTRA_BASE_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT < fChanceDecreasePerUpgradeLevel) { // just caping what was the default for the slowest of runners max benefit. So no more than 3.5% more likely to be safe from a base runner upgrade
            fChanceDecreasePerUpgradeLevel = BaseballSim.INCREASED_EXTRA_BASE_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT;
        }
        fSafeChance += fChanceDecreasePerUpgradeLevel * iRunnerBaseCoachUpgradeLevel;

        fRandomOutForceOut = Random.Range(0f, 1f);
        // record the hit result the runner went for the extra base on
        hitResultBeforeRunnerMostRecentlyTriedForExtraBase = hitResult;
        // hitResult itself is replaced by the outcome, so later stat code sees
        // SafeGoingForExtraBase or OutGoingForExtraBase and not the original hit.
        if (fRandomOutForceOut < fSafeChance) {
            hitResult = EHitResult.SafeGoingForExtraBase;
        }else {
            hitResult = EHitResult.OutGoingForExtraBase;
        }
    }

    /// <summary>
    /// The counter goes to the fielding team: the home team in the top half and the visitors in the
    /// bottom half.
    /// </summary>
    public void CreditTeamPitcherWithInningPitchedForFatigueComputation() {
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
            AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched++;
            // also recalculate winning and saving pitcher for this tally to sucessfully credit our pitcher with the possibilty of a pitching win and or save
            if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore) {
                if(AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher == "-1") {
                    // The first pitcher to finish an inning with the lead, after 5 innings, or at
                    // any point in the short or quick modes, becomes the potential winner. Once
                    // set, it is not replaced here.
                    if (AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength) { // we can use this AI starting pitcher as a win if he pitches 5 innings or, in the case of short game or quickplay, if he pitches the required number of innings for those modes
                        AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
                    }
                }else if (AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher != AppManager.Instance.ActiveGame.HomeTeam.Pitcher && AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched == 3) { // this is a relief pitcher who has pitched 3 innings, so he is in line for the save
                    AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
                }
            }
        }else {
            AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched++;
            // also recalculate winning and saving pitcher for this tally to sucessfully credit our pitcher with the possibilty of a pitching win and or save
            if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
                if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher == "-1") {
                    if (AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength) { // we can use this AI starting pitcher as a win if he pitches 5 innings or, in the case of short game or quickplay, if he pitches the required number of innings for those modes
                        AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
                    }
                }else if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher != AppManager.Instance.ActiveGame.VisitingTeam.Pitcher && AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched == 3) { // this is a relief pitcher who has pitched 3 innings, so he is in line for the save
                    AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
                }
            }
        }
    }

    /// <summary>
    /// Stats go to the batter due up and the current pitcher of the fielding side, worked out from
    /// the inning half.
    /// </summary>
    private void UpdatePlayerAndTeamStatsForHitResult(int iRuns, int iEarnedRuns, int iOuts, bool bHit, bool bError) {
        TeamData tdBatting, tdPitching;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
            tdBatting = AppManager.Instance.ActiveGame.VisitingTeam;
            tdPitching = AppManager.Instance.ActiveGame.HomeTeam;
        }else {
            tdBatting = AppManager.Instance.ActiveGame.HomeTeam;
            tdPitching = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        // This must run before the batting order advances, or the next hitter would be credited.
        string strBatter = tdBatting.BattingOrder[tdBatting.NextBatterSlot]; // we have not incremented next batter id before this timing
        string strPitcher = tdPitching.Pitcher;
        PlayerData pdPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(tdPitching.Pitcher);
        Stats sBattingTeamStats = tdBatting.TeamStats;
        Stats sPitchingTeamStats = tdPitching.TeamStats;
        DictionaryOfStats dosBattingTeamPlayerStats = tdBatting.PlayerStats;
        DictionaryOfStats dosPitchingTeamPlayerStats = tdPitching.PlayerStats;

        switch (hitResult) {
            // no stats for these
            case EHitResult.Foul:
            case EHitResult.FoulBunt:
            case EHitResult.SafeOnPickoff:
            case EHitResult.WildPitch:
            case EHitResult.PassedBall:
            case EHitResult.BalkOnPickoff:
            case EHitResult.None:
                break;
            // On an extra-base out, only the outs and a team outfield assist are recorded. The
            // batter's plate appearance is handled under the original result.
            case EHitResult.OutGoingForExtraBase:
                if (iOuts > 0) {
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.OutsPitched, iOuts);
                    sPitchingTeamStats.AddTo(EStats.OutsPitched, iOuts);
                }
                sPitchingTeamStats.AddTo(EStats.OutfieldAssists, 1); // THE BASE RUNNING ASSIST!!!
                break;
            case EHitResult.SafeOnSteal:
                dosBattingTeamPlayerStats.AddTo(strIDMostRecentBaseStealer, EStats.StolenBases, 1);
                sBattingTeamStats.AddTo(EStats.StolenBases, 1);
                break;
            case EHitResult.OutOnSteal: case EHitResult.OutOnPickoff:
                dosBattingTeamPlayerStats.AddTo(strIDMostRecentBaseStealer, EStats.CaughtStealing, 1);
                sBattingTeamStats.AddTo(EStats.CaughtStealing, 1);
                if (iOuts > 0) {
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.OutsPitched, iOuts);
                    sPitchingTeamStats.AddTo(EStats.OutsPitched, iOuts);
                }
                break;
            case EHitResult.SafeGoingForExtraBase:
                // The batter gets RBIs for runs scored on the extra-base attempt. If it followed a
                // FlyOut, the at-bat counted earlier is taken back and a sacrifice fly is
                // recorded.
                if (iRuns > 0) {
                    // the batter gets an RBI for all runners who got home
                    dosBattingTeamPlayerStats.AddTo(strBatter, EStats.RBIs, iRuns);
                    sBattingTeamStats.AddTo(EStats.RBIs, iRuns);
                    if(hitResultBeforeRunnerMostRecentlyTriedForExtraBase == EHitResult.FlyOut) { // apply fly ball still rule for earning sac flies
                        dosBattingTeamPlayerStats.AddTo(strBatter, EStats.AtBats, -1);
                        sBattingTeamStats.AddTo(EStats.AtBats, -1);
                        dosBattingTeamPlayerStats.AddTo(strBatter, EStats.SacrificeFlies, 1);
                        sBattingTeamStats.AddTo(EStats.SacrificeFlies, 1);
                    }
                }
                if (iEarnedRuns > 0) {
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.EarnedRuns, iEarnedRuns);
                    sPitchingTeamStats.AddTo(EStats.EarnedRuns, iEarnedRuns);
                }
                break;
            // Every result not listed above ends a plate appearance. Games played and games
            // started are set, not added, so repeated calls keep them at 1.
            default: // these end a plate appearance
                dosBattingTeamPlayerStats.Set(strBatter, EStats.GamesPlayed, 1);
                sBattingTeamStats.Set(EStats.GamesPlayed, 1);
                dosPitchingTeamPlayerStats.Set(strPitcher, EStats.GamesPlayed, 1);
                sPitchingTeamStats.Set(EStats.GamesPlayed, 1);
                if (AppManager.Instance.ActiveGame.Scoreboard.Inning == 1) {
                    dosPitchingTeamPlayerStats.Set(strPitcher, EStats.GamesStarted, 1);
                }
                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.PlateAppearances, 1);
                sBattingTeamStats.AddTo(EStats.PlateAppearances, 1);
                dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.TotalBattersFaced, 1);
                sPitchingTeamStats.AddTo(EStats.TotalBattersFaced, 1);
                if (hitResult == EHitResult.Walk) { // walks are not at bats
                    dosBattingTeamPlayerStats.AddTo(strBatter, EStats.Walks, 1);
                    sBattingTeamStats.AddTo(EStats.Walks, 1);
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.PitchingWalks, 1);
                    sPitchingTeamStats.AddTo(EStats.PitchingWalks, 1);
                }else if (hitResult == EHitResult.HitByPitch) { // Hit by pitch is neither a walk nor an At Bat per most baseball sites
                    dosBattingTeamPlayerStats.AddTo(strBatter, EStats.HitByPitches, 1);
                    sBattingTeamStats.AddTo(EStats.HitByPitches, 1);
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.PitchingHitByPitches, 1);
                    sPitchingTeamStats.AddTo(EStats.PitchingHitByPitches, 1);
                }else {
                    // This is an at-bat unless it was a sacrifice bunt, or a tag-up fly out on
                    // which a run scored. A tag-up fly with no run still counts as an at-bat.
                    if (hitResult != EHitResult.SacrificeBuntRunnersAdvance && (!(hitResult == EHitResult.FlyOutAllRunnersTag || hitResult == EHitResult.FlyOutRunnerOnThirdTags) || iRuns == 0)) {
                        // sac bunts are not at bats, and neither are sac flies where a run scores
                        dosBattingTeamPlayerStats.AddTo(strBatter, EStats.AtBats, 1);
                        sBattingTeamStats.AddTo(EStats.AtBats, 1);
                        dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.AtBatsPitched, 1);
                        sPitchingTeamStats.AddTo(EStats.AtBatsPitched, 1);
                        // tally the computed hit and out chances for this pitcher and batter
                        AppManager.Instance.ActiveGame.Scoreboard.TotalBattingAverageUsed += ComputeHitChanceGivenPitcherBatter(AppManager.Instance.StorageManager.PlayerDataList.getByID(strPitcher), AppManager.Instance.StorageManager.PlayerDataList.getByID(strBatter));
                        AppManager.Instance.ActiveGame.Scoreboard.TotalOutsAverageUsed += (1.0f - ComputeHitChanceGivenPitcherBatter(AppManager.Instance.StorageManager.PlayerDataList.getByID(strPitcher), AppManager.Instance.StorageManager.PlayerDataList.getByID(strBatter)));
                        if(pdPitcher.Handedness == EHandedness.Right) {
                            dosBattingTeamPlayerStats.AddTo(strBatter, EStats.AtBatsVsRHP, 1);
                            sBattingTeamStats.AddTo(EStats.AtBatsVsRHP, 1);
                        } else {
                            dosBattingTeamPlayerStats.AddTo(strBatter, EStats.AtBatsVsLHP, 1);
                            sBattingTeamStats.AddTo(EStats.AtBatsVsLHP, 1);
                        }
                        if (bHit) {
                            dosBattingTeamPlayerStats.AddTo(strBatter, EStats.Hits, 1);
                            sBattingTeamStats.AddTo(EStats.Hits, 1);
                            if (pdPitcher.Handedness == EHandedness.Right) {
                                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.HitsVsRHP, 1);
                                sBattingTeamStats.AddTo(EStats.HitsVsRHP, 1);
                            } else {
                                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.HitsVsLHP, 1);
                                sBattingTeamStats.AddTo(EStats.HitsVsLHP, 1);
                            }
                            dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.PitchingHitsAllowed, 1);
                            sPitchingTeamStats.AddTo(EStats.PitchingHitsAllowed, 1);
                            if(hitResult == EHitResult.HomeRun || hitResult == EHitResult.HomeRunWeak) {
                                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.HomeRuns, 1);
                                sBattingTeamStats.AddTo(EStats.HomeRuns, 1);
                            }else if(hitResult == EHitResult.Triple) {
                                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.Triples, 1);
                                sBattingTeamStats.AddTo(EStats.Triples, 1);
                            }else if(hitResult == EHitResult.DoubleRunnersScore || hitResult == EHitResult.Double || hitResult == EHitResult.DoubleRunnersTwoBases) {
                                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.Doubles, 1);
                                sBattingTeamStats.AddTo(EStats.Doubles, 1);
                            }
                        } // else runners advance - defer to logic on the outside
                        // Errors are counted only inside the at-bat branch, on the fielding team's
                        // totals.
                        if (bError) {
                            sPitchingTeamStats.AddTo(EStats.Errors, 1);
                        }
                        if (hitResult == EHitResult.Strikeout) {
                            dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.PitchingStrikeouts, 1);
                            sPitchingTeamStats.AddTo(EStats.PitchingStrikeouts, 1);
                        }
                    }else if(hitResult == EHitResult.FlyOutAllRunnersTag || hitResult == EHitResult.FlyOutRunnerOnThirdTags) {
                        // only count actual sacrifice flies, not a fly out to advance a runner a base when the run doesn't score
                        if(iRuns > 0) {
                            dosBattingTeamPlayerStats.AddTo(strBatter, EStats.SacrificeFlies, 1);
                            sBattingTeamStats.AddTo(EStats.SacrificeFlies, 1);
                        }
                    }else if(hitResult == EHitResult.SacrificeBuntRunnersAdvance) {
                        dosBattingTeamPlayerStats.AddTo(strBatter, EStats.SacrificeBunts, 1);
                        sBattingTeamStats.AddTo(EStats.SacrificeBunts, 1);
                    }
                }
                // subtitute runs into our runs rbis
                if (iRuns > 0 && iOuts < 2) {
                    dosBattingTeamPlayerStats.AddTo(strBatter, EStats.RBIs, iRuns);
                    sBattingTeamStats.AddTo(EStats.RBIs, iRuns);
                }
                // credit pitcher with earned runs
                if (iEarnedRuns > 0) {
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.EarnedRuns, iEarnedRuns);
                    sPitchingTeamStats.AddTo(EStats.EarnedRuns, iEarnedRuns);
                }
                if(iOuts > 0) {
                    dosPitchingTeamPlayerStats.AddTo(strPitcher, EStats.OutsPitched, iOuts);
                    sPitchingTeamStats.AddTo(EStats.OutsPitched, iOuts);
                }
                break;
        } // end switch hitResult

    } // end UpdatePlayerAndTeamStatsForHitResult()

    private void UpdatePlayerAndTeamBattingRunsScoredStats(int iRuns, string strIncomingPlayerOnThirdID, string strIncomingPlayerOnSecondID, string strIncomingPlayerOnFirstID) {
        if (iRuns > 0) {
            TeamData tdBatting;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
                tdBatting = AppManager.Instance.ActiveGame.VisitingTeam;
            } else {
                tdBatting = AppManager.Instance.ActiveGame.HomeTeam;
            }
            string strBatter = tdBatting.BattingOrder[tdBatting.NextBatterSlot]; // we have not incremented next batter id before this timing
            Stats sBattingTeamStats = tdBatting.TeamStats;
            DictionaryOfStats dosBattingTeamPlayerStats = tdBatting.PlayerStats;
            // The team total uses iRuns in full, while individual credits stop at the three
            // runners plus the batter.
            sBattingTeamStats.AddTo(EStats.Runs, iRuns);
            // add a specific player's runs credit to their account
            int iRunsCountedLeft = iRuns; // runners closest to home are credited first
            if (iRunsCountedLeft > 0 && strIncomingPlayerOnThirdID != "-1") {
                dosBattingTeamPlayerStats.AddTo(strIncomingPlayerOnThirdID, EStats.Runs, 1);
                iRunsCountedLeft--;
            }
            if (iRunsCountedLeft > 0 && strIncomingPlayerOnSecondID != "-1") {
                dosBattingTeamPlayerStats.AddTo(strIncomingPlayerOnSecondID, EStats.Runs, 1);
                iRunsCountedLeft--;
            }
            if (iRunsCountedLeft > 0 && strIncomingPlayerOnFirstID != "-1") {
                dosBattingTeamPlayerStats.AddTo(strIncomingPlayerOnFirstID, EStats.Runs, 1);
                iRunsCountedLeft--;
            }
            if(iRunsCountedLeft > 0) { // last, the batter gets the credit
                dosBattingTeamPlayerStats.AddTo(strBatter, EStats.Runs, 1);
            }
        }
    }
}
