// Stand-in for the UI toolkit's UIButtonScale: scales tweenTarget while the button is pressed. There is
// no animation here, so the scale changes at once rather than over duration.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = Vector3.one;
	public Vector3 pressed = Vector3.one;
	public float duration;
	private Vector3 mScale;
	private bool mStarted;

	void OnPress(bool isPressed)
	{
		if (tweenTarget == null) return;
		if (!mStarted)
		{
			mScale = tweenTarget.localScale;
			mStarted = true;
		}
		tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}
}
