/*
 * Relays press and drag events to the object in to by message; nothing happens when to is unset or
 * has no handler.
 */
using UnityEngine;

public class ForwardDragEvents : MonoBehaviour {
	public GameObject to;
	public ForwardDragEvents () {
	}
	public void OnPress(bool pressed)
	{
		if(to)
			to.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnDrag(Vector2 delta)
	{
		if(to)
			to.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
}
