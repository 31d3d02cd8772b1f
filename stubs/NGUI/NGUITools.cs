// Stand-in for the UI toolkit's NGUITools helpers used by the game.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The first camera in the scene that draws the given layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if ((cam.cullingMask & mask) != 0)
				return cam;
		}
		return null;
	}

	/// <summary>The T on go or on its nearest parent that has one, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}
}
