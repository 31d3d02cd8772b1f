/// <summary>
/// Drives a single camera through several shot modes chosen by public switch methods; each switch
/// sets the state, the ball or player target and any fixed pose, and Update then moves the camera
/// every frame only in the follow-ball, follow-player and rotate-to-keep-ball modes. Ball following
/// keeps the camera at an offset above the ground-plane point under the ball, eases that offset out
/// from the startup batting position, blends toward whichever player holds the ball, and turns the
/// yaw toward a per-hit facing at a capped rate while rotating the offset to match. Movement is
/// speed-limited, and it slows toward zero as the followed point nears a wall point given at the
/// start. The yaw angles set while following the ball carry into the rotate-to-keep-ball mode,
/// which only turns the camera, and SwitchBackToFollowBallMode resumes following without resetting
/// that state.
/// </summary>
public class CameraManager : UnityEngine.MonoBehaviour
{
    public enum State
    {
        Batting,
        FollowingBall,
        FollowingPlayer,
        InField,
        BaseCloseUp,
        Freeze,
        FreezeButRotateToKeepBallOnScreen,
    }

    const float CAM_SPEED = 300f;
    /// <summary>
    /// Horizontal x and z of the ball-following offset for a normal hit; the negative values put
    /// the camera behind the ball when it faces 45°.
    /// </summary>
    const float BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL = -65f;
    /// <summary>
    /// Larger x and z used instead for sharply pulled hits when a far pull-back is allowed, placing
    /// the camera further from the ball at the same height.
    /// </summary>
    const float BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL = -105f;

    /// <summary>
    /// Seconds taken to ease the ball-following offset from the batting position to
    /// BallFollowingOffsetGoal.
    /// </summary>
    const float OffsetLerpDuration = 1.5f;

    public State state;

    private UnityEngine.Camera cachedCamera;
    private UnityEngine.Transform cachedTransform;

    /// <summary>
    /// Target offset from the ball's ground point; y stays 50 while FollowBall and
    /// FollowBallWithCameraRotating rewrite x and z for each new hit.
    /// </summary>
    private UnityEngine.Vector3 BallFollowingOffsetGoal = new UnityEngine.Vector3(-65f, 50f, -65f);
    private UnityEngine.Vector3 PlayerFollowingOffset = new UnityEngine.Vector3(-35f, 25f, -35f);
    /// <summary>
    /// Startup world position taken in Awake, reused both as the batting pose and as the starting
    /// offset of each ball-following ease.
    /// </summary>
    private UnityEngine.Vector3 BallFollowingOffsetBat;

    private UnityEngine.Vector3 BaseCloseupOffset = new UnityEngine.Vector3(-55f, 35f, -55f);
    /// <summary>
    /// World positions, not offsets, for the infield view, indexed by base 0 to 3 together with
    /// InFieldAngles; entries 0 and 2 are the same.
    /// </summary>
    private UnityEngine.Vector3[] InFieldOffsets = new UnityEngine.Vector3[]
    {
        new UnityEngine.Vector3(-90f, 220f, -90f),
        new UnityEngine.Vector3(-105f, 220f, -60f),
        new UnityEngine.Vector3(-90f, 220f, -90f),
        new UnityEngine.Vector3(-60f, 220f, -105f),
    };
    /// <summary>
    /// Euler angles paired with InFieldOffsets by index; pitch stays 45° and only the yaw changes.
    /// </summary>
    private UnityEngine.Vector3[] InFieldAngles = new UnityEngine.Vector3[]
    {
        new UnityEngine.Vector3(45f, 45f, 0f),
        new UnityEngine.Vector3(45f, 60f, 0f),
        new UnityEngine.Vector3(45f, 45f, 0f),
        new UnityEngine.Vector3(45f, 30f, 0f),
    };

    private Ball ballToFollow;
    private Player playerToFollow;

    private UnityEngine.Vector3 BatAngles;

    /// <summary>
    /// Recomputed from the ease or the goal at the start of each follow-ball update before being
    /// rotated, so rotations never build up across frames.
    /// </summary>
    private UnityEngine.Vector3 currentFollowingOffset;
    private float followingOffsetTime;

    /// <summary>
    /// Yaw in degrees actually applied in the ball-following modes; it moves toward the desired yaw
    /// by at most the rotation rate times deltaTime each frame.
    /// </summary>
    private float fFollowBallCameraCurrentFacingAngle;
    private float fFollowBallCameraFacingAngleDesired;

