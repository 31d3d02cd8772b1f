/*
 * Shows notifications one at a time from a FIFO queue whose head is the one on screen. ShowPopup
 * enqueues a popup and parents it under this object. Update dismisses the head once IsFinished
 * reports true, destroys it, and brings in the next one in the same frame.
 * ShowTieredSpenderNotification builds a notification from a prefab and queues it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotificationsManager : MonoBehaviour 
{
	public static NotificationsManager Instance = null;
	
	public GameObject TieredSpenderNotificationPrefab;
	
	private bool notificationActive = false;
	private Queue<UINotification> notificationsQueue = new Queue<UINotification>();
	
	void Awake()
	{		
		if(Instance == null)
		{
			Instance = this;

			// Outside scene index 1, the UI camera is looked up under HUDController; in scene 1,
			// this object's parent is used.
			if(Application.loadedLevel != 1)
			{
			    BackKeyManager.Instance.SetUIReferenceCamera(GameObject.Find("HUDController").transform.FindChild("Camera").gameObject);
			}
			else
			{
				BackKeyManager.Instance.SetUIReferenceCamera(transform.parent.gameObject);
			}
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
	public bool IsEmpty()
	{
		// The head is counted as well, so a notification still on screen keeps this false.
		return (notificationsQueue.Count == 0);
	}
	
	public UINotification GetActiveNotification()
	{
		if(notificationActive && notificationsQueue.Count > 0)
		{
			return notificationsQueue.Peek();
		}
		return null;
	}
	
	void Update () 
	{
		// Removing the finished head before the check below lets the next notification start
		// without a frame gap.
		if(  notificationActive && notificationsQueue.Count > 0 && notificationsQueue.Peek().IsFinished())
		{
			Destroy(notificationsQueue.Peek().gameObject);
			notificationsQueue.Dequeue();
			notificationActive = false;
		}
		
		if(!notificationActive && notificationsQueue.Count > 0)
		{
			notificationsQueue.Peek().BringIn();
			notificationActive = true;
		}
	}
	
	public void ShowPopup(UINotification popup)
	{
		if(popup != null)
		{
			// The popup is not brought in here; Update starts it once it reaches the head of the
			// queue.
			notificationsQueue.Enqueue(popup);
			popup.transform.parent = transform;
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localRotation = Quaternion.identity;
			popup.transform.localScale = Vector3.one;
		}
	}
	
	public void ShowTieredSpenderNotification(int moneyPrev, int moneyNew, int tier)
	{
		GameObject notificationObject = (GameObject) GameObject.Instantiate(TieredSpenderNotificationPrefab);
		TieredSpenderNotification tieredSpenderNotification = notificationObject.GetComponent<TieredSpenderNotification>();
		if(tieredSpenderNotification != null)
		{
			tieredSpenderNotification.Init(moneyPrev, moneyNew, tier);
		}
		
		UINotification notification = notificationObject.GetComponent<UINotification>();
		if(notification != null)
		{
			ShowPopup(notification);
		}
	}
}
