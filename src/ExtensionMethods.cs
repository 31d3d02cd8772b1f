using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers the game calls as if they were members of engine and framework types.
/// </summary>
public static class ExtensionMethods
{
	/// <summary>
	/// The world-space box an orthographic camera sees: centered on the camera, orthographicSize is
	/// half its height and the screen's aspect gives its width. The depth is zero.
	/// </summary>
	public static Bounds OrthographicBounds(this Camera camera)
	{
		float height = camera.orthographicSize * 2f;
		float width = height * camera.pixelWidth / camera.pixelHeight;
		return new Bounds(camera.transform.position, new Vector3(width, height, 0f));
	}

	/// <summary>
	/// Whether the point lies inside the box on x and y; z is not looked at.
	/// </summary>
	public static bool Contains2D(this Bounds bounds, Vector3 point)
	{
		return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
	}

	/// <summary>
	/// Puts the list in a random order in place (Fisher-Yates), using the engine's random numbers.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}