    /// <summary>
    /// Ground-plane point given to FollowBall; the camera's speed cap falls as the followed point
    /// approaches it.
    /// </summary>
    private UnityEngine.Vector3 followBallWallPoint;
    /// <summary>
    /// Beyond this distance from the wall point the wall has no effect; at or inside
    /// CLOSE_TO_WALL_DIST the speed cap drops to 0.
    /// </summary>
    private float STARTING_TO_GET_CLOSE_TO_WALL_DIST = 90f;
    private float CLOSE_TO_WALL_DIST = 8f;

    private float CAMERA_FOLLOW_BALL_TYPICAL_MAX_SPEED = 200f;
    private float CAMERA_INSANE_MAX_SPEED_WHILE_ROTATING = 1000f;
    /// <summary>
    /// Yaw rates in degrees per second; at 25 a turn from 45° to 0° takes 1.8 s, at 45 it takes 1
    /// s.
    /// </summary>
    private float MAX_FOLLOW_BALL_CAMERA_ROTATION_STANDARD_RATE = 25f;
    private float MAX_FOLLOW_BALL_CAMERA_ROTATION_FAST_RATE = 45f;

    private bool bFollowBallCameraAllowFastRotation;

    /// <summary>
    /// Blend from the ball toward the player holding it, 0 for pure ball and 1 for pure player;
    /// playerWhoHasOrHadBallInFollowBallCamera must be set whenever it is above 0.
    /// </summary>
    private float fFollowBallCameraPlayerWeight;
    /// <summary>
    /// Seconds for the blend weight to go fully from 0 to 1 or back; at 60 fps each frame changes
    /// it by about 0.33.
    /// </summary>
    private float FOLLOW_BALL_TO_FOLLOW_PLAYER_COMPLETE_TIME_DELTA = 0.05f;
    private Player playerWhoHasOrHadBallInFollowBallCamera;

    private void Awake()
    {
        this.cachedCamera = base.camera;
        this.cachedTransform = base.transform;
        // Whatever pose the camera has in the scene at startup becomes the batting pose that
        // SwitchToBattingMode restores.
        this.BallFollowingOffsetBat = this.cachedTransform.position;
        this.BatAngles = this.cachedTransform.eulerAngles;
    }

