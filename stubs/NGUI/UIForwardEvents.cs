// Stand-in for the UI toolkit's UIForwardEvents: passes the press and drag events it gets on to target.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;

	void OnPress(bool pressed)
	{
		if (target != null)
			target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	void OnDrag(Vector2 delta)
	{
		if (target != null)
			target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
}
