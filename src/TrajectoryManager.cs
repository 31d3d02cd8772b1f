/*
 * Builds pitch flight paths as lists of points and answers questions about them. A path starts as
 * a drag-free gravity arc from release to target, is bent sideways and upward by a per-pitch
 * offset table, and is then extended past the target. Other helpers handle bat collision, position
 * at a given time, landing, path intersection and spin. CalculateTrajectory is the main entry: it
 * fills the caller's list through CalculateGravityTrajectory (built on CalculateTotalTime and
 * CalculateVelocity), picks or regenerates an offset table, and applies it with
 * ApplyTrajectoryOffsetCurved. The static pitchData table is shared state: rows are read by enum
 * index, and the knuckleball and spitball rows are rewritten in place on each of their calls.
 * CalculateCollision and CalculateTrajectoryPosition treat a finished list as samples spread
 * evenly over a duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrajectoryManager
{
    /// <summary>
    /// Number of samples CalculateGravityTrajectory produces for the arc between release and
    /// target, before CalculateTrajectory appends its extra points.
    /// </summary>
    public const int TrajectoryPointsCount = 30;

    /// <summary>
    /// One row of the pitch table. points are offset control points spread evenly along the flight:
    /// x is a sideways shift scaled by the caller's curve multiplier, and y is added straight up.
    /// Every row starts and ends at (0,0), so the bent path still begins and ends on the gravity
    /// arc.
    /// </summary>
    public class PitchData
    {
        public EPitchType pitchType;
        public EPitchStyle pitchStyle;
        public string name;
        public float speed;
        public Vector2[] points;
        public Vector3[] v3Points;

        public PitchData(
            EPitchType pitchType,
            EPitchStyle pitchStyle,
            string name,
            float speed,
            Vector2[] points)
        {
            this.pitchType = pitchType;
            this.pitchStyle = pitchStyle;
            this.name = name;
            this.speed = speed;
            this.points = points;
        }
    }

    /// <summary>
    /// Scales every spin rate computed in GetSpinAngularVelocityForPitch; as a public static,
    /// changing it at runtime affects all later calls.
    /// </summary>
    public static float SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER = 0.6f;

    /// <summary>
    /// CalculateTrajectory reads this array with (int)pitchType, so each row must sit at the index
    /// of its enum value, as the numbered markers show. Rows 3 and 18 are overwritten with random
    /// offsets on each knuckleball or spitball. Rows 0, 6, 7, 9, 10 and 12 are also reached by
    /// fixed index, so reordering the table breaks those lookups.
    /// </summary>
    public static PitchData[] pitchData = new PitchData[] {
    /* 0 */ new PitchData(EPitchType.Fastball, EPitchStyle.Fastball, "Fastball", 95f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
    }),
    /* 1 */ new PitchData(EPitchType.Curve, EPitchStyle.SlowMovement, "Curve", 75f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-1,3.25f),
        new Vector2(-2,4.5f),
        new Vector2(-1.5f,4.5f),
        new Vector2(0,0),
    }),
    /* 2 */ new PitchData(EPitchType.Changeup, EPitchStyle.Change, "Changeup", 70f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
    }),
    /* 3 */ new PitchData(EPitchType.Knuckleball, EPitchStyle.Special, "Knuckleball", 50f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
    }),
    /* 4 */ new PitchData(EPitchType.Slider, EPitchStyle.SlowMovement, "Slider", 85f,
            new Vector2[] {
        new Vector2(0,0),
        new Vector2(-1.75f,1.75f),
        new Vector2(-2.75f,2.5f),
        new Vector2(-2.25f,1.5f),
        new Vector2(0,0),
    }),
    /* 5 */ new PitchData(EPitchType.Sinker, EPitchStyle.FastMovement, "Sinker", 88f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0.5f,2.25f),
        new Vector2(1f,3),
        new Vector2(0.75f,2.25f),
        new Vector2(0,0),
    }),
    /* 6 */ new PitchData(EPitchType.Cutter, EPitchStyle.Fastball, "Cutter", 93f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-0.4f,0),
        new Vector2(-0.8f,0),
        new Vector2(-1.2f,0),
        new Vector2(0,0),
    }),
    /* 7 */ new PitchData(EPitchType.Splitter, EPitchStyle.FastMovement, "Splitter", 93f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-0.2f,1),
        new Vector2(-0.4f,2),
        new Vector2(-0.6f,3),
        new Vector2(0,0),
    }),
    /* 8 */ new PitchData(EPitchType.Screwball, EPitchStyle.SlowMovement, "Screwball", 80f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(1.75f,1),
        new Vector2(2.75f,2),
        new Vector2(2.75f,1.5f),
        new Vector2(0,0),
    }),
    /* 9 */ new PitchData(EPitchType.TwoSeamFastball, EPitchStyle.Fastball, "2 Seam Fastball", 93f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0.4f,1.75f),
        new Vector2(0.8f,2.5f),
        new Vector2(1.2f,1.75f),
        new Vector2(0,0),
    }),
    /* 10 */ new PitchData(EPitchType.TailingFastball, EPitchStyle.Fastball, "Tailing Fastball", 93f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0.4f,0f),
        new Vector2(0.8f,0),
        new Vector2(1.2f,0),
        new Vector2(0,0),
    }),
    /* 11 */ new PitchData(EPitchType.MovingFastball, EPitchStyle.Fastball, "Moving Fastball", 93f,
            new Vector2[] {
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
    }),
    /* 12 */ new PitchData(EPitchType.Forkball, EPitchStyle.SlowMovement, "Forkball", 85f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-0.125f,1.5f),
        new Vector2(-0.25f,3),
        new Vector2(-0.125f,2.25f),
        new Vector2(0,0),
    }),
    /* 13 */ new PitchData(EPitchType.Slurve, EPitchStyle.SlowMovement, "Slurve", 80f,
            new Vector2[] {
        new Vector2(0,0),
        new Vector2(-1.375f,2.5f),
        new Vector2(-2.375f,3.5f),
        new Vector2(-1.875f,3),
        new Vector2(0,0),
    }),
    /* 14 */ new PitchData(EPitchType.CircleChange, EPitchStyle.Change, "Circle Change", 70f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0.35f,0),
        new Vector2(0.65f,0),
        new Vector2(0.85f,0),
        new Vector2(0,0),
    }),
    /* 15 */ new PitchData(EPitchType.TwelveToSixCurve, EPitchStyle.SlowMovement, "12-to-6 Curve", 75f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-0.25f,3.33f),
        new Vector2(-0.5f,5),
        new Vector2(-0.25f,4.167f),
        new Vector2(0,0),
    }),
    /* 16 */ new PitchData(EPitchType.SidearmCurve, EPitchStyle.SlowMovement, "Sidearm Curve", 75f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-2.5f,3),
        new Vector2(-4,4),
        new Vector2(-3.25f,3),
        new Vector2(0,0),
    }),
    /* 17 */ new PitchData(EPitchType.Palmball, EPitchStyle.Change, "Palmball", 70f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(-0.125f,2.5f),
        new Vector2(-0.25f,5),
        new Vector2(-0.125f,4),
        new Vector2(0,0),
    }),
    /* 18 */ new PitchData(EPitchType.Spitball, EPitchStyle.Special, "Spitball", 80f,
        new Vector2[] {
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
        new Vector2(0,0),
    }),
};
    /// <summary>
    /// Fills points with the pitch's full path and sets totalTime to its flight time. The list is
    /// cleared first. Order matters here: the gravity arc is built first and the offsets are
    /// layered on it. Only then are extra points extrapolated from the last two bent points, so the
    /// continuation follows the curve's final direction.
    /// </summary>
    public static void  CalculateTrajectory(List<Vector3> points, ref float totalTime, Vector3 startPoint, Vector3 endPoint, EPitchType pitchType, float curveMultiplier, float speed)
    {
        // An enum value beyond the 19 rows throws an index-out-of-range exception here.
        PitchData pitch = pitchData[(int)pitchType];

        // with gravity
        CalculateGravityTrajectory(points, startPoint, endPoint, speed);
        // Same horizontal-distance-over-speed time that CalculateGravityTrajectory used
        // internally, so totalTime is the span the 30 samples cover.
        totalTime = TrajectoryManager.CalculateTotalTime(startPoint, endPoint, speed);

        // with curve
        Vector2[] pitches = pitch.points;
        // A moving fastball has no shape of its own. Each call borrows one of five fixed tables,
        // each with a 0.2 chance: a draw of 0.5, for example, falls in the third band and takes
        // the two-seam table.
        if (pitch.pitchType == EPitchType.MovingFastball)
        {
            float randomPitch = UnityEngine.Random.Range(0f, 1f);
            if (randomPitch < 0.2f)
            {
                pitches = pitchData[6].points;      // cutter
            }
            else if (randomPitch < 0.4f)
            {
                pitches = pitchData[10].points;     // tailing fastball
            }
            else if (randomPitch < 0.6f)
            {
                pitches = pitchData[9].points;      // 2 seam fastball
            }
            else if (randomPitch < 0.8f)
            {
                pitches = pitchData[7].points;      // splitter
            }
            else
            {
                pitches = pitchData[0].points;      // fastball
            }
        }
        else if (pitch.pitchType == EPitchType.Knuckleball)
        {
            // Redraws the knuckleball's inner control points on every call and leaves the ends at
            // zero. Each axis independently has a 25% chance of the wider range, so x is usually
            // within ±0.5 and otherwise within ±0.9, and y lies in -0.25..1 or -0.5..2.5. With the
            // row at its enum index, pitches is this same array, so ApplyTrajectoryOffsetCurved
            // sees the new values.
            for (int i = 1; i < pitch.points.Length - 1; i++)
            {
                float x = 0f;
                float y = 0f;
                if (UnityEngine.Random.Range(0f, 1f) < 0.25f)
                {
                    x = UnityEngine.Random.Range(-0.9f, 0.9f);
                }
                else
                {
                    x = UnityEngine.Random.Range(-0.5f, 0.5f);
                }
                if (UnityEngine.Random.Range(0f, 1f) < 0.25f)
                {
                    y = UnityEngine.Random.Range(-0.5f, 2.5f);
                }
                else
                {
                    y = UnityEngine.Random.Range(-0.25f, 1f);
                }
                pitchData[3].points[i].x = x;
                pitchData[3].points[i].y = y;
            }
        }
        else if (pitch.pitchType == EPitchType.Spitball)
        {
            // new randomly generated trajectory
            float randomXChange = UnityEngine.Random.Range(-16.0f, 16.0f);
            // One random scale per axis for the whole spitball. Its shape is the forkball row
            // (index 12) stretched sideways by up to ±16 and upward by 0.5 to 4, each then divided
            // by 4, one less than the five points.
            float randomYChange = UnityEngine.Random.Range(0.5f, 4.0f);
            for (int i = 1; i < pitch.points.Length - 1; i++)
            {
                // Example: randomXChange 8 with the forkball's middle x of -0.25 gives 8 / 4 ×
                // -0.25 = -0.5, and randomYChange 2 with the middle y of 3 gives 2 / 4 × 3 = 1.5.
                pitchData[18].points[i].x = randomXChange / (pitch.points.Length - 1) * pitchData[12].points[i].x;
                pitchData[18].points[i].y = randomYChange / (pitch.points.Length - 1) * pitchData[12].points[i].y;
            }
        }
        // Bends the arc in place; an all-zero table, such as the fastball's, leaves the points
        // unchanged.
        TrajectoryManager.ApplyTrajectoryOffsetCurved(points, pitches, curveMultiplier);

        // continue trajectory off screen
        float timePerPoint = totalTime / points.Count;

        // calculate 5 extra points
        Vector3 v3Velocity = (points[points.Count - 1] - points[points.Count - 2]) / timePerPoint;
        // timePerPoint is totalTime divided by the 30 points, and v3Velocity is the last segment's
        // displacement over that step. The extension starts from the final bent point with that
        // velocity, under gravity alone.
        List<Vector3> points2 = new List<Vector3>();
        // Five samples spanning five steps of time, spaced 1.25 steps apart because the helper
        // divides by pointsCount - 1.
        TrajectoryManager.CalculateGravityTrajectoryVelocity(points2, points[points.Count - 1], v3Velocity,
                                                       timePerPoint * 5, 5);
        // The first sample is at time zero and equals the last existing point, so it is dropped to
        // avoid a duplicate, leaving four appended points.
        points2.RemoveAt(0);

        points.AddRange(points2);
        // Flight time grows by the five steps the appended points span, so totalTime covers them
        // as well.
        totalTime += (timePerPoint * 5);
    }

    /// <summary>
    /// Replaces the list's contents with TrajectoryPointsCount samples of a drag-free ball that
    /// leaves startPoint and reaches endPoint after CalculateTotalTime's time.
    /// </summary>
    public static void CalculateGravityTrajectory(List<Vector3> points, Vector3 startPoint, Vector3 endPoint, float speed)
    {
        float totalTime = CalculateTotalTime(startPoint, endPoint, speed);
        Vector3 velocity = CalculateVelocity(startPoint, endPoint, speed);
        CalculateGravityTrajectoryVelocity(points, startPoint, velocity, totalTime, TrajectoryPointsCount);
    }

    /// <summary>
    /// Samples start + velocity·t + ½·g·t² at pointsCount evenly spaced times from 0 to totalTime
    /// inclusive, so the first point is startPoint. pointsCount must be at least 2, because the
    /// step divides by pointsCount - 1.
    /// </summary>
    public static void CalculateGravityTrajectoryVelocity(List<Vector3> points, Vector3 startPoint, Vector3 velocity, float totalTime, int pointsCount)
    {
        points.Clear();
        float timePerPoint = 1f / (pointsCount - 1);
        for (int i = 0; i < pointsCount; i++)
        {
            float time = totalTime * i * timePerPoint;
            float x = startPoint.x + velocity.x * time;
            float z = startPoint.z + velocity.z * time;
            // Only y gets the gravity term; with Unity's default negative gravity the ball drops
            // over time.
            float y = startPoint.y + velocity.y * time + 0.5f * Physics.gravity.y * time * time;
            points.Add(new Vector3(x, y, z));
        }
    }

    /// <summary>
    /// Shifts each point sideways along a horizontal normal and straight up, by offsets
    /// interpolated through AnimationCurves. Offset i is keyed at i / (offsets.Length - 1) and
    /// point i is evaluated at i / (points.Count - 1), so both span 0 to 1 whatever their counts.
    /// With 5 offsets the keys fall at 0, 0.25, 0.5, 0.75 and 1. At least two offsets and two
    /// points are needed.
    /// </summary>
    public static void ApplyTrajectoryOffsetCurved(List<Vector3> points, Vector2[] offsets, float xMultiplier)
    {
        // Flattening to the ground plane keeps the sideways shift horizontal while the arc rises
        // and falls. If start and end share x and z, the normalized direction is zero and no
        // sideways shift is applied.
        Vector3 direction = points[points.Count - 1] - points[0];
        direction.y = 0;
        direction.Normalize();

        // For a flight toward +z, Cross((0,0,1), up) is (-1,0,0), so positive x offsets push the
        // ball toward -x.
        Vector3 normal = Vector3.Cross(direction, Vector3.up);
        normal.Normalize();

        AnimationCurve xAnimationCurve = new AnimationCurve();
        AnimationCurve yAnimationCurve = new AnimationCurve();
        for (int i = 0, outOf = offsets.Length - 1; i < offsets.Length; ++i)
        {
            xAnimationCurve.AddKey((float)i / outOf, offsets[i].x * xMultiplier);
            yAnimationCurve.AddKey((float)i / outOf, offsets[i].y);
        }
        for (int i = 0, outOf = points.Count - 1; i < points.Count; ++i)
        {
            float length = (float)i / outOf;
            points[i] += normal * xAnimationCurve.Evaluate(length);
            points[i] += Vector3.up * yAnimationCurve.Evaluate(length);
        }
    }
    /// <summary>
    /// Same bending as the curved version, but with straight-line interpolation between
    /// neighbouring offsets, changing the array's elements in place.
    /// </summary>
    public static void ApplyTrajectoryOffsetLinear(ref Vector3[] points, Vector2[] offsets, float xMultiplier)
    {
        Vector3 direction = points[points.Length - 1] - points[0];
        direction.y = 0;
        direction.Normalize();

        Vector3 normal = Vector3.Cross(direction, Vector3.up);
        normal.Normalize();

        for (int i = 0; i < points.Length; i++)
        {
            // Get an interpolated vector
            float ratio = (float)i / (points.Length - 1f);    // 0.0 - 1.0

            // Example with 30 points and 5 offsets: point 10 has ratio 10/29 ≈ 0.345 and index ≈
            // 1.38, so it takes 38% of the way from offsets[1] to offsets[2].
            float index = ratio * (offsets.Length - 1);             // 0 - 4
            int lowerIndex = Mathf.FloorToInt(index);               // 0, 1, 2, 3, 4
            float ratio2 = index - lowerIndex;

            Vector2 setOffset = offsets[lowerIndex];
            // Only the final point lands exactly on the last index; it has no next offset to blend
            // with, so offsets[lowerIndex] is used as is.
            if (lowerIndex < offsets.Length - 1)
            {
                setOffset = Vector2.Lerp(offsets[lowerIndex], offsets[lowerIndex + 1], ratio2);
            }

            points[i] += normal * setOffset.x * xMultiplier;
            points[i] += Vector3.up * setOffset.y;
        }
    }

    /// <summary>
    /// Launch velocity that carries the ball from startPoint to endPoint in CalculateTotalTime's
    /// time. Horizontal speed is constant, and vertical speed is solved from deltaY = vy·t +
    /// ½·g·t². Start and end must differ in x or z, otherwise the time is zero and these divisions
    /// are by zero.
    /// </summary>
    public static Vector3 CalculateVelocity(Vector3 startPoint, Vector3 endPoint, float speed)
    {
        float deltaX = endPoint.x - startPoint.x;
        float deltaZ = endPoint.z - startPoint.z;
        float deltaY = endPoint.y - startPoint.y;

        float totalTime = CalculateTotalTime(startPoint, endPoint, speed);

        // Example: equal heights, t = 0.5 and g = -9.81 give vy = (0 + 0.5·9.81·0.25) / 0.5 ≈ 2.45
        // upward, exactly enough lift to cancel the drop.
        float yVel = (deltaY - 0.5f * Physics.gravity.y * totalTime * totalTime) / totalTime;

        float xVel = deltaX / totalTime;
        float zVel = deltaZ / totalTime;

        return new Vector3(xVel, yVel, zVel);
    }

    /// <summary>
    /// Only horizontal distance counts, so height difference and curve offsets never lengthen the
    /// flight; speed must be non-zero.
    /// </summary>
    public static float CalculateTotalTime(Vector3 startPoint, Vector3 endPoint, float speed)
    {
        float deltaX = endPoint.x - startPoint.x;
        float deltaZ = endPoint.z - startPoint.z;
        float deltaXZ = Mathf.Sqrt(deltaX * deltaX + deltaZ * deltaZ);
        return deltaXZ / speed;                                  // e.g. 17m / (39m / S)
    }

    /// <summary>
    /// Maps a cell index on a 5-by-5 grid (0 to 4 per axis) to a point on the target box face: 0
    /// gives the left or bottom edge, 2 the centre and 4 the right or top edge. For width 1 and
    /// index 1, local x is -0.5 + 0.25 = -0.25.
    /// </summary>
    public static Vector3 CalculateTargetWorldPoint(int targetIndexX, int targetIndexY, Transform targetBoxTransform, float targetBoxW, float targetBoxH)
    {
        // MultiplyVector applies the transform's rotation and scale but not its translation, which
        // is why position is added afterwards. Local z stays 0, on the box's plane.
        return (targetBoxTransform.localToWorldMatrix.MultiplyVector(new Vector3(
        		-targetBoxW / 2f + targetBoxW * targetIndexX / 4f, 
        		-targetBoxH / 2f + targetBoxH * targetIndexY / 4f, 0f
        	))
        		+ targetBoxTransform.position);
    }

    /// <summary>
    /// Checks whether the ball crosses the bat's z = 0 plane within deltaTime either side of
    /// batTime, after moving points into the bat's frame with the given matrix. On a hit it returns
    /// true and fills the world point and time of the crossing; otherwise the ref arguments are
    /// left as they were.
    /// </summary>
    public static bool CalculateCollision(List<Vector3> trajectory, float duration, Matrix4x4 bat, float batTime, float deltaTime, ref Vector3 worldCollisionPoint, ref float collisionTime)
    {
        // batTime must lie strictly between 0 and duration.
        if (batTime <= 0f || batTime >= duration)
        {
            return false;
        }
        // The earlier sample is clamped at 0 because CalculateTrajectoryPosition needs a
        // non-negative time. The later sample may pass duration, in which case it resolves to the
        // last point.
        Vector3 setPoint = CalculateTrajectoryPosition(trajectory, duration, Mathf.Max(0f, batTime - deltaTime));
        Vector3 setPoint2 = CalculateTrajectoryPosition(trajectory, duration, batTime + deltaTime);
        Vector3 batPoint = bat.MultiplyPoint(setPoint);
        Vector3 batPoint2 = bat.MultiplyPoint(setPoint2);
        // With both samples on the negative-x side, any interpolated crossing is also negative, so
        // it cannot fall in the 0 to 7 band.
        if (batPoint.x < 0f && batPoint2.x < 0f)
        {
            return false;
        }
        // Requires the later sample to be on or behind the plane.
        if (batPoint2.z <= 0f)
        {
            // InverseLerp clamps to 0..1 and gives how far along the step z reaches 0; for
            // example, z of 2 then -2 gives 0.5, the midpoint.
            float fraction = Mathf.InverseLerp(batPoint.z, batPoint2.z, 0f);
            Vector2 batCrossing = Vector2.zero;
            batCrossing.x = Mathf.Lerp(batPoint.x, batPoint2.x, fraction);
            batCrossing.y = Mathf.Lerp(batPoint.y, batPoint2.y, fraction);
            // At the crossing, x must lie strictly between 0 and 7 in the bat frame for a hit.
            if (batCrossing.x > 0f && batCrossing.x < 7f)
            {
                worldCollisionPoint = Vector3.Lerp(setPoint, setPoint2, fraction);
                // Time is interpolated with the same fraction as the position.
                collisionTime = Mathf.Lerp(batTime - deltaTime, batTime + deltaTime, fraction);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the interpolated position at a time along a list sampled evenly over duration; times
    /// at or beyond duration return the last point.
    /// </summary>
    public static Vector3 CalculateTrajectoryPosition(List<Vector3> trajectory, float duration, float time)
    {
        if (time >= duration)
        {
            time = duration;
            return trajectory[trajectory.Count - 1];
        }
        // Assumes the points are evenly spaced in time across duration, and time must not be
        // negative. With duration 0.5, 30 points and time 0.25, index is 14.5, the midpoint of
        // points 14 and 15.
        float index = time / duration * (trajectory.Count - 1);
        // Since time is below duration here, index stays below Count - 1, so lowerIndex + 1
        // remains inside the list.
        int lowerIndex = Mathf.FloorToInt(index);
        float t = index - lowerIndex;
        return Vector3.Lerp(trajectory[lowerIndex], trajectory[lowerIndex + 1], t);
    }

    public static Vector3 CalculateLandingPoint(Vector3 pos, Vector3 vel)
    {
        Vector3 landingPoint = Vector3.zero;
        float discriminant = vel.y * vel.y + 2f * Physics.gravity.y * pos.y;
        // Sign and Abs keep the square root defined when discriminant is negative, so no NaN results. Only
        // x and z are set; y stays 0.
        float timeToLand = (vel.y + Mathf.Sign(discriminant) * Mathf.Sqrt(Mathf.Abs(discriminant))) / Physics.gravity.y;
        landingPoint.x = pos.x + vel.x * timeToLand;
        landingPoint.z = pos.z + vel.z * timeToLand;
        return landingPoint;
    }

    /// <summary>
    /// Same as the overload above, but height is measured from groundLevel; the returned y is still
    /// 0, not groundLevel.
    /// </summary>
    public static Vector3 CalculateLandingPoint(Vector3 pos, Vector3 vel, float groundLevel)
    {
        Vector3 landingPoint = Vector3.zero;
        float discriminant = vel.y * vel.y + 2f * Physics.gravity.y * (pos.y - groundLevel);
        float timeToLand = (vel.y + Mathf.Sign(discriminant) * Mathf.Sqrt(Mathf.Abs(discriminant))) / Physics.gravity.y;
        landingPoint.x = pos.x + vel.x * timeToLand;
        landingPoint.z = pos.z + vel.z * timeToLand;
        return landingPoint;
    }

    /// <summary>
    /// Finds where the player's path, extended along its velocity on the ground plane, meets the
    /// ball's path line. a is the multiple of the player's velocity that solves ballPos + s·ballVel
    /// = playerPos + a·playerVel in x and z. The returned y is always 0, and a is unbounded, so it
    /// can be negative or greater than 1.
    /// </summary>
    public static Vector3 Calculate2DIntersectionPoint(Vector3 v3BallPosition, Vector3 v3BallVelocity, Vector3 v3PlayerPosition, Vector3 v3PlayerVelocity)
    {
        Vector3 v3OutIntersectionPoint = Vector3.zero;

        // Take the ball's x,z and add velocit, do same with player, and do 2D intersection
        // Find the intersection between their two vectors (3D)
        // a first ray (position + velocity), b position making the vectors
        // a = 0 to 1 for the first ray's "time" for intersection amount
        // b is the 0 to 1 for the second (opponent's) ray's "time" for intersection amount

        float a;

        // Example: ball at (0,0,0) moving (1,0,0) and player at (5,0,-5) moving (0,0,1) give
        // numerator -5, denominator -1 and a = 5, so the point is (5, 0, 0).
        float numerator = (
            (v3BallVelocity.x * v3PlayerPosition.z) -
            (v3BallVelocity.x * v3BallPosition.z) -
            (v3BallVelocity.z * v3PlayerPosition.x) +
            (v3BallVelocity.z * v3BallPosition.x)
            );
        float denominator = (v3BallVelocity.z * v3PlayerVelocity.x - v3BallVelocity.x * v3PlayerVelocity.z);
        // With parallel velocities a becomes 0, so the result is the player's own x and z.
        if (denominator == 0.0f)     // parallel or same path (shouldnt ever be same path)
        {
            a = 0.0f;       // just return the ball
        }
        else
        {
            a = numerator / denominator;
        }

        // now find the position from this ray
        v3OutIntersectionPoint.x = v3PlayerPosition.x + (a * v3PlayerVelocity.x);
        v3OutIntersectionPoint.z = v3PlayerPosition.z + (a * v3PlayerVelocity.z);

        return v3OutIntersectionPoint;
    }

    /// <summary>
    /// Returns a spin axis and rate for the pitch. The rate grows linearly with pitch speed and is
    /// scaled by SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER. The axis comes from a per-pitch switch and
    /// is not normalized. Enum values missing from the switch keep Vector3.up with the speed-based
    /// rate.
    /// </summary>
    public static void GetSpinAngularVelocityForPitch(EPitchType pitchType, float fSpeedCurrentPitchInFeetPerSec,
                                               EHandedness handedness,
                                               out Vector3 v3RotationAxis, out float fRotationSpeed)
    {

        v3RotationAxis = Vector3.up;
        fRotationSpeed = 0.0f;

        // Example: at 102 ft/s the weight is 17, scaled by the default 0.6 to 10.2, giving a rate
        // of 3672. Below about 44.4 ft/s the weight turns negative and the spin reverses.
        float fWeightInches = 17.0f + 0.295f * (fSpeedCurrentPitchInFeetPerSec - 102f);

        fWeightInches *= SPIN_RATE_SLOW_DOWN_VISUALS_MULTIPLIER;

        switch (pitchType)
        {
            case EPitchType.Fastball: // Classic backspin
            case EPitchType.Changeup:
                v3RotationAxis.Set(1, 0.514f, -1);
                break;

            case EPitchType.Cutter: // Backspin
                v3RotationAxis.Set(1, 0.816f, -1);
                break;

            case EPitchType.Splitter:
            case EPitchType.Forkball:
            case EPitchType.Palmball:
                v3RotationAxis.Set(-1, -0.514f, 1);
                break;

            case EPitchType.TwoSeamFastball:
            case EPitchType.MovingFastball:
                v3RotationAxis.Set(1, -0.514f, -1);
                break;

            case EPitchType.Sinker:
            case EPitchType.CircleChange:
                v3RotationAxis.Set(1, -0.816f, -1);
                break;

            case EPitchType.Knuckleball:        // special
                v3RotationAxis.Set(1, 0, -1);
                // A knuckleball always ends with zero rotation speed, whatever its axis.
                fWeightInches = 0f;
                break;

            case EPitchType.Curve:
                v3RotationAxis.Set(-1, -1.414f, 1);
                break;

            case EPitchType.Slurve:
                v3RotationAxis.Set(-1, -3.413f, 1);
                break;

            case EPitchType.TwelveToSixCurve:
            case EPitchType.Spitball:
                v3RotationAxis.Set(-1, -0.816f, 1);
                break;

            case EPitchType.SidearmCurve:
                v3RotationAxis.Set(-1, -2.44f, 1);
                break;

            case EPitchType.Screwball:
                v3RotationAxis.Set(1, -0.707f, -1);
                break;

            case EPitchType.Slider:
                // slide to left
                v3RotationAxis.Set(0, -1, 0);
                break;

            case EPitchType.TailingFastball:
                v3RotationAxis.Set(1, 0.816f, -1);
                break;

        }

        fRotationSpeed = 360f * fWeightInches;

        // Only y is negated, mirroring the tilt; a slider's (0,-1,0) becomes (0,1,0).
        if (handedness == EHandedness.Left)    // flip on left handed pitchers
        {
            v3RotationAxis.y = -v3RotationAxis.y;
        }
    }
}
