/*
 * Keeps one manager for the network progress spinner, the retry dialog and the
 * purchase-in-progress popup, all created as children of this object. The first instance becomes
 * Instance and asks the IAP wrapper for owned items; later copies destroy themselves.
 * ShowNetworkRetry first tries a silent login and falls back to a retry dialog only once autoRetry
 * is cleared. After each attempt, the stored callback runs. IsPopupActive reports whether the
 * progress popup or the purchase popup is showing.
 */
using UnityEngine;
using zenmetor.Telbeto;

public class NetworkPopupsManager : MonoBehaviour
{		
	public static NetworkPopupsManager Instance = null;
	void Awake()
	{		
		if(Instance == null)
		{
			Instance = this;
			AIAP_Wrapper.Instance.QueryOwnedItems();
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
#region NetworkProgress
	public GameObject dialogNetworkProgress;
	private UIDialog dialogNetworkProgressInstance = null;
				
	public void ShowNetworkProgress()
	{
		Debug.Log("ShowNetworkProgress");
		// The progress dialog is instantiated once and reused while it is open; each call re-shows
		// the same instance.
		if(Instance.dialogNetworkProgressInstance == null)
		{
			GameObject dialogObj = (GameObject)GameObject.Instantiate(dialogNetworkProgress);		
			dialogObj.transform.parent = transform;
			dialogObj.transform.localPosition = Vector3.zero;
			dialogObj.transform.localRotation = Quaternion.identity;
			dialogObj.transform.localScale = Vector3.one;
			
			dialogNetworkProgressInstance = dialogObj.GetComponent<UIDialog>();
		}
		dialogNetworkProgressInstance.Show();
	}
	
	public void HideNetworkProgress()
	{
		Debug.Log ("HideNetworkProgress");
		if(dialogNetworkProgressInstance != null)
		{
			dialogNetworkProgressInstance.Close();
			// Dropping the reference means the next ShowNetworkProgress instantiates a fresh
			// dialog.
			dialogNetworkProgressInstance = null;
		}
	}
#endregion
	
#region NetworkRetry
	public GameObject dialogNetworkRetry;		
	
	/// <summary>
	/// While this is true, ShowNetworkRetry logs in silently instead of showing the retry dialog.
	/// It is cleared when login returns at once or fails, and set again by a successful
	/// OnZenmetorLogin.
	/// </summary>
	private bool autoRetry = true;
	/// <summary>
	/// Callback run after each login attempt finishes; every ShowNetworkRetry call replaces it.
	/// </summary>
	private System.Action postNetworkRetry;
	public void ShowNetworkRetry(System.Action OnRetry)
	{
		postNetworkRetry = OnRetry;
		// ALREADY_LOGGED_IN and ERROR finish at once and call back here; other states wait for
		// OnZenmetorLogin.
		if(autoRetry){
			Instance.ShowNetworkProgress();
			LoginState stat = Telbeto.Instance.Login(OnZenmetorLogin); 
			switch(stat)
			{
			case LoginState.ALREADY_LOGGED_IN:				
			case LoginState.ERROR:
				Instance.HideNetworkProgress();
				autoRetry = false;
				if(postNetworkRetry != null) postNetworkRetry();
				break;
			}

		}else{
			Instance.HideNetworkProgress();
			
			GameObject dialogObj = (GameObject)GameObject.Instantiate(dialogNetworkRetry);
			dialogObj.transform.parent = transform;
			dialogObj.transform.localPosition = Vector3.zero;
			dialogObj.transform.localRotation = Quaternion.identity;
			dialogObj.transform.localScale = Vector3.one;
			
			DialogOk dialog = dialogObj.GetComponent<DialogOk>();
			if(dialog != null)
			{
				// Closing the dialog triggers another login through NetworkRetry, but only when a
				// callback was given.
				if(OnRetry != null) dialog.OnClose += NetworkRetry;
				// About 8% of retry dialogs also play the announcer error sound.
				if(AppManager.Instance.GameSoundManager != null && UnityEngine.Random.Range(0.0f, 1.0f) < 0.08f)
				{
					AppManager.Instance.GameSoundManager.PlayAnnouncerError(Vector3.zero);
				}
			    dialog.Show();
			}
		}		
	}
	
	/// <summary>
	/// Unlike the automatic path, this leaves autoRetry unchanged when login returns at once.
	/// </summary>
	public void NetworkRetry()
	{
		Instance.ShowNetworkProgress();
		LoginState stat = Telbeto.Instance.Login(OnZenmetorLogin); 
		switch(stat)
		{
		case LoginState.ALREADY_LOGGED_IN:
		case LoginState.ERROR:
			Instance.HideNetworkProgress();
			if(postNetworkRetry != null) postNetworkRetry();
			break;
		}
	}
		
	public void OnZenmetorLogin(bool success)
	{
		// A failed login turns off silent retry, so the next ShowNetworkRetry shows the dialog; a
		// successful one turns it back on.
		autoRetry = success;
		Instance.HideNetworkProgress();
		ADebug.Log("NET - OnAutoZenmetorLogin success=" + success);
		if(postNetworkRetry != null) postNetworkRetry();
	}
	
	private void OnNetworkRetryDismiss()
	{
	}
#endregion

#region IAPInProgress
	public GameObject dialogIAPInProgress;
	DialogIAPInProgress dialogInProgress = null;
	
	public void ShowIAPInProgressPopup(string text)
	{
		GameObject dialogObj = (GameObject)GameObject.Instantiate(dialogIAPInProgress);
		dialogObj.transform.parent = transform;
		dialogObj.transform.localPosition = Vector3.zero;
		dialogObj.transform.localRotation = Quaternion.identity;
		dialogObj.transform.localScale = Vector3.one;
		
		dialogInProgress = dialogObj.GetComponent<DialogIAPInProgress>();
		
		if(dialogInProgress != null)
		{
			dialogInProgress.Setup(text);
			dialogInProgress.Show();
		}
	}
	
	public void HideIAPInProgressPopup()
	{
		if(dialogInProgress != null)
		{
			dialogInProgress.Close();
			dialogInProgress = null;
		}
	}
	#endregion

	public bool IsPopupActive()
	{
		// Only the purchase popup and the progress spinner count here; the retry dialog is not
		// tracked.
		if((Instance.dialogInProgress != null && Instance.dialogInProgress.gameObject.activeSelf) ||
		   (Instance.dialogNetworkProgressInstance != null && Instance.dialogNetworkProgressInstance.gameObject.activeSelf))
		{
			return true;
		}
		return false;
	}
	
}
