/*
 * Treats this object as a width-by-height rectangle split into a 5-by-5 grid, giving world points
 * for grid cells and classifying world positions into column and row.
 */
using UnityEngine;

public class TargetBox : MonoBehaviour
{
	public float width;

	public float height;

	private Transform cachedTransform;

	private void Awake()
	{
		cachedTransform = base.transform;
	}

	public Vector3 CalculateTargetWorldPoint(int targetIndexX, int targetIndexY)
	{
		// Index 0 is the left or bottom edge and 4 the opposite; with width 2, index 3 gives local
		// x 0.5 before rotation and scale.
		return cachedTransform.localToWorldMatrix.MultiplyVector(new Vector3(-width / 2f + width * (float)targetIndexX / 4f, -height / 2f + height * (float)targetIndexY / 4f, 0f)) + cachedTransform.position;
	}

	public Vector3 WorldToLocal(Vector3 worldPos)
	{
		return cachedTransform.InverseTransformPoint(worldPos);
	}

	public EHorizontalTarget GetHorizontalPos(Vector3 worldPos)
	{
		// Scaling maps the box edge to ±2.5; clamping and rounding yield -2..2, shifted to 0..4.
		return (EHorizontalTarget)(Mathf.RoundToInt(Mathf.Clamp(WorldToLocal(worldPos).x * 5f / width, -2f, 2f)) + 2);
	}

	public EVerticalTarget GetVerticalPos(Vector3 worldPos)
	{
		return (EVerticalTarget)(Mathf.RoundToInt(Mathf.Clamp(WorldToLocal(worldPos).y * 5f / height, -2f, 2f)) + 2);
	}

	private void OnDrawGizmos()
	{
		Gizmos.matrix = base.transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(width, height, 0f));
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(new Vector3(-width / 2f + width * (float)i / 4f, -height / 2f + height * (float)j / 4f, 0f), 0.1f);
			}
		}
	}
}
