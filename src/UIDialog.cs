/*
 * Base dialog that places itself on the back-key stack when it awakes and shows or closes through
 * a ControlStateController when one is assigned or found on the same object. Without a controller,
 * it only toggles activation. With one, Close starts the dismiss animation, and OnDismissFinished
 * later removes the stack entry, raises OnClose and destroys the object.
 */
using UnityEngine;
using System;

public class UIDialog : MonoBehaviour 
{
	public ControlStateController controller;
	public bool force;
	public Action OnClose;

	private void Awake()
	{
		// Registered on the back-key stack when created; removed when the dialog closes.
		BackKeyManager.Instance.AddToStack (this.gameObject);
		if (controller == null) 
		{
			controller = GetComponent<ControlStateController>();
		}

		if (controller != null)
		{
			// The subscription defers teardown until the dismiss animation reports that it has
			// finished.
			controller.OnDismissComplete += OnDismissFinished;
		}
	}

	// pop-up in.
	public virtual void Show()
	{
		if (controller != null)
		{
			controller.BringIn();
		}
		else
		{
			gameObject.SetActive(true);
		}
	}

	// pop-up out.
	public void Close()
	{
		if (controller != null)
		{
			controller.Dismiss();
		}
		else
		{
			// With no controller there is nothing to animate, so the teardown that
			// OnDismissFinished would do runs at once.
			BackKeyManager.Instance.RemoveFromStack (this.gameObject);
			if (OnClose != null)
			{
				OnClose();
			}
			Destroy(this.gameObject );
		}
	}
	public void CloseImmediate()
	{
		BackKeyManager.Instance.RemoveFromStack (this.gameObject);
		if (OnClose != null)
		{
			OnClose();
		}
		Destroy(this.gameObject );
	}


	private void OnDismissFinished(ControlStateController control)
	{	
		BackKeyManager.Instance.RemoveFromStack (this.gameObject);
		if (OnClose != null)
		{
			OnClose();
		}
		// The handler is removed before destruction so the controller holds no reference to the
		// destroyed dialog.
		controller.OnDismissComplete -= OnDismissFinished;
		Destroy(this.gameObject );
	}

	protected void SetForwardEventsTarget(GameObject original, GameObject target)
	{
		// Passing true also finds handlers on inactive children.
		UIForwardEvents[] handlers = original.GetComponentsInChildren<UIForwardEvents>(true);
		for (int i = 0; i < handlers.Length; ++i)
		{
			handlers[i].target = target;
		}
	}

	public static void SetButtonMessageWithParamTarget(GameObject original, GameObject target, object userParam, string functionName)
	{
		// A null source is ignored, but a null target is still assigned to every handler found.
		if (original == null)
		{
			return;
		}
		UIButtonMessageWithParam[] handlers = original.GetComponentsInChildren<UIButtonMessageWithParam>(true);
		for (int i = 0; i < handlers.Length; ++i)
		{
			handlers[i].target = target;
			handlers[i].userParam = userParam;
			handlers[i].functionName = functionName;
		}
	}
	
}
