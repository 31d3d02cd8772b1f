/*
 * Runs a per-frame state machine that carries one pitch or one simulated at-bat from the windup
 * through the end of the play. Update returns early while loading. Otherwise it raises the
 * network-retry popup when storage reports a network problem, then switches on `state`. Each case
 * polls flags and indices that are set outside this method, along with the hitResult and
 * IsPlayOver queries of baseballSim, and calls SetState to move on. Consumed flags are reset to
 * false before the transition, so one event causes one transition. After the switch, on every
 * frame that is not loading, it checks whether to show a "runner scores" message and whether to
 * freeze a camera that is following a runner who scores.
 */
using Zenmetor.Localization;
using System;
using UnityEngine;

public partial class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Called once per frame by Unity. Each case reads time in Time.deltaTime steps, so every
    /// countdown below depends on the frame rate only through the sum of those steps.
    /// </summary>
    private void Update() {

        //if joining someone elses game, don't start gameplay until have the game info
        //however, we do have to keep the game tick going, because singles league depends on the heartbeav time to start the game
        if (isLoading) {
            // Returning here also skips the run-scored message and the camera-freeze checks at the
            // end of Update, so nothing in this method advances while loading.
            return;
        }

        //show the network connection retry dialog if we stop being able to save to the server
        if (AppManager.Instance.StorageManager.State == StorageManagerState.NetworkProblem) {

            // This check is not latched. On any frame where StorageManager.State reads
            // NetworkProblem, the popup is requested again with OnNetworkRetry as its callback.
            NetworkPopupsManager.Instance.ShowNetworkRetry(OnNetworkRetry);
            // Storage is stopped after the popup is requested. The state switch below still runs
            // in this same frame.
            AppManager.Instance.StorageManager.Stop();

            // The pause dialog is only shown when AllowPause allows it. OnPauseDialogDismissed is
            // handed in as the callback for when the dialog is closed.
            if (AllowPause()) {
                HUDController.Instance.ShowPauseDialog(new Action(this.OnPauseDialogDismissed));
            }
        }

        switch (state) {
            case STATE_BATTER_SWINGING:
                // Nothing latches this test. Once the ball's time passes hitBallTime,
                // OnBallContact is called on every frame that the state remains BATTER_SWINGING.
                if (fieldingManager.Ball.CurrentTime() > hitBallTime) {
                    fieldingManager.Batter.OnBallContact();
                }

                //if batter backs away
                if (!isHitByPitch && !didSwing && !didBackAway) {
                    //if ball past batter (seven feet is plenty of distance past batter to be a hit by pitch)
                    //and ball is high
                    if (fieldingManager.Ball.transform.position.x < 25 || fieldingManager.Ball.transform.position.z < 25) {
                        // The back-away reaction only applies when there was no hit by pitch, no
                        // swing and no earlier back-away, when the ball is below 25 on x or z, and
                        // when the pitch target is High or VeryHigh.
                        if ((fieldingManager.Pitcher.currentVerticalTarget == EVerticalTarget.High || fieldingManager.Pitcher.currentVerticalTarget == EVerticalTarget.VeryHigh)) {
                            //if right hand batter throwing curve, cut fastball or slider
                            //pitching away from a righty so batter backs up, play right back away animation
                            if (fieldingManager.Batter.Handedness == EHandedness.Right &&
                                    fieldingManager.Pitcher.currentHorizontalTarget == EHorizontalTarget.FarLeft) {
                                // Setting didBackAway makes the outer condition fail on later
                                // frames, so the animation and the crowd sound fire once for this
                                // pitch. The far-left target is used for a right-handed batter.
                                didBackAway = true;
                                fieldingManager.Batter.CrossfadeAnimation("Base.BackAwayRightStart", 0.2f);
                                soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume());
                            }
                            //if left hand batter throw inside, curve, cut fastball
                            //pitching inside to a lefty so batter backs up, play Left back away animation
                            else if (fieldingManager.Batter.Handedness == EHandedness.Left &&
                                    fieldingManager.Pitcher.currentHorizontalTarget == EHorizontalTarget.FarRight) {
                                // The mirror case uses the far-right target for a left-handed
                                // batter and plays the left-side animation, with the same 0.2
                                // crossfade and the same crowd sound.
                                didBackAway = true;
                                fieldingManager.Batter.CrossfadeAnimation("Base.BackAwayLeftStart", 0.2f);
                                soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume());
                            }
                        }
                    }
                }

                // Check if batter hit by pitch
                if (!didHitByPitch && isHitByPitch) {
                    // This uses the same 25-unit threshold as the back-away check. didHitByPitch
                    // latches, so Batter.HitByPitch is called once, and the next block then waits
                    // for the ball to get closer.
                    if (fieldingManager.Ball.transform.position.x < 25 || fieldingManager.Ball.transform.position.z < 25) {
                        didHitByPitch = true;
                        fieldingManager.Batter.HitByPitch();
                    }
                }

                //if hit by pitch
                if (didHitByPitch) {
                    //if ball past back of plate a bit
                    if (fieldingManager.Ball.transform.position.x < 1 || fieldingManager.Ball.transform.position.z < 1) {
                        // The result is forced to hit-by-pitch before the ball is relaunched, so
                        // the launch works from that result. The launch direction is (1,0,1) with
                        // 45 as the angle argument. newHitPos and hitTime are filled in but not
                        // read afterwards.
                        baseballSim.ForceHitResultToHitByPitch();
                        Vector3 newHitPos = Vector3.zero;
                        float hitTime = 0f;
                        baseballSim.DetermineHitBallPhysicsFromHitResultThenLaunchBall(fieldingManager.Ball.CurrentPosition(), new Vector3(1f, 0f, 1f), 45f, out newHitPos, out hitTime);

                        //delay time to coincide with base runners advancing to base
                        //(they have 1 second to get there at the moment)
                        if (fieldingManager.Batter.Handedness == EHandedness.Right) {
                            // Both handedness branches set the same 2.0 seconds.
                            hitByPitchTime = 2.0f;
                        }
                        else {
                            hitByPitchTime = 2.0f;
                        }

                        // Runners start 0.6 seconds before hitByPitchTime runs out. With 2.0 that
                        // gives a delay of 1.4 seconds. The true argument is passed to
                        // StartBaserunnersAfterWalk.
                        fieldingManager.StartBaserunnersAfterWalk(true, hitByPitchTime - 0.6f);

                        // The announcer line and the crowd boo are played together at the moment
                        // the hit-by-pitch is confirmed.
                        soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
                        soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, soundManager.CrowdCurrentVolume());

                        // This switch has no case for STATE_HIT_BY_PITCH_WAIT. While in that
                        // state, Update only runs the network check and the two calls after the
                        // switch.
                        SetState(STATE_HIT_BY_PITCH_WAIT);
                    }
                }

                // A ball that was hit waits until its own clock passes hitBallTime before
                // ball-flight tracking begins.
                if (didHit && fieldingManager.Ball.CurrentTime() > hitBallTime) {
                    SetState(STATE_TRACK_BALL_FLIGHT);
                }

                // A ball past -25 on either axis is behind the plate. This test runs after the hit
                // check, so if both hold in one frame, this SetState call is made last.
                if (fieldingManager.Ball.transform.position.x < -25 || fieldingManager.Ball.transform.position.z < -25) {
                    fieldingManager.Batter.OnBallContact();
                    SetState(STATE_WAITING_FOR_BALL_TO_POP_FAR_BEHIND_PLATE);
                }
                break;

            case STATE_PRE_PITCH:
                // Both countdowns run down by the frame time while the batter waits for the pitch.
                prePitchTime -= Time.deltaTime;
                practiceSwingDelay -= Time.deltaTime;

                // A pending practice swing starts once its delay reaches 0.375 seconds.
                // prePitchTime is raised to at least PRACTICE_SWING_DURATION so the pitch cannot
                // begin during the swing. The swing then schedules a plate tap.
                if (practiceSwingPending && practiceSwingDelay <= 0.375f) {
                    if (prePitchTime < PRACTICE_SWING_DURATION) {
                        prePitchTime = PRACTICE_SWING_DURATION;
                    }

                    fieldingManager.MakeBatterPracticeSwing();
                    practiceSwingDelay = PRACTICE_SWING_DURATION;
                    practiceSwingPending = false;
                    tapHomePlatePending = true;
                }

                // In the last 0.375 seconds before the pitch, new practice swings are disabled. A
                // tap scheduled by a practice swing is played here, and prePitchTime is reset to
                // TAP_HOME_DURATION, which pushes the pitch back by that amount.
                if (prePitchTime < 0.375f) {
                    practiceSwingEnabled = false;

                    // tapHomePlatePending is only set by the practice-swing block above, so within
                    // this method a tap always follows a practice swing.
                    if (tapHomePlatePending) {
                        fieldingManager.MakeBatterTapAfterPractice();
                        tapHomePlatePending = false;
                        prePitchTime = TAP_HOME_DURATION;
                    }
                }

                if (prePitchTime < 0) {
                    // The pitch is thrown on the first frame prePitchTime goes below zero. If a
                    // tap reset the timer, this waits for that countdown to finish.
                    StartThrowPitch();
                }
                break;

            case STATE_WAIT_FOR_IDLE_AND_SWITCH_TO_PRE_PITCH:
                // The next pitch sequence waits until both the batter's and the pitcher's
                // animations report idle.
                if (fieldingManager.Batter.IsInIdle() && fieldingManager.Pitcher.IsInIdle()) {
                    SetState(STATE_PRE_PITCH);
                }
                break;

            case STATE_PITCH_READY_ON_MOUND:
                // This counts down to the moment the pitcher releases the ball. It is used below
                // to time the steal start.
                timeRemainingTilPitcherReleasesPitch -= Time.deltaTime;

                if (IsStealing) {
                    // This fires on exactly one frame: the one where the timer crosses the steal
                    // threshold. For example, with a threshold of 0.5 and a frame time of 0.03, a
                    // timer that drops from 0.52 to 0.49 passes both tests (0.52 > 0.5 and 0.49 <=
                    // 0.5). On the next frame it only falls from 0.49, so the test fails.
                    if (timeRemainingTilPitcherReleasesPitch + Time.deltaTime > HOW_SOON_BEFORE_PITCH_TO_STEAL_TIME
                            && timeRemainingTilPitcherReleasesPitch <= HOW_SOON_BEFORE_PITCH_TO_STEAL_TIME) {
                        // The first argument is true only for SafeOnSteal. The second is true for
                        // SafeOnSteal or OutOnPickoff. Both are taken from the hit result that has
                        // already been decided.
                        fieldingManager.StartBaserunnerOnSteal(baseballSim.hitResult == BaseballSim.EHitResult.SafeOnSteal,
                                                          baseballSim.hitResult == BaseballSim.EHitResult.SafeOnSteal || baseballSim.hitResult == BaseballSim.EHitResult.OutOnPickoff);

                        soundManager.PlayAnnouncerTheRunnerGoesAfterBriefDelay(Vector3.zero);
                        float currentCrowdVolume = soundManager.CrowdCurrentVolume();
                        // The crowd volume is raised by 0.4 above its current level, and the
                        // change is applied gradually.
                        float newCrowdVolume = currentCrowdVolume + 0.4F;
                        soundManager.SetBackgroundCrowdVolumeGradual(newCrowdVolume, true);
                    }
                } else {
                    // With two outs and a full count, forced runners break on the pitch. This test
                    // is not edge-detected, so the call repeats on each frame in this state while
                    // the count holds.
                    if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2
                       && AppManager.Instance.ActiveGame.Scoreboard.Balls == 3
                       && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2) {
                        fieldingManager.StartForcedBaserunnersRunningOnPitchWhen3And2With2Outs();
                    }
                }
                break;

            case STATE_PITCHING:
                // STATE_PITCHING lasts for a single frame before the next Update moves to the idle
                // wait.
                SetState(STATE_WAIT_FOR_IDLE_AND_SWITCH_TO_PRE_PITCH);
                break;

            case STATE_TRACK_BALL_FLIGHT:

                // A catch is checked first, then an error, then a landed ball. Each flag is
                // cleared before SetState, so the same event cannot trigger the transition twice.
                if (bBallFieldedOrCaught) {
                    bBallFieldedOrCaught = false;
                    SetState(STATE_HIT_CAUGHT_ON_FLY);
                } else if (bBallErrored) {
                    bBallErrored = false;
                    SetState(STATE_REACT_TO_FLY_BALL_ERROR);
                } else {
                    //if this is a grounder that has landed
                    if (fieldingManager.Ball.HasLanded()) {

                        // A ball that hits the wall in fair territory skips both foul checks and
                        // goes straight to the play sequence below.
                        if (fieldingManager.Ball.Status == BallStatus.WallFair) {
                        }

                        //if fair land spot is foul
                        else if (fieldingManager.Ball.IsLandingPositionFair() == false) {
                            //if simulated play is NOT stylized to not have overridden landing spot
                            if (baseballSim.ShouldWeOverrideAFoulLandingSpotOnAGrounder(fieldingManager.Ball) == false) {
                                // The crowd reacts using the hit result and angle from before the
                                // forced foul. This has to run before ForceHitResultToFoul
                                // replaces hitResult.
                                HaveCrowdReactToInitialHitResultGoingFoul(baseballSim.hitResult, baseballSim.fFinalHitAngleUsed);

                                // This flag is set whenever this branch rules a landed ball foul.
                                // PLAY_SEQUENCE_IN_PROGRESS reads it to stop all fielders, and
                                // then clears it.
                                bPreFoulHitResultWasAPopup = true;
                                baseballSim.ForceHitResultToFoul();

                                //store the foul ball result in case data is saved but haven't play the ball in play yet
                                if (AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined
                                     && AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.Foul) {
                                    // The foul is stored only if game data was already saved when
                                    // the hit result was decided and the saved result is not
                                    // already Foul, so the foul is not stored twice.
                                    StoreGameHitResult();
                                }
                            }
                        }
                        //else fair land spot is fair AND simulated play is stylized so that the ball landing spot should be overridden to be foul
                        else if (baseballSim.ShouldWeOverrideAFairLandingSpotOnAGrounder(fieldingManager.Ball)) {
                            // Here a fair landing is overridden to foul. Fielders are stopped at
                            // once instead of through bPreFoulHitResultWasAPopup.
                            baseballSim.ForceHitResultToFoul();
                            fieldingManager.StopAllFieldersImmediately();

                            //need to store foul data
                            if (AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined
                                 && AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.Foul) {
                                StoreGameHitResult();
                            }
                        }
                        // Every ball that has landed leaves tracking here, foul or fair. A ball
                        // that has not landed, been caught or been errored stays in this state.
                        SetState(STATE_PLAY_SEQUENCE_IN_PROGRESS);
                    }
                }
                break;

            case STATE_PLAY_SEQUENCE_IN_PROGRESS:

                // Home runs and balls foul over or off the wall freeze the camera. A fair ball off
                // the wall freezes it too, but near the corners of the field it rotates to keep
                // the ball on screen.
                if (fieldingManager.Ball.Status == BallStatus.HomeRun || fieldingManager.Ball.Status == BallStatus.HomeRunDouble
                        || fieldingManager.Ball.Status == BallStatus.OverWallFoul || fieldingManager.Ball.Status == BallStatus.WallFoul) {
                    cameraManager.SwitchToFreezeMode();
                }
                else if (fieldingManager.Ball.Status == BallStatus.WallFair) {
                    //if hit angle is close to foul pole
                    if (IsCameraRelativeHitAngleNearCornersOfField()) {
                        cameraManager.SwitchToFreezeButRotateToKeepBallOnScreen();
                    }
                    else {
                        cameraManager.SwitchToFreezeMode();
                    }
                }

                // A foul ends the play. The checks further down this case still run in the same
                // frame and can call SetState again after this.
                if (baseballSim.hitResult == BaseballSim.EHitResult.Foul) {
                    if (bPreFoulHitResultWasAPopup) {
                        fieldingManager.StopAllFieldersImmediately();
                        bPreFoulHitResultWasAPopup = false;
                    }

                    SetState(STATE_END_OF_PLAY);
                }

                if (bBallFieldedOrCaught) {
                    bBallFieldedOrCaught = false;

                    // Fielder indices below 6 count as infield and 6 or above as outfield. This
                    // decides which fielded state handles the ball next.
                    if (iFieldingPlayerWithBall < 6) {
                        SetState(STATE_HIT_FIELDED_IN_INFIELD);
                    }
                    else {
                        SetState(STATE_HIT_FIELDED_IN_OUTFIELD);
                    }
                }
                else if (bBallErrored) {
                    bBallErrored = false;
                    SetState(STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR);
                }

                // Both the HomeRun and HomeRunWeak results end the play. Infielders are pushed off
                // the runners' paths, with -1 passed as the second argument, unlike the
                // popup-error path, which passes the fielder holding the ball.
                bool bHomeRun = baseballSim.hitResult == BaseballSim.EHitResult.HomeRun;
                bool bLeadoffHomer = baseballSim.hitResult == BaseballSim.EHitResult.HomeRunWeak;
                if (bHomeRun || bLeadoffHomer) {
                    fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
                    SetState(STATE_END_OF_PLAY);
                }
                break;

            case STATE_HIT_CAUGHT_ON_FLY:
                // When a caught fly ends the play, the camera is frozen and runner tracking is
                // cleared, but only if TossBallInFromOutfieldIfApprpriateAfterDelay returns true.
                if (baseballSim.IsPlayOverBallCaughtOnFly()) {
                    if (fieldingManager.TossBallInFromOutfieldIfApprpriateAfterDelay(iFieldingPlayerWithBall)) {
                        cameraManager.SwitchToFreezeMode();
                        bCameraTrackingRunner = false;
                        iIndexRunnerCameraTracking = 0;
                    }
                    SetState(STATE_END_OF_PLAY);
                }
                else {
                    // If the play is not over, it waits either for a key runner to finish or for
                    // the next fielding play, depending on the simulation.
                    if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                        SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                    }
                    else {
                        SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                    }
                }
                break;

            case STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR:
            case STATE_REACT_TO_FLY_BALL_ERROR:
                // Both error-reaction states last one frame, then wait for the errored ball to be
                // picked up.
                SetState(STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED);
                break;

            case STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED:
                if (bBallFieldedOrCaught) {
                    bBallFieldedOrCaught = false;

                    // For these error results, infielders are moved off the running lanes. Only
                    // ErrorOneBaseOnPopUp passes the index of the fielder holding the ball instead
                    // of -1.
                    if (baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnFlyBall
                            || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp
                            || baseballSim.hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall
                            || baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError) {
                        if (baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp) {
                            fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, iFieldingPlayerWithBall);
                        }
                        else {
                            fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
                        }
                    }

                    // If the play is neither over nor waiting on a runner, the state stays as it
                    // is. Because the caught flag was already cleared, it then waits for the next
                    // fielding event.
                    if (baseballSim.IsPlayOverErroredBallRetrieved()) {
                        SetState(STATE_END_OF_PLAY);
                    }
                    else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                        SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                    }
                }
                break;

            case STATE_HIT_FIELDED_IN_OUTFIELD:

                if (baseballSim.IsPlayOverHitFieldedInOutfield()) {
                    // A plain Single clears the infielders only when first and second are both
                    // empty. Its two runner-advance variants always clear them.
                    if (baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase
                            || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases
                            || (baseballSim.hitResult == BaseballSim.EHitResult.Single && !AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2))) {
                        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
                    }
                    SetState(STATE_END_OF_PLAY);
                }
                else if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                    // For extra-base hits, and for a Double with first base empty, infielders are
                    // cleared before waiting for the key runner.
                    if (baseballSim.hitResult == BaseballSim.EHitResult.Triple
                            || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore
                            || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases
                            || (baseballSim.hitResult == BaseballSim.EHitResult.Double && !AppManager.Instance.ActiveGame.ManOnBase(1))
                            || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases) {
                        fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
                    }
                    SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                }
                else {
                    SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                }
                break;

            case STATE_HIT_FIELDED_IN_INFIELD:
                if (baseballSim.IsPlayOverHitFieldedInInfield()) {
                    SetState(STATE_END_OF_PLAY);
                }
                else {
                    // The touched-base index picks the next state: 1, 2 and 3 go to those bases,
                    // and any other value goes to home.
                    if (bFielderTouchingBaseWithBall) {
                        bFielderTouchingBaseWithBall = false;

                        if (iBaseTouchedByFielder == 1) {
                            SetState(STATE_FIELDED_BALL_AT_FIRST_BASE);
                        }
                        else if (iBaseTouchedByFielder == 2) {
                            SetState(STATE_FIELDED_BALL_AT_SECOND_BASE);
                        }
                        else if (iBaseTouchedByFielder == 3) {
                            SetState(STATE_FIELDED_BALL_AT_THIRD_BASE);
                        }
                        else {
                            SetState(STATE_FIELDED_BALL_AT_HOME);
                        }
                    }
                    else {
                        SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                    }
                }

                break;

            case STATE_WAITING_FOR_INFIELD_CUT_THROW_TO_MEET_RUNNER_TO_SWITCH_CAMERAS:
                // This countdown delays the camera cut until the throw and the runner meet. Then
                // it cuts to the base-1 closeup.
                preCutToBaseTime -= Time.deltaTime;
                if (preCutToBaseTime <= 0) {
                    cameraManager.SwitchToBaseCloseup(1);
                    SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                }
                break;

            case STATE_WAIT_FOR_BALL_TO_BE_THROWN_TO_FIRST_OR_PICKED_UP_FOR_IN_PLAY_DOUBLE_AND_TRIPLE_PICTURES:
                // This uses the same base routing as the infield case. An error goes to the
                // grounder/throwing error reaction. With neither flag set, the state holds.
                if (bFielderTouchingBaseWithBall) {
                    bFielderTouchingBaseWithBall = false;

                    if (iBaseTouchedByFielder == 1) {
                        SetState(STATE_FIELDED_BALL_AT_FIRST_BASE);
                    }
                    else if (iBaseTouchedByFielder == 2) {
                        SetState(STATE_FIELDED_BALL_AT_SECOND_BASE);
                    }
                    else if (iBaseTouchedByFielder == 3) {
                        SetState(STATE_FIELDED_BALL_AT_THIRD_BASE);
                    }
                    else {
                        SetState(STATE_FIELDED_BALL_AT_HOME);
                    }
                }
                else if (bBallErrored) {
                    bBallErrored = false;
                    SetState(STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR);
                }
                break;

            case STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE: {
                    // A pending camera cut to a runner runs down its own timer first. The
                    // end-of-play checks in the else branch are not reached until the cut is done.
                    if (bNeedInPlayCameraCutToRunner) {
                        inPlayCameraCutToRunnerTime -= Time.deltaTime;
                        if (inPlayCameraCutToRunnerTime <= 0) {
                            // Operator precedence groups this as (!isStealing && !isPickoff) ||
                            // balk. A balk on a pickoff therefore follows a runner, the same as an
                            // ordinary play.
                            if (!isStealing && !isPickoff || baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff) {
                                // An index of 0 follows the batter, and 1 and 2 follow those
                                // runners. Every other value follows the runner on third. The
                                // tracking index mirrors the choice for the later IsImportant
                                // checks.
                                if (iKeyRunnerCameraShouldFollow == 0) {
                                    cameraManager.FollowPlayer(fieldingManager.Batter);
                                    bCameraTrackingRunner = true;
                                    iIndexRunnerCameraTracking = 0;
                                }
                                else if (iKeyRunnerCameraShouldFollow == 1) {
                                    cameraManager.FollowPlayer(fieldingManager.FirstBaseRunner);
                                    bCameraTrackingRunner = true;
                                    iIndexRunnerCameraTracking = 1;
                                }
                                else if (iKeyRunnerCameraShouldFollow == 2) {
                                    cameraManager.FollowPlayer(fieldingManager.SecondBaseRunner);
                                    bCameraTrackingRunner = true;
                                    iIndexRunnerCameraTracking = 2;
                                }
                                else {
                                    cameraManager.FollowPlayer(fieldingManager.ThirdBaseRunner);
                                    bCameraTrackingRunner = true;
                                    iIndexRunnerCameraTracking = 3;
                                }
                            }
                            else {
                                // For a steal or a pickoff, the camera cuts to a base closeup
                                // instead of following a runner: closeup 3 when the runner is
                                // going to second, otherwise closeup 2.
                                iIndexRunnerCameraTracking = iKeyRunnerCameraShouldFollow;
                                if (iIndexRunnerCameraTracking == 2)//if runner is stealing 2nd
                                {
                                    cameraManager.SwitchToBaseCloseup(3);
                                }
                                else {
                                    cameraManager.SwitchToBaseCloseup(2);
                                }
                            }

                            // Clearing the flag and timer makes the cut happen once. Later frames
                            // fall through to the runner-completion check.
                            bNeedInPlayCameraCutToRunner = false;
                            inPlayCameraCutToRunnerTime = 0;
                        }
                    }
                    else if ((iIndexRunnerCameraTracking == 0 && !fieldingManager.Batter.IsImportant
                            || (iIndexRunnerCameraTracking == 1 && !fieldingManager.FirstBaseRunner.IsImportant)
                            || (iIndexRunnerCameraTracking == 2 && !fieldingManager.SecondBaseRunner.IsImportant)
                            || (iIndexRunnerCameraTracking == 3 && !fieldingManager.ThirdBaseRunner.IsImportant))
                       ) {
                        // The play waits until the tracked runner is no longer IsImportant. A
                        // tag-out then freezes the camera unless it is already frozen or the
                        // result is OutGoingForExtraBase.
                        if (baseballSim.WasPlayJustATagOut() && cameraManager.state != CameraManager.State.Freeze
                           && baseballSim.hitResult != BaseballSim.EHitResult.OutGoingForExtraBase
                           ) {
                            cameraManager.SwitchToFreezeMode();
                            bCameraTrackingRunner = false;
                            iIndexRunnerCameraTracking = 0;
                        }

                        // On a close play, the end of play is held back. The timer counts down
                        // only while it holds at least one frame's time. For example, 0.05 with
                        // frames of 0.033 becomes 0.017, the next frame clears the flag, and the
                        // frame after that makes the call and ends the play.
                        if (bDelayRunnerCompleteToEndOfPlayDueToClosePlay) {
                            if (fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay >= Time.deltaTime) {
                                fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay -= Time.deltaTime;
                            }
                            else {
                                bDelayRunnerCompleteToEndOfPlayDueToClosePlay = false;
                                fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = 0;
                            }
                        }
                        else {
                            // The umpire call is made before the state changes to END_OF_PLAY.
                            PlayUmpRunnerSafeOrOutAsNeededFollowingKeyRunnerGettingToBase();

                            // A balk adds a big cheer at 1.0 above the current crowd volume, on
                            // top of the regular reaction.
                            if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff) {
                                //replace regular crowd cheer with a big cheer
                                soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, soundManager.CrowdCurrentVolume() + 1.0F);
                            }

                            SetState(STATE_END_OF_PLAY);
                        }
                    }
                }
                break;

            case STATE_FIELDED_BALL_AT_FIRST_BASE: {
                    // Base 1 is passed to IsPlayOverWhenBallAtBase. When the play ends, the camera
                    // is frozen and runner tracking cleared only if the infield toss actually
                    // starts.
                    if (baseballSim.IsPlayOverWhenBallAtBase(1)) {
                        if (fieldingManager.StartToTossBallAroundInfieldIfApprpriateAfterDelay(iFieldingPlayerWithBall)) {
                            cameraManager.SwitchToFreezeMode();
                            bCameraTrackingRunner = false;
                            iIndexRunnerCameraTracking = 0;
                        }

                        // A runner safe on a pickoff gets the umpire's safe call. There is a 30%
                        // chance of the announcer line. The crowd reaction is 75% surprise and 25%
                        // boos, both at 0.2 above the current volume.
                        if (baseballSim.hitResult == BaseballSim.EHitResult.SafeOnPickoff) {
                            //AUDIO ANNOUNCER IS BEING DRAGGED OFF THE BASE BUT CANNOT GET BACK IN TIME
                            soundManager.PlayUmpSafeAfterBriefDelay(Vector3.zero);
                            if (UnityEngine.Random.Range(0f, 1f) < 0.3f) {
                                soundManager.PlayAnnouncerHeGetsBackAfterBriefDelay(Vector3.zero);
                            }
                            // AUDIO CROWD IS SURPRISED OR BOOS
                            if (UnityEngine.Random.Range(0f, 1f) < 0.75f) {
                                soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume() + 0.2f);
                            }
                            else {
                                soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, soundManager.CrowdCurrentVolume() + 0.2f);
                            }
                        }
                        SetState(STATE_END_OF_PLAY);
                    }
                    else {
                        if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                            // On a pickoff that is not over yet, OutOnPickoff sends a relay throw
                            // to get the runner at second. BalkOnPickoff plays the safe call, the
                            // announcer, the surprise and the big cheer, and shows the balk text.
                            if (isPickoff) {
                                if (baseballSim.hitResult == BaseballSim.EHitResult.OutOnPickoff) {
                                    fieldingManager.DoPickoffRelayThrowToNailRunnerAtSecond();
                                }
                                else if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff) {
                                    //AUDIO ANN/CROWD w/BalkOnPickoff
                                    //		voices: ANNOUNCER: oh my
                                    //		sound fx: CROWD: ahh surprised yell
                                    soundManager.PlayUmpSafeAfterBriefDelay(Vector3.zero);
                                    soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
                                    soundManager.PlayAudioSource(AudioCrowdSurprise, 0.1f, soundManager.CrowdCurrentVolume() + 1.0F);
                                    //replace regular crowd cheer with a big cheer
                                    soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, soundManager.CrowdCurrentVolume() + 1.0F);

                                    //-show "Balk Called!" under scoreboard (use HUDController.Instance.ShowText)
                                    HUDController.Instance.ShowText(Strings.GetString("Balk Called!"), null);
                                }
                            }
                            SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                        }
                        else {
                            SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                        }
                    }
                }
                break;

            case STATE_FIELDED_BALL_AT_SECOND_BASE: {
                    // Second base uses the same pattern as first, without the toss or the pickoff
                    // handling.
                    if (baseballSim.IsPlayOverWhenBallAtBase(2)) {
                        SetState(STATE_END_OF_PLAY);
                    }
                    else {
                        if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                            SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                        }
                        else {
                            SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                        }
                    }
                }
                break;

            case STATE_FIELDED_BALL_AT_THIRD_BASE: {
                    // Third base repeats the same pattern with index 3.
                    if (baseballSim.IsPlayOverWhenBallAtBase(3)) {
                        SetState(STATE_END_OF_PLAY);
                    }
                    else {
                        if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                            SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                        }
                        else {
                            SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                        }
                    }
                }
                break;

            case STATE_FIELDED_BALL_AT_HOME: {
                    // Home is passed to IsPlayOverWhenBallAtBase as base 4.
                    if (baseballSim.IsPlayOverWhenBallAtBase(4)) {
                        SetState(STATE_END_OF_PLAY);
                    }
                    else {
                        if (baseballSim.DoesPlayNeedRunnerToCompleteBeforeItsOver()) {
                            SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                        }
                        else {
                            SetState(STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE);
                        }
                    }
                }
                break;

            case STATE_WAITING_FOR_SIMULATION_TO_FINISH:

                // This state plays an at-bat through the simulation with no pitch shown. Daily
                // challenge progress is updated before the batter and pitcher are looked up.
                UpdateCumulativeDailyChallenges();

                PlayerData batterData, pitcherData;
                TeamData batterTeam;
                // In the top half, the visiting team bats against the home team's pitcher. In the
                // bottom half it is the reverse. The batter is the id at NextBatterSlot in the
                // batting order.
                if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
                    batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
                    pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
                    batterTeam = AppManager.Instance.ActiveGame.VisitingTeam;
                }
                else {
                    batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
                    pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
                    batterTeam = AppManager.Instance.ActiveGame.HomeTeam;
                }


                // The extra-base check is given didRunsScore from the previous simulated play. A
                // simulated yes runs only the runner play and ends with false. A no runs a normal
                // at-bat that ends with true.
                if (baseballSim.ShouldUserGetChoiceForExtraBase(didRunsScore)) {
                    bool bRunnerRunsForExtraBase = baseballSim.SimulateDecisionForRunnerExtraBaseChoice();
                    if (bRunnerRunsForExtraBase) {
                        didRunsScore = baseballSim.SimulateRunnerExtraBase(batterData);
                        HandleEndOfSimulatedBatterOrOtherPlay(false);
                    } else {
                        didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(batterData, pitcherData);
                        HandleEndOfSimulatedBatterOrOtherPlay(true);
                    }
                }
                else if (baseballSim.ShouldUserGetChoiceForSteal() || baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForBunt()) {
                    // Each choice is simulated only when it is offered and is otherwise false. The
                    // outcome is taken in order of priority: steal, then pinch hitter, then bunt,
                    // then a normal at-bat.
                    bool bRunnerStealsBase, bPinchHitterForBatter;
                    string newBatter;

                    if (baseballSim.ShouldUserGetChoiceForSteal()) {
                        bRunnerStealsBase = baseballSim.SimulateDecisionForStealChoice(batterData);
                    }
                    else {
                        bRunnerStealsBase = false;
                    }

                    if (baseballSim.ShouldUserGetChoiceForPinchHitter()) {
                        newBatter = baseballSim.SimulateDecisionForPinchHitterChoice(batterTeam);
                        // The string "-1" is the marker for no pinch hitter.
                        bPinchHitterForBatter = (newBatter != "-1");
                    }
                    else {
                        bPinchHitterForBatter = false;
                    }

                    bool bBuntingForBatter;
                    if (baseballSim.ShouldUserGetChoiceForBunt()) {
                        bBuntingForBatter = baseballSim.SimulateDecisionForBuntChoice(batterData);
                    }
                    else {
                        bBuntingForBatter = false;
                    }

                    if (bRunnerStealsBase) {
                        didRunsScore = baseballSim.SimulateSteal(batterData);
                        HandleEndOfSimulatedBatterOrOtherPlay(false);
                    }
                    else if (bPinchHitterForBatter) {
                        // The pinch-hitter decision is simulated again here instead of reusing the
                        // first result. If this second call returns "-1", the original batter
                        // takes the at-bat.
                        newBatter = baseballSim.SimulateDecisionForPinchHitterChoice(batterTeam);
                        if (newBatter != "-1") {
                            batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(newBatter);
                            baseballSim.ManualPutInPinchHitter(batterData, batterTeam);
                        }
                        didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(batterData, pitcherData);
                        HandleEndOfSimulatedBatterOrOtherPlay(true);
                    }
                    else if (bBuntingForBatter) {
                        didRunsScore = baseballSim.SimulateBuntForBatterAndPitcher(batterData, pitcherData);
                        HandleEndOfSimulatedBatterOrOtherPlay(true);
                    }
                    else {
                        didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(batterData, pitcherData);
                        HandleEndOfSimulatedBatterOrOtherPlay(true);
                    }
                }
                else {
                    didRunsScore = baseballSim.SimulateAtBatForBatterAndPitcher(batterData, pitcherData);
                    HandleEndOfSimulatedBatterOrOtherPlay(true);
                }
                
                break;

            case STATE_END_OF_PLAY: {

                    //batter might have choice..have big lead, just drive in run cases...as was ALREADY decided
                    if (baseballSim.ShouldUserGetChoiceForExtraBase(didRunsScore)) {
                        HUDController.Instance.HidePlayResult();
                        ballLandTime = 0f;
                        //store a generic game result in case data is saved while deciding if batter or runner should take extra base
                        StoreGameSilent(false);

                        SetState(STATE_DECIDE_RUNNER_EXTRA_BASE);
                    }
                    else {

                        //if end of play camera cut is enabled
                        if (bConsiderEndOfPlayCameraCut) {
                            // The post-play camera cut is tried once, when its timer runs out.
                            // Clearing the flag stops further attempts.
                            postPlayCameraCutTime -= Time.deltaTime;

                            if (postPlayCameraCutTime <= 0) {
                                DoPostPlayCameraCutIfApplicable();
                                bConsiderEndOfPlayCameraCut = false;
                            }
                        }

                        //just wait for the ball to land (so that when can do dependent play sequencing on fielders making a play)	
                        //then setup to run out the ball rest of the play along with msg explaining result
                        ballLandTime -= Time.deltaTime;
                        // Once ballLandTime is at or below zero, the result is hidden, the play
                        // end is handled and the result is reported. These calls repeat on each
                        // frame that the state is still END_OF_PLAY.
                        if (ballLandTime <= 0) {
                            HUDController.Instance.HidePlayResult();
                            HandleHitBallPlayEnd(false);
                            GameAnalytics.ReportPlayResult(baseballSim.hitResult);
                        }
                    }
                }
                break;

            case STATE_WAITING_FOR_BALL_TO_POP_FAR_BEHIND_PLATE:
                // A strikeout or walk ends the play. A walk with any runner on base also dims the
                // scoreboard.
                if (baseballSim.IsHitResultAStrikeoutOrWalk()) {
                    if (baseballSim.hitResult == BaseballSim.EHitResult.Walk) {
                        if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)) {
                            HUDController.Instance.DimScoreboard(true);
                        }
                    }

                    SetState(STATE_END_OF_PLAY);
                }
                else {
                    // Otherwise, a steal attempt or a wild pitch or passed ball updates the
                    // follow-up states. Any other result leaves the state unchanged.
                    if (IsStealing) {
                        UpdateStatesAfterPitchOnStealAttempt();
                    }
                    else if (baseballSim.hitResult == BaseballSim.EHitResult.WildPitch || baseballSim.hitResult == BaseballSim.EHitResult.PassedBall) {
                        UpdateStatesAfterWildPitchOrPassedBall();
                    }
                }
                break;

            case STATE_WAIT_FOR_BATTER_TO_RUN_TO_1B_BEFORE_WALK:
                // hitByPitchTime is reused here as the countdown before the batter heads to first.
                hitByPitchTime -= Time.deltaTime;

                if (hitByPitchTime < 0) {
                    // Setting bNeedInPlayCameraCutToRunner makes the key-runner state run its
                    // cut-timer branch first. Once inPlayCameraCutToRunnerTime reaches zero, that
                    // branch picks the runner to follow from iKeyRunnerCameraShouldFollow.
                    cameraManager.FollowPlayer(fieldingManager.Batter);
                    bNeedInPlayCameraCutToRunner = true;
                    SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
                }
                break;
        }

        // This runs after every state update on frames that are not loading, so a runner can score
        // during any in-play state.
        CheckIfWeShouldShowARunnerScoresMessage();

        // This also runs every non-loading frame, after the run-scored message check.
        IfCameraFollowingBaserunnerWhoScoresFreezeCamera();

    }

    /// <summary>
    /// The message is shown only when the camera is not following the lead runner being checked.
    /// That covers following the ball, a frozen camera, the rotating freeze, or following a
    /// different runner.
    /// </summary>
    public void CheckIfWeShouldShowARunnerScoresMessage() {
        if (cameraManager.state == CameraManager.State.FollowingBall || cameraManager.state == CameraManager.State.Freeze
          || cameraManager.state == CameraManager.State.FreezeButRotateToKeepBallOnScreen
          || (cameraManager.state == CameraManager.State.FollowingPlayer && iIndexRunnerCameraTracking != iLeadRunnerToCheckIfScored)) {
            switch (state) {
                // Only these in-play states can show a run-scored message. Every other state falls
                // to default and does nothing.
                case STATE_HIT_FIELDED_IN_INFIELD:
                case STATE_HIT_FIELDED_IN_OUTFIELD:
                case STATE_FIELDED_BALL_AT_FIRST_BASE:
                case STATE_FIELDED_BALL_AT_SECOND_BASE:
                case STATE_FIELDED_BALL_AT_THIRD_BASE:
                case STATE_FIELDED_BALL_AT_HOME:
                case STATE_WAIT_FOR_BALL_TO_BE_THROWN_TO_FIRST_OR_PICKED_UP_FOR_IN_PLAY_DOUBLE_AND_TRIPLE_PICTURES:
                case STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE:
                case STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR:
                case STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED:
                case STATE_REACT_TO_FLY_BALL_ERROR:
                case STATE_PLAY_SEQUENCE_IN_PROGRESS:
                {
                        // When the lead runner scores, the message names that runner.
                        // iLeadRunnerToCheckIfScored then drops to the next occupied base, read
                        // from the current scoreboard. For example, with runners on first and
                        // third: third scores, second is empty, so the index becomes 1, and when
                        // first scores it becomes 0.
                        if (baseballSim.ShouldWeShowARunScoresMessageForBaserunner(iLeadRunnerToCheckIfScored)) {
                            string strMsg;
                            string playerLastNameThatScored;
                            if (iLeadRunnerToCheckIfScored == 3) {
                                // The surname comes from the player id in the third-base slot of
                                // the scoreboard.
                                playerLastNameThatScored = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
                                //use string to resources
                                strMsg = string.Format(Strings.GetString("{0} scores from 3rd!"), playerLastNameThatScored);

                                //show next MOST RESPONSIBLE PLAYER
                                if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
                                    // After a runner scores from third, second is preferred, then
                                    // first, and 0 when neither is occupied.
                                    iLeadRunnerToCheckIfScored = 2;
                                }
                                else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                                    iLeadRunnerToCheckIfScored = 1;
                                }
                                else {
                                    iLeadRunnerToCheckIfScored = 0;
                                }
                            }
                            else if (iLeadRunnerToCheckIfScored == 2) {
                                // From second, the next lead is first if it is occupied, and
                                // otherwise 0.
                                playerLastNameThatScored = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
                                //use string to resources
                                strMsg = string.Format(Strings.GetString("{0} scores from 2nd!"), playerLastNameThatScored);

                                //show next MOST RESPONSIBLE PLAYER
                                if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                                    iLeadRunnerToCheckIfScored = 1;
                                }
                                else {
                                    iLeadRunnerToCheckIfScored = 0;
                                }
                            }
                            else {
                                // This branch covers every index other than 3 and 2. It always
                                // names the runner on first and resets the lead index to 0.
                                playerLastNameThatScored = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).Lastname;
                                //use string to resources							
                                strMsg = string.Format(Strings.GetString("{0} scores from 1st!"), playerLastNameThatScored);

                                iLeadRunnerToCheckIfScored = 0;
                            }
                            // The formatted message is shown as small HUD text, with false passed
                            // as the second argument.
                            HUDController.Instance.ShowSmallText(strMsg, false);
                        }
                    }
                    break;

                default:
                break;
            }
        }
    }
}
