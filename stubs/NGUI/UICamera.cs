// Stand-in for the UI toolkit's event camera (UICamera): statics hold the camera and touch point of the
// current touch event, as the host sets them; each UICamera registers itself so it can be found by layer.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition = Vector2.zero;
	private static readonly List<UICamera> list = new List<UICamera>();

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	/// <summary>The UI camera whose camera draws the given layer, or null.</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera cam in list)
		{
			Camera c = cam.cachedCamera;
			if (c != null && (c.cullingMask & mask) != 0)
				return cam;
		}
		return null;
	}
}
