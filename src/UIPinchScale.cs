/*
 * Scales a chosen transform in X and Y with a two-finger pinch, clamped between minScale and
 * maxScale.
 */
using UnityEngine;

public class UIPinchScale : MonoBehaviour {
	
	public float minScale=0;
	public float maxScale = 0;
	public Transform scaledTransform = null;
	private float touchDist = 0;
	private float curScale = 1; 
	
	public void Update()
	{
		if (Input.touchCount > 1) {
					
 		 	// Resetting the start distance when either finger lands keeps a new pinch from jumping
 		 	// by the old gap.
 		 	if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
				touchDist = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
				
			float curDist = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
			// Each 1000 pixels of spread adds 1, so spreading 50 pixels adds 0.05.
			curScale += (curDist - touchDist)/1000;
				
			if(curScale < minScale){curScale = minScale;} 
			if(curScale > maxScale){curScale = maxScale;}
			scaledTransform.localScale =new Vector3(curScale,curScale,1);
			touchDist = curDist;
				
		}
	
	}
}
