// Stand-in for the UI toolkit's tween base (UITweener). There is no animation here: an enabled tween
// jumps to its end on its next Update, and a Once tween then disables itself and calls
// callWhenFinished on eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	private bool forward = true;

	/// <summary>Applies the tween at factor (0 start, 1 end).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds T on go and starts it over, forward (the duration is not kept: the tween jumps to its end).</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.forward = true;
		comp.Reset();
		comp.enabled = true;
		return comp;
	}

	/// <summary>Plays towards the end (forward) or back towards the start.</summary>
	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	/// <summary>Puts the tween back where its current direction starts.</summary>
	public void Reset()
	{
		Sample(forward ? 0f : 1f, false, false);
	}

	/// <summary>Applies factor; when finished and notify is set, calls callWhenFinished on eventReceiver.</summary>
	public void Sample(float factor, bool isFinished, bool notify)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
		if (isFinished && notify && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		bool once = style == Style.Once;
		if (once)
			enabled = false;
		Sample(forward ? 1f : 0f, once, true);
	}
}