    private void Update()
    {
        // InField and BaseCloseUp have no case, so in those states, as in Batting and Freeze, the
        // camera holds the pose set when the state was entered.
        switch (this.state)
        {
            case State.Batting:
            case State.Freeze:
                break;

            case State.FollowingBall:
                {
                    UnityEngine.Vector3 v3BallPos = this.ballToFollow.transform.position;
                    // Working on the ground plane keeps the ball's height from moving the camera;
                    // the camera's height comes only from the offset's y.
                    v3BallPos.y = 0f;

                    // With no owner the weight decays back toward 0, still blending from the last
                    // owner so the camera does not jump when the ball leaves a player.
                    if(this.ballToFollow.Owner == null)
                    {
                        if(this.fFollowBallCameraPlayerWeight > 0f)
                        {
                            this.fFollowBallCameraPlayerWeight -= UnityEngine.Time.deltaTime / this.FOLLOW_BALL_TO_FOLLOW_PLAYER_COMPLETE_TIME_DELTA;
                            if(this.fFollowBallCameraPlayerWeight < 0f)
                            {
                                this.fFollowBallCameraPlayerWeight = 0f;
                            }
                        }
                    }
                    else
                    {
                        // Remembered so the decay branch above can keep blending from this player
                        // after the ball leaves them.
                        this.playerWhoHasOrHadBallInFollowBallCamera = this.ballToFollow.Owner;
                        if (this.fFollowBallCameraPlayerWeight < 1f)
                        {
                            this.fFollowBallCameraPlayerWeight += UnityEngine.Time.deltaTime / this.FOLLOW_BALL_TO_FOLLOW_PLAYER_COMPLETE_TIME_DELTA;
                            if (this.fFollowBallCameraPlayerWeight > 1f)
                            {
                                this.fFollowBallCameraPlayerWeight = 1f;
                            }
                        }
                    }

                    if(this.fFollowBallCameraPlayerWeight > 0f)
                    {
                        // This holds the player's position, which is mixed with the ball's by the
                        // weight.
                        UnityEngine.Vector3 ballPos = this.playerWhoHasOrHadBallInFollowBallCamera.transform.position;

                        v3BallPos = (1f - this.fFollowBallCameraPlayerWeight) * this.ballToFollow.transform.position + this.fFollowBallCameraPlayerWeight * ballPos;
                        v3BallPos.y = 0f;
                    }

                    // Uses the blended ground point, so a player carrying the ball toward the wall
                    // also slows the camera.
                    float wallWeight = this.GetWallWeightForFollowingBallCamera(v3BallPos, this.followBallWallPoint);

                    // Eases the offset from the startup position to the goal over
                    // OffsetLerpDuration; clamping the time makes the last step land exactly on
                    // the goal.
                    if (this.followingOffsetTime < OffsetLerpDuration)
                    {
                        this.followingOffsetTime += UnityEngine.Time.deltaTime;
                        if (this.followingOffsetTime > OffsetLerpDuration)
                        {
                            this.followingOffsetTime = OffsetLerpDuration;
                        }

                        this.currentFollowingOffset = UnityEngine.Vector3.Lerp(this.BallFollowingOffsetBat, this.BallFollowingOffsetGoal, this.followingOffsetTime / OffsetLerpDuration);
                    }
                    else
                    {
                        this.currentFollowingOffset = this.BallFollowingOffsetGoal;
                    }

                    // Set only when the yaw moved this frame; it lifts the speed cap so the
                    // position can keep up with the swinging offset.
                    bool bCameraRotationDone = false;
                    UnityEngine.Vector3 camAngle = this.cachedTransform.eulerAngles;
                    if (this.fFollowBallCameraCurrentFacingAngle != this.fFollowBallCameraFacingAngleDesired)
                    {
                        float deltaCamRotation = this.fFollowBallCameraFacingAngleDesired - this.fFollowBallCameraCurrentFacingAngle;
                        float maxDeltaCamRotation;
                        if (this.bFollowBallCameraAllowFastRotation)
                        {
                            maxDeltaCamRotation = this.MAX_FOLLOW_BALL_CAMERA_ROTATION_FAST_RATE * UnityEngine.Time.deltaTime;
                        }
                        else
                        {
                            maxDeltaCamRotation = this.MAX_FOLLOW_BALL_CAMERA_ROTATION_STANDARD_RATE * UnityEngine.Time.deltaTime;
                        }

                        // Clamps the step to the rate limit in either direction; for example a 45°
                        // gap at 0.02 s per frame and the standard rate moves only 0.5° this
                        // frame.
                        if (deltaCamRotation > maxDeltaCamRotation)
                        {
                            deltaCamRotation = maxDeltaCamRotation; 
                        }
                        else if (deltaCamRotation < -maxDeltaCamRotation)
                        {
                            deltaCamRotation = -maxDeltaCamRotation;
                        }

                        this.fFollowBallCameraCurrentFacingAngle += deltaCamRotation;

                        camAngle.y = this.fFollowBallCameraCurrentFacingAngle;

                        bCameraRotationDone = true;
                    }

                    // Rotates the offset about the vertical axis by how far the yaw has turned
                    // from 45°. With yaw 0 the angle is -45°, so (-65, 50, -65) becomes about (0,
                    // 50, -91.9), leaving the camera straight behind the ball along -z.
                    if (this.fFollowBallCameraFacingAngleDesired != 45f)
                    {
                        float cosFollowBallCam = UnityEngine.Mathf.Cos((this.fFollowBallCameraCurrentFacingAngle - 45f) * UnityEngine.Mathf.Deg2Rad);
                        float sinFollowBallCam = UnityEngine.Mathf.Sin((this.fFollowBallCameraCurrentFacingAngle - 45f) * UnityEngine.Mathf.Deg2Rad);

                        UnityEngine.Vector3 v3Offset = this.currentFollowingOffset;
                        this.currentFollowingOffset.x = cosFollowBallCam * v3Offset.x + sinFollowBallCam * v3Offset.z;
                        this.currentFollowingOffset.z = -sinFollowBallCam * v3Offset.x + cosFollowBallCam * v3Offset.z;
                    }

                    // Written even when not rotating; camAngle then holds the current angles
                    // unchanged.
                    this.cachedTransform.eulerAngles = camAngle;

                    v3BallPos += this.currentFollowingOffset;

                    float cameraMaxSpeed;
                    // Rotation takes priority over the wall slowdown; otherwise the cap falls
                    // linearly with the wall weight and reaches 0 at the wall.
                    if (bCameraRotationDone)
                    {
                        cameraMaxSpeed = this.CAMERA_INSANE_MAX_SPEED_WHILE_ROTATING;
                    }
                    else if (wallWeight > 0f)
                    {
                        cameraMaxSpeed = (1f - wallWeight) * this.CAMERA_FOLLOW_BALL_TYPICAL_MAX_SPEED;
                    }
                    else
                    {
                        cameraMaxSpeed = this.CAMERA_FOLLOW_BALL_TYPICAL_MAX_SPEED;
                    }

                    UnityEngine.Vector3 moveVect = v3BallPos - this.cachedTransform.position;
                    float deltaTime = UnityEngine.Time.deltaTime;
                    // Avoids dividing by zero on a frame whose deltaTime is 0, such as when
                    // timeScale is 0.
                    if (UnityEngine.Mathf.Approximately(deltaTime, 0f))
                    {
                        deltaTime = 0.00001f;
                    }

                    // Speed needed to reach the target in one frame; for 10 units in 0.02 s that
                    // is 500.
                    float desiredCamSpeed = moveVect.magnitude * (1f / deltaTime);
                    if (desiredCamSpeed > cameraMaxSpeed)
                    {
                        if (UnityEngine.Mathf.Approximately(desiredCamSpeed, 0f))
                        {
                            desiredCamSpeed = 0.00001f;
                        }

                        // Scales the step down to the cap; with a cap of 200 the ratio is 0.4 and
                        // the camera moves 4 of the 10 units, closing the rest over later frames.
                        float ratio = cameraMaxSpeed / desiredCamSpeed;
                        v3BallPos = this.cachedTransform.position + ratio * moveVect;
                    }

                    this.cachedTransform.position = v3BallPos;
                    break;
                }

            case State.FreezeButRotateToKeepBallOnScreen:
                {
                    UnityEngine.Vector3 v3BallPos = this.ballToFollow.transform.position;
                    v3BallPos.y = 0f;

                    // Only x and z of this vector are used below, so the camera's height does not
                    // affect the angle.
                    UnityEngine.Vector3 v3ToBall = v3BallPos - this.cachedTransform.position;

                    bool bFlipX = false;
                    bool bFlipZ = false;

                    float toBallAngle;
                    if (v3ToBall.x == 0f)
                    {
                        toBallAngle = 0f;
                    }
                    else
                    {
                        // Folds the vector into the first quadrant so Atan gives 0° to 90°, then
                        // the branches below map it back, matching Atan2(z, x) in degrees up to a
                        // whole turn.
                        if (v3ToBall.x < 0f)
                        {
                            v3ToBall.x = -v3ToBall.x;
                            bFlipX = true;
                        }
                        if (v3ToBall.z < 0f)
                        {
                            v3ToBall.z = -v3ToBall.z;
                            bFlipZ = true;
                        }

                        toBallAngle = UnityEngine.Mathf.Atan(v3ToBall.z / v3ToBall.x) * UnityEngine.Mathf.Rad2Deg;
                        if(bFlipX && bFlipZ)
                        {
                            toBallAngle += 180f;
                        }
                        else if(bFlipX)
                        {
                            toBallAngle += 2f * (90f - toBallAngle);
                        }
                        else if(bFlipZ)
                        {
                            toBallAngle = -toBallAngle;
                        }
                    }

                    // Converts the angle measured from +x toward +z into a Unity yaw, where 0
                    // looks along +z and 90 along +x; a ball straight down +z gives 90 - 90 = 0.
                    float desiredFacingAngle = 90f - toBallAngle;
                    float facingAngleDelta = desiredFacingAngle - this.fFollowBallCameraCurrentFacingAngle;

                    // A quarter of the vertical field of view, 15° for a 60° field. The desired
                    // yaw moves only by how far the ball lies beyond this band, so a ball inside
                    // it causes no turn.
                    float halfYAngle = this.cachedCamera.fieldOfView * 0.5f * 0.5f;
                    if (facingAngleDelta > halfYAngle)
                    {
                        this.fFollowBallCameraFacingAngleDesired += facingAngleDelta - halfYAngle;
                    }
                    else if(facingAngleDelta < -halfYAngle)
                    {
                        this.fFollowBallCameraFacingAngleDesired += facingAngleDelta + halfYAngle;
                    }

                    if (this.fFollowBallCameraCurrentFacingAngle != this.fFollowBallCameraFacingAngleDesired)
                    {
                        float deltaCamRotation = this.fFollowBallCameraFacingAngleDesired - this.fFollowBallCameraCurrentFacingAngle;
                        // Always the standard rate here, unlike the follow-ball case; only the yaw
                        // changes and the position stays fixed.
                        float maxDeltaCamRotation = this.MAX_FOLLOW_BALL_CAMERA_ROTATION_STANDARD_RATE * UnityEngine.Time.deltaTime;
                        if (deltaCamRotation > maxDeltaCamRotation)
                        {
                            deltaCamRotation = maxDeltaCamRotation;
                        }
                        else if (deltaCamRotation < -maxDeltaCamRotation)
                        {
                            deltaCamRotation = -maxDeltaCamRotation;
                        }

                        this.fFollowBallCameraCurrentFacingAngle += deltaCamRotation;

                        UnityEngine.Vector3 camAngle = this.cachedTransform.eulerAngles;
                        camAngle.y = this.fFollowBallCameraCurrentFacingAngle;

                        this.cachedTransform.eulerAngles = camAngle;
                    }

                    break;
                }

            case State.FollowingPlayer:
                {
                    UnityEngine.Vector3 v3PlayerPos = this.playerToFollow.transform.position;
                    v3PlayerPos.y = 0f;

                    // A fixed offset with no smoothing or speed cap, so the camera snaps to the
                    // player each frame while keeping the rotation FollowPlayer set.
                    v3PlayerPos = v3PlayerPos + this.PlayerFollowingOffset;

                    this.cachedTransform.position = v3PlayerPos;
                    break;
                }
        }
    }

