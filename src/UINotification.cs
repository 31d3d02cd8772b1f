/*
 * Wraps a ControlStateController so a notification brings itself in, dismisses itself when the
 * bring-in completes, and reports when it has gone inactive.
 */
using UnityEngine;

public class UINotification : MonoBehaviour
{
	public ControlStateController controller = null;
	
	void Awake()
	{
		if(controller == null)
		{
			controller = GetComponent<ControlStateController>();
		}
		if(controller != null)
		{
			controller.OnBringInComplete += OnBringInComplete;
		}
	}
	
	protected void OnBringInComplete(ControlStateController controller)
	{
		// Unsubscribing first keeps the handler from running again if the controller is brought in
		// later.
		controller.OnBringInComplete -= OnBringInComplete;
		controller.Dismiss();
	}
	
	public void BringIn()
	{
		if(controller != null)
		{
			controller.BringIn();
		}
	}
	
	public bool IsFinished()
	{
		if(controller != null)
		{
			return (controller.State == ControlStateController.ControlState.Inactive);
		}
		// Without a controller, the notification counts as finished at once, so a queue polling
		// IsFinished drops it straight away.
		return true;
	}
}
