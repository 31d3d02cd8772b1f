/*
 * Scales this object by its distance along one world axis from proximityObject. The scale is
 * maxScale when the two are aligned and falls linearly to minScale at minScaleDistance; beyond
 * that it stays at minScale. It is recomputed every frame, so proximityObject must be assigned.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UI/UIProximityScale")]
public class UIProximityScale : MonoBehaviour
{
	public enum ProximityAxis
	{
		X,
		Y
	}
	//the object we're controlling
	private Transform targetObject;

	public ProximityAxis proximityAxis = ProximityAxis.Y;
	public Transform proximityObject;
	
	public Vector3 minScale;
	public Vector3 maxScale;
	
	public float minScaleDistance;
	
	void Start()
	{
		//the game object we'll be controlling is the one this script is attached to
		targetObject = gameObject.transform;
	}
	
	void Update ()
	{
		//vertical mode
		if(proximityAxis == ProximityAxis.Y)
		{
			float targetPosition = targetObject.position.y;
			float proximityPosition = proximityObject.position.y;
			
			//absolute distance
			float dist = Mathf.Abs(targetPosition-proximityPosition);
			
			// With minScale 1, maxScale 2 and minScaleDistance 100, a distance of 25 gives 2 - 1 *
			// 25 / 100 = 1.75.
			if(dist > minScaleDistance)
				targetObject.transform.localScale = minScale;
			else
				targetObject.transform.localScale = maxScale - (maxScale - minScale) * (dist)/(minScaleDistance);
		}
		else //horizontal mode
		{
			float targetPosition = targetObject.position.x;
			float proximityPosition = proximityObject.position.x;
			
			//absolute distance
			float dist = Mathf.Abs(targetPosition-proximityPosition);
			
			// Same rule as the vertical branch, measured on x.
			if(dist > minScaleDistance)
				targetObject.transform.localScale = minScale;
			else
				targetObject.transform.localScale = maxScale - (maxScale - minScale) * (dist)/(minScaleDistance);
		}
	}
}
