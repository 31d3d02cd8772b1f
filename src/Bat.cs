/*
 * Drives a bat's swing or bunt by rotating its local Y angle. StartSwing or StartBunt set the
 * pose, and Update moves the angle along angleCurve until the swing time runs out. The matrix and
 * normal-angle helpers give the bat's frame at any time, mirrored for left-handed batters.
 */
using UnityEngine;

public class Bat : MonoBehaviour
{
	public float startAngle;
	public float endAngle;
	public AnimationCurve	angleCurve;
	public float swingTime;
	public float buntAngle;

	bool isBunting;

	float swingStartTime;
	float currentSwingTime;

	public float Duration
	{
		get
		{
			// A bunt reports a fixed 10-second duration in place of the swing time.
			if (isBunting)
				return 10f;
			return swingTime;
		}
	}

	[System.NonSerialized]
	public Transform cachedTransform;
	Vector3 cachedRotation;
	private float handednessMultiplier = 1;

	void Awake ()
	{
		cachedTransform = transform;
		cachedRotation = transform.localEulerAngles;
	}

	public void StartSwing()
	{
		isBunting = false;
		swingStartTime = Time.fixedTime;
		currentSwingTime = 0;

		cachedRotation.y = startAngle;
		cachedTransform.localEulerAngles = cachedRotation;
	}

	public void StartBunt()
	{
		isBunting = true;

		cachedRotation.y = buntAngle;
		cachedTransform.localEulerAngles = cachedRotation;

		swingStartTime = Time.fixedTime;
	}

	/// <summary>
	/// Setting currentSwingTime to swingTime stops Update from animating, so the bat stays put
	/// until a new StartSwing resets it; StartBunt does not reset it, which keeps a bunt still at
	/// buntAngle.
	/// </summary>
	public void InitPosition()
	{
		cachedRotation.y = startAngle;
		cachedTransform.localEulerAngles = cachedRotation;
		currentSwingTime = swingTime;
	}

	public float CurrentAngle()
	{
		return cachedRotation.y;
	}

	public float GetAngleForTime(float time)
	{
		if (isBunting)
			return buntAngle;
		if (time <= 0)
			return startAngle;

		if (time >= swingTime)
			return endAngle;

		// The curve is sampled on normalised time, so with swingTime 0.4 a time of 0.2 reads the
		// curve at 0.5 and blends that far from startAngle to endAngle.
		return startAngle + angleCurve.Evaluate(time / swingTime) * (endAngle - startAngle);
	}

	public Matrix4x4 GetMatrixForTime(float time)
	{
		float angle = GetAngleForTime(time);
		return GetMatrixForAngle(angle);
	}

	public Matrix4x4 GetMatrixForAngle(float angle)
	{
		var scale = Vector3.one;
		scale.z *= handednessMultiplier;
		// Returns the inverse transform, which maps world points into the bat's frame; lefties get
		// a z scale of -1 to mirror it.
		return Matrix4x4.TRS(cachedTransform.position, Quaternion.Euler(0, angle, 0), scale).inverse;
	}

	public float GetNormalAngle(float angle)
	{
		// Left-handed bats measure the normal from 270 degrees instead of 90.
		if (handednessMultiplier < 0)
			return 270f - angle;
		return 90f - angle;
	}

	public void SetHandedness(EHandedness hand)
	{
		switch (hand)
		{
		// Switch-hitters use the right-handed orientation.
		case EHandedness.Right:
		case EHandedness.Both:
			handednessMultiplier = 1;
			break;
		case EHandedness.Left:
			handednessMultiplier = -1;
			break;
		}
	}

	void Update ()
	{
		if (currentSwingTime < swingTime)
		{
			currentSwingTime = Time.time - swingStartTime;
			// Elapsed time is clamped so the last frame lands exactly on endAngle.
			if (currentSwingTime > swingTime)
				currentSwingTime = swingTime;

			cachedRotation.y = GetAngleForTime(currentSwingTime);
			cachedTransform.localEulerAngles = cachedRotation;
		}
	}
}
