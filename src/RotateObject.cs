/*
 * Spins this object steadily about one of its local axes, optionally using real time so it keeps
 * turning when the time scale is slowed.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Utility/RotateObject")]
public class RotateObject : IgnoreTimeScale
{
	public enum RotationAxis
	{
		X,
		Y,
		Z
	}
	
	private Vector3 axisVector;
	
	public RotationAxis rotationAxis = RotationAxis.Y;
	public float degreesPerSec = 90f;
	public bool ignoreTimeScale = true;
	
	void Start()
	{
		// X and Z use negative axes, so positive speeds turn them the opposite way.
		if(rotationAxis == RotationAxis.X) axisVector = Vector3.left;
		else if (rotationAxis == RotationAxis.Y) axisVector = Vector3.up;
		else axisVector = Vector3.back;
	}
	
	void Update ()
	{
		float deltaTime = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		// At 90 degrees per second and a 0.5 s delta, one frame turns 45 degrees.
		transform.Rotate(axisVector, deltaTime * degreesPerSec);	
	}
}
