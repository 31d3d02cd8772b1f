/*
 * A button component that sends functionName with userParam to a target object, either on press or
 * on a click that did not drag. On Start it adds a UIButtonScale if none is present.
 */
using UnityEngine;


/// <summary>
/// Sends the specified message to the specified object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Message With Parameter")]
public class UIButtonMessageWithParam : MonoBehaviour
{
	public GameObject target;
	public string functionName;
    public object userParam;

	public Trigger trigger = Trigger.OnClick;
	public enum Trigger
	{
        OnClick,    // Triggered on mouse/touch up after having been pressed down over this collider
		OnPressTrue, // Triggered on mouse/touch down
	}


	private float dragDistanceSqr = 0;
	float dragThreshold = 20f;

    void Start()
	{
		UIButtonScale buttonScale = gameObject.GetComponent<UIButtonScale>();
		if (buttonScale == null)
		{
			UIButtonScale newButtonScale = gameObject.AddComponent<UIButtonScale>();
			// The press scale and tween target depend on the object's or its parent's name; any
			// other object scales itself to 1.1 when pressed.
			if (name == "NewGameItem(Clone)")
			{
				newButtonScale.tweenTarget = transform.GetChild(0).FindChild("FakeButton");
				newButtonScale.pressed = new Vector3(1.075f, 1.075f, 1.075f);
			}
			else if (transform.parent.name == "UserName")
			{
				newButtonScale.tweenTarget = transform.parent;
				newButtonScale.pressed = new Vector3(1.075f, 1.075f, 1.075f);
			}
			else if (name == "DialogPlayerAcquired(Clone)")
			{
				newButtonScale.tweenTarget = transform;
				newButtonScale.pressed = new Vector3(1f, 1f, 1f);
			}
			else
			{
			    newButtonScale.tweenTarget = transform;
			    newButtonScale.pressed = new Vector3(1.1f, 1.1f, 1.1f);				
			}
			newButtonScale.hover = new Vector3(1f, 1f, 1f);
			newButtonScale.duration = 0.1f;
		}
	}
	
	Vector2 firstTouch;
	
	void OnPress (bool pressed)
    {
        if (pressed)
		{
			firstTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
			dragDistanceSqr = 0;
			
			if (trigger == Trigger.OnPressTrue && enabled)
                Send();
		} else
		{		
		    if (trigger == Trigger.OnClick)
		    {		
				Vector2 currTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
				
				// A click counts only if the touch moved less than 20 world units on each axis and
				// the summed squared drag deltas stay under 400; for example, two drags of (3,4)
				// add up to 50.
				if (Mathf.Abs(firstTouch.x - currTouch.x) < dragThreshold && Mathf.Abs(firstTouch.y - currTouch.y) < dragThreshold && dragDistanceSqr < dragThreshold*dragThreshold)
				{
					if (enabled)
			    		Send();
				}
		    }

			firstTouch.x = -10000;
		}
    }
	
	void OnDrag (Vector2 delta)
	{
		// Adds up the squared delta of each drag event, not the square of the total distance.
		this.dragDistanceSqr += delta.sqrMagnitude;
	}
	
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		// With no target set, the message goes to this object, and that target is kept for later
		// sends.
		if (target == null) target = gameObject;
		target.SendMessage(functionName, this.userParam, SendMessageOptions.DontRequireReceiver);
	}
}
