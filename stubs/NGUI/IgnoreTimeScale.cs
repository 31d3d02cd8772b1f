// Stand-in for the UI toolkit's IgnoreTimeScale base: a frame delta measured in real time, so it runs
// while the game's time scale is zero.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	private float mLastTime = -1f;

	/// <summary>Real seconds since the previous call (0 on the first).</summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = (mLastTime < 0f) ? 0f : Mathf.Max(0f, now - mLastTime);
		mLastTime = now;
		return delta;
	}
}
