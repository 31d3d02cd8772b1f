/*
 * Picks where and how fast a batted ball travels for results that end in an out, plus one slow
 * infield single, by writing fHeight, fDistance, fTime and often a new fHitAngle into the
 * LaunchBallParams object each method receives. Each method draws a distance and divides it by a
 * randomly drawn speed to get fTime, reading runners and outs from AppManager.Instance.ActiveGame
 * to choose the ranges. Most methods then turn fHitAngle into a field direction and find a fielder
 * for it, using afDistanceFromHomeToFielders, afAngleFromHomeToFielders and
 * av3InitialLocationOfFielders by that fielder index. Air balls wait for a slow fielder by raising
 * fTime, while grounders mostly steer the angle toward the fielder's angle. The grounder methods
 * also pass the chosen fielder, its facing and a hard-hit flag to FieldingManager.
 */
using System;
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// Places a line drive at height 6 on a fielder found from the hit angle. It may reassign that
    /// fielder by runner positions, then snaps the angle and distance near that fielder and sets a
    /// flight time the fielder can meet.
    /// </summary>
    private void DetermineHitBallPhysics_Lineout(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 6f;

        // The returned index selects the entries in afDistanceFromHomeToFielders and
        // afAngleFromHomeToFielders used for every bound below.
        int fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, true, true, false);
        // Only the plain Lineout result with fewer than two outs reassigns fielders;
        // LineoutPossibleExtraOuts keeps the fielder found by angle.
        if (launchParams.hitResultToUse == EHitResult.Lineout && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
        {
            // The three checks run in order on the updated index, so the second can change what
            // the third sees. With runners on second and third, index 5 becomes 3 at the second
            // check, while index 4 becomes 0 at the third.
            if (AppManager.Instance.ActiveGame.ManOnBase(1) && fielderNum == 2)
                fielderNum = 3;

            if (AppManager.Instance.ActiveGame.ManOnBase(2) && fielderNum == 5)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(3))
                    fielderNum = 3;
                else
                    fielderNum = 4;
            }

            if (AppManager.Instance.ActiveGame.ManOnBase(3) && fielderNum == 4)
            {
                if (!AppManager.Instance.ActiveGame.ManOnBase(2)) 
                    fielderNum = 5;
                else
                    fielderNum = 0;
            }
        }

        // The default distance window is the fielder's distance plus or minus 7; it narrows to
        // plus or minus 2 below for extra-out line drives or index 0.
        float fMinDistance = afDistanceFromHomeToFielders[fielderNum] - 7f;
        float fMaxDistance = afDistanceFromHomeToFielders[fielderNum] + 7f;
        // Only angles strictly between -5 and 95 are snapped toward the fielder; outside that
        // range the original angle and the plus or minus 7 window are kept.
        if (launchParams.fHitAngle > -5 && launchParams.fHitAngle < 95)
        {
            float f_low;
            float f_high;
            // Extra-out line drives and index 0 get the fielder's exact angle, because
            // Random.Range with equal bounds returns that bound, and a window of plus or minus 2.
            if (launchParams.hitResultToUse == EHitResult.LineoutPossibleExtraOuts || fielderNum == 0)
            {
                f_low = afAngleFromHomeToFielders[fielderNum];
                f_high = afAngleFromHomeToFielders[fielderNum];
                fMinDistance = afDistanceFromHomeToFielders[fielderNum] - 2f;
                fMaxDistance = afDistanceFromHomeToFielders[fielderNum] + 2f;
            }
            else
            {
                // Otherwise the angle lands within 4 of the fielder's angle; a fielder at 30 gives
                // a hit angle from 26 to 34.
                f_low = afAngleFromHomeToFielders[fielderNum] - 4f;
                f_high = afAngleFromHomeToFielders[fielderNum] + 4f;
            }

            launchParams.fHitAngle = UnityEngine.Random.Range(f_low, f_high);
        }

        // Rotating Vector3.right by the negated angle about Y maps angle 0 to +X and angle 90 to
        // +Z, so angles grow from the X axis toward the Z axis.
        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;

        // These clamps guarantee that the window contains the fielder's own distance, whatever
        // offsets are set above.
        if (afDistanceFromHomeToFielders[fielderNum] < fMinDistance)
            fMinDistance = afDistanceFromHomeToFielders[fielderNum];
        if (afDistanceFromHomeToFielders[fielderNum] > fMaxDistance)
            fMaxDistance = afDistanceFromHomeToFielders[fielderNum];

        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

        // The target point is the direction scaled by the distance and raised to fHeight; it is
        // what the fielder has to reach.
        Vector3 v3_ball_should_go_here = new Vector3(v3_baseball_dir.x * launchParams.fDistance, launchParams.fHeight, v3_baseball_dir.z * launchParams.fDistance);
        // The air-ball methods pass false as the last argument, and the grounder methods below
        // pass true.
        float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, false);

        // Extra-out line drives fly faster, at a speed of 110 to 140 instead of 100 to 125; a
        // distance of 120 at speed 120 gives fTime 1.
        if (launchParams.hitResultToUse == EHitResult.LineoutPossibleExtraOuts)
            launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(110f, 140f);
        else
            launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(100f, 125f);

        // Between -1 and 91 the ball is slowed to the fielder's rough arrival time so the catch
        // can be made; outside that range fTime stays as drawn.
        if (launchParams.fHitAngle > -1f && launchParams.fHitAngle < 91f && fTimeNeededForFielder_here > launchParams.fTime)
            launchParams.fTime = fTimeNeededForFielder_here;
    }

    /// <summary>
    /// Deep fly ball near the wall. The distance is drawn up to 97.75% of the horizontal wall
    /// distance at this angle, and with any runner on base the flight time is held to at least 4.
    /// </summary>
    private void DetermineHitBallPhysics_FlyOutAllRunnersTag(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 3.5f;

        Vector3 wallPosAndHeight = fieldingManager.GetWallPosAndHeight(launchParams.fHitAngle);
        // Zeroing y leaves only the horizontal distance to the wall at this angle in the
        // magnitude.
        wallPosAndHeight.y = 0f;
        // A wall 400 away gives a maximum of 391 and a minimum of 376.
        float fMaxDistance = wallPosAndHeight.magnitude * 0.9775f;
        float fMinDistance = fMaxDistance - 15f;
        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

        // A pulled ball flies faster, at a speed of 95 to 130 against 65 to 100; 390 at speed 97.5
        // gives fTime 4.
        if (bBallPulled)
            launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(95f, 130f);
        else
            launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(65f, 100f);

        // With a man on any base, fTime is raised to 4 whenever the drawn speed made it shorter.
        if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            if (launchParams.fTime < 4f)
                launchParams.fTime = 4f;
        }
            
        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
        Vector3 v3_ball_should_go_here = new Vector3(v3_baseball_dir.x * launchParams.fDistance, launchParams.fHeight, v3_baseball_dir.z * launchParams.fDistance);
        // Here the fielder is found from the landing point rather than from the angle, unlike the
        // line drive and grounder methods, which search by angle.
        int fielderNum = FindNearestLegalFielderForHitTarget(v3_ball_should_go_here, false, false, false, true);
        // Between -8 and 98 the ball hangs until the fielder's rough arrival time whenever the
        // fielder is slower than the drawn flight.
        if (launchParams.fHitAngle > -8f && launchParams.fHitAngle < 98f) {
            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, false);
            if (fTimeNeededForFielder_here > launchParams.fTime)
            {
                launchParams.fTime = fTimeNeededForFielder_here;
                // Near either line, above 87 or below 3, there is a 90% chance of an extra 0.3 to
                // 0.75 beyond the fielder's arrival time.
                if (launchParams.fHitAngle > 87f || launchParams.fHitAngle < 3f) {
                    if (UnityEngine.Random.Range(0f, 1f) < 0.9f) {
                        launchParams.fTime += UnityEngine.Random.Range(0.3f, 0.75f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deep fly ball whose distance runs from 270 up to 98% of the wall distance, with a shorter
    /// window at low angles when a runner is on second, third is empty and there are fewer than two
    /// outs.
    /// </summary>
    private void DetermineHitBallPhysics_FlyOutRunnerOnThirdTags(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 3.5f;

        Vector3 wallPosAndHeight = fieldingManager.GetWallPosAndHeight(launchParams.fHitAngle);
        wallPosAndHeight.y = 0f;
        float fMaxDistance = wallPosAndHeight.magnitude * 0.98f;
        float fMinDistance = 270;
        // Under these conditions, angles below 40 cap the top at 280 and angles below 30 also drop
        // the floor to 230; angle 25 with a far wall gives 230 to 280.
        if (launchParams.fHitAngle < 40f && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && !AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2))
        {
            if (fMaxDistance > 280f)
                fMaxDistance = 280f;

            if (launchParams.fHitAngle < 30f)
                fMinDistance = 230f;
        }

        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

        // Balls past 340 use the faster speed ranges; 350 unpulled at speed 70 to 95 gives fTime
        // of about 3.7 to 5.
        if (launchParams.fDistance > 340f)
        {
            if (bBallPulled)
                launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(90f, 120f);
            else
                launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(70f, 95f);
        }
        else
        {
            // Shorter balls use slower speeds: 85 to 105 pulled and 60 to 90 unpulled, so 300
            // unpulled gives fTime of about 3.3 to 5.
            if (bBallPulled)
                launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(85f, 105f);
            else
                launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(60f, 90f);
        }
        
        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
        Vector3 v3_ball_should_go_here = new Vector3(v3_baseball_dir.x * launchParams.fDistance, launchParams.fHeight, v3_baseball_dir.z * launchParams.fDistance);
        // The fielder is found and the flight time is stretched by the same landing-point search
        // and fielder-reach rule as the all-runners-tag fly ball.
        int fielderNum = FindNearestLegalFielderForHitTarget(v3_ball_should_go_here, false, false, false, true);
        if (launchParams.fHitAngle > -8f && launchParams.fHitAngle < 98f)
        {
            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, false);
            if (fTimeNeededForFielder_here > launchParams.fTime)
            {
                launchParams.fTime = fTimeNeededForFielder_here;
                if (launchParams.fHitAngle > 87f || launchParams.fHitAngle < 3f) {
                    if (UnityEngine.Random.Range(0f, 1f) < 0.9f) {
                        launchParams.fTime += UnityEngine.Random.Range(0.3f, 0.75f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routine fly ball of 240 to 285 when pulled and 230 to 260 otherwise. When the bases are
    /// empty there is a 10% chance of a slower, longer drive near the wall instead.
    /// </summary>
    private void DetermineHitBallPhysics_FlyOut(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 3.5f;

        float fMaxDistance = 285f;
        float fMinDistance = 240f;
        // This first draw is kept only for pulled balls; the else branch shrinks the window and
        // draws again.
        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

        float fDistToTimeModifier = 60f;
        if (bBallPulled)
            fDistToTimeModifier = UnityEngine.Random.Range(70f, 105f);
        else
        {
            fDistToTimeModifier = UnityEngine.Random.Range(55f, 90f);
            // The unpulled window becomes 230 to 260.
            fMaxDistance -= 25f;
            fMinDistance -= 10f;
            launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);
        }

        if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            // they don't change anything
        }
        else if (UnityEngine.Random.Range(0f, 1f) < 0.1f)
        {
            // In the near-wall case the distance runs from 15 short of 98% of the wall distance up
            // to that value, at slower speeds, so 380 at speed 50 gives fTime 7.6.
            Vector3 wallPosAndHeight = fieldingManager.GetWallPosAndHeight(launchParams.fHitAngle);
            wallPosAndHeight.y = 0f;
            fMaxDistance = wallPosAndHeight.magnitude * 0.98f;
            fMinDistance = fMaxDistance - 15f;
            launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);
            if (bBallPulled)
                fDistToTimeModifier = UnityEngine.Random.Range(55f, 75f);
            else
                fDistToTimeModifier = UnityEngine.Random.Range(40f, 65f);
        }

        // Both bBallPulled branches overwrite the starting 60, so the divisor is always a drawn
        // speed.
        launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;
        
        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
        Vector3 v3_ball_should_go_here = new Vector3(v3_baseball_dir.x * launchParams.fDistance, launchParams.fHeight, v3_baseball_dir.z * launchParams.fDistance);
        // The rest repeats the fielder-reach stretch and the extra hang time near the lines used
        // by the other deep fly methods.
        int fielderNum = FindNearestLegalFielderForHitTarget(v3_ball_should_go_here, false, false, false, true);
        if (launchParams.fHitAngle > -8f && launchParams.fHitAngle < 98f)
        {
            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, false);
            if (fTimeNeededForFielder_here > launchParams.fTime)
            {
                launchParams.fTime = fTimeNeededForFielder_here;
                if (launchParams.fHitAngle > 87f || launchParams.fHitAngle < 3f) {
                    if (UnityEngine.Random.Range(0f, 1f) < 0.9f) {
                        launchParams.fTime += UnityEngine.Random.Range(0.3f, 0.75f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shallow fly ball of 220 to 260 that runners hold on. Short ones can turn hitResult into
    /// Popout.
    /// </summary>
    private void DetermineHitBallPhysics_FlyOutRunnersHold(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 3.5f;

        float fMaxDistance = 260f;
        float fMinDistance = 220f;
        // The floor drops to 160 on a 20% draw, but never in the tutorial or for the one-base fly
        // ball error result.
        if (UnityEngine.Random.Range(0f, 1f) < 0.2f && !AppManager.Instance.ActiveGame.IsTutorial && launchParams.hitResultToUse != EHitResult.ErrorOneBaseOnFlyBall)
            fMinDistance = 160f;
        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

        // Tutorial games always use the faster 65 to 90 speed that pulled balls get; other balls
        // use 35 to 70.
        if (bBallPulled || AppManager.Instance.ActiveGame.IsTutorial)
            launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(65f, 90f);
        else
            launchParams.fTime = launchParams.fDistance / UnityEngine.Random.Range(35f, 70f);

        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
        Vector3 v3_ball_should_go_here = new Vector3(v3_baseball_dir.x * launchParams.fDistance, launchParams.fHeight, v3_baseball_dir.z * launchParams.fDistance);

        int fielderNum = 0;
        // Below 190, and only while hitResult still equals the requested result, the search runs
        // with its fourth flag set. An index under 6 then changes hitResult to Popout.
        if (launchParams.fDistance < 190f && hitResult == launchParams.hitResultToUse)
        {
            fielderNum = FindNearestLegalFielderForHitTarget(v3_ball_should_go_here, false, false, true, true);
            if (fielderNum < 6)
                hitResult = EHitResult.Popout;
        }
        else
            fielderNum = FindNearestLegalFielderForHitTarget(v3_ball_should_go_here, false, false, false, true);

        // This uses a narrower -3 to 93 range than the other fly methods and adds no extra hang
        // time near the lines.
        if (launchParams.fHitAngle > -3f && launchParams.fHitAngle < 93f)
        {
            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, false);
            if (fTimeNeededForFielder_here > launchParams.fTime)
                launchParams.fTime = fTimeNeededForFielder_here;
        }
    }

    /// <summary>
    /// Grounder of distance 15 to 35. Its speed depends on whether it is pulled and whether it is
    /// steered into a fielder's choice, and afterwards its angle is moved toward the fielder until
    /// the fielder can reach it.
    /// </summary>
    private void DetermineHitBallPhysics_GroundOutPossibleDP(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 0f;

        // the ball speed is dependent on whether it was hit hard or not, so have to determine that first
        float fMinDistance = 15f;
        float fMaxDistance = 35f;
        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

        // hit into fielders choice?
        float rand = UnityEngine.Random.Range(0f, 1f);
        // The fielder's choice chance is 30% for a pulled ball and 10% otherwise, and a runner on
        // first with fewer than two outs forces it.
        bool bHitIntoFieldersChoice = (bBallPulled && rand < 0.3f) || rand < 0.1f;
        if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
            bHitIntoFieldersChoice = true;

        //can they beat it out for a hit? - KEEP THIS WHERE IT IS
        float fDistToTimeModifier = 90f;
        // Fielder's choice balls get the faster ranges: 125 to 145 instead of 90 to 125 when
        // pulled, and 100 to 120 instead of 75 to 100 when not.
        if (bBallPulled)
        {
            if (bHitIntoFieldersChoice)
                fDistToTimeModifier = UnityEngine.Random.Range(125f, 145f);
            else
                fDistToTimeModifier = UnityEngine.Random.Range(90f, 125f);
        }
        else if (bHitIntoFieldersChoice)
            fDistToTimeModifier = UnityEngine.Random.Range(100f, 120f);
        else
            fDistToTimeModifier = UnityEngine.Random.Range(75f, 100f);

        // This fTime comes from the drawn distance only and is not updated when the angle changes
        // below.
        launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;

        //who fields it?
        bool bGoingToBackhand = UnityEngine.Random.Range(0f, 1f) < 0.25f;
        // A 25% draw sets the second search flag, which changes which fielder the angle search may
        // return.
        int fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, bGoingToBackhand, true, false);
        // Index 2 is replaced by 3 only for a fielder's choice with a runner on first, fewer than
        // two outs, angle above -4 and that fielder's angle under 10.
        if (bHitIntoFieldersChoice && fielderNum == 2 && AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && launchParams.fHitAngle > -4f && afAngleFromHomeToFielders[fielderNum] < 10f)
            fielderNum = 3;

        // Fielder's choice balls go within 1 of the fielder's angle; a fielder at 20 gives 19 to
        // 21.
        if (bHitIntoFieldersChoice && launchParams.fHitAngle > -4f && launchParams.fHitAngle < 94f)
        {
            float f_low = afAngleFromHomeToFielders[fielderNum] - 1f;
            float f_high = afAngleFromHomeToFielders[fielderNum] + 1f;
            launchParams.fHitAngle = UnityEngine.Random.Range(f_low, f_high);
        }

        FieldingManager.SetFielderForGroundBall(fielderNum);

        // With first base open and the infield shifted, a ball past 48 to index 3, or under 42 to
        // index 5, is mirrored about 45. The limits are 46.5 and 43.5 for speeds under 90, and
        // fielderNum is kept.
        if (!AppManager.Instance.ActiveGame.ManOnBase(1))
        {
            if (
                (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty && fielderNum == 5)
                || (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty && fielderNum == 3)
            )
            {
                if (
                    (fielderNum == 3 && (launchParams.fHitAngle > 48f || (launchParams.fHitAngle > 46.5f && fDistToTimeModifier < 90f)))
                    || (fielderNum == 5 && (launchParams.fHitAngle < 42f || (launchParams.fHitAngle < 43.5 && fDistToTimeModifier < 90f)))
                )
                {
                    // Reflection about 45: 50 becomes 40, and 38 becomes 52.
                    launchParams.fHitAngle = 45f - (launchParams.fHitAngle - 45f);
                }
            }
        }

        // This must run before Calculate2DIntersectionPoint below, which reads the
        // v3FielderDirectionForHardGrounder set here.
        FieldingManager.SetFielderDirectionForHardGrounder(av3InitialLocationOfFielders[fielderNum]);

        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
        // The target is where the ball's line from v3BallStartPos meets the fielder's line through
        // the fielder's starting spot.
        Vector3 v3_ball_should_go_here = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3_baseball_dir, av3InitialLocationOfFielders[fielderNum], FieldingManager.v3FielderDirectionForHardGrounder);

        if (launchParams.fHitAngle > -4f && launchParams.fHitAngle < 94f)
        {
            // can they get there?
            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, true);
            // The ball's arrival time here is the target's distance from the origin divided by the
            // drawn speed.
            float fTimeBallWillBeHere = v3_ball_should_go_here.magnitude / fDistToTimeModifier;
            if (fTimeNeededForFielder_here > fTimeBallWillBeHere)
            {
                // This halves the gap to the fielder's angle: a ball at 30 with the fielder at 20
                // moves to 25, and if the fielder still cannot reach it, it is set to exactly 20.
                float half_delta_hit_angle = (launchParams.fHitAngle - afAngleFromHomeToFielders[fielderNum]) * 0.5f;
                launchParams.fHitAngle -= half_delta_hit_angle;
                v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
                v3_ball_should_go_here = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3_baseball_dir, av3InitialLocationOfFielders[fielderNum], FieldingManager.v3FielderDirectionForHardGrounder);

                fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, true);
                fTimeBallWillBeHere = v3_ball_should_go_here.magnitude / fDistToTimeModifier;
                if (fTimeNeededForFielder_here > fTimeBallWillBeHere)
                {
                    launchParams.fHitAngle = afAngleFromHomeToFielders[fielderNum];
                }
            }
        }

        // With a threshold of 75, every range above gives true except a draw of exactly 75 from
        // the unpulled 75 to 100 range.
        bool bGoesHard = fDistToTimeModifier > 75f;
        FieldingManager.SetGroundBallIsHitHard(bGoesHard);
    }

    /// <summary>
    /// Short or medium grounder. With a runner on first, fewer than two outs and an angle from -4
    /// to 16, it is turned 16 further into the field and index 2 is swapped for 3.
    /// </summary>
    private void DetermineHitBallPhysics_GroundOutPossibleFieldersChoice(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 0f;

        // the ball speed is dependent on whether it was hit hard or not, so have to determine that first
        float rand = UnityEngine.Random.Range(0f, 1f);
        bool someChanceForward = true;
        float fDistToTimeModifier = 80f;
        // The short 12 to 15 branch is taken 25% of the time, or 75% when pulled.
        if (rand < 0.25f || (bBallPulled && rand < 0.75f))
        {
            float fMinDistance = 12f;
            float fMaxDistance = 15f;
            launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

            if (bBallPulled)
                fDistToTimeModifier = UnityEngine.Random.Range(80f, 110f);
            else
                fDistToTimeModifier = UnityEngine.Random.Range(60f, 90f);
        }
        else
        {
            float fMinDistance = 15f;
            float fMaxDistance = 35f;
            launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

            // The slow 35 to 70 speed needs a 10% draw, no runner on first with fewer than two
            // outs, and an angle of at most 42.
            if (UnityEngine.Random.Range(0f, 1f) > 0.1f
                || (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                || launchParams.fHitAngle > 42f
            )
            {
                fDistToTimeModifier = UnityEngine.Random.Range(65f, 90f);
            }
            else
                fDistToTimeModifier = UnityEngine.Random.Range(35f, 70f);
        }

        //the ball speed is dependent on whether it was hit hard
        launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;

        //who fields it?
        bool bHitIntoFieldersChoice = false;
        if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && launchParams.fHitAngle > -4f && launchParams.fHitAngle < 16)
        {
            // An angle of 5 becomes 21, moving the ball away from the fielder at the small-angle
            // end.
            launchParams.fHitAngle += 16f;
            bHitIntoFieldersChoice = true;
        }

        // someChanceForward stays true throughout this method.
        int fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, someChanceForward, true, false);
        if (bHitIntoFieldersChoice && fielderNum == 2)
            fielderNum = 3;
        FieldingManager.SetFielderForGroundBall(fielderNum);

        if (!AppManager.Instance.ActiveGame.ManOnBase(1))
        {
            if (
                (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty && fielderNum == 5)
                || (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty && fielderNum == 3)
            )
            {
                if (
                    (fielderNum == 3 && (launchParams.fHitAngle > 48f || (launchParams.fHitAngle > 46.5f && fDistToTimeModifier < 90f)))
                    || (fielderNum == 5 && (launchParams.fHitAngle < 42f || (launchParams.fHitAngle < 43.5 && fDistToTimeModifier < 90f)))
                )
                {
                    launchParams.fHitAngle = 45f - (launchParams.fHitAngle - 45f);
                }
            }
        }

        FieldingManager.SetFielderDirectionForHardGrounder(av3InitialLocationOfFielders[fielderNum]);

        Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
        Vector3 v3_ball_should_go_here = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3_baseball_dir, av3InitialLocationOfFielders[fielderNum], FieldingManager.v3FielderDirectionForHardGrounder);

        // The reach check here uses -1 to 91, narrower than the -4 to 94 range of the double play
        // grounder.
        if (launchParams.fHitAngle > -1f && launchParams.fHitAngle < 91f)
        {
            // can they get there?
            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, true);
            float fTimeBallWillBeHere = v3_ball_should_go_here.magnitude / fDistToTimeModifier;
            if (fTimeNeededForFielder_here > fTimeBallWillBeHere)
            {
                if (bHitIntoFieldersChoice && fielderNum == 2)
                {
                    fielderNum = 3;
                    FieldingManager.SetFielderForGroundBall(fielderNum);
                }

                // Same halving step as the double play grounder: first halfway to the fielder's
                // angle, then onto it exactly if the fielder is still too slow.
                float half_delta_hit_angle = (launchParams.fHitAngle - afAngleFromHomeToFielders[fielderNum]) * 0.5f;
                launchParams.fHitAngle -= half_delta_hit_angle;
                v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
                v3_ball_should_go_here = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3_baseball_dir, av3InitialLocationOfFielders[fielderNum], FieldingManager.v3FielderDirectionForHardGrounder);

                fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, true);
                fTimeBallWillBeHere = v3_ball_should_go_here.magnitude / fDistToTimeModifier;
                if (fTimeNeededForFielder_here > fTimeBallWillBeHere)
                {
                    launchParams.fHitAngle = afAngleFromHomeToFielders[fielderNum];
                }
            }
        }

        //recalculate how fast to go
        fDistToTimeModifier = launchParams.fDistance / launchParams.fTime;

        // The speed is rederived from fDistance and fTime. Since fTime is not changed after it is
        // drawn, this matches the drawn speed and is compared with 75.
        bool bGoesHard = fDistToTimeModifier > 75f;
        FieldingManager.SetGroundBallIsHitHard(bGoesHard);
    }

    /// <summary>
    /// Slow grounder of 12 to 15 at speed 60 to 70, flagged not hard. It is aimed between the
    /// angles of indices 4 and 5, weighted 0.49 and 0.51, so 60 and 40 give 49.8.
    /// </summary>
    private void DetermineHitBallPhysics_InfieldSingleInHole(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 0f;

        float fMinDistance = 12f;
        float fMaxDistance = 15f;
        launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);
        float fDistToTimeModifier = UnityEngine.Random.Range(60f, 70f);

        launchParams.fHitAngle = afAngleFromHomeToFielders[4] * 0.49f + afAngleFromHomeToFielders[5] * 0.51f;
        launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;
        // No reach check follows, so the ball keeps the blended angle whoever fields it.
        int fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, true, true, false);
        FieldingManager.SetFielderForGroundBall(fielderNum);
        FieldingManager.SetFielderDirectionForHardGrounder(av3InitialLocationOfFielders[fielderNum]);
        FieldingManager.SetGroundBallIsHitHard(false);
    }

    /// <summary>
    /// Grounder whose speed and fielder are set from the runners and outs, then changed by a block
    /// that moves some balls off indices 3 and 5 or slows them. It is slowed further at the end if
    /// the fielder cannot reach it.
    /// </summary>
    private void DetermineHitBallPhysics_GroundOutRunnersAdvance(LaunchBallParams launchParams)
    {
        launchParams.fHeight = 0f;

        // the ball speed is dependent on whether it was hit hard or not, so have to determine that first
        float rand = UnityEngine.Random.Range(0f, 1f);
        bool someChanceForward = true;
        // The short branch starts at an 85% chance. A runner on with fewer than two outs lowers it
        // to 50%, and a runner on third raises it to 100% and clears someChanceForward.
        float chanceOfTryingForDP = 0.85f;

        if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
            {
                chanceOfTryingForDP = 0.5f;
                if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    chanceOfTryingForDP = 1f;
                    someChanceForward = false;
                }
            }
        }

        float fDistToTimeModifier = 80f;
        // The short branch is also taken for pulled balls on a 95% draw and for any angle above
        // 42.
        if (rand < chanceOfTryingForDP || (bBallPulled && rand < 0.95f) || launchParams.fHitAngle > 42f)
        {
            float fMinDistance = 12f;
            float fMaxDistance = 15f;
            launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);

            // In the short branch, a runner on with fewer than two outs gives 70 to 90; otherwise
            // the speed is 80 to 105 and someChanceForward is cleared.
            if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                    fDistToTimeModifier = UnityEngine.Random.Range(70f, 90f);
                else
                {
                    fDistToTimeModifier = UnityEngine.Random.Range(80f, 105f);
                    someChanceForward = false;
                }
            }
            else
            {
                fDistToTimeModifier = UnityEngine.Random.Range(80f, 105f);
                someChanceForward = false;
            }
        }
        else
        {
            // The other branch gives 8 to 20 at a slow 32 to 65, so fTime can be well above the
            // short branch's.
            float fMinDistance = 8f;
            float fMaxDistance = 20f;
            launchParams.fDistance = UnityEngine.Random.Range(fMinDistance, fMaxDistance);
            fDistToTimeModifier = UnityEngine.Random.Range(32f, 65f);
        }

        launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;

        int fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, someChanceForward, true, false);
        FieldingManager.SetFielderForGroundBall(fielderNum);

        //Fielders might shade toward lines
        if (!AppManager.Instance.ActiveGame.ManOnBase(1))
        {
            if (
                (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForLefty && fielderNum == 5)
                || (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.ShiftForRighty && fielderNum == 3)
            )
            {
                if (
                    (fielderNum == 3 && (launchParams.fHitAngle > 48f || (launchParams.fHitAngle > 46.5f && fDistToTimeModifier < 90f)))
                    || (fielderNum == 5 && (launchParams.fHitAngle < 42f || (launchParams.fHitAngle < 43.5 && fDistToTimeModifier < 90f)))
                )
                {
                    launchParams.fHitAngle = 45f - (launchParams.fHitAngle - 45f);
                }
            }
        }

        //Babip lowering. Need to make sure the defensive team doesn't get more DP odds than it should
        if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 || fielderNum == 3 || fielderNum == 5)
        {
            if (fDistToTimeModifier < 55f || AppManager.Instance.ActiveGame.ManOnBase(1) || (AppManager.Instance.ActiveGame.ManOnBase(2) && (fielderNum == 4 || fielderNum == 5)))
            {
                if (launchParams.fHitAngle > 30f && launchParams.fHitAngle < 54f && AppManager.Instance.ActiveGame.ManOnBase(1))
                {
                    if (fielderNum == 3 || fielderNum == 5)
                    {
                        // For index 3 or 5 at angles 30 to 54 with a runner on first: above 45 the
                        // angle rises by 9 (50 to 59), above 38 it drops by 15 (40 to 25), and
                        // otherwise it drops by 8 to 18 (35 to 17 through 27). The fielder is then
                        // searched again.
                        float hit_angle_adj = 0f;
                        if (launchParams.fHitAngle > 45f)
                            hit_angle_adj = -9f;
                        else if (launchParams.fHitAngle > 38f)
                            hit_angle_adj = 15f;
                        else
                            hit_angle_adj = 8f + UnityEngine.Random.Range(0f, 10f);
                        launchParams.fHitAngle -= hit_angle_adj;
                        fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, true, true, false);
                        FieldingManager.SetFielderForGroundBall(fielderNum);
                    }
                }

                // A slow ball that still has index 3 or 5 gets a fresh search with the first two
                // flags true, which can return a different fielder than the someChanceForward
                // search did.
                if (fDistToTimeModifier < 55f)
                {
                    if (fielderNum == 3 || fielderNum == 5)
                    {
                        fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, true, true, false);
                        FieldingManager.SetFielderForGroundBall(fielderNum);
                    }
                }

                // Index 4 with a runner on second at 70 to 95 drops by 25 above 80 and by 15
                // otherwise, so both 85 and 75 become 60.
                if (fielderNum == 4 && AppManager.Instance.ActiveGame.ManOnBase(2) && launchParams.fHitAngle > 70f && launchParams.fHitAngle < 95f)
                {
                    if (launchParams.fHitAngle > 80f)
                        launchParams.fHitAngle -= 25f;
                    else
                        launchParams.fHitAngle -= 15f;
                    fielderNum = FindNearestLegalFielderForHitAngle(launchParams.fHitAngle, true, true, false);
                    FieldingManager.SetFielderForGroundBall(fielderNum);
                }

                // Every ball reaching this point gets speed 55 to 65, or 30 to 40 for index 0 with
                // a runner on first or second, and fTime is recomputed from it.
                fDistToTimeModifier = 55f + UnityEngine.Random.Range(0f, 10f);

                if (fielderNum == 0)
                {
                    if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2))
                        fDistToTimeModifier -= 25f;
                }

                launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;
            }
        }

        // The fielder's direction is set only after all reassignments, so the intersection below
        // uses the final fielder.
        FieldingManager.SetFielderDirectionForHardGrounder(av3InitialLocationOfFielders[fielderNum]);

        //Errant grounders?
        if (launchParams.fHitAngle > -1f && launchParams.fHitAngle < 91)
        {
            Vector3 v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
            Vector3 v3_ball_should_go_here = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3_baseball_dir, av3InitialLocationOfFielders[fielderNum], FieldingManager.v3FielderDirectionForHardGrounder);

            float fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, true);
            float fTimeBallWillBeHere = v3_ball_should_go_here.magnitude / fDistToTimeModifier;
            // A fielder arriving less than 0.1 before the ball, or after it, is treated as 0.1
            // later, so near ties also trigger the adjustment; fielder 1.95 against ball 2.0
            // becomes 2.05.
            if ((fTimeNeededForFielder_here - fTimeBallWillBeHere) < 0.1f)
                fTimeNeededForFielder_here += 0.1f;

            if (fTimeNeededForFielder_here > fTimeBallWillBeHere)
            {
                // The ball is moved halfway toward the fielder's angle first, as in the other
                // grounders.
                float half_delta_hit_angle = (launchParams.fHitAngle - afAngleFromHomeToFielders[fielderNum]) * 0.5f;
                launchParams.fHitAngle -= half_delta_hit_angle;
                v3_baseball_dir = Quaternion.Euler(0, -launchParams.fHitAngle, 0) * Vector3.right;
                v3_ball_should_go_here = TrajectoryManager.Calculate2DIntersectionPoint(launchParams.v3BallStartPos, v3_baseball_dir, av3InitialLocationOfFielders[fielderNum], FieldingManager.v3FielderDirectionForHardGrounder);

                fTimeNeededForFielder_here = GetRoughMinimumTimeNeededForFielderToGetToSpot(fielderNum, v3_ball_should_go_here, true);
                fTimeBallWillBeHere = v3_ball_should_go_here.magnitude / fDistToTimeModifier;
                if (fTimeNeededForFielder_here > fTimeBallWillBeHere)
                {
                    // Here the angle stays at the halfway point, and the speed is set to target
                    // distance over the fielder's arrival time. Target 20 and arrival 0.5 give
                    // speed 40, and fTime then uses fDistance.
                    fDistToTimeModifier = v3_ball_should_go_here.magnitude / fTimeNeededForFielder_here;
                    launchParams.fTime = launchParams.fDistance / fDistToTimeModifier;
                }
            }
        }

        // Rederiving the speed from fTime makes the hard-hit flag reflect whichever slowdown above
        // took effect.
        fDistToTimeModifier = launchParams.fDistance / launchParams.fTime;  // calc speed in ft/s
        FieldingManager.SetGroundBallIsHitHard(fDistToTimeModifier > 75f);  // speed makes it hard hit?
    }
}