    /// <summary>
    /// Returns 0 at or beyond STARTING_TO_GET_CLOSE_TO_WALL_DIST from the wall point, 1 within
    /// CLOSE_TO_WALL_DIST, and a linear ramp between, measured on the ground plane. At a distance
    /// of 49: 1 - (49 - 8) / (90 - 8) = 0.5, halving the follow speed cap.
    /// </summary>
    private float GetWallWeightForFollowingBallCamera(UnityEngine.Vector3 v3BallPos, UnityEngine.Vector3 v3WallPos)
    {
        float wallWeight = 0f;

        v3BallPos.y = 0f;
        v3WallPos.y = 0f;

        float dist = (v3WallPos - v3BallPos).magnitude;
        if(dist < this.STARTING_TO_GET_CLOSE_TO_WALL_DIST)
        {
            if(dist > this.CLOSE_TO_WALL_DIST)
            {
                wallWeight = 1f - (dist - this.CLOSE_TO_WALL_DIST) / (this.STARTING_TO_GET_CLOSE_TO_WALL_DIST - this.CLOSE_TO_WALL_DIST);
            }
            else
            {
                wallWeight = 1f;
            }
        }

        return wallWeight;
    }

    public void SwitchToBattingMode()
    {
        this.state = State.Batting;

        this.ballToFollow = null;
        this.playerToFollow = null;

        // The same startup pose from Awake; adding it to zero uses it as an absolute position.
        this.cachedTransform.position = UnityEngine.Vector3.zero + this.BallFollowingOffsetBat;
        this.cachedTransform.eulerAngles = this.BatAngles;
    }

