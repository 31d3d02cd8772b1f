/*
 * Forces this object's world rotation back to identity after each frame's updates.
 */
using UnityEngine;

public class ResetRotation : MonoBehaviour {
	private Transform cachedTransform;
	void Start()
	{
		cachedTransform = transform;
	}
	
	void LateUpdate()
	{
		cachedTransform.rotation = Quaternion.identity;	
	}
}
