/*
 * Drives one fielder as a Unity component. Public commands such as CatchBall, FieldHardGrounder,
 * CoverBase or ThrowBallToBaseAfterDelay set a PlayerState, a target ball and a run goal, and
 * Update then advances that state each frame. Movement is integrated separately in FixedUpdate
 * through UpdateRunning, which eases speed toward goalSpeed and steers toward goalPos. LateUpdate
 * turns the body toward the facing goal. UpdateBallTracking runs at the start of every Update: it
 * predicts when the ball reaches the glove, picks a catch style, raises or lowers the hands and
 * takes the catch through ForceBallToPlayer. Outcomes are reported by writing flags and indices on
 * GameplayManager.Instance, and ModelInfo must be set (SetBodyType does this) before InitPosition
 * or any animation call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// π rad/s. UpdateRunning turns at this rate up to 12 ft/s, and both SetFacing overloads use it
    /// as the lowest facing turn rate.
    /// </summary>
    public const float ANGULAR_SPEED_MAX = Mathf.PI;
    public const float RUNNING_TURN_TIME = 1f;
    public const float MAX_ACCEL_FEET_PER_SECOND_SUPER_SUPER_FAST = 45f;
    public const float MAX_ACCEL_FEET_PER_SECOND_SUPER_FAST = 35f;
    public const float MAX_ACCEL_FEET_PER_SECOND_ALMOST_SUPER_FAST = 22f;
    public const float MAX_ACCEL_FEET_PER_SECOND_FAST = 13.5f;
    public const float MAX_ACCEL_FEET_PER_SECOND_SLOW = 12f;
    public const float FRICTION_FEET_PER_SECOND_WHEN_CHANGING_DIR = 18f;
    /// <summary>
    /// Default braking rate. RunTo resets currentDecel to this on every call, and StopRunning(bool)
    /// brakes with it.
    /// </summary>
    public const float FRICTION_FEET_PER_SECOND_TO_A_STOP = 30f;
    /// <summary>
    /// Braking rate used by StopRunningGradual.
    /// </summary>
    public const float FRICTION_FEET_PER_SECOND_TO_A_STOP_GRADUAL = 10f;
    public const float FRICTION_FEET_PER_SECOND_SLIDE = 80f;
    private const float CATCHING_DISTANCE = 5f;
    public const float SUPER_SLOW_SPEED = 12f;
    public const float SLOW_SPEED = 17f;
    public const float MEDIUM_SPEED = 25.5f;
    public const float FAST_SPEED = 35f;
    public const float A_LITTLE_ABOVE_FAST_SPEED = 42f;
    /// <summary>
    /// Cap on the height passed to CurrentLandingPoint by InitCatchBallRunning,
    /// InitMoveALittleTowardCatchingBallRunning, UpdateBackupCatchingBallRunning and SetUpRelayMan;
    /// each uses min(peak elevation, 7).
    /// </summary>
    public const float TYPICAL_CATCH_HEIGHT = 7f;
    /// <summary>
    /// Height of the aim point for a normal ThrowBallToBaseNow; a bad throw replaces it with 1 ft
    /// or HIGH_THROW_Y_CATCH_HEIGHT.
    /// </summary>
    public const float THROW_TO_BASE_OR_FIELDER_CATCH_HEIGHT = 4f;
    public const float HIGH_THROW_Y_CATCH_HEIGHT = 6.5f;
    public const float LOW_THROW_Y_CATCH_HEIGHT = 2f;
    /// <summary>
    /// ThrowBall uses SLOW for targets within 50 ft and FAST beyond. ThrowBallToBaseNow compares
    /// its speed with SLOW to decide how a bad throw misses.
    /// </summary>
    public const float THROW_BALL_SPEED_SLOW = 75f;
    public const float THROW_BALL_SPEED_TYPICAL = 120f;
    public const float THROW_BALL_SPEED_FAST = 140f;
    public const float THROW_DISTANCE_FAST = 50f;
    /// <summary>
    /// ErrorBallNow aims the deflected ball this many feet from where it was met, launched at
    /// ERROR_BALL_SPEED_NORMAL or ERROR_BALL_SPEED_FAR.
    /// </summary>
    public const float ERROR_BALL_DISTANCE = 2f;
    public const float ERROR_BALL_SPEED_NORMAL = 10f;
    public const float ERROR_BALL_SPEED_FAR = 14f;
    /// <summary>
    /// Pause in seconds before ChaseAndRetrieveBallAfterErrorDelay lets the fielder start chasing.
    /// </summary>
    public const float ERROR_RECOVERY_DELAY = 0.9f;
    /// <summary>
    /// Chance per ThrowBallToBaseNow call that the throw is made high or low even when no bad throw
    /// is forced.
    /// </summary>
    public const float BAD_THROW_CHANCE_ON_NON_ERROR_THROW_TO_BASE = 0.07f;
    public const float PLAYER_RADIUS = 1f;
    public const float CLOSE_ENOUGH_TO_WALL_TO_STOP_A_FIELDER = 5.25f;
    
    private const float RAISE_HANDS_DISTANCE_HIGH = 20f;
    private const float LOWER_HANDS_DISTANCE_HIGH = 25f;
    /// <summary>
    /// WantToRaiseHands raises for a high ball under 0.7 s from contact, while WantToLowerHands
    /// needs over 1 s and over 25 ft. Because the lowering limits are wider than the raising ones,
    /// a ball hovering near one limit cannot toggle the hands every frame.
    /// </summary>
    private const float RAISE_HANDS_TIME_TO_GOAL_HIGH = 0.7f;
    private const float LOWER_HANDS_TIME_TO_GOAL_HIGH = 1f;
    
    private const float RAISE_HANDS_DISTANCE_GROUNDER = 10f;
    private const float LOWER_HANDS_DISTANCE_GROUNDER = 15f;
    private const float RAISE_HANDS_DISTANCE_GOAL_GROUNDER = 10f;
    private const float LOWER_HANDS_DISTANCE_BALL_GROUNDER = 6f;
    
    private const float RAISE_HANDS_TIME_TO_GOAL_MEDIUM = 0.3f;
    private const float LOWER_HANDS_TIME_TO_GOAL_MEDIUM = 0.4f;
    
    private const float RAISE_HANDS_TIME_TO_GOAL_GROUNDER = 0.3f;
    private const float LOWER_HANDS_TIME_TO_GOAL_GROUNDER = 0.4f;
    
    private const float MED_CATCH_TIME = 0.3f;
    /// <summary>
    /// Shortest wait RaiseHands gives a ground catch before ShouldCatchBall may accept it.
    /// </summary>
    private const float LOW_CATCH_TIME = 0.3f;
    /// <summary>
    /// Seconds a newly caught ball is held before IsCatchingFinished lets Update leave the catching
    /// state.
    /// </summary>
    private const float CATCH_FINISH_TIME = 0.1f;
    /// <summary>
    /// Seconds before release at which the overhand throw or toss animation starts. The
    /// AboutToThrow states fire it on the frame throwDelayTimer passes this mark.
    /// </summary>
    private const float THROW_FIELDING_TIME = 0.4f;
    private const float TOSS_FIELDING_TIME = 0.4f;
    
    /// <summary>
    /// Feet between body centre and glove for each catch style. TimeToBallContact subtracts them
    /// from the distance to the ball, WantToLowerHands subtracts them along the running direction,
    /// and OffsetGoalByHandsPositionForPickingUp shifts run goals by the low, medium and high
    /// values.
    /// </summary>
    private const float HANDS_OFFSET_LOW_CATCH = 2f;
    private const float HANDS_OFFSET_MED_CATCH = 1f;
    private const float HANDS_OFFSET_STRETCH_CATCH = 3f;
    private const float HANDS_OFFSET_HIGH_CATCH = 1f;
    
    /// <summary>
    /// Gap kept from the wall. InitCatchBallRunning, PursueExtraBaseHit and a primary PursueHomeRun
    /// stop this far short of it.
    /// </summary>
    private const float CLOSE_DISTANCE_TO_WALL_WHERE_PLAYER_SHOULD_STOP = 2.5f;
    /// <summary>
    /// A secondary PursueHomeRun fielder stops this far short of the wall instead.
    /// </summary>
    private const float FAR_DISTANCE_FROM_WALL_WHERE_SECONDARY_PLAYER_SHOULD_STOP = 40f;

    /// <summary>
    /// Once a wanted ball is this many seconds or less from contact, UpdateBallTracking begins the
    /// catch: it fixes the facing point and starts the timeTillOkToCatch countdown.
    /// </summary>
    private const float TIME_CATCH_SETUP = 1f;

    /// <summary>
    /// The active body model. InitPosition, the animation helpers and the accessory methods
    /// dereference it.
    /// </summary>
    [System.NonSerialized]
    public PlayerModelInfo ModelInfo;
    /// <summary>
    /// One model per body type, in EBodyType order, filled by AddBodyType; only the one chosen by
    /// SetBodyType is active.
    /// </summary>
    [System.NonSerialized]
    public List<PlayerModelInfo> BodyTypeModels = new List<PlayerModelInfo>();
    /// <summary>
    /// Starts at -1 so the first SetBodyType call always activates a model, whatever index it
    /// picks.
    /// </summary>
    private int currentBodyTypeIndex = -1;

    /// <summary>
    /// Kept so UpdateAccessories can move the hat and glove onto a newly chosen body model.
    /// </summary>
    protected GameObject hatInstance;
    protected GameObject gloveInstance;
    private PlayerData data;
    /// <summary>
    /// Set by the public command methods and advanced by Update, which has a branch for most values
    /// and a default branch for the rest.
    /// </summary>
    private Player.PlayerState state;
    private Player.FacingState facingState;
    /// <summary>
    /// Written by FixedUpdate from UpdateRunning: true once speed is exactly zero and no start
    /// delay is pending. Read by Update's GoToRelayLocation and default branches.
    /// </summary>
    private bool finishedRunning = true;
    /// <summary>
    /// RunTo writes the goal fields; UpdateRunning reads them each physics step and re-aims
    /// goalDirection at goalPos after every move until the run counts as finished.
    /// </summary>
    protected Vector3 goalPos;
    protected float goalSpeed;
    protected Vector3 goalDirection;
    protected Vector3 currentDirection;
    /// <summary>
    /// Feet per second along currentDirection; also fed to the animator's Speed parameter every
    /// frame.
    /// </summary>
    public float currentSpeed;
    protected float currentAccel;
    protected float currentDecel;
    /// <summary>
    /// Start delay in seconds; RunTo sets it only when the fielder is standing still, and
    /// UpdateRunning does nothing else until it runs out.
    /// </summary>
    protected float runningDelayTimer;
    /// <summary>
    /// Seconds left in a feint before the fielder becomes relay man or stops.
    /// </summary>
    protected float behaviorExpireTimer;
    /// <summary>
    /// With shouldDecelToGoal the fielder brakes inside its stopping distance and snaps onto the
    /// goal; with shouldStopAtGoal it snaps and stops on arrival.
    /// </summary>
    protected bool shouldDecelToGoal;
    protected bool shouldStopAtGoal;
    /// <summary>
    /// True once the current run has arrived or been stopped urgently; several Update branches wait
    /// on it.
    /// </summary>
    protected bool currentRunningTaskFinished;
    /// <summary>
    /// Seconds left before ChaseBallAfterDelay turns into ChaseAndRetrieveBall.
    /// </summary>
    protected float chasingDelay;
    /// <summary>
    /// Counts down to the moment a scheduled throw is released.
    /// </summary>
    protected float throwDelayTimer;
    /// <summary>
    /// Chooses the toss animation instead of the overhand one; set by the throw schedulers from the
    /// distance to the base.
    /// </summary>
    protected bool useToss;
    protected Vector3 goalFacing = Vector3.forward;
    protected Vector3 currentFacing = Vector3.forward;
    /// <summary>
    /// Radians per second at which UpdateFacing turns the body; set by SetFacing.
    /// </summary>
    protected float facingTransitionSpeed = Mathf.PI;
    /// <summary>
    /// ballToCatch is the ball being tracked or chased; caughtBall is set only while the ball is
    /// actually held.
    /// </summary>
    private Ball ballToCatch;
    private Ball caughtBall;
    [System.NonSerialized]
    public Transform BallCarryingPoint;
    protected Transform cachedTransform;
    /// <summary>
    /// Throw parameters stored by the throw schedulers and read when Update releases the throw.
    /// </summary>
    private float fSpeedForThrowToBase;
    private int iBaseToThrowTo;
    private bool bForceBadThrow;
    /// <summary>
    /// Mirrors the animator's TagPose flag; when set, a caught throw turns the fielder toward that
    /// base's tag facing point.
    /// </summary>
    private bool tagPose;
    /// <summary>
    /// Written into GameplayManager.Instance.iFieldingPlayerWithBall whenever this fielder catches,
    /// errors or holds the ball.
    /// </summary>
    public int iFieldingIndex;

    /// <summary>
    /// Catch style chosen from the ball's predicted height at contact; it selects the hands offset,
    /// the raise and lower rules, the catch pose and the catch test.
    /// </summary>
    protected enum BallTrackingType
    {
        None,
        High,
        Medium,
        Ground,
        StretchMedium,
    }

    /// <summary>
    /// Signed head turn from -1 (full left) to +1 (full right); only its crossings of ±0.05 trigger
    /// head animations.
    /// </summary>
    private float headAngle;
    private BallTrackingType ballTrackingType;
    /// <summary>
    /// When not None, DetermineCurrentBallTrackingType returns this instead of classifying;
    /// InitCatchBallRunning sets High, and a catch or error clears it.
    /// </summary>
    private BallTrackingType forcedBallTrackingType;
    /// <summary>
    /// True while a catch pose is up; RaiseHands, LowerHands and LowerHandsCaughtBall are the only
    /// writers.
    /// </summary>
    private bool handsRaised;
    /// <summary>
    /// True only for real catch attempts; decoy, backup and error states leave it false, so
    /// TryCatchBall is never reached for them.
    /// </summary>
    private bool wantsToCatch;
    /// <summary>
    /// Seconds that must pass before ShouldCatchBall accepts a ground or medium catch; decremented
    /// each frame and clamped at 0.
    /// </summary>
    private float timeTillOkToCatch;
    /// <summary>
    /// Absolute Time.time after which a held ball counts as fully caught.
    /// </summary>
    private float timeCatchingFinishes;
    /// <summary>
    /// Set when a wanted ball comes within TIME_CATCH_SETUP of contact; catching is attempted only
    /// after this.
    /// </summary>
    private bool catchingStarted;
    /// <summary>
    /// Flat position of the ball when catch setup began, used as the point to face when the hands
    /// go up.
    /// </summary>
    private Vector3 catchFacing;
    private BallTrackingType catchType;
    /// <summary>
    /// Drawn by OnDrawGizmos and emptied by InitPosition.
    /// </summary>
    private List<Vector3> targetPoints = new List<Vector3>();

    protected int currentAnimationId;
    /// <summary>
    /// Each value selects a branch of Update; values without a branch share the default one, which
    /// returns to Idle once movement has stopped.
    /// </summary>
    public enum PlayerState
    {
        Idle,
        CatchingBall,
        BackupCatchingBall,
        GoToRelayLocation,
        FieldHardGrounder,
        FieldSofterGrounder,
        HasBallIdle,
        CoverBase,
        RunToFirstBaseWithBall,
        RunToSecondBaseWithBall,
        RunToThirdBaseWithBall,
        RunHomeWithBall,
        CoverFirstAndCatchThrow,
        CoverSecondAndCatchThrow,
        CoverThirdAndCatchThrow,
        CoverHomeAndCatchThrow,
        CoverFirstAndErrorThrow,
        CoverSecondAndErrorThrow,
        CoverThirdAndErrorThrow,
        CoverHomeAndErrorThrow,
        AboutToThrowBallToBase,
        AboutToThrowBallOnBounceToBase,
        InfielderFeignSingleForAShortTime,
        InfielderPursuePseudoCatchOnSingleForAShortTime,
        FieldSofterGrounderPoorly,
        ErrorFlyBall,
        ErrorFlyBallBadly,
        ErrorGroundBall,
        ChaseAndRetrieveBall,
        PursueHomeRun,
        SecondaryPursueHomeRun,
        PursueExtraBaseHit,
        SecondaryPursueExtraBaseHit,
        DelayThenRunToBench,
        ChaseBallAfterDelay,
        RunToLocationThenFaceHomePlate,
        TagOnFirstAfterCatchingThrow,
        TagOnSecondAfterCatchingThrow,
        TagOnThirdAfterCatchingThrow,
        TagOnHomeAfterCatchingThrow,
        InfielderFeignSingleForAShortTimeThenStop,
        MoveALittleTowardCatchingBall,
        CatchPickoffAtFirst,
    }

    /// <summary>
    /// FaceConstantDirection has no case in UpdateGoalFacing, so the vector set by
    /// SetFacing(Vector3) stays fixed.
    /// </summary>
    public enum FacingState
    {
        FaceRunDirection,
        FaceBall,
        FaceHomePlate,
        FacePitchingRubber,
        FaceFirstBase,
        FaceConstantDirection,
    }

    public PlayerData Data
    {
        get
        {
            return this.data;
        }
    }

    public Player.PlayerState State
    {
        get
        {
            return this.state;
        }
    }

    public Player.FacingState Facing
    {
        get
        {
            return this.facingState;
        }
    }

    /// <summary>
    /// Estimates the seconds until the ball is nearest the fielder's glove, in the flat x–z plane.
    /// Returns +∞ with no ball, no tracking type, the ball already held, a flat path missing by
    /// over 4 ft, or closest approach more than 0.2 s past. Example: Ground ball 20 ft straight
    /// ahead moving at 10 ft/s toward the fielder; the 2 ft hands offset leaves 18 ft, so contact
    /// is 18/10 = 1.8 s.
    /// </summary>
    private float TimeToBallContact()
    {
        float result = float.PositiveInfinity;
        if (this.ballToCatch != null)
        {
            if (this.ballTrackingType != BallTrackingType.None)
            {
                if (!this.HasBall())
                {
                    Vector3 v3BallVelocity;
                    v3BallVelocity = this.ballToCatch.CurrentVelocity();
                    if (this.ballTrackingType == BallTrackingType.High)
                    {
                        // For a high ball the fielder's own running velocity is removed, so the
                        // estimate uses relative motion and running toward the ball shortens it.
                        v3BallVelocity -= this.currentDirection * this.currentSpeed;
                    }
                    Vector3 v3Delta;
                    v3Delta = this.ballToCatch.CurrentPosition() - this.cachedTransform.position;
                    // Height is dropped so only flat distance counts; v3BallDir points from the
                    // fielder to the ball.
                    v3Delta.y = 0f;
                    Vector3 v3BallDir;
                    v3BallDir = v3Delta.normalized;
                    if (this.ballTrackingType == BallTrackingType.Ground)
                    {
                        // Each style subtracts how far the glove reaches toward the ball, so
                        // contact is timed to the glove rather than the body centre.
                        v3Delta -= v3BallDir * HANDS_OFFSET_LOW_CATCH;
                    }
                    if (this.ballTrackingType == BallTrackingType.Medium)
                    {
                        v3Delta -= v3BallDir * HANDS_OFFSET_MED_CATCH;
                    }
                    if (this.ballTrackingType == BallTrackingType.StretchMedium)
                    {
                        v3Delta -= v3BallDir * HANDS_OFFSET_STRETCH_CATCH;
                    }
                    if (this.ballTrackingType == BallTrackingType.High)
                    {
                        v3Delta -= v3BallDir * HANDS_OFFSET_HIGH_CATCH;
                    }
                    float x;
                    x = v3Delta.x;
                    float z;
                    z = v3Delta.z;
                    float xAfterOneSecond;
                    // Two points one second apart along the ball's flat path; their difference is
                    // just the flat velocity.
                    xAfterOneSecond = v3Delta.x + v3BallVelocity.x;
                    float zAfterOneSecond;
                    zAfterOneSecond = v3Delta.z + v3BallVelocity.z;
                    float velocityX;
                    velocityX = xAfterOneSecond - x;
                    float velocityZ;
                    velocityZ = zAfterOneSecond - z;
                    float flatSpeed;
                    flatSpeed = Mathf.Sqrt(velocityX * velocityX + velocityZ * velocityZ);
                    float cross;
                    // This works out to x·vz − vx·z; its size divided by flatSpeed is the
                    // perpendicular distance from the fielder to the ball's flat line.
                    cross = x * zAfterOneSecond - xAfterOneSecond * z;
                    float discriminant;
                    // Non-negative exactly when that perpendicular distance is at most 4 ft (16 =
                    // 4²), so a ball passing wider gets +∞.
                    discriminant = 16f * flatSpeed * flatSpeed - cross * cross;
                    if (discriminant >= 0f)
                    {
                        float contactTime;
                        // This is the time at which the ball reaches the point on its line nearest
                        // the fielder, measured along its full flat velocity. A ball that is not
                        // moving counts as reached now only when it is within 4 ft.
                        contactTime = (flatSpeed > 0.001f) ? -(x * velocityX + z * velocityZ) / (flatSpeed * flatSpeed) : ((x * x + z * z <= 16f) ? 0f : float.PositiveInfinity);
                        result = contactTime;
                        // A closest approach up to 0.2 s ago counts as now (0); anything older
                        // means the ball has gone by. High balls are reported 0.05 s early.
                        if (result < -0.2f)
                        {
                            result = float.PositiveInfinity;
                        }
                        else if (result < 0f)
                        {
                            result = 0f;
                        }
                        else if (this.ballTrackingType == BallTrackingType.High)
                        {
                            result -= 0.05f;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Chooses a catch style from the ball's height at the predicted contact. A forced type wins
    /// outright and no ball gives None. Height ≤ 2.5 ft gives Ground and ≤ 6 ft gives Medium;
    /// higher gives High only if the ball is already at 6 ft or more now, otherwise Medium. Medium
    /// becomes StretchMedium within 2 ft of BasePositions[1] or while catching a pickoff.
    /// </summary>
    private Player.BallTrackingType DetermineCurrentBallTrackingType(float timeToContact)
    {
        if (this.forcedBallTrackingType != BallTrackingType.None)
        {
            return this.forcedBallTrackingType;
        }
        if (this.ballToCatch != null)
        {
            // +∞ and other very large estimates mean no usable contact time, so the height is
            // sampled 0.3 s ahead instead.
            if (timeToContact > 100f)
            {
                timeToContact = 0.3f;
            }
            if (this.ballToCatch.GetPosAfterTime((timeToContact < 100f) ? timeToContact : 0.3f).y <= 2.5f)
            {
                return Player.BallTrackingType.Ground;
            }
            if (this.ballToCatch.GetPosAfterTime((timeToContact < 100f) ? timeToContact : 0.3f).y <= 6f)
            {
                // sqrMagnitude < 4 means within 2 ft of BasePositions[1].
                if ((this.cachedTransform.position - FieldingManager.BasePositions[1]).sqrMagnitude < 4f || this.state == Player.PlayerState.CatchPickoffAtFirst)
                {
                    return Player.BallTrackingType.StretchMedium;
                }
                return Player.BallTrackingType.Medium;
            }
            else
            {
                // Example: 7 ft predicted at contact but only 5 ft now, as with a rising throw,
                // gives Medium rather than High.
                if (this.ballToCatch.CurrentPosition().y >= 6f)
                {
                    return Player.BallTrackingType.High;
                }
                if ((this.cachedTransform.position - FieldingManager.BasePositions[1]).sqrMagnitude < 4f || this.state == Player.PlayerState.CatchPickoffAtFirst)
                {
                    return Player.BallTrackingType.StretchMedium;
                }
                return Player.BallTrackingType.Medium;
            }
        }
        else
        {
            return Player.BallTrackingType.None;
        }
    }

    /// <summary>
    /// Decides whether to start a catch pose; only while the hands are down and a ball exists. High
    /// needs the ball within 20 ft flat (400 = 20²) or under 0.7 s away, then also the 10 ft
    /// landing point within 20 ft, under 0.7 s, or the ball below 14 ft. Every other tracked style
    /// raises once contact is under 0.36 s; None never raises.
    /// </summary>
    private bool WantToRaiseHands(float timeToBall)
    {
        if (!this.handsRaised)
        {
            if (this.ballToCatch != null)
            {
                Vector3 v3Delta;
                v3Delta = this.ballToCatch.CurrentPosition() - this.cachedTransform.position;
                v3Delta.y = 0f;
                switch (this.ballTrackingType)
                {
                case Player.BallTrackingType.High:
                    if (v3Delta.sqrMagnitude < 400f || timeToBall < RAISE_HANDS_TIME_TO_GOAL_HIGH)
                    {
                        Vector3 point;
                        point = this.ballToCatch.CurrentLandingPoint(10f);
                        point -= this.cachedTransform.position;
                        point.y = 0f;
                        if (point.sqrMagnitude < 400f || timeToBall < RAISE_HANDS_TIME_TO_GOAL_HIGH || this.ballToCatch.CurrentPosition().y < 14f)
                        {
                            return true;
                        }
                    }
                    break;
                case Player.BallTrackingType.Medium:
                    if (timeToBall < 0.36f)
                    {
                        return true;
                    }
                    break;
                case Player.BallTrackingType.StretchMedium:
                    if (timeToBall < 0.36f)
                    {
                        return true;
                    }
                    break;
                case Player.BallTrackingType.Ground:
                    if (timeToBall < 0.36f)
                    {
                        return true;
                    }
                    break;
                default:
                    {
                        break;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counterpart to WantToRaiseHands with wider limits. The ball is sampled where it will be
    /// after timeTillOkToCatch, minus the glove offset along the fielder's running direction; high
    /// balls use the current position instead. High lowers beyond 25 ft and over 1 s away, Ground
    /// beyond 6 ft and over 0.36 s, Medium and StretchMedium within 15 ft and over 0.36 s.
    /// </summary>
    private bool WantToLowerHands()
    {
        if (this.handsRaised)
        {
            if (this.ballToCatch != null)
            {
                Vector3 v3Delta;
                v3Delta = this.ballToCatch.GetPosAfterTime(this.timeTillOkToCatch) - this.cachedTransform.position;
                if (this.ballTrackingType == BallTrackingType.Ground)
                {
                    v3Delta -= this.currentDirection * HANDS_OFFSET_LOW_CATCH;
                }
                else if (this.ballTrackingType == BallTrackingType.Medium)
                {
                    v3Delta -= this.currentDirection * HANDS_OFFSET_MED_CATCH;
                }
                else if (this.ballTrackingType == BallTrackingType.StretchMedium)
                {
                    v3Delta -= this.currentDirection * HANDS_OFFSET_STRETCH_CATCH;
                }
                else if (this.ballTrackingType == BallTrackingType.High)
                {
                    v3Delta = this.ballToCatch.CurrentPosition() - this.cachedTransform.position;
                }
                float timeToBall;
                // A fresh estimate, independent of the time WantToRaiseHands was given.
                timeToBall = this.TimeToBallContact();
                v3Delta.y = 0f;
                switch (this.ballTrackingType)
                {
                case Player.BallTrackingType.High:
                    if (v3Delta.sqrMagnitude > 625f && timeToBall > LOWER_HANDS_TIME_TO_GOAL_HIGH)
                    {
                        return true;
                    }
                    break;
                case Player.BallTrackingType.Medium:
                    if (v3Delta.sqrMagnitude < 225f && timeToBall > 0.36f)
                    {
                        return true;
                    }
                    break;
                case Player.BallTrackingType.StretchMedium:
                    if (v3Delta.sqrMagnitude < 225f && timeToBall > 0.36f)
                    {
                        return true;
                    }
                    break;
                case Player.BallTrackingType.Ground:
                    if (v3Delta.sqrMagnitude > 36f && timeToBall > 0.36f)
                    {
                        return true;
                    }
                    break;
                default:
                    {
                        break;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True only once the ball has been held longer than CATCH_FINISH_TIME after ForceBallToPlayer.
    /// Update holds the catching states for that moment before reporting the catch.
    /// </summary>
    private bool IsCatchingFinished()
    {
        if (this.HasBall() && Time.time > this.timeCatchingFinishes)
        {
            return true;
        }
        return false;
    }

    protected virtual void Awake()
    {
        // Most position reads and writes in this class go through cachedTransform, so an
        // overriding Awake must still set it.
        this.cachedTransform = base.transform;
    }

    /// <summary>
    /// Parents a model under this player with zero local offset and rotation and a uniform scale of
    /// 17, links it back through Parent, starts it in Base.Idle and hides it. List order must
    /// follow EBodyType, because SetBodyType indexes by the enum's number.
    /// </summary>
    public void AddBodyType(PlayerModelInfo model)
    {
        this.BodyTypeModels.Add(model);
        model.transform.parent = base.transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = new Vector3(17f, 17f, 17f);
        model.Parent = this;
        model.Animator.Play("Base.Idle");
        model.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the model whose list index equals the enum value, clamped to the last model: value 5
    /// with three models picks index 2. Nothing happens if that index is already active. The
    /// outgoing model is set to Base.Idle before hiding; the incoming one starts idle and takes the
    /// hat, glove and carry point.
    /// </summary>
    public virtual void SetBodyType(EBodyType type)
    {
        int bodyTypeIndex;
        bodyTypeIndex = (int)type;
        if (bodyTypeIndex >= this.BodyTypeModels.Count)
        {
            bodyTypeIndex = this.BodyTypeModels.Count - 1;
        }
        if (this.currentBodyTypeIndex != bodyTypeIndex)
        {
            if (this.ModelInfo != null)
            {
                // Runs on the outgoing model, since ModelInfo has not been replaced yet.
                this.PlayAnimation("Base.Idle");
                this.ModelInfo.gameObject.SetActive(false);
            }
            this.ModelInfo = this.BodyTypeModels[bodyTypeIndex];
            this.ModelInfo.gameObject.SetActive(true);
            this.currentBodyTypeIndex = bodyTypeIndex;
            this.PlayAnimation("Base.Idle");
            this.UpdateAccessories();
        }
    }

   
    /// <summary>
    /// Rebinds the carry point and moves any stored hat and glove onto the current ModelInfo.
    /// SetHat and SetGlove read ModelInfo's attach points, so ModelInfo must already be the new
    /// model.
    /// </summary>
    public virtual void UpdateAccessories()
    {
        this.BallCarryingPoint = this.ModelInfo.BallCarryingPoint;
        if (this.hatInstance != null)
        {
            this.SetHat(this.hatInstance);
        }
        if (this.gloveInstance != null)
        {
            this.SetGlove(this.gloveInstance);
        }
    }
    
    public virtual void Init(PlayerData data)
    {
        this.data = data;
    }

    /// <summary>
    /// Drops any held ball and resets to the origin in Idle through InitPosition, which also clears
    /// running, tracking and animator flags.
    /// </summary>
    public virtual void Stop()
    {
        this.ReleaseBall();
        this.InitPosition(Vector3.zero);
    }

    /// <summary>
    /// Sets _MainTex on the first shared material of each SkinnedMeshRenderer under this object.
    /// Editing sharedMaterials changes the material asset itself, so every renderer using it sees
    /// the texture. GetComponentsInChildren without arguments skips inactive objects, so hidden
    /// body models are left out.
    /// </summary>
    public void SetBodyTexture(Texture texture)
    {
        SkinnedMeshRenderer[] componentsInChildren;
        componentsInChildren = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            SkinnedMeshRenderer skinnedMeshRenderer;
            skinnedMeshRenderer = componentsInChildren[i];
            skinnedMeshRenderer.sharedMaterials[0].SetTexture("_MainTex", texture);
        }
    }

    /// <summary>
    /// Attaches the hat at the model's hat point with identity local transform and keeps it for
    /// UpdateAccessories.
    /// </summary>
    public void SetHat(GameObject hat)
    {
        hat.transform.parent = ModelInfo.HatAttachPoint;
        hat.transform.localPosition = Vector3.zero;
        hat.transform.localRotation = Quaternion.identity;
        hat.transform.localScale = Vector3.one;
        hatInstance = hat;
    }

    /// <summary>
    /// Same as SetHat, on the model's left wrist.
    /// </summary>
    public void SetGlove(GameObject glove)
    {
        glove.transform.parent = ModelInfo.LeftWrist;
        glove.transform.localPosition = Vector3.zero;
        glove.transform.localRotation = Quaternion.identity;
        glove.transform.localScale = Vector3.one;
        gloveInstance = glove;
    }

    /// <summary>
    /// Places the fielder on the field surface at worldPos and resets movement, tracking, catch and
    /// animator state to idle. goalPos is set to the new spot so UpdateRunning has no stale target.
    /// </summary>
    public void InitPosition(Vector3 worldPos)
    {
        worldPos.y = FieldingManager.GetFieldY(worldPos);
        this.cachedTransform.position = worldPos;
        this.state = Player.PlayerState.Idle;
        // StopRunning(false) only sets goal speed 0; currentSpeed is zeroed just below so the
        // fielder does not glide away from the new spot.
        this.StopRunning(false);
        this.currentSpeed = 0f;
        this.wantsToCatch = false;
        this.handsRaised = false;
        this.currentRunningTaskFinished = true;
        this.catchingStarted = false;
        this.useToss = false;
        this.goalPos = worldPos;
        this.ballTrackingType = Player.BallTrackingType.None;
        this.forcedBallTrackingType = Player.BallTrackingType.None;
        this.headAngle = 0f;
        this.PlayAnimation("Head.Idle");
        this.PlayAnimation("Hands.Idle");
        this.ModelInfo.Animator.SetFloat("Speed", 0f);
        this.ModelInfo.Animator.ResetTrigger("Hit");
        this.ModelInfo.Animator.ResetTrigger("Miss");
        this.ModelInfo.Animator.ResetTrigger("Contact");
        this.ModelInfo.Animator.SetBool("HasBall", false);
        this.ModelInfo.Animator.SetBool("TagPose", false);
        this.ModelInfo.Animator.SetBool("PitcherCheer", false);
        this.ModelInfo.Animator.SetBool("PitcherDiscourage", false);
        this.tagPose = false;
        this.ModelInfo.Animator.SetBool("ForceUprightStance", false);
        this.targetPoints.Clear();
    }

    /// <summary>
    /// Starts a run toward goal at goal speed speed, reached at accel ft/s²; braking resets to
    /// FRICTION_FEET_PER_SECOND_TO_A_STOP. A goal within about 0.03 ft (√0.001) snaps the fielder
    /// there and keeps the previous goal, speed and finished flag. The delay and an instant heading
    /// apply only from a standstill; a moving fielder keeps its speed and turns gradually in
    /// UpdateRunning.
    /// </summary>
    public void RunTo(Vector3 goal, float speed, float accel, float delaySec, bool shouldDecelToGoal = false, bool shouldStopAtGoal = false)
    {
        Vector3 v3Delta;
        v3Delta = goal - this.cachedTransform.position;
        if (v3Delta.sqrMagnitude < 0.001f)
        {
            this.cachedTransform.position = goal;
        }
        else
        {
            this.goalPos = goal;
            this.goalSpeed = speed;
            this.currentAccel = accel;
            this.currentDecel = FRICTION_FEET_PER_SECOND_TO_A_STOP;
            this.goalDirection = (goal - this.cachedTransform.position).normalized;
            this.shouldDecelToGoal = shouldDecelToGoal;
            this.shouldStopAtGoal = shouldStopAtGoal;
            if (this.currentSpeed == 0f)
            {
                this.runningDelayTimer = delaySec;
                this.currentDirection = this.goalDirection;
            }
            this.currentRunningTaskFinished = false;
        }
    }

    /// <summary>
    /// Overrides the braking rate; it must follow RunTo, which resets it.
    /// </summary>
    public void SetDecelerationRate(float decel)
    {
        this.currentDecel = decel;
    }

    /// <summary>
    /// One physics step of movement, called from FixedUpdate. Returns true when speed is exactly
    /// zero, false while the start delay runs or the fielder is moving.
    /// </summary>
    private bool UpdateRunning(float deltaTime)
    {
        // During the start delay the fielder neither moves nor turns.
        if (this.runningDelayTimer > 0f)
        {
            this.runningDelayTimer -= deltaTime;
            return false;
        }
        // Speed changes linearly and is clamped so it never overshoots goalSpeed.
        if (this.goalSpeed > this.currentSpeed)
        {
            this.currentSpeed += this.currentAccel * deltaTime;
            if (this.currentSpeed > this.goalSpeed)
            {
                this.currentSpeed = this.goalSpeed;
            }
        }
        else if (this.goalSpeed < this.currentSpeed)
        {
            this.currentSpeed -= this.currentDecel * deltaTime;
            if (this.currentSpeed < this.goalSpeed)
            {
                this.currentSpeed = this.goalSpeed;
            }
        }
        if (this.goalDirection != this.currentDirection)
        {
            float maxRadiansDelta;
            maxRadiansDelta = Player.ANGULAR_SPEED_MAX * deltaTime;
            // Turn rate is π rad/s up to 12 ft/s and grows with speed above that; at 35 ft/s it is
            // π·35/12 ≈ 9.2 rad/s.
            if (this.currentSpeed > 12f)
            {
                maxRadiansDelta *= this.currentSpeed / 12f;
            }
            this.currentDirection = Vector3.RotateTowards(this.currentDirection, this.goalDirection, maxRadiansDelta, 0f);
            this.currentDirection.Normalize();
        }
        float stepDistance;
        stepDistance = this.currentSpeed * deltaTime;
        Vector3 position;
        position = this.cachedTransform.position;
        // Distances to the goal are measured with y zeroed; height is snapped to the field
        // separately in Update.
        position.y = 0f;
        if (this.shouldDecelToGoal)
        {
            float stoppingDistance;
            // Braking distance v(v−2)/(2·decel): at 35 ft/s with decel 30 it is 35·33/60 ≈ 19.3
            // ft. Inside it, goal speed drops to 0 at the current braking rate.
            stoppingDistance = this.currentSpeed * (this.currentSpeed - 2f) / this.currentDecel / 2f;
            if ((position - this.goalPos).sqrMagnitude <= stoppingDistance * stoppingDistance)
            {
                this.StopRunning(this.currentDecel);
            }
        }
        
        // Arrival is within two steps (sqrMagnitude ≤ 4·step²). With either stop flag the fielder
        // snaps onto the goal and stops. Without them the run counts as finished but speed is
        // unchanged, and the fielder keeps moving along its last heading because goalDirection is
        // no longer re-aimed below.
        if ((position - this.goalPos).sqrMagnitude <= stepDistance * stepDistance * 4f)
        {
            if (this.shouldDecelToGoal || this.shouldStopAtGoal)
            {
                this.cachedTransform.position = this.goalPos;
                this.StopRunning(true);
                stepDistance = 0f;
            }
            this.currentRunningTaskFinished = true;
        }
        if (stepDistance != 0f)
        {
            this.cachedTransform.position = this.cachedTransform.position + this.currentDirection * stepDistance;
        }
        // Re-aiming after each step lets the fielder curve onto the goal at the limited turn rate.
        if (!this.currentRunningTaskFinished && this.goalPos != this.cachedTransform.position)
        {
            this.goalDirection = (this.goalPos - this.cachedTransform.position).normalized;
        }
        if (this.currentSpeed == 0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An urgent stop zeroes speed and marks the run finished at once; otherwise only goal speed
    /// becomes 0 and UpdateRunning brakes at FRICTION_FEET_PER_SECOND_TO_A_STOP.
    /// </summary>
    protected void StopRunning(bool urgent = false)
    {
        if (urgent)
        {
            this.currentSpeed = 0f;
            this.currentRunningTaskFinished = true;
        }
        this.StopRunning(FRICTION_FEET_PER_SECOND_TO_A_STOP);
    }

    /// <summary>
    /// Brakes at 10 ft/s² but marks the run finished immediately, so states waiting on
    /// currentRunningTaskFinished move on while the fielder is still slowing.
    /// </summary>
    protected void StopRunningGradual()
    {
        this.StopRunning(FRICTION_FEET_PER_SECOND_TO_A_STOP_GRADUAL);
        this.currentRunningTaskFinished = true;
    }
    
    /// <summary>
    /// Sets only the target speed and braking rate; the finished flag is untouched.
    /// </summary>
    protected void StopRunning(float decel)
    {
        this.goalSpeed = 0f;
        this.currentDecel = decel;
    }

    /// <summary>
    /// Switches what the body faces and recomputes goalFacing now. A zero time snaps the rotation;
    /// otherwise the turn rate is angle/time with a floor of π rad/s. Example: 90° in 0.2 s turns
    /// at 7.85 rad/s, while 20° in 0.2 s would be 1.75 rad/s, is raised to π, and takes about 0.11
    /// s.
    /// </summary>
    public void SetFacing(Player.FacingState facing, float transitionTime = 0.2f)
    {
        this.facingState = facing;
        this.UpdateGoalFacing();
        if (Mathf.Approximately(transitionTime, 0f))
        {
            this.currentFacing = this.goalFacing;
            this.cachedTransform.rotation = Quaternion.LookRotation(this.currentFacing, Vector3.up);
        }
        else
        {
            float angleRadians;
            angleRadians = Mathf.Deg2Rad * Vector3.Angle(this.currentFacing, this.goalFacing);
            this.facingTransitionSpeed = angleRadians / transitionTime;
            if (this.facingTransitionSpeed < Player.ANGULAR_SPEED_MAX)
            {
                this.facingTransitionSpeed = Player.ANGULAR_SPEED_MAX;
            }
        }
    }
    
    /// <summary>
    /// Faces a fixed point by switching to FaceConstantDirection. A point within about 0.03 ft flat
    /// of the fielder is ignored, keeping the previous facing state and goal. Rate rules match the
    /// FacingState overload.
    /// </summary>
    public void SetFacing(Vector3 lookAt, float transitionTime = 0.2f)
    {
        Vector3 v3Delta;
        v3Delta = lookAt - this.cachedTransform.position;
        v3Delta.y = 0f;
        if (v3Delta.sqrMagnitude > 0.001f)
        {
            this.goalFacing = v3Delta.normalized;
            this.facingState = Player.FacingState.FaceConstantDirection;
            if (Mathf.Approximately(transitionTime, 0f))
            {
                this.currentFacing = this.goalFacing;
                this.cachedTransform.rotation = Quaternion.LookRotation(this.currentFacing, Vector3.up);
            }
            else
            {
                float angleDegrees;
                angleDegrees = Vector3.Angle(this.currentFacing, this.goalFacing);
                this.facingTransitionSpeed = Mathf.Deg2Rad * angleDegrees / transitionTime;
                if (this.facingTransitionSpeed < Player.ANGULAR_SPEED_MAX)
                {
                    this.facingTransitionSpeed = Player.ANGULAR_SPEED_MAX;
                }
            }
        }
    }
    
    /// <summary>
    /// One-off turn toward ballToCatch's current position; unlike FacingState.FaceBall it does not
    /// follow the ball afterwards. ballToCatch must be set.
    /// </summary>
    public void FaceBallOnce(float transitionTime = 0.2f)
    {
        this.SetFacing(this.ballToCatch.CurrentPosition(), transitionTime);
    }

    /// <summary>
    /// Recomputes goalFacing from facingState each frame. FaceRunDirection changes it only while
    /// moving, so a stopped fielder keeps its last heading. FaceBall follows the fielding manager's
    /// ball, not ballToCatch.
    /// </summary>
    private void UpdateGoalFacing()
    {
        Vector3 lastFacing;
        lastFacing = this.goalFacing;
        switch (this.facingState)
        {
        case FacingState.FaceRunDirection:
            if (this.currentSpeed > 0f)
            {
                this.goalFacing = this.currentDirection;
            }
            break;
        case FacingState.FaceBall:
            this.goalFacing = GameplayManager.Instance.fieldingManager.Ball.CurrentPosition() - this.cachedTransform.position;
            break;
        case FacingState.FaceHomePlate:
            this.goalFacing = FieldingManager.BasePositions[0] - this.cachedTransform.position;
            break;
        case FacingState.FacePitchingRubber:
            this.goalFacing = FieldingManager.PitchingRubberPos - this.cachedTransform.position;
            break;
        case FacingState.FaceFirstBase:
            this.goalFacing = FieldingManager.BasePositions[1] - this.cachedTransform.position;
            break;
        }
        this.goalFacing.y = 0f;
        // A target within 0.1 ft flat gives no usable direction, so the previous goal is kept.
        if (this.goalFacing.sqrMagnitude < 0.01f)
        {
            this.goalFacing = lastFacing;
        }
        if (this.goalFacing.sqrMagnitude > 0.01f)
        {
            this.goalFacing.Normalize();
        }
    }

    /// <summary>
    /// Turns currentFacing toward goalFacing at facingTransitionSpeed and writes the rotation. Runs
    /// from LateUpdate, after Update's state logic may have called SetFacing in the same frame.
    /// </summary>
    private void UpdateFacing(float deltaTime)
    {
        this.UpdateGoalFacing();
        if (this.goalFacing != this.currentFacing)
        {
            float maxRadiansDelta;
            maxRadiansDelta = this.facingTransitionSpeed * deltaTime;
            this.currentFacing = Vector3.RotateTowards(this.currentFacing, this.goalFacing, maxRadiansDelta, 0f);
            this.currentFacing.Normalize();
            this.cachedTransform.rotation = Quaternion.LookRotation(this.currentFacing, Vector3.up);
        }
    }

    /// <summary>
    /// Feeds current speed to the animator's Speed parameter and records the base layer's current
    /// state hash.
    /// </summary>
    private void UpdateAnimationState()
    {
        this.ModelInfo.Animator.SetFloat("Speed", this.currentSpeed);
        this.currentAnimationId = this.ModelInfo.Animator.GetCurrentAnimatorStateInfo(0).nameHash;
    }
   
    /// <summary>
    /// Per-frame ball handling, run at the start of Update. It first tries to complete a catch,
    /// then turns the head toward the ball, then runs one of two flows. Without wantsToCatch
    /// (decoys, backups, errors) the hands go up and down by distance and time. With wantsToCatch,
    /// catch setup starts 1 s before contact, timeTillOkToCatch counts down, and the hands go up
    /// when close.
    /// </summary>
    private void UpdateBallTracking()
    {
        this.timeTillOkToCatch -= Time.deltaTime;
        if (this.timeTillOkToCatch < 0f)
        {
            this.timeTillOkToCatch = 0f;
        }
        // Catching needs all three: the fielder wants the ball, the countdown has run out, and
        // setup has begun. catchingStarted is set only in the wantsToCatch flow below.
        if (this.wantsToCatch && this.timeTillOkToCatch <= 0f && this.catchingStarted && this.TryCatchBall(false))
        {
            return;
        }
        if (this.ballTrackingType != BallTrackingType.None && this.ballToCatch != null)
        {
            float previousHeadAngle;
            previousHeadAngle = this.headAngle;
            Vector3 v3TargetPos;
            v3TargetPos = this.ballToCatch.CurrentPosition() - this.cachedTransform.position;
            v3TargetPos.y = 0f;
            // With the ball almost directly above the fielder no head direction can be derived, so
            // the rest of the frame is skipped.
            if (v3TargetPos.sqrMagnitude < 0.005f)
            {
                return;
            }
            v3TargetPos.Normalize();
            float headTurn;
            // Head turn runs from 0 straight ahead to 1 at 90° or more. The cross product's y is
            // positive when the ball is to the right in Unity's left-handed axes; a ball 45° right
            // gives headAngle +0.5 and layer 2 weight 0.5.
            headTurn = Vector3.Angle(this.goalFacing, v3TargetPos) / 90f;
            if (headTurn > 1f)
            {
                headTurn = 1f;
            }
            float headSide;
            headSide = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(this.goalFacing, v3TargetPos)));
            // While a wanted catch has the hands up, the head is straightened.
            if (this.wantsToCatch && this.handsRaised)
            {
                headTurn = 0f;
                headSide = 1f;
            }
            this.headAngle = headTurn * headSide;
            this.ModelInfo.Animator.SetLayerWeight(2, headTurn);
            // Head start and return animations fire only on crossing the ±0.05 dead zone, not
            // every frame.
            if (this.headAngle > 0.05f)
            {
                if (previousHeadAngle < 0.05f)
                {
                    this.PlayAnimation("Head.TurnRightStart");
                }
            }
            else if (this.headAngle < -0.05f)
            {
                if (previousHeadAngle > -0.05f)
                {
                    this.PlayAnimation("Head.TurnLeftStart");
                }
            }
            else if (previousHeadAngle > 0.05f || previousHeadAngle < -0.05f)
            {
                this.PlayAnimation("Head.Idle");
            }
            if (!this.wantsToCatch)
            {
                if (!this.HasBall())
                {
                    Vector3 v3Delta;
                    v3Delta = this.ballToCatch.CurrentPosition() - this.cachedTransform.position;
                    v3Delta.y = 0f;
                    float timeToContact;
                    timeToContact = this.TimeToBallContact();
                    Player.BallTrackingType trackingType;
                    trackingType = this.DetermineCurrentBallTrackingType(timeToContact);
                    if (!this.handsRaised)
                    {
                        // The type is refreshed only while the hands are down, since
                        // WantToRaiseHands and the pose RaiseHands picks both depend on it.
                        this.ballTrackingType = trackingType;
                        if (this.WantToRaiseHands(timeToContact))
                        {
                            this.RaiseHands();
                            // For low and medium balls the fielder stops dead and turns to the
                            // ball over 0.3 s as the pose starts.
                            if (this.ballTrackingType == BallTrackingType.Ground)
                            {
                                this.StopRunning(true);
                                this.FaceBallOnce(0.3f);
                            }
                            else if (this.ballTrackingType == BallTrackingType.Medium)
                            {
                                this.StopRunning(true);
                                this.FaceBallOnce(0.3f);
                            }
                        }
                    }
                    else if (this.WantToLowerHands())
                    {
                        this.LowerHands();
                        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
                    }
                }
            }
            else if (!this.HasBall())
            {
                // First phase: keep reclassifying until contact is within TIME_CATCH_SETUP, then
                // begin setup with timeTillOkToCatch set to the contact time less this frame's
                // deltaTime. Example: contact 0.9 s at deltaTime 0.02 gives 0.88 s.
                if (!this.catchingStarted)
                {
                    float timeToContact;
                    timeToContact = this.TimeToBallContact();
                    this.ballTrackingType = this.DetermineCurrentBallTrackingType(timeToContact);
                    if (timeToContact <= TIME_CATCH_SETUP)
                    {
                        this.catchingStarted = true;
                        this.timeTillOkToCatch = timeToContact - Time.deltaTime;
                        // The ball's flat position at this moment becomes the point to face when
                        // the hands go up.
                        this.catchFacing = this.ballToCatch.CurrentPosition();
                        this.catchFacing.y = 0f;
                    }
                }
                else if (!this.handsRaised)
                {
                    float timeToContact;
                    timeToContact = this.TimeToBallContact();
                    // The countdown can only shorten: an earlier contact estimate replaces it, a
                    // later one is ignored.
                    if (timeToContact < this.timeTillOkToCatch)
                    {
                        this.timeTillOkToCatch = timeToContact;
                    }
                    // In the last 0.5 s the style is frozen, so the pose does not switch just
                    // before the catch.
                    if (this.timeTillOkToCatch > 0.5f)
                    {
                        this.ballTrackingType = this.DetermineCurrentBallTrackingType(this.timeTillOkToCatch);
                    }
                    // Raising uses the countdown rather than a fresh estimate. Once the hands are
                    // up this flow does nothing more; the catch itself is taken by TryCatchBall at
                    // the top.
                    if (this.WantToRaiseHands(this.timeTillOkToCatch))
                    {
                        this.RaiseHands();
                        if (this.ballTrackingType == BallTrackingType.Ground || this.ballTrackingType == BallTrackingType.Medium)
                        {
                            this.StopRunning(true);
                            this.SetFacing(this.catchFacing, 0.2f);
                        }
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Movement runs on the physics step so speed and position integrate with a fixed delta;
        // the result feeds finishedRunning for Update.
        this.finishedRunning = this.UpdateRunning(Time.fixedDeltaTime);
    }
    
    /// <summary>
    /// Runs ball tracking first, so a catch made this frame is seen by the state branches below,
    /// then snaps height to the field and advances the current state. The catching branches share a
    /// pattern: once IsCatchingFinished, report to GameplayManager and move on; while holding the
    /// ball before that, stop; if another fielder caught it, go Idle; otherwise update the run.
    /// </summary>
    public virtual void Update()
    {
        this.UpdateAnimationState();
        this.UpdateBallTracking();
        Vector3 position;
        position = this.cachedTransform.position;
        // Height is taken from the field at the current flat position after each move.
        position.y = FieldingManager.GetFieldY(position);
        this.cachedTransform.position = position;
        switch (this.state)
        {
        case Player.PlayerState.FieldHardGrounder:
            if (this.IsCatchingFinished())
            {
                this.StopRunning(true);
                this.state = Player.PlayerState.HasBallIdle;
                // These two fields tell the gameplay manager that the ball was fielded and which
                // fielder has it.
                GameplayManager.Instance.bBallFieldedOrCaught = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
            }
            else if (this.HasBall())
            {
                this.StopRunning(true);
            }
            else if (!this.ballToCatch.HasBeenCaught())
            {
                this.UpdateFieldHardGrounderRunning(Time.deltaTime, false, false);
            }
            break;
        // Both feint states share one update; only the first hands off to relay duty when its
        // timer runs out, while the ThenStop variant halts.
        case Player.PlayerState.InfielderFeignSingleForAShortTime:
        case Player.PlayerState.InfielderFeignSingleForAShortTimeThenStop:
            if (this.ballToCatch.HasBeenCaught())
            {
                break;
            }
            this.UpdateInfielderFeignSingleForAShortTime(Time.deltaTime, this.state == Player.PlayerState.InfielderFeignSingleForAShortTime);
            break;
        case Player.PlayerState.InfielderPursuePseudoCatchOnSingleForAShortTime:
            if (this.ballToCatch.HasBeenCaught())
            {
                break;
            }
            this.UpdateInfielderPursuePseudoCatchForAShortTime(Time.deltaTime);
            break;
        case Player.PlayerState.FieldSofterGrounder:
            if (this.IsCatchingFinished())
            {
                this.state = Player.PlayerState.HasBallIdle;
                GameplayManager.Instance.bBallFieldedOrCaught = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
                // Only a cleanly fielded soft grounder turns the fielder toward home plate
                // afterwards.
                this.SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
            }
            else if (this.HasBall())
            {
                this.StopRunning(true);
            }
            else
            {
                if (this.ballToCatch.HasBeenCaught())
                {
                    this.StopRunning(false);
                    this.state = Player.PlayerState.Idle;
                    break;
                }
                this.UpdateFieldSofterGrounderRunning(Time.deltaTime, false, false);
            }
            break;
        case Player.PlayerState.FieldSofterGrounderPoorly:
            if (this.IsCatchingFinished())
            {
                this.state = Player.PlayerState.HasBallIdle;
                GameplayManager.Instance.bBallFieldedOrCaught = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
            }
            else if (this.HasBall())
            {
                this.StopRunning(true);
            }
            else
            {
                if (this.ballToCatch.HasBeenCaught())
                {
                    this.StopRunning(false);
                    this.state = Player.PlayerState.Idle;
                    break;
                }
                // A poorly fielded grounder runs with the speed cap: at most 12 ft/s with 12 ft/s²
                // acceleration.
                this.UpdateFieldSofterGrounderRunning(Time.deltaTime, true, false);
            }
            break;
        case Player.PlayerState.CatchingBall:
            if (this.IsCatchingFinished())
            {
                // A caught fly goes to Idle rather than HasBallIdle; possession is still reported.
                this.state = Player.PlayerState.Idle;
                GameplayManager.Instance.bBallFieldedOrCaught = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
            }
            else
            {
                if (this.HasBall())
                {
                    this.StopRunning(true);
                }
                else
                {
                    if (this.ballToCatch.HasBeenCaught())
                    {
                        this.StopRunning(false);
                        this.state = Player.PlayerState.Idle;
                        break;
                    }
                    this.UpdateCatchBallRunning(Time.deltaTime, false);
                }
                break;
            }
            break;
        case Player.PlayerState.PursueHomeRun:
            // The primary home-run chaser faces home plate once at its spot by the wall; the
            // secondary does nothing further.
            if (this.currentRunningTaskFinished)
            {
                this.SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
            }
            break;
        case Player.PlayerState.SecondaryPursueHomeRun:
            break;
        case Player.PlayerState.PursueExtraBaseHit:
        case Player.PlayerState.SecondaryPursueExtraBaseHit:
            // When the ball reaches the wall the primary chaser waits 0.25 s and then retrieves
            // it, and the secondary stops and goes Idle.
            if (this.ballToCatch.Status == BallStatus.WallFair || this.ballToCatch.Status == BallStatus.WallFoul)
            {
                if (this.state == Player.PlayerState.PursueExtraBaseHit)
                {
                    if (this.state != Player.PlayerState.ChaseBallAfterDelay)
                    {
                        this.state = Player.PlayerState.ChaseBallAfterDelay;
                    }
                    this.chasingDelay = 0.25f;
                }
                else
                {
                    this.StopRunning(false);
                    if (this.state != Player.PlayerState.Idle)
                    {
                        this.state = Player.PlayerState.Idle;
                    }
                }
            }
            break;
        case Player.PlayerState.ErrorFlyBall:
        case Player.PlayerState.ErrorFlyBallBadly:
            // The fly is run down like a catch, but wantsToCatch is false, so the catch never
            // happens; once ShouldCatchBall would accept the ball, TryErrorBall knocks it away
            // instead.
            this.UpdateCatchBallRunning(Time.deltaTime, false);
            if (this.TryErrorBall(false, this.state == Player.PlayerState.ErrorFlyBallBadly))
            {
                this.StopWhatYoureDoing();
                this.DoErrorHighBall();
                this.state = Player.PlayerState.Idle;
            }
            break;
        case Player.PlayerState.ErrorGroundBall:
            // A ground error ignores height, but ShouldCatchBall's Ground rule still needs raised
            // hands and an expired countdown.
            this.UpdateFieldHardGrounderRunning(Time.deltaTime, false, false);
            if (this.TryErrorBall(true, false))
            {
                this.StopWhatYoureDoing();
                this.DoErrorGroundBall();
                this.state = Player.PlayerState.Idle;
            }
            break;
        case Player.PlayerState.ChaseAndRetrieveBall:
            if (this.IsCatchingFinished())
            {
                this.state = Player.PlayerState.HasBallIdle;
                GameplayManager.Instance.bBallFieldedOrCaught = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
            }
            else
            {
                if (this.HasBall())
                {
                    this.StopRunning(true);
                }
                else
                {
                    if (this.ballToCatch.HasBeenCaught())
                    {
                        this.StopRunning(false);
                        this.state = Player.PlayerState.Idle;
                        break;
                    }
                    // Chasing uses the capped 12 ft/s speed and re-aims at the predicted fielding
                    // spot every frame.
                    this.UpdateChaseBallRunning(Time.deltaTime, true, false);
                }
                break;
            }
            break;
        case Player.PlayerState.ChaseBallAfterDelay:
            // After the delay the fielder switches to ChaseAndRetrieveBall, forces a first run
            // goal even from a standstill, and starts wanting the catch.
            if (this.chasingDelay > 0f)
            {
                this.chasingDelay -= Time.deltaTime;
            }
            else
            {
                this.state = Player.PlayerState.ChaseAndRetrieveBall;
                this.UpdateChaseBallRunning(Time.deltaTime, true, true);
                this.wantsToCatch = true;
                this.TrackBall();
            }
            break;
        case Player.PlayerState.RunToLocationThenFaceHomePlate:
            if (this.currentRunningTaskFinished)
            {
                this.StopRunning(true);
                this.state = Player.PlayerState.Idle;
                this.SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
            }
            break;
        case Player.PlayerState.BackupCatchingBall:
            // The backup fielder re-plans its run every frame until someone catches the ball.
            if (this.ballToCatch.HasBeenCaught())
            {
                this.StopRunning(true);
                this.state = Player.PlayerState.Idle;
            }
            else
            {
                this.UpdateBackupCatchingBallRunning(Time.deltaTime);
                break;
            }
            break;
        case Player.PlayerState.CoverBase:
            // After reaching the base the fielder keeps turning to follow the ball.
            if (this.currentRunningTaskFinished)
            {
                this.SetFacing(Player.FacingState.FaceBall, 0.2f);
            }
            break;
        case Player.PlayerState.RunToFirstBaseWithBall:
        case Player.PlayerState.RunToSecondBaseWithBall:
        case Player.PlayerState.RunToThirdBaseWithBall:
        case Player.PlayerState.RunHomeWithBall:
            // On arrival the fielder reports touching base 1, 2, 3 or 4 (4 for RunHomeWithBall)
            // and holds the ball.
            if (this.currentRunningTaskFinished)
            {
                this.StopRunning(false);
                GameplayManager.Instance.bFielderTouchingBaseWithBall = true;
                if (this.state == Player.PlayerState.RunToFirstBaseWithBall)
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 1;
                }
                else if (this.state == Player.PlayerState.RunToSecondBaseWithBall)
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 2;
                }
                else if (this.state == Player.PlayerState.RunToThirdBaseWithBall)
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 3;
                }
                else
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 4;
                }
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
                this.state = Player.PlayerState.HasBallIdle;
            }
            break;
        case Player.PlayerState.CoverFirstAndCatchThrow:
        case Player.PlayerState.CoverSecondAndCatchThrow:
        case Player.PlayerState.CoverThirdAndCatchThrow:
        case Player.PlayerState.CoverHomeAndCatchThrow:
            // After a throw is caught at a base the fielder reports touching it, clearing
            // bBallFieldedOrCaught, unlike the fielded-ball states. First base goes straight to
            // HasBallIdle; other bases wait in a TagOn state. With tagPose set the fielder turns
            // toward that base's tag facing point.
            if (this.IsCatchingFinished())
            {
                GameplayManager.Instance.bBallFieldedOrCaught = false;
                GameplayManager.Instance.bFielderTouchingBaseWithBall = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
                if (this.state == Player.PlayerState.CoverFirstAndCatchThrow)
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 1;
                    this.state = Player.PlayerState.HasBallIdle;
                    if (this.tagPose)
                    {
                        this.SetFacing(FieldingManager.TagFacingPositions[1], 0.2f);
                    }
                }
                else if (this.state == Player.PlayerState.CoverSecondAndCatchThrow)
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 2;
                    this.state = Player.PlayerState.TagOnSecondAfterCatchingThrow;
                    if (this.tagPose)
                    {
                        this.SetFacing(FieldingManager.TagFacingPositions[2], 0.2f);
                    }
					else
					{
						ModelInfo.Animator.SetBool("HasBall", false);
					}
                }
                else if (this.state == Player.PlayerState.CoverThirdAndCatchThrow)
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 3;
                    this.state = Player.PlayerState.TagOnThirdAfterCatchingThrow;
                    if (this.tagPose)
                    {
                        this.SetFacing(FieldingManager.TagFacingPositions[3], 0.2f);
                    }
                }
                else
                {
                    GameplayManager.Instance.iBaseTouchedByFielder = 4;
                    this.state = Player.PlayerState.TagOnHomeAfterCatchingThrow;
                    if (this.tagPose)
                    {
                        this.SetFacing(FieldingManager.TagFacingPositions[0], 0.2f);
                    }
                }
            }
            else if (this.currentRunningTaskFinished && !this.HasBall() && !this.handsRaised)
            {
                this.FaceBallOnce(0.2f);
            }
            break;
        case Player.PlayerState.TagOnFirstAfterCatchingThrow:
            // The tag state lasts until currentManOnBase reports a runner at that base; home uses
            // index 4 here but TagFacingPositions index 0.
            if (FieldingManager.currentManOnBase[1])
            {
                this.ModelInfo.Animator.SetBool("TagPose", false);
                this.tagPose = false;
                this.state = Player.PlayerState.HasBallIdle;
            }
            break;
        case Player.PlayerState.TagOnSecondAfterCatchingThrow:
            if (FieldingManager.currentManOnBase[2])
            {
                this.SetFacing(FieldingManager.TagFacingPositions[2], 0.2f);
                this.ModelInfo.Animator.SetBool("TagPose", false);
                this.tagPose = false;
                this.state = Player.PlayerState.HasBallIdle;
            }
            break;
        case Player.PlayerState.TagOnThirdAfterCatchingThrow:
            if (FieldingManager.currentManOnBase[3])
            {
                this.SetFacing(FieldingManager.TagFacingPositions[3], 0.2f);
                this.ModelInfo.Animator.SetBool("TagPose", false);
                this.tagPose = false;
                this.state = Player.PlayerState.HasBallIdle;
            }
            break;
        case Player.PlayerState.TagOnHomeAfterCatchingThrow:
            if (FieldingManager.currentManOnBase[4])
            {
                this.SetFacing(FieldingManager.TagFacingPositions[0], 0.2f);
                this.state = Player.PlayerState.HasBallIdle;
                this.ModelInfo.Animator.SetBool("TagPose", false);
                this.tagPose = false;
            }
            break;
        case Player.PlayerState.CatchPickoffAtFirst:
            if (this.IsCatchingFinished())
            {
                GameplayManager.Instance.bBallFieldedOrCaught = false;
                GameplayManager.Instance.bFielderTouchingBaseWithBall = true;
                GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
                GameplayManager.Instance.iBaseTouchedByFielder = 1;
                this.state = Player.PlayerState.TagOnFirstAfterCatchingThrow;
                if (this.tagPose)
                {
                    this.SetFacing(FieldingManager.TagFacingPositions[1], 0.2f);
                }
            }
            break;
        case Player.PlayerState.CoverFirstAndErrorThrow:
        case Player.PlayerState.CoverSecondAndErrorThrow:
        case Player.PlayerState.CoverThirdAndErrorThrow:
        case Player.PlayerState.CoverHomeAndErrorThrow:
            // Once at the base the fielder stops, faces and reclassifies the ball every frame, and
            // errors it when ShouldCatchBall accepts it with height ignored; wantsToCatch stays
            // false, so it is never caught.
            if (this.currentRunningTaskFinished)
            {
                this.StopRunning(false);
                this.FaceBallOnce(0.2f);
                this.TrackBall();
                if (this.TryErrorBall(true, false))
                {
                    this.StopWhatYoureDoing();
                    this.state = Player.PlayerState.HasBallIdle;
                }
            }
            break;
        case Player.PlayerState.AboutToThrowBallToBase:
            // The throw or toss animation starts on the one frame where throwDelayTimer passes 0.4
            // s: at least 0.4 now and below it after this frame's decrement. Example: 0.41 with
            // deltaTime 0.02 fires; the next frame, at 0.39, does not. A delay under 0.4 s never
            // crosses, so ThrowBallToBaseAfterDelay starts the animation itself.
            if (!this.useToss && this.throwDelayTimer >= THROW_FIELDING_TIME && this.throwDelayTimer - Time.deltaTime < THROW_FIELDING_TIME)
            {
                this.PlayAnimation("Base.FieldingThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
                this.SetFacing(FieldingManager.FielderBasePositions[this.iBaseToThrowTo], 0.4f);
            }
            else if (this.useToss && this.throwDelayTimer >= TOSS_FIELDING_TIME && this.throwDelayTimer - Time.deltaTime < TOSS_FIELDING_TIME)
            {
                this.PlayAnimation("Base.TossThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
                this.SetFacing(FieldingManager.FielderBasePositions[this.iBaseToThrowTo], 0.4f);
            }
            // The ball is released on the first frame the timer is negative, and the fielder
            // returns to Idle.
            if (this.throwDelayTimer < 0f)
            {
                this.ThrowBallToBaseNow(this.iBaseToThrowTo, this.fSpeedForThrowToBase, this.bForceBadThrow);
                this.throwDelayTimer = 0f;
                this.state = Player.PlayerState.Idle;
            }
            else
            {
                this.throwDelayTimer -= Time.deltaTime;
            }
            break;
        case Player.PlayerState.AboutToThrowBallOnBounceToBase:
            // The bounce throw checks only THROW_FIELDING_TIME and plays the overhand animation
            // whether or not useToss was set.
            if (this.throwDelayTimer >= THROW_FIELDING_TIME && this.throwDelayTimer - Time.deltaTime < THROW_FIELDING_TIME)
            {
                this.PlayAnimation("Base.FieldingThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
                this.SetFacing(FieldingManager.FielderBasePositions[this.iBaseToThrowTo], 0.4f);
            }
            if (this.throwDelayTimer < 0f)
            {
                this.ThrowBallOnBounceToBaseNow();
                this.throwDelayTimer = 0f;
                this.state = Player.PlayerState.Idle;
            }
            else
            {
                this.throwDelayTimer -= Time.deltaTime;
            }
            break;
        case Player.PlayerState.GoToRelayLocation:
            if (this.ballToCatch.HasBeenCaught())
            {
                this.state = Player.PlayerState.Idle;
            }
            else
            {
                // finishedRunning is true once UpdateRunning reports zero speed; the relay man
                // then faces the ball and idles.
                if (this.finishedRunning)
                {
                    this.SetFacing(Player.FacingState.FaceBall, 0.2f);
                    this.state = Player.PlayerState.Idle;
                }
                break;
            }
            break;
        case Player.PlayerState.MoveALittleTowardCatchingBall:
            if (this.ballToCatch.HasBeenCaught() || this.currentRunningTaskFinished)
            {
                this.state = Player.PlayerState.Idle;
            }
            break;
        default:
            // Every state without its own case, including Idle, HasBallIdle and
            // DelayThenRunToBench, becomes Idle once the last physics step reported zero speed
            // with no start delay pending.
            if (this.finishedRunning)
            {
                this.state = Player.PlayerState.Idle;
            }
            break;
        }
    }

    protected virtual void LateUpdate()
    {
        // Facing is applied after all of this frame's Update logic.
        this.UpdateFacing(Time.deltaTime);
    }
    
    /// <summary>
    /// Shared test for catching and erroring. False once anyone has caught the ball. The ball must
    /// be at or below 8.5 ft unless bIgnoreHeight. Ground, Medium and StretchMedium then need
    /// raised hands and an expired countdown; High and None need only the ball within 5 ft flat (25
    /// = 5²).
    /// </summary>
    private bool ShouldCatchBall(bool bIgnoreHeight)
    {
        if (this.ballToCatch.HasBeenCaught())
        {
            return false;
        }
        Vector3 v3BallPos;
        v3BallPos = this.ballToCatch.CurrentPosition();
        if (v3BallPos.y <= 8.5f || bIgnoreHeight)
        {
            v3BallPos.y = 0f;
            if (this.ballTrackingType == Player.BallTrackingType.Ground || this.ballTrackingType == Player.BallTrackingType.Medium || this.ballTrackingType == Player.BallTrackingType.StretchMedium)
            {
                if (this.handsRaised && this.timeTillOkToCatch <= 0f)
                {
                    return true;
                }
            }
            else if ((v3BallPos - this.cachedTransform.position).sqrMagnitude < 25f)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Takes the ball and plays the catch sound when ShouldCatchBall agrees.
    /// </summary>
    private bool TryCatchBall(bool bIgnoreHeight)
    {
        if (this.ShouldCatchBall(bIgnoreHeight))
        {
            this.ForceBallToPlayer(this.ballToCatch);
            GameplayManager.Instance.soundManager.PlayBallCaughtByFielder(this.ballToCatch.CurrentPosition());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives the ball to this fielder regardless of tracking. It becomes both ballToCatch and
    /// caughtBall, so HasBall turns true; it is attached to the carry point, the catch-end pose
    /// plays, tracking stops and the CATCH_FINISH_TIME wait begins. Clearing the forced type lets
    /// later classification follow the ball again.
    /// </summary>
    public void ForceBallToPlayer(Ball ball)
    {
        this.ballToCatch = ball;
        ball.Catch(this.BallCarryingPoint, this);
        this.caughtBall = ball;
        this.ModelInfo.Animator.SetBool("HasBall", true);
        this.LowerHandsCaughtBall();
        // LowerHandsCaughtBall has already cleared handsRaised, so the LowerHands inside
        // StopTrackingBall only resets the countdown and leaves the catch animation alone.
        this.StopTrackingBall();
        this.timeCatchingFinishes = Time.time + CATCH_FINISH_TIME;
        this.forcedBallTrackingType = Player.BallTrackingType.None;
    }

    /// <summary>
    /// Same test as TryCatchBall, but the ball is deflected by ErrorBallNow instead of taken; the
    /// error is reported and this fielder is recorded as the one involved.
    /// </summary>
    private bool TryErrorBall(bool bIgnoreHeight, bool bRollEspeciallyFar)
    {
        if (this.ShouldCatchBall(bIgnoreHeight))
        {
            this.ErrorBallNow(bRollEspeciallyFar);
            GameplayManager.Instance.bBallErrored = true;
            GameplayManager.Instance.iFieldingPlayerWithBall = this.iFieldingIndex;
            GameplayManager.Instance.soundManager.PlayBallCaughtByFielder(this.ballToCatch.CurrentPosition());
            this.forcedBallTrackingType = Player.BallTrackingType.None;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plans a single run to meet a fly ball. It forces High tracking for the approach, aims
    /// slightly past the landing point, pulls the goal in when a wall is close, and picks a speed
    /// that arrives about 1 s before the ball lands. With bCapTopSpeed it aims at the ground
    /// landing point and runs at 12 ft/s at most.
    /// </summary>
    private void InitCatchBallRunning(bool bCapTopSpeed)
    {
        this.forcedBallTrackingType = Player.BallTrackingType.High;
        float height;
        height = this.ballToCatch.GetMaxElevation();
        if (height > TYPICAL_CATCH_HEIGHT)
        {
            height = TYPICAL_CATCH_HEIGHT;
        }
        if (bCapTopSpeed)
        {
            height = 0f;
        }
        Vector3 v3LandingPoint;
        v3LandingPoint = this.ballToCatch.CurrentLandingPoint(height);
        v3LandingPoint.y = 0f;
        // Pushes the aim 1 ft further along the line from the field origin: (0,0,200) becomes
        // (0,0,201).
        v3LandingPoint += v3LandingPoint.normalized * 1f;
        Vector3 v3ToLanding;
        v3ToLanding = v3LandingPoint - this.cachedTransform.position;
        v3ToLanding.y = 0f;
        float distance;
        distance = v3ToLanding.magnitude;
        // A landing point with negative x or z triggers a wall check along the run direction. If
        // the wall is nearer than the run plus 2.5 ft, the goal becomes 2.5 ft short of it, or the
        // current spot when already that close. Example: wall 30 ft away and run 40 ft: 30 < 42.5,
        // so the goal is 27.5 ft toward the wall.
        if (v3LandingPoint.x < 0f || v3LandingPoint.z < 0f)
        {
            Vector3 wallPosFromPlayerPosition;
            wallPosFromPlayerPosition = FieldingManager.GetWallPosFromPlayerPosition(this.cachedTransform.position, v3ToLanding);
            wallPosFromPlayerPosition.y = this.cachedTransform.position.y;
            Vector3 v3ToWall;
            v3ToWall = wallPosFromPlayerPosition - this.cachedTransform.position;
            v3ToWall.y = 0f;
            float wallDistance;
            wallDistance = v3ToWall.magnitude;
            if (wallDistance < distance + CLOSE_DISTANCE_TO_WALL_WHERE_PLAYER_SHOULD_STOP)
            {
                if (wallDistance > CLOSE_DISTANCE_TO_WALL_WHERE_PLAYER_SHOULD_STOP)
                {
                    float stopDistance;
                    stopDistance = wallDistance - CLOSE_DISTANCE_TO_WALL_WHERE_PLAYER_SHOULD_STOP;
                    float scale;
                    scale = stopDistance / wallDistance;
                    v3ToWall *= scale;
                    v3LandingPoint = this.cachedTransform.position + v3ToWall;
                }
                else
                {
                    v3LandingPoint = this.cachedTransform.position;
                }
            }
        }
        // Speed uses the distance measured before the wall check. Example: 60 ft with 4 s until
        // landing gives 60/(4−1) = 20 ft/s; available time has a floor of 0.1 s and speed a floor
        // of 5 ft/s.
        float timeAvailable;
        timeAvailable = this.ballToCatch.GetRemainingTimeToLanding();
        timeAvailable -= 1f;
        if (timeAvailable < 0.1f)
        {
            timeAvailable = 0.1f;
        }
        float speed;
        speed = distance / timeAvailable;
        if (speed < 5f)
        {
            speed = 5f;
        }
        float accel;
        accel = 35f;
        if (bCapTopSpeed)
        {
            // Capped: speeds over 12 become 12, slower ones drop to a third, and current speed
            // drops to a third as well; acceleration becomes 12.
            if (speed > 12f)
            {
                speed = 12f;
            }
            else
            {
                speed *= 0.33f;
                this.currentSpeed *= 0.33f;
            }
            accel = 12f;
        }
        this.RunTo(v3LandingPoint, speed, accel, 0f, true, false);
    }

    /// <summary>
    /// Sends the fielder halfway toward the landing point at min(peak, 7 ft); negative x or z of
    /// the midpoint is clamped to 0 after distance is measured. Speed follows
    /// InitCatchBallRunning's rule, capped at 12 ft/s with 12 ft/s² acceleration. Example: a 40 ft
    /// gap gives a 20 ft run, and with 4 s to landing 20/3 ≈ 6.7 ft/s.
    /// </summary>
    private void InitMoveALittleTowardCatchingBallRunning()
    {
        float height;
        height = this.ballToCatch.GetMaxElevation();
        if (height > TYPICAL_CATCH_HEIGHT)
        {
            height = TYPICAL_CATCH_HEIGHT;
        }
        Vector3 v3LandingPoint;
        v3LandingPoint = this.ballToCatch.CurrentLandingPoint(height);
        v3LandingPoint += this.cachedTransform.position;
        v3LandingPoint *= 0.5f;
        v3LandingPoint.y = 0f;
        Vector3 v3ToLanding;
        v3ToLanding = v3LandingPoint - this.cachedTransform.position;
        v3ToLanding.y = 0f;
        float distance;
        distance = v3ToLanding.magnitude;
        if (v3LandingPoint.x < 0f)
        {
            v3LandingPoint.x = 0f;
        }
        if (v3LandingPoint.z < 0f)
        {
            v3LandingPoint.z = 0f;
        }
        float timeAvailable;
        timeAvailable = this.ballToCatch.GetRemainingTimeToLanding();
        timeAvailable -= 1f;
        if (timeAvailable < 0.1f)
        {
            timeAvailable = 0.1f;
        }
        float speed;
        speed = distance / timeAvailable;
        if (speed < 5f)
        {
            speed = 5f;
        }
        float accel;
        accel = 35f;
        if (speed > 12f)
        {
            speed = 12f;
        }
        accel = 12f;
        this.RunTo(v3LandingPoint, speed, accel, 0f, true, false);
    }

    /// <summary>
    /// Per-frame step for fly-ball runs; the run itself was planned once by InitCatchBallRunning.
    /// When nearly stopped (under 0.5 ft/s) within 1 ft of the goal, the fielder turns toward home
    /// plate once, after which the FaceHomePlate check fails. With home plate behind (negative dot
    /// product) it uses a 0.5 s turn and a TurnRight cross-fade.
    /// </summary>
    private void UpdateCatchBallRunning(float deltaTime, bool bCapTopSpeed)
    {
        if (this.currentSpeed < 0.5f && (this.goalPos - this.cachedTransform.position).sqrMagnitude < 1f && this.facingState != Player.FacingState.FaceHomePlate)
        {
            if (Vector3.Dot(FieldingManager.BasePositions[0] - this.cachedTransform.position, this.currentFacing) < 0f)
            {
                this.SetFacing(Player.FacingState.FaceHomePlate, 0.5f);
                this.ModelInfo.Animator.CrossFade("TurnRight", 0.05f);
            }
            else
            {
                this.SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
            }
        }
    }
    
    /// <summary>
    /// Plans one run to cut off a hard grounder. The ball's flat path toward its ground landing
    /// point is crossed with the line from the fielder along a fixed fielder direction, or the
    /// infielder feint direction. The ball's time to that crossing at its current flat speed is
    /// used to re-predict its position, which is shifted by the glove offset. Speed is
    /// distance/(time−1 s), with floors of 0.1 s and 5 ft/s.
    /// </summary>
    private void InitFieldHardGrounderRunning(bool bOverrideToInfielderFeigningDirection)
    {
        Vector3 ballEndPosition;
        Vector3 ballStartPosition;
        ballStartPosition = this.ballToCatch.CurrentPosition();
        ballStartPosition.y = 0f;
        if (bOverrideToInfielderFeigningDirection)
        {
            ballEndPosition = TrajectoryManager.Calculate2DIntersectionPoint(ballStartPosition, this.ballToCatch.CurrentLandingPoint(0f) - ballStartPosition, this.cachedTransform.position, FieldingManager.v3InfielderDirectionForFeigningCatch);
        }
        else
        {
            ballEndPosition = TrajectoryManager.Calculate2DIntersectionPoint(ballStartPosition, (this.ballToCatch.CurrentLandingPoint(0f) - ballStartPosition).normalized, this.cachedTransform.position, FieldingManager.v3FielderDirectionForHardGrounder);
        }
        Vector3 v3BallVelocity;
        v3BallVelocity = this.ballToCatch.CurrentVelocity();
        v3BallVelocity.y = 0f;
        float timeToIntercept;
        timeToIntercept = (ballStartPosition - ballEndPosition).magnitude / v3BallVelocity.magnitude;
        // Sampling GetPosAfterTime at that time replaces the straight-line crossing with the
        // ball's own predicted position.
        ballEndPosition = this.ballToCatch.GetPosAfterTime(timeToIntercept);
        ballEndPosition.y = 0f;
        ballEndPosition = this.OffsetGoalByHandsPositionForPickingUp(ballEndPosition);
        Vector3 delta;
        delta = ballEndPosition - this.cachedTransform.position;
        delta.y = 0f;
        float distance;
        distance = delta.magnitude;
        float timeAvailable;
        // Example: a crossing 90 ft down the path at 60 ft/s takes 1.5 s; a 20 ft run then needs
        // 20/0.5 = 40 ft/s, which only the feint caps to 35.
        timeAvailable = timeToIntercept - 1f;
        if (timeAvailable < 0.1f)
        {
            timeAvailable = 0.1f;
        }
        float speed;
        speed = distance / timeAvailable;
        if (speed < 5f)
        {
            speed = 5f;
        }
        if (bOverrideToInfielderFeigningDirection && speed > 35f)
        {
            speed = 35f;
        }
        // A real fielding run stops on the goal with 35 ft/s² acceleration; the feint accelerates
        // at 12 and carries on past the goal.
        if (!bOverrideToInfielderFeigningDirection)
        {
            this.RunTo(ballEndPosition, speed, 35f, 0f, false, true);
        }
        else
        {
            this.RunTo(ballEndPosition, speed, 12f, 0f, false, false);
        }
    }
    
    /// <summary>
    /// The goal set by InitFieldHardGrounderRunning is not re-planned here; once stopped with the
    /// run finished, the fielder turns toward home plate.
    /// </summary>
    private void UpdateFieldHardGrounderRunning(float deltaTime, bool bOverrideToInfielderFeigningDirection, bool force = false)
    {
        if (this.currentSpeed < 0.5f && this.currentRunningTaskFinished)
        {
            this.SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
        }
    }
    
    /// <summary>
    /// Counts down behaviorExpireTimer; when the remaining time no longer exceeds this frame's
    /// deltaTime the feint ends. The fielder then becomes relay man (SetUpRelayMan changes the
    /// state, so this is not called again) or StopWhatYoureDoing returns it to Idle.
    /// </summary>
    private void UpdateInfielderFeignSingleForAShortTime(float deltaTime, bool bSwitchToRelayMan)
    {
        this.UpdateFieldHardGrounderRunning(deltaTime, true, false);
        if (deltaTime < this.behaviorExpireTimer)
        {
            this.behaviorExpireTimer -= deltaTime;
        }
        else if (bSwitchToRelayMan)
        {
            this.SetUpRelayMan(this.ballToCatch, true, false);
            this.StopTrackingBall();
        }
        else
        {
            this.StopWhatYoureDoing();
        }
    }
    
    /// <summary>
    /// Same countdown for the pseudo-catch feint, which always ends in relay duty.
    /// </summary>
    private void UpdateInfielderPursuePseudoCatchForAShortTime(float deltaTime)
    {
        this.UpdateCatchBallRunning(deltaTime, true);
        if (deltaTime < this.behaviorExpireTimer)
        {
            this.behaviorExpireTimer -= deltaTime;
        }
        else
        {
            this.SetUpRelayMan(this.ballToCatch, true, false);
        }
    }

    /// <summary>
    /// Shifts a fielding spot so the glove, not the body centre, meets the ball. Ground moves it 2
    /// ft from the spot toward the fielder. Medium and every other type move it 1 ft along the
    /// ball's motion, or 1 ft back against it when the ball heads more than 120° away from the
    /// fielder. Example: a ball rolling straight at the fielder (0°) moves the goal 1 ft further
    /// along its path.
    /// </summary>
    private Vector3 OffsetGoalByHandsPositionForPickingUp(Vector3 original)
    {
        Vector3 v3BallMovingDir;
        v3BallMovingDir = this.ballToCatch.CurrentVelocity();
        v3BallMovingDir.y = 0f;
        v3BallMovingDir.Normalize();
        Vector3 v3TargetPlayerDir;
        v3TargetPlayerDir = this.cachedTransform.position - this.ballToCatch.CurrentPosition();
        v3TargetPlayerDir.y = 0f;
        v3TargetPlayerDir.Normalize();
        float angleToPlayer;
        angleToPlayer = Vector3.Angle(v3BallMovingDir, v3TargetPlayerDir);
        float offsetSign;
        offsetSign = 1f;
        if (angleToPlayer > 120f)
        {
            offsetSign = -1f;
        }
        switch (this.ballTrackingType)
        {
        case Player.BallTrackingType.Ground:
            original += v3TargetPlayerDir * HANDS_OFFSET_LOW_CATCH;
            break;
        case Player.BallTrackingType.Medium:
            original += offsetSign * v3BallMovingDir * HANDS_OFFSET_MED_CATCH;
            break;
        case Player.BallTrackingType.High:
        default:
            original += offsetSign * v3BallMovingDir * HANDS_OFFSET_HIGH_CATCH;
            break;
        }
        return original;
    }

    /// <summary>
    /// Re-plans the approach to a softer grounder each frame: where the ball's path crosses the
    /// fielder's fixed charging line, timed at the ball's current speed, re-predicted and offset
    /// for the glove. Unless forced, it does nothing with hands raised, only faces the ball once
    /// stopped, and ignores a goal farther from the ball than the current one. Speed is
    /// distance/(time−0.5 s), capped at 35, or 35 with no time left.
    /// </summary>
    private void UpdateFieldSofterGrounderRunning(float deltaTime, bool bCapTopSpeed, bool force = false)
    {
        Vector3 ballEndPosition;
        ballEndPosition = TrajectoryManager.Calculate2DIntersectionPoint(this.ballToCatch.CurrentPosition(), this.ballToCatch.CurrentVelocity(), this.transform.position, FieldingManager.v3FielderDirectionForHardGrounder);
        float timeToIntercept;
        timeToIntercept = (this.ballToCatch.CurrentPosition() - ballEndPosition).magnitude / this.ballToCatch.CurrentVelocity().magnitude;
        ballEndPosition = this.ballToCatch.GetPosAfterTime(timeToIntercept);
        ballEndPosition.y = 0f;
        bool flag;
        flag = false;
        ballEndPosition = this.OffsetGoalByHandsPositionForPickingUp(ballEndPosition);
        Vector3 v3ToGoal;
        v3ToGoal = ballEndPosition - this.cachedTransform.position;
        v3ToGoal.y = 0f;
        float distance;
        distance = v3ToGoal.magnitude;
        if (!force)
        {
            if (this.handsRaised)
            {
                return;
            }
            if (this.currentSpeed < 0.5f && this.currentRunningTaskFinished)
            {
                this.FaceBallOnce(0.2f);
                return;
            }
            Vector3 v3Delta;
            v3Delta = this.ballToCatch.CurrentPosition() - ballEndPosition;
            v3Delta.y = 0f;
            float newGoalSqrDistance;
            newGoalSqrDistance = v3Delta.sqrMagnitude;
            v3Delta = this.ballToCatch.CurrentPosition() - this.goalPos;
            v3Delta.y = 0f;
            float currentGoalSqrDistance;
            currentGoalSqrDistance = v3Delta.sqrMagnitude;
            // Accepting only goals no farther from the ball keeps the target from moving back away
            // from it between frames.
            if (newGoalSqrDistance > currentGoalSqrDistance)
            {
                return;
            }
        }
        float timeAvailable;
        timeAvailable = timeToIntercept + -0.5f;
        float speed;
        if (timeAvailable > 0f)
        {
            speed = distance / timeAvailable;
        }
        else
        {
            speed = 35f;
        }
        if (speed > 35f)
        {
            speed = 35f;
        }
        // Under 28 ft/s, earlier meeting points are tried at 90%, 80% … 20% of the intercept time,
        // each keeping 0.5 s in hand. Each is adopted while it still needs under 28 ft/s; the
        // search stops at the first needing 28 or more or leaving no time. Example: intercept 2 s
        // with a 20 ft run gives 20/1.5 ≈ 13.3, so the 1.8 s point is tried with 1.3 s available.
        if (speed < 28f && !flag)
        {
            Vector3 v3AltEndPos;
            v3AltEndPos = ballEndPosition;
            for (int i = 0; i < 8; i++)
            {
                timeAvailable = timeToIntercept - timeToIntercept * 0.1f * (i + 1f);
                v3AltEndPos = this.ballToCatch.GetPosAfterTime(timeAvailable);
                v3AltEndPos.y = 0f;
                v3AltEndPos = this.OffsetGoalByHandsPositionForPickingUp(v3AltEndPos);
                v3ToGoal = v3AltEndPos - this.cachedTransform.position;
                v3ToGoal.y = 0f;
                distance = v3ToGoal.magnitude;
                timeAvailable -= 0.5f;
                if (timeAvailable <= 0f)
                {
                    break;
                }
                float altSpeed;
                altSpeed = distance / timeAvailable;
                if (altSpeed >= 28f)
                {
                    break;
                }
                ballEndPosition = v3AltEndPos;
                speed = altSpeed;
                if (speed > 35f)
                {
                    speed = 35f;
                }
            }
        }
        float accel;
        accel = 35f;
        // The poorly-fielded variant caps the run at 12 ft/s with 12 ft/s² acceleration.
        if (bCapTopSpeed)
        {
            if (speed > 12f)
            {
                speed = 12f;
            }
            accel = 12f;
        }
        this.RunTo(ballEndPosition, speed, accel, 0f, false, true);
    }
    
    /// <summary>
    /// Finds where a rolling ball and a fielder running at fielderSpeed meet, by ten fixed-point
    /// steps. Each step takes the run time to the current guess and predicts the ball's flat
    /// position then as p + v·t − 0.15·v·t², a path that slows and peaks at t ≈ 3.33 s. Example:
    /// ball at 50 ft/s, guess 70 ft from a fielder at 35 ft/s gives t = 2 s and ball travel 100 −
    /// 30 = 70 ft.
    /// </summary>
    private Vector3 CalculateBallFieldingPosition(Ball ball, Vector3 fielderPos, float fielderSpeed)
    {
        Vector3 v3BallPos;
        v3BallPos = ball.CurrentPosition();
        v3BallPos.y = 0f;
        Vector3 result;
        // The first guess is halfway between ball and fielder.
        result = (v3BallPos + fielderPos) / 2f;
        result.y = 0f;
        Vector3 v3BallVelocity;
        v3BallVelocity = ball.CurrentVelocity();
        v3BallVelocity.y = 0f;
        int i;
        i = 0;
        while (i < 10)
        {
            float runTime;
            runTime = (fielderPos - result).magnitude / fielderSpeed;
            result = v3BallPos + v3BallVelocity * runTime - v3BallVelocity * 0.15f * runTime * runTime;
            result.y = 0f;
            i++;
        }
        return result;
    }

    /// <summary>
    /// Re-aims a chase at the meeting point from CalculateBallFieldingPosition plus the glove
    /// offset. Unless forced, the goal is frozen once the fielder has stopped with the run finished
    /// or has raised its hands, so no new RunTo overrides the stop UpdateBallTracking makes when
    /// the hands go up.
    /// </summary>
    public void UpdateChaseBallRunning(float deltaTime, bool bCapTopSpeed, bool force = false)
    {
        float speed;
        speed = 35f;
        float accel;
        accel = 35f;
        if (bCapTopSpeed)
        {
            if (speed > 12f)
            {
                speed = 12f;
            }
            accel = 12f;
        }
        Vector3 v3FieldPos;
        // The speed value (35, or 12 when capped) serves as both the fielder speed used for
        // prediction and the goal speed passed to RunTo.
        v3FieldPos = this.CalculateBallFieldingPosition(this.ballToCatch, this.cachedTransform.position, speed);
        v3FieldPos = this.OffsetGoalByHandsPositionForPickingUp(v3FieldPos);
        if (!force)
        {
            if (this.currentSpeed < 0.5f && this.currentRunningTaskFinished)
            {
                return;
            }
            if (this.handsRaised)
            {
                return;
            }
        }
        this.RunTo(v3FieldPos, speed, accel, 0f, false, true);
    }
    
    /// <summary>
    /// Keeps a backup fielder heading for the landing point at min(peak, 7 ft). Within 50 ft the
    /// target speed is 0, so it eases to a stop while still aimed there; farther away it runs at
    /// distance/remaining time, capped at 17 ft/s. Example: 80 ft with 4 s left gives 20, capped to
    /// 17. Speed is 0 once the ball has landed.
    /// </summary>
    public void UpdateBackupCatchingBallRunning(float deltaTime)
    {
        float maxElevation;
        maxElevation = this.ballToCatch.GetMaxElevation();
        float height;
        height = maxElevation;
        if (maxElevation > TYPICAL_CATCH_HEIGHT)
        {
            height = TYPICAL_CATCH_HEIGHT;
        }
        Vector3 v3LandingPoint;
        v3LandingPoint = this.ballToCatch.CurrentLandingPoint(height);
        v3LandingPoint.y = 0f;
        Vector3 v3ToLanding;
        v3ToLanding = v3LandingPoint - this.transform.position;
        v3ToLanding.y = 0f;
        float distance;
        distance = v3ToLanding.magnitude;
        if (distance < 50f)
        {
            distance = 0f;
        }
        float speed;
        float remainingTimeToLanding;
        remainingTimeToLanding = this.ballToCatch.GetRemainingTimeToLanding();
        if (remainingTimeToLanding > 0f)
        {
            speed = distance / remainingTimeToLanding;
        }
        else
        {
            speed = 0f;
        }
        if (speed > 17f)
        {
            speed = 17f;
        }
        this.RunTo(v3LandingPoint, speed, 13.5f, 0f, true, false);
    }
    
    public bool IsAbleToReach(Vector3 pos, float time)
    {
        return true;
    }
    
    /// <summary>
    /// Commands a real attempt at a hard grounder. Ground tracking is set before planning because
    /// OffsetGoalByHandsPositionForPickingUp reads ballTrackingType.
    /// </summary>
    public void FieldHardGrounder(Ball ball)
    {
        this.state = Player.PlayerState.FieldHardGrounder;
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackGroundBall();
        this.wantsToCatch = true;
        this.InitFieldHardGrounderRunning(false);
    }

    /// <summary>
    /// Sends an infielder on a feint at a grounder it will not field (wantsToCatch false) for
    /// fTimeBeforeChange seconds; it then becomes relay man or, when bActuallyBecomeRelayMan is
    /// false, stops.
    /// </summary>
    public void InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball ball, float fTimeBeforeChange, bool bActuallyBecomeRelayMan)
    {
        this.state = Player.PlayerState.InfielderFeignSingleForAShortTime;
        if (!bActuallyBecomeRelayMan)
        {
            this.state = Player.PlayerState.InfielderFeignSingleForAShortTimeThenStop;
        }
        this.behaviorExpireTimer = fTimeBeforeChange;
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = false;
        this.InitFieldHardGrounderRunning(true);
    }

    /// <summary>
    /// Feint toward a fly ball using the capped InitCatchBallRunning run, then relay duty after
    /// fTimeBeforeChange seconds.
    /// </summary>
    public void InfielderMakeItLookLikeYourCatchingOutfieldSingleThenBecomeRelayMan(Ball ball, float fTimeBeforeChange)
    {
        this.state = Player.PlayerState.InfielderPursuePseudoCatchOnSingleForAShortTime;
        this.behaviorExpireTimer = fTimeBeforeChange;
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = false;
        this.InitCatchBallRunning(true);
    }

    /// <summary>
    /// Forces the first plan, bypassing the frame-to-frame guards; Update then re-plans every
    /// frame.
    /// </summary>
    public void FieldSofterGrounder(Ball ball)
    {
        this.state = Player.PlayerState.FieldSofterGrounder;
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackGroundBall();
        this.wantsToCatch = true;
        this.UpdateFieldSofterGrounderRunning(0.05f, false, true);
    }

    /// <summary>
    /// As FieldSofterGrounder but in the poorly-fielded state with the 12 ft/s cap.
    /// </summary>
    public void FieldSofterGrounderPoorly(Ball ball)
    {
        this.state = Player.PlayerState.FieldSofterGrounderPoorly;
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackGroundBall();
        this.wantsToCatch = true;
        this.UpdateFieldSofterGrounderRunning(0.05f, true, true);
    }

    /// <summary>
    /// Commands a real fly-ball catch. TrackBall classifies now; InitCatchBallRunning then forces
    /// High, so later classification returns High until a catch or error clears the force.
    /// </summary>
    public void CatchBall(Ball ball)
    {
        if (this.state != Player.PlayerState.CatchingBall)
        {
            this.state = Player.PlayerState.CatchingBall;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = true;
        this.InitCatchBallRunning(false);
    }

    /// <summary>
    /// Moves halfway toward a popup without trying to catch it; the state ends when the ball is
    /// caught or the run finishes.
    /// </summary>
    public void MoveALittleTowardCatchingPopup(Ball ball)
    {
        if (this.state != Player.PlayerState.MoveALittleTowardCatchingBall)
        {
            this.state = Player.PlayerState.MoveALittleTowardCatchingBall;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = false;
        this.InitMoveALittleTowardCatchingBallRunning();
    }
    
    /// <summary>
    /// Runs under a fly ball like CatchBall but without wanting it; Update turns the arrival into
    /// an error.
    /// </summary>
    public void ErrorFlyBall(Ball ball)
    {
        if (this.state != Player.PlayerState.ErrorFlyBall)
        {
            this.state = Player.PlayerState.ErrorFlyBall;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackHighBall();
        this.wantsToCatch = false;
        this.InitCatchBallRunning(false);
    }

    /// <summary>
    /// As ErrorFlyBall, but the deflection uses ERROR_BALL_SPEED_FAR.
    /// </summary>
    public void ErrorFlyBallBadly(Ball ball)
    {
        if (this.state != Player.PlayerState.ErrorFlyBallBadly)
        {
            this.state = Player.PlayerState.ErrorFlyBallBadly;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackHighBall();
        this.wantsToCatch = false;
        this.InitCatchBallRunning(false);
    }

    /// <summary>
    /// Charges a hard grounder like FieldHardGrounder without wanting it; Update errors it on
    /// contact.
    /// </summary>
    public void ErrorHardGrounder(Ball ball)
    {
        if (this.state != Player.PlayerState.ErrorGroundBall)
        {
            this.state = Player.PlayerState.ErrorGroundBall;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackGroundBall();
        this.wantsToCatch = false;
        this.InitFieldHardGrounderRunning(false);
    }

    /// <summary>
    /// Waits ERROR_RECOVERY_DELAY with tracking off while easing to a stop, then Update switches to
    /// chasing.
    /// </summary>
    public void ChaseAndRetrieveBallAfterErrorDelay(Ball ball)
    {
        this.state = Player.PlayerState.ChaseBallAfterDelay;
        this.chasingDelay = ERROR_RECOVERY_DELAY;
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.StopTrackingBall();
        this.StopRunning(false);
    }
    
    /// <summary>
    /// Sets only the state and tracking; UpdateBackupCatchingBallRunning plans the run each frame
    /// from Update.
    /// </summary>
    public void BackupCatchBall(Ball ball)
    {
        if (this.state != Player.PlayerState.BackupCatchingBall)
        {
            this.state = Player.PlayerState.BackupCatchingBall;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = false;
    }
    
    /// <summary>
    /// Sends the fielder to a relay spot between where the ball will be played and a base chosen
    /// from the runners. The ball spot is the landing point at min(peak, 7 ft), or the current
    /// position if that has a larger x or z. Speed is distance/time to landing, capped at 35, with
    /// 13.5 ft/s² acceleration and braking into the goal.
    /// </summary>
    public void SetUpRelayMan(Ball ball, bool bRelayManShouldBeTwoBasesFromLeadRunner, bool bStayShallow = false)
    {
        if (this.state != Player.PlayerState.GoToRelayLocation)
        {
            this.state = Player.PlayerState.GoToRelayLocation;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.StopTrackingBall();
        this.wantsToCatch = false;
        float maxElevation;
        maxElevation = this.ballToCatch.GetMaxElevation();
        float height;
        height = maxElevation;
        if (maxElevation > TYPICAL_CATCH_HEIGHT)
        {
            height = TYPICAL_CATCH_HEIGHT;
        }
        Vector3 v3TargetPos;
        v3TargetPos = this.ballToCatch.CurrentLandingPoint(height);
        Vector3 v3CurrentPos;
        v3CurrentPos = this.ballToCatch.CurrentPosition();
        if (v3CurrentPos.x > v3TargetPos.x || v3CurrentPos.z > v3TargetPos.z)
        {
            v3TargetPos.x = v3CurrentPos.x;
            v3TargetPos.z = v3CurrentPos.z;
        }
        v3TargetPos.y = 0f;
        Vector3 v3BasePos;
        v3BasePos = default(Vector3);
        int baseToBeNear;
        baseToBeNear = 2;
        // With bRelayManShouldBeTwoBasesFromLeadRunner, a runner on 2 gives 4 and a runner on 1
        // gives 3; without it, a runner on 3 gives 4 and a runner on 2 gives 3; otherwise 2.
        if (bRelayManShouldBeTwoBasesFromLeadRunner)
        {
            if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                baseToBeNear = 4;
            }
            else if (AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                baseToBeNear = 3;
            }
        }
        else if (AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            baseToBeNear = 4;
        }
        else if (AppManager.Instance.ActiveGame.ManOnBase(2))
        {
            baseToBeNear = 3;
        }
        float targetDistance;
        // For 4 the spot is a fraction of the ball spot measured from the origin: half beyond 220
        // ft, 0.4 beyond 150 ft, else 0.2. Example: ball spot (0,0,200) gives (0,0,80).
        if (baseToBeNear == 4)
        {
            targetDistance = v3TargetPos.magnitude;
            if (targetDistance > 220f)
            {
                v3TargetPos.x = 0.5f * v3TargetPos.x;
                v3TargetPos.z = 0.5f * v3TargetPos.z;
            }
            else if (targetDistance > 150f)
            {
                v3TargetPos.x = 0.4f * v3TargetPos.x;
                v3TargetPos.z = 0.4f * v3TargetPos.z;
            }
            else
            {
                v3TargetPos.x = 0.2f * v3TargetPos.x;
                v3TargetPos.z = 0.2f * v3TargetPos.z;
            }
        }
        else if (baseToBeNear == 3)
        {
            // For 3 the spot lies between (0,0,90) and the ball spot: halfway beyond 220 ft, 40%
            // of the way beyond 150 ft (54 = 0.6·90 up to float rounding), else 20% (72 = 0.8·90);
            // bStayShallow forces 20%. Example: ball at (0,0,300) is 210 ft away, giving z = 54 +
            // 120 = 174.
            v3BasePos.x = 0f;
            v3BasePos.y = 0f;
            v3BasePos.z = 90f;
            targetDistance = (v3TargetPos - v3BasePos).magnitude;
            if (targetDistance > 220f && !bStayShallow)
            {
                v3TargetPos.x = 0.5f * v3TargetPos.x;
                v3TargetPos.z = (90f + v3TargetPos.z) * 0.5f;
            }
            else if (targetDistance > 150f && !bStayShallow)
            {
                v3TargetPos.x = 0.4f * v3TargetPos.x;
                v3TargetPos.z = 54.000004f + 0.4f * v3TargetPos.z;
            }
            else
            {
                v3TargetPos.x = 0.2f * v3TargetPos.x;
                v3TargetPos.z = 72f + v3TargetPos.z * 0.2f;
            }
        }
        else
        {
            // Otherwise distance is measured from (90,0,90), and the spot is (90,0,90) plus 0.4 of
            // the ball spot's coordinates beyond 150 ft unless bStayShallow, else plus 0.2.
            v3BasePos.x = 90f;
            v3BasePos.y = 0f;
            v3BasePos.z = 90f;
            targetDistance = (v3TargetPos - v3BasePos).magnitude;
            if (targetDistance > 150f && !bStayShallow)
            {
                v3TargetPos.x = 90f + 0.4f * v3TargetPos.x;
                v3TargetPos.z = 90f + 0.4f * v3TargetPos.z;
            }
            else
            {
                v3TargetPos.x = 90f + 0.2f * v3TargetPos.x;
                v3TargetPos.z = 90f + 0.2f * v3TargetPos.z;
            }
        }
        Vector3 v3ToTarget;
        v3ToTarget = v3TargetPos - this.transform.position;
        v3ToTarget.y = 0f;
        float distance;
        distance = v3ToTarget.magnitude;
        float speed;
        float remainingTimeToLanding;
        remainingTimeToLanding = this.ballToCatch.GetRemainingTimeToLanding();
        if (remainingTimeToLanding > 0f)
        {
            speed = distance / remainingTimeToLanding;
        }
        else
        {
            speed = 0f;
        }
        if (speed > 35f)
        {
            speed = 35f;
        }
        this.RunTo(v3TargetPos, speed, 13.5f, 0f, true, false);
    }

    /// <summary>
    /// Runs toward the wall on the ray from the field origin through the ball's ground landing
    /// point, stopping 2.5 ft short (primary) or 40 ft short (secondary), or staying put if already
    /// that close. Example: a wall point 100 ft away gives the primary a 97.5 ft run. Primary runs
    /// at 35 ft/s with 13.5 acceleration, secondary at 17 with 12; neither tries to catch.
    /// </summary>
    public void PursueHomeRun(Ball ball, bool bPrimaryOutfielder = true)
    {
        if (bPrimaryOutfielder)
        {
            if (this.state != Player.PlayerState.PursueHomeRun)
            {
                this.state = Player.PlayerState.PursueHomeRun;
            }
        }
        else if (this.state != Player.PlayerState.SecondaryPursueHomeRun)
        {
            this.state = Player.PlayerState.SecondaryPursueHomeRun;
        }
        this.ballToCatch = ball;
        Vector3 v3Origin;
        v3Origin = new Vector3(0f, 0f, 0f);
        Vector3 v3TargetPoint;
        v3TargetPoint = ball.CurrentLandingPoint(0f);
        v3Origin.y = 0f;
        v3TargetPoint.y = 0f;
        Vector3 wallPosFromPlayerPosition;
        wallPosFromPlayerPosition = FieldingManager.GetWallPosFromPlayerPosition(v3Origin, v3TargetPoint);
        Vector3 v3ToWall;
        v3ToWall = wallPosFromPlayerPosition - this.cachedTransform.position;
        v3ToWall.y = 0f;
        float wallDistance;
        wallDistance = v3ToWall.magnitude;
        float wallStopDistance;
        if (bPrimaryOutfielder)
        {
            wallStopDistance = CLOSE_DISTANCE_TO_WALL_WHERE_PLAYER_SHOULD_STOP;
        }
        else
        {
            wallStopDistance = FAR_DISTANCE_FROM_WALL_WHERE_SECONDARY_PLAYER_SHOULD_STOP;
        }
        if (wallDistance > wallStopDistance)
        {
            float runDistance;
            runDistance = wallDistance - wallStopDistance;
            float scale;
            scale = runDistance / wallDistance;
            v3ToWall *= scale;
            // goalPos is written here and then passed to RunTo, which keeps it unless the spot is
            // within about 0.03 ft.
            this.goalPos = this.cachedTransform.position + v3ToWall;
        }
        else
        {
            this.goalPos = this.cachedTransform.position;
        }
        this.TrackHighBall();
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        if (bPrimaryOutfielder)
        {
            this.RunTo(this.goalPos, 35f, 13.5f, 0f, true, false);
        }
        else
        {
            this.RunTo(this.goalPos, 17f, 12f, 0f, true, false);
        }
        this.wantsToCatch = false;
    }
    
    public void SecondaryPursueHomeRun(Ball ball)
    {
        this.PursueHomeRun(ball, false);
    }

    /// <summary>
    /// Same wall approach as a primary PursueHomeRun but at 17 ft/s with normal tracking; Update
    /// starts retrieval once the ball's status is WallFair or WallFoul.
    /// </summary>
    public void PursueExtraBaseHit(Ball ball)
    {
        if (this.state != Player.PlayerState.PursueExtraBaseHit)
        {
            this.state = Player.PlayerState.PursueExtraBaseHit;
        }
        this.ballToCatch = ball;
        Vector3 v3Origin;
        v3Origin = new Vector3(0f, 0f, 0f);
        Vector3 v3TargetPoint;
        v3TargetPoint = ball.CurrentLandingPoint(0f);
        v3Origin.y = 0f;
        v3TargetPoint.y = 0f;
        Vector3 wallPosFromPlayerPosition;
        wallPosFromPlayerPosition = FieldingManager.GetWallPosFromPlayerPosition(v3Origin, v3TargetPoint);
        Vector3 v3ToWall;
        v3ToWall = wallPosFromPlayerPosition - this.cachedTransform.position;
        v3ToWall.y = 0f;
        float wallDistance;
        wallDistance = v3ToWall.magnitude;
        float wallStopDistance;
        wallStopDistance = CLOSE_DISTANCE_TO_WALL_WHERE_PLAYER_SHOULD_STOP;
        if (wallDistance > wallStopDistance)
        {
            float runDistance;
            runDistance = wallDistance - wallStopDistance;
            float scale;
            scale = runDistance / wallDistance;
            v3ToWall *= scale;
            this.goalPos = this.cachedTransform.position + v3ToWall;
        }
        else
        {
            this.goalPos = this.cachedTransform.position;
        }
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.RunTo(this.goalPos, 17f, 12f, 0f, true, false);
        this.TrackBall();
        this.wantsToCatch = false;
    }
    
    /// <summary>
    /// Reuses the primary setup and then relabels the state, so Update stops this fielder at the
    /// wall instead of chasing.
    /// </summary>
    public void SecondaryPursueExtraBaseHit(Ball ball)
    {
        this.PursueExtraBaseHit(ball);
        if (this.state != Player.PlayerState.SecondaryPursueExtraBaseHit)
        {
            this.state = Player.PlayerState.SecondaryPursueExtraBaseHit;
        }
    }

    /// <summary>
    /// caughtBall alone defines possession: HasBall reads it, and this method and the throws clear
    /// it.
    /// </summary>
    public void ReleaseBall()
    {
        if (this.caughtBall != null)
        {
            this.caughtBall.Release();
            this.caughtBall = null;
        }
    }

    public bool HasBall()
    {
        return this.caughtBall != null;
    }

    /// <summary>
    /// Runs to the fielding position for base iBase at 35 ft/s, braking into it; urgent cover
    /// accelerates at 35 ft/s² instead of 13.5, and shouldStopAtBase also snaps and stops there.
    /// Update then keeps the fielder facing the ball.
    /// </summary>
    public void CoverBase(int iBase, bool bUrgent, bool shouldStopAtBase = false)
    {
        this.state = Player.PlayerState.CoverBase;
        Vector3 v3FieldingPosition;
        v3FieldingPosition = FieldingManager.FielderBasePositions[iBase];
        if (bUrgent)
        {
            if (shouldStopAtBase)
            {
                this.RunTo(v3FieldingPosition, 35f, 35f, 0f, true, true);
            }
            else
            {
                this.RunTo(v3FieldingPosition, 35f, 35f, 0f, true, false);
            }
        }
        else if (shouldStopAtBase)
        {
            this.RunTo(v3FieldingPosition, 35f, 13.5f, 0f, true, true);
        }
        else
        {
            this.RunTo(v3FieldingPosition, 35f, 13.5f, 0f, true, false);
        }
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.wantsToCatch = false;
    }

    /// <summary>
    /// Jogging cover at 17 ft/s with 12 ft/s² acceleration.
    /// </summary>
    public void CoverBaseVerySlowly(int iBase)
    {
        this.state = Player.PlayerState.CoverBase;
        Vector3 v3FieldingPosition;
        v3FieldingPosition = FieldingManager.FielderBasePositions[iBase];
        this.RunTo(v3FieldingPosition, 17f, 12f, 0f, true, false);
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.wantsToCatch = false;
    }

    /// <summary>
    /// Throws a held ball at pos from the carry point: 75 ft/s up to 50 ft away (2500 = 50²), 140
    /// ft/s beyond. The path comes from TrajectoryManager with changeup settings and right-handed
    /// spin. Possession is cleared, but tracking and wantsToCatch stay as they were, unlike
    /// ThrowBallToPositionNow.
    /// </summary>
    public void ThrowBall(Vector3 pos)
    {
        if (this.caughtBall != null)
        {
            Vector3 position;
            position = this.BallCarryingPoint.transform.position;
            float maxSpeed;
            maxSpeed = THROW_BALL_SPEED_SLOW;
            if ((position - pos).sqrMagnitude > 2500f)
            {
                maxSpeed = THROW_BALL_SPEED_FAST;
            }
            List<Vector3> targetPoints;
            targetPoints = new List<Vector3>();
            float deltaTime;
            deltaTime = 0f;
            TrajectoryManager.CalculateTrajectory(targetPoints, ref deltaTime, position, pos, EPitchType.Changeup, 1f, maxSpeed);
            Vector3 angularVelocity;
            float kSpinConstant;
            TrajectoryManager.GetSpinAngularVelocityForPitch(EPitchType.Changeup, maxSpeed, EHandedness.Right, out angularVelocity, out kSpinConstant);
            this.caughtBall.Launch(targetPoints, deltaTime, 0f);
            this.caughtBall.SetRotation(angularVelocity, kSpinConstant);
            this.caughtBall = null;
            this.ModelInfo.Animator.SetBool("HasBall", false);
        }
    }

    /// <summary>
    /// Any iBase other than 1, 2 or 3 counts as home. Speed is zeroed first so RunTo treats this as
    /// a standing start: no delay and an instant heading toward the base.
    /// </summary>
    public void RunToBaseWithBall(int iBase)
    {
        if (iBase == 1)
        {
            this.state = Player.PlayerState.RunToFirstBaseWithBall;
        }
        else if (iBase == 2)
        {
            this.state = Player.PlayerState.RunToSecondBaseWithBall;
        }
        else if (iBase == 3)
        {
            this.state = Player.PlayerState.RunToThirdBaseWithBall;
        }
        else
        {
            this.state = Player.PlayerState.RunHomeWithBall;
        }
        Vector3 v3FieldingPosition;
        v3FieldingPosition = FieldingManager.FielderBasePositions[iBase];
        this.currentSpeed = 0f;
        this.RunTo(v3FieldingPosition, 35f, 35f, 0f, true, false);
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
    }

    /// <summary>
    /// Urgent cover that stops at the base, then relabels the state per base and sets up a wanted
    /// catch. catchingStarted is reset so UpdateBallTracking begins catch setup afresh for this
    /// throw.
    /// </summary>
    public void CoverBaseAndPrepareToCatchThrow(int iBase, Ball ball)
    {
        this.CoverBase(iBase, true, true);
        if (iBase == 1)
        {
            this.state = Player.PlayerState.CoverFirstAndCatchThrow;
        }
        else if (iBase == 2)
        {
            this.state = Player.PlayerState.CoverSecondAndCatchThrow;
        }
        else if (iBase == 3)
        {
            this.state = Player.PlayerState.CoverThirdAndCatchThrow;
        }
        else
        {
            this.state = Player.PlayerState.CoverHomeAndCatchThrow;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = true;
        this.catchingStarted = false;
    }

    /// <summary>
    /// Catches at first without moving: the fielder faces the ball once and wants it, and
    /// DetermineCurrentBallTrackingType gives StretchMedium for non-ground balls in this state.
    /// </summary>
    public void CatchPickoffAtFirst(Ball ball)
    {
        this.state = Player.PlayerState.CatchPickoffAtFirst;
        this.ballToCatch = ball;
        this.FaceBallOnce(0.2f);
        this.TrackBall();
        this.wantsToCatch = true;
    }

    /// <summary>
    /// After the throw is caught, Update turns the fielder to the base's tag facing point while
    /// this flag is set.
    /// </summary>
    public void SetTagPoseFlag()
    {
        this.ModelInfo.Animator.SetBool("TagPose", true);
        this.tagPose = true;
    }

    /// <summary>
    /// Urgent cover braking into the base, then an error state per base; wantsToCatch stays false
    /// so the throw is deflected rather than caught.
    /// </summary>
    public void CoverBaseAndPrepareToErrorPoorThrow(int iBase, Ball ball)
    {
        this.CoverBase(iBase, true, false);
        if (iBase == 1)
        {
            this.state = Player.PlayerState.CoverFirstAndErrorThrow;
        }
        else if (iBase == 2)
        {
            this.state = Player.PlayerState.CoverSecondAndErrorThrow;
        }
        else if (iBase == 3)
        {
            this.state = Player.PlayerState.CoverThirdAndErrorThrow;
        }
        else
        {
            this.state = Player.PlayerState.CoverHomeAndErrorThrow;
        }
        this.ballToCatch = ball;
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
        this.TrackBall();
        this.wantsToCatch = false;
    }

    /// <summary>
    /// Schedules a throw fThrowDelay seconds ahead: a toss within 40 ft of BasePositions[iBase]
    /// (1600 = 40²), otherwise an overhand throw. With a delay under 0.4 s Update's crossing check
    /// cannot fire, so facing and animation start here; the error log is skipped when
    /// iFieldingIndex is 1.
    /// </summary>
    public void ThrowBallToBaseAfterDelay(int iBase, float fThrowSpeed, float fThrowDelay, bool bForceBad)
    {
        this.state = Player.PlayerState.AboutToThrowBallToBase;
        this.throwDelayTimer = fThrowDelay;
        this.fSpeedForThrowToBase = fThrowSpeed;
        this.iBaseToThrowTo = iBase;
        this.bForceBadThrow = bForceBad;
        if ((this.cachedTransform.position - FieldingManager.BasePositions[iBase]).sqrMagnitude < 1600f)
        {
            this.useToss = true;
            if (fThrowDelay < TOSS_FIELDING_TIME)
            {
                if (this.iFieldingIndex != 1)
                {
                    Debug.LogError("ThrowBallToBaseAfterDelay: fThrowDelay(" + fThrowDelay + ") is less than TOSS_FIELDING_TIME(" + TOSS_FIELDING_TIME + ")!");
                }
                this.SetFacing(FieldingManager.FielderBasePositions[iBase], 0.4f);
                this.PlayAnimation("Base.TossThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
            }
        }
        else
        {
            this.useToss = false;
            if (fThrowDelay < THROW_FIELDING_TIME)
            {
                if (this.iFieldingIndex != 1)
                {
                    Debug.LogError("ThrowBallToBaseAfterDelay: fThrowDelay(" + fThrowDelay + ") is less than THROW_FIELDING_TIME(" + THROW_FIELDING_TIME + ")!");
                }
                this.SetFacing(FieldingManager.FielderBasePositions[iBase], 0.4f);
                this.PlayAnimation("Base.FieldingThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
            }
        }
    }

    /// <summary>
    /// Same scheduling for a throw meant to bounce short of the base. In the short-delay case only
    /// the animation starts here, with no facing turn, and the log is written for every fielder.
    /// </summary>
    public void ThrowBallOnBounceToBaseAfterDelay(int iBase, float fThrowSpeed, float fThrowDelay, bool bForceBad)
    {
        this.state = Player.PlayerState.AboutToThrowBallOnBounceToBase;
        this.throwDelayTimer = fThrowDelay;
        this.fSpeedForThrowToBase = fThrowSpeed;
        this.iBaseToThrowTo = iBase;
        this.bForceBadThrow = bForceBad;
        if ((this.cachedTransform.position - FieldingManager.BasePositions[iBase]).sqrMagnitude < 1600f)
        {
            this.useToss = true;
            if (fThrowDelay < TOSS_FIELDING_TIME)
            {
                Debug.LogError("ThrowBallOnBounceToBaseAfterDelay: fThrowDelay(" + fThrowDelay + ") is less than TOSS_FIELDING_TIME(" + TOSS_FIELDING_TIME + ")!");
                this.PlayAnimation("Base.TossThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
            }
        }
        else
        {
            this.useToss = false;
            if (fThrowDelay < THROW_FIELDING_TIME)
            {
                Debug.LogError("ThrowBallOnBounceToBaseAfterDelay: fThrowDelay(" + fThrowDelay + ") is less than THROW_FIELDING_TIME(" + THROW_FIELDING_TIME + ")!");
                this.PlayAnimation("Base.FieldingThrow");
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.1f);
            }
        }
    }

    /// <summary>
    /// Heads for the bench after fDelay seconds, which RunTo honours only from a standstill.
    /// Neither stop flag is set, so arrival does not stop the fielder.
    /// </summary>
    public void RunToBenchAfterDelay(float fDelay, bool bFast)
    {
        this.state = Player.PlayerState.DelayThenRunToBench;
        float speed;
        float accel;
        if (bFast)
        {
            speed = 35f;
            accel = 13.5f;
        }
        else
        {
            speed = 17f;
            accel = 12f;
        }
        this.RunTo(FieldingManager.v3FieldingTeamBenchLocation, speed, accel, fDelay, false, false);
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
    }

    /// <summary>
    /// Jogs at 17 ft/s after the delay, braking into the spot; Update then stops the fielder and
    /// faces home plate.
    /// </summary>
    public void RunToLocationSlowlyAfterShortDelay(Vector3 v3Location, float fDelayLen = 0.4f)
    {
        this.state = Player.PlayerState.RunToLocationThenFaceHomePlate;
        this.RunTo(v3Location, 17f, 12f, fDelayLen, true, false);
        this.SetFacing(Player.FacingState.FaceRunDirection, 0.2f);
    }

    /// <summary>
    /// Aims at the base's fielding position at 4 ft. A 7% roll or forceBadThrow makes it a bad
    /// throw: a 75 ft/s throw goes high to 6.5 ft; any other speed goes low to 1 ft 80% of the time
    /// and high otherwise.
    /// </summary>
    public void ThrowBallToBaseNow(int baseIndex, float speed, bool forceBadThrow)
    {
        if (this.caughtBall != null)
        {
            Vector3 v3BallLanding;
            v3BallLanding = FieldingManager.FielderBasePositions[baseIndex];
            v3BallLanding.y = THROW_TO_BASE_OR_FIELDER_CATCH_HEIGHT;
            float roll;
            roll = Random.Range(0f, 1f);
            if (roll < BAD_THROW_CHANCE_ON_NON_ERROR_THROW_TO_BASE || forceBadThrow)
            {
                if (speed == THROW_BALL_SPEED_SLOW)
                {
                    v3BallLanding.y = HIGH_THROW_Y_CATCH_HEIGHT;
                }
                else if (Random.Range(0f, 1f) < 0.8f)
                {
                    v3BallLanding.y = 1f;
                }
                else
                {
                    v3BallLanding.y = HIGH_THROW_Y_CATCH_HEIGHT;
                }
            }
            this.ThrowBallToPositionNow(v3BallLanding, speed);
        }
    }
    
    /// <summary>
    /// Launches the held ball from the carry point along the computed path; caughtBall must be set,
    /// as ThrowBallToBaseNow and ThrowBallOnBounceToBaseNow check before calling. Clears
    /// possession, tracking and the wish to catch.
    /// </summary>
    public void ThrowBallToPositionNow(Vector3 pos, float speed)
    {
        Vector3 position;
        position = this.BallCarryingPoint.transform.position;
        List<Vector3> targetPoints;
        targetPoints = new List<Vector3>();
        float deltaTime;
        deltaTime = 0f;
        TrajectoryManager.CalculateTrajectory(targetPoints, ref deltaTime, position, pos, EPitchType.Changeup, 1f, speed);
        Vector3 angularVelocity;
        float kSpinConstant;
        TrajectoryManager.GetSpinAngularVelocityForPitch(EPitchType.Changeup, speed, EHandedness.Right, out angularVelocity, out kSpinConstant);
        this.caughtBall.Launch(targetPoints, deltaTime, 0f);
        this.caughtBall.SetRotation(angularVelocity, kSpinConstant);
        this.caughtBall = null;
        this.ModelInfo.Animator.SetBool("HasBall", false);
        this.StopTrackingBall();
        this.wantsToCatch = false;
    }

    /// <summary>
    /// Aims a random 15–65 ft short of the base, back along the flat line toward the thrower, at
    /// the base position's own height. Example: a roll of 40 puts the aim 40 ft in front of the
    /// base.
    /// </summary>
    private void ThrowBallOnBounceToBaseNow()
    {
        if (this.caughtBall != null)
        {
            Vector3 position;
            position = this.BallCarryingPoint.transform.position;
            float speed;
            speed = this.fSpeedForThrowToBase;
            Vector3 v3Target;
            v3Target = FieldingManager.FielderBasePositions[this.iBaseToThrowTo];
            float shortDistance;
            shortDistance = Random.Range(15f, 65f);
            Vector3 v3BackToThrower;
            v3BackToThrower = position - v3Target;
            v3BackToThrower.y = 0f;
            v3BackToThrower.Normalize();
            v3BackToThrower *= shortDistance;
            v3Target += v3BackToThrower;
            this.ThrowBallToPositionNow(v3Target, speed);
        }
    }
    
    /// <summary>
    /// Deflects the ball from its current position to a point ERROR_BALL_DISTANCE away. The base
    /// direction is opposite the ball's flat motion, (0,0,−1) if it is not moving. A roll then
    /// swaps x and z (under 0.33), negates one component (under 0.66: z if x &lt; z, else x), or
    /// keeps it.
    /// </summary>
    public void ErrorBallNow(bool bRollEspeciallyFar)
    {
        Vector3 position;
        position = this.ballToCatch.transform.position;
        Vector3 v3Target;
        v3Target = this.ballToCatch.CurrentVelocity();
        v3Target.y = 0f;
        if (v3Target.sqrMagnitude < 0.01f)
        {
            v3Target = Vector3.forward;
        }
        else
        {
            v3Target.Normalize();
        }
        v3Target.x = -v3Target.x;
        v3Target.z = -v3Target.z;
        float roll;
        roll = Random.Range(0f, 1f);
        // Example: a ball moving (0,0,−50) gives (0,0,1); a roll of 0.2 swaps to (1,0,0), sending
        // it 2 ft in +x, and a roll of 0.5 negates z to (0,0,−1).
        if (roll < 0.33f)
        {
            float x;
            x = v3Target.x;
            v3Target.x = v3Target.z;
            v3Target.z = x;
        }
        else if (roll < 0.66f)
        {
            if (v3Target.x < v3Target.z)
            {
                v3Target.z = -v3Target.z;
            }
            else
            {
                v3Target.x = -v3Target.x;
            }
        }
        v3Target.x *= ERROR_BALL_DISTANCE;
        v3Target.z *= ERROR_BALL_DISTANCE;
        v3Target += this.ballToCatch.CurrentPosition();
        float speed;
        if (bRollEspeciallyFar)
        {
            speed = ERROR_BALL_SPEED_FAR;
        }
        else
        {
            speed = ERROR_BALL_SPEED_NORMAL;
        }
        List<Vector3> targetPoints;
        targetPoints = new List<Vector3>();
        float deltaTime;
        deltaTime = 0f;
        TrajectoryManager.CalculateTrajectory(targetPoints, ref deltaTime, position, v3Target, EPitchType.Changeup, 1f, speed);
        Vector3 angularVelocity;
        float kSpinConstant;
        TrajectoryManager.GetSpinAngularVelocityForPitch(EPitchType.Changeup, speed, EHandedness.Right, out angularVelocity, out kSpinConstant);
        // The ball is launched straight from ballToCatch; it is never attached, so caughtBall
        // stays empty.
        this.ballToCatch.Launch(targetPoints, deltaTime, 0f);
        this.ballToCatch.SetRotation(angularVelocity, kSpinConstant);
        this.ModelInfo.Animator.SetBool("HasBall", false);
        this.StopTrackingBall();
    }
    
    /// <summary>
    /// Full reset to Idle: target and current speed zero, any held ball released, tracking and
    /// hands down. currentRunningTaskFinished is not changed.
    /// </summary>
    public void StopWhatYoureDoing()
    {
        this.StopRunning(false);
        this.currentSpeed = 0f;
        this.state = Player.PlayerState.Idle;
        this.ReleaseBall();
        this.StopTrackingBall();
        this.LowerHands();
    }
    
    public void DoErrorHighBall()
    {
        this.CrossfadeAnimation("Hands.HighError", 0.2f);
    }

    public void DoErrorGroundBall()
    {
        this.CrossfadeAnimation("Base.LowError", 0.2f);
    }

    public Vector3 GetCurrentLocation()
    {
        return this.transform.position;
    }
    
    /// <summary>
    /// Editor gizmos during play: the run goal as a small sphere and a polyline through
    /// targetPoints.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
            Gizmos.color = Color.gray;
            Gizmos.DrawSphere(this.goalPos, 0.3f);
            Gizmos.color = Color.gray;
            if (this.targetPoints.Count > 1)
            {
                for (int i = 1; i < this.targetPoints.Count; i++)
                {
                    Gizmos.DrawLine(this.targetPoints[i - 1], this.targetPoints[i]);
                    Gizmos.DrawSphere(this.targetPoints[i], 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Both animation helpers tolerate a missing Animator but need ModelInfo.
    /// </summary>
    public void CrossfadeAnimation(string name, float time = 0.2f)
    {
        if (this.ModelInfo.Animator != null)
        {
            this.ModelInfo.Animator.CrossFade(name, time);
        }
    }

    public void PlayAnimation(string name)
    {
        if (this.ModelInfo.Animator != null)
        {
            this.ModelInfo.Animator.Play(name);
        }
    }

    /// <summary>
    /// Animator triggers; InitPosition resets Hit, Miss and Contact.
    /// </summary>
    public void OnMiss()
    {
        this.ModelInfo.Animator.SetTrigger("Miss");
    }

    public void OnHit()
    {
        this.ModelInfo.Animator.SetTrigger("Hit");
    }

    public void OnBallContact()
    {
        this.ModelInfo.Animator.SetTrigger("Contact");
    }

    /// <summary>
    /// Classifies the ball now; with no ball the previous type is kept.
    /// </summary>
    public void TrackBall()
    {
        if (this.ballToCatch != null)
        {
            this.ballTrackingType = this.DetermineCurrentBallTrackingType(this.TimeToBallContact());
        }
    }

    /// <summary>
    /// These setters fix the type directly; the next classification in UpdateBallTracking can
    /// replace it unless a type is forced.
    /// </summary>
    public void TrackHighBall()
    {
        this.ballTrackingType = Player.BallTrackingType.High;
    }

    public void TrackMediumBall()
    {
        this.ballTrackingType = Player.BallTrackingType.Medium;
    }

    public void TrackGroundBall()
    {
        this.ballTrackingType = Player.BallTrackingType.Ground;
    }

    /// <summary>
    /// Ends head turning with the matching end animation, lowers the hands and clears wantsToCatch
    /// and the type. LowerHands runs before the type is cleared because it picks its animation from
    /// the type.
    /// </summary>
    public void StopTrackingBall()
    {
        if (this.headAngle > 0.05f)
        {
            this.PlayAnimation("Head.TurnRightEnd");
        }
        else if (this.headAngle < -0.05f)
        {
            this.PlayAnimation("Head.TurnLeftEnd");
        }
        else
        {
            this.PlayAnimation("Head.Idle");
        }
        this.LowerHands();
        this.wantsToCatch = false;
        this.ballTrackingType = Player.BallTrackingType.None;
    }

    /// <summary>
    /// Starts the catch pose for the current type and sets how long ShouldCatchBall must wait: 0
    /// for High, where distance alone decides, the contact estimate for Medium and StretchMedium,
    /// and at least LOW_CATCH_TIME for Ground. With type None only the flag is set.
    /// </summary>
    private void RaiseHands()
    {
        if (!this.handsRaised)
        {
            this.handsRaised = true;
            switch (this.ballTrackingType)
            {
            case Player.BallTrackingType.High:
                this.PlayAnimation("Hands.HighCatchStart");
                this.timeTillOkToCatch = 0f;
                break;
            case Player.BallTrackingType.Medium:
                this.ModelInfo.Animator.CrossFade("Base.MedCatch", 0.1f);
                this.timeTillOkToCatch = this.TimeToBallContact();
                break;
            case Player.BallTrackingType.StretchMedium:
                this.ModelInfo.Animator.CrossFade("Base.StretchCatch", 0.1f);
                this.timeTillOkToCatch = this.TimeToBallContact();
                break;
            case Player.BallTrackingType.Ground:
                this.ModelInfo.Animator.CrossFade("Base.LowCatch", 0.1f);
                this.timeTillOkToCatch = this.TimeToBallContact();
                if (this.timeTillOkToCatch < LOW_CATCH_TIME)
                {
                    this.timeTillOkToCatch = LOW_CATCH_TIME;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Swaps the raised pose when the type changes with the hands up, first dropping a high-catch
    /// arm pose; countdown rules follow RaiseHands except that Ground has no 0.3 s floor.
    /// </summary>
    private void ReRaiseHands(Player.BallTrackingType oldTrackingType)
    {
        if (this.handsRaised && oldTrackingType != this.ballTrackingType)
        {
            if (oldTrackingType == Player.BallTrackingType.High)
            {
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.2f);
            }
            switch (this.ballTrackingType)
            {
            case Player.BallTrackingType.High:
                this.ModelInfo.Animator.CrossFade("Hands.HighCatchStart", 0.4f);
                this.timeTillOkToCatch = 0f;
                break;
            case Player.BallTrackingType.Medium:
                this.ModelInfo.Animator.CrossFade("Base.MedCatch", 0.1f);
                this.timeTillOkToCatch = this.TimeToBallContact();
                break;
            case Player.BallTrackingType.StretchMedium:
                this.ModelInfo.Animator.CrossFade("Base.StretchCatch", 0.1f);
                this.timeTillOkToCatch = this.TimeToBallContact();
                break;
            case Player.BallTrackingType.Ground:
                this.ModelInfo.Animator.CrossFade("Base.LowCatch", 0.1f);
                this.timeTillOkToCatch = this.TimeToBallContact();
                break;
            }
        }
    }

    /// <summary>
    /// Returns the pose for the current type to idle and resets the catch countdown even if the
    /// hands were already down.
    /// </summary>
    private void LowerHands()
    {
        if (this.handsRaised)
        {
            switch (this.ballTrackingType)
            {
            case Player.BallTrackingType.High:
                this.ModelInfo.Animator.CrossFade("Hands.Idle", 0.2f);
                break;
            case Player.BallTrackingType.Medium:
            case Player.BallTrackingType.StretchMedium:
                this.ModelInfo.Animator.CrossFade("Base.Idle", 0.1f);
                break;
            case Player.BallTrackingType.Ground:
                this.ModelInfo.Animator.CrossFade("Base.Idle", 0.1f);
                break;
            }
            this.handsRaised = false;
        }
        this.timeTillOkToCatch = 0f;
    }

    /// <summary>
    /// After a catch: a high catch ends with HighCatchEnd, or a quick return to idle hands when
    /// tagPose is set, and the base layer goes to HasBallIdle. Other types only clear the flag
    /// here.
    /// </summary>
    private void LowerHandsCaughtBall()
    {
        if (this.handsRaised)
        {
            if (this.ballTrackingType == Player.BallTrackingType.High)
            {
                if (this.tagPose)
                {
                    this.CrossfadeAnimation("Hands.Idle", 0.1f);
                }
                else
                {
                    this.PlayAnimation("Hands.HighCatchEnd");
                }
                this.ModelInfo.Animator.CrossFade("Base.HasBallIdle", 0.1f);
            }
            this.handsRaised = false;
        }
    }
}