    public void SwitchToFreezeMode()
    {
        this.state = State.Freeze;
        this.ballToFollow = null;
        this.playerToFollow = null;
    }

    /// <summary>
    /// Keeps ballToFollow and both yaw angles from the previous ball-following mode, so it needs a
    /// ball set by FollowBall or SwitchBackToFollowBallMode, since Update reads that ball every
    /// frame.
    /// </summary>
    public void SwitchToFreezeButRotateToKeepBallOnScreen()
    {
        this.state = State.FreezeButRotateToKeepBallOnScreen;
    }

    public void SwitchBackToFollowBallMode(Ball ball)
    {
        this.state = State.FollowingBall;
        this.ballToFollow = ball;
        this.playerToFollow = null;
        // Setting the desired yaw to the current one stops any turn in progress; the offset ease,
        // player blend, wall point and goal offset carry over from the last FollowBall.
        this.fFollowBallCameraFacingAngleDesired = this.fFollowBallCameraCurrentFacingAngle;
    }

    public void FollowBall(Ball ball, UnityEngine.Vector3 v3WallPoint)
    {
        this.state = State.FollowingBall;
        this.ballToFollow = ball;
        this.playerToFollow = null;

        // Restarts the ease from the startup position and drops any player blend, which lets
        // playerWhoHasOrHadBallInFollowBallCamera be null while the weight is 0.
        this.currentFollowingOffset = this.BallFollowingOffsetBat;
        this.followingOffsetTime = 0f;

        this.fFollowBallCameraPlayerWeight = 0f;
        this.playerWhoHasOrHadBallInFollowBallCamera = null;

        this.followBallWallPoint = v3WallPoint;
        this.followBallWallPoint.y = 0f;

        // Resets x and z because FollowBallWithCameraRotating may have left the far pull-back
        // values from an earlier hit.
        this.BallFollowingOffsetGoal.x = BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL;
        this.BallFollowingOffsetGoal.z = BALL_FOLLOWING_OFFSET_STANDARD_X_OR_Z_GOAL;

        // Both at 45° means no turn and an unrotated offset, unless FollowBallWithCameraRotating
        // changes the desired yaw afterward.
        this.fFollowBallCameraCurrentFacingAngle = 45f;
        this.fFollowBallCameraFacingAngleDesired = 45f;
    }

    public void FollowBallWithCameraRotating(Ball ball, UnityEngine.Vector3 v3WallPoint, float fHitAngle, bool bAllowLongerPullBackOnRotation)
    {
        // Called first so its resets, the standard goal offset and the 45° yaws, are in place
        // before this method overrides them; the fast-rotation flag is cleared here because
        // FollowBall leaves it as it was.
        this.FollowBall(ball, v3WallPoint);

        this.bFollowBallCameraAllowFastRotation = false;

        // Hit angles above 85 or below 5 turn the yaw away from 45 by 20, 45 or 75 degrees in
        // mirrored bands, the steepest band also allowing fast rotation and, if requested, the far
        // pull-back. Boundaries go to the wider turn: 88 gives 0 and 94 gives -30.
        if (fHitAngle > 85f)
        {
            // pull  - down baseline
            if (fHitAngle < 88f)
            {
                this.fFollowBallCameraFacingAngleDesired = 25f;
            }
            else if (fHitAngle < 94f)
            {
                this.fFollowBallCameraFacingAngleDesired = 0f;
            }
            else
            {
                this.fFollowBallCameraFacingAngleDesired = -30f;
                if (fHitAngle > 98f)
                {
                    this.bFollowBallCameraAllowFastRotation = true;
                    if (bAllowLongerPullBackOnRotation)
                    {
                        this.BallFollowingOffsetGoal.x = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;
                        this.BallFollowingOffsetGoal.z = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;
                    }
                }
            }
        }
        else if (fHitAngle < 5f)
        {
            // pull  - down FS line
            if (fHitAngle > 2f)
            {
                // These bands mirror the ones above about 45: 2 gives 90 and -4 gives 120.
                this.fFollowBallCameraFacingAngleDesired = 65f;
            }
            else if (fHitAngle > -4f)
            {
                this.fFollowBallCameraFacingAngleDesired = 90f;
            }
            else
            {
                this.fFollowBallCameraFacingAngleDesired = 120f;
                if (fHitAngle < -8f)
                {
                    this.bFollowBallCameraAllowFastRotation = true;
                    if (bAllowLongerPullBackOnRotation)
                    {
                        this.BallFollowingOffsetGoal.x = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;
                        this.BallFollowingOffsetGoal.z = BALL_FOLLOWING_OFFSET_PULL_BACK_FAR_X_OR_Z_GOAL;
                    }
                }
            }
        }
        else
        {
            // Hits from 5 to 85 inclusive keep the standard 45° yaw already set by FollowBall.
            this.fFollowBallCameraFacingAngleDesired = 45f;
        }
    }

    public void SwitchToInField(int baseIndex)
    {
        this.state = State.InField;
        // baseIndex must be 0 to 3 to match the four-entry arrays; any other value throws
        // IndexOutOfRangeException.
        this.cachedTransform.position = this.InFieldOffsets[baseIndex];
        this.cachedTransform.eulerAngles = this.InFieldAngles[baseIndex];

        this.ballToFollow = null;
        this.playerToFollow = null;
    }

    public void FollowPlayer(Player player)
    {
        this.state = State.FollowingPlayer;
        this.playerToFollow = player;
        this.ballToFollow = null;
        // Only the rotation is set here; the position is first set by the next Update in
        // FollowingPlayer.
        this.cachedTransform.eulerAngles = this.BatAngles;
    }

    public void SwitchToBaseCloseup(int baseIndex)
    {
        this.state = State.BaseCloseUp;
        // Placed at the base's position plus a fixed offset with the batting rotation; Update does
        // not move it in this state.
        this.cachedTransform.position = FieldingManager.BasePositions[baseIndex] + this.BaseCloseupOffset;
        this.cachedTransform.eulerAngles = this.BatAngles;

        this.ballToFollow = null;
        this.playerToFollow = null;
    }
}
