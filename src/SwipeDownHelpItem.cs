/*
 * Controls a swipe-down hint that appears after a delay, only for the draft picks menu, and is
 * hidden whenever ShellManager has help visibility recorded.
 */
using UnityEngine;
using System.Collections;

public class SwipeDownHelpItem : MonoBehaviour
{
	public GameObject SwipeDownRoot;
	public float MenuControllerDelay;
	private bool _enabled = false;
	public enum MenuController
	{
		NONE = 0,
		DRAFTPICKS,
	}
	private MenuController _menuController;

	public void TurnOn()
	{
		_enabled = true;
		_menuController = MenuController.NONE;
		// TurnOn clears the controller, so the coroutine it starts hides the root until
		// SetMenuController supplies one.
		StartCoroutine(TrySetActive());
	}
	
	public void TurnOff()
	{
		// Only the flag is cleared; a coroutine still waiting will then hide the root, and Update
		// stops acting.
		_enabled = false;
	}

	public void SetMenuController(MenuController controller)
	{
		_menuController = controller;
		StartCoroutine(TrySetActive());
	}

	/// <summary>
	/// Update only ever hides the root; showing happens solely in TrySetActive.
	/// </summary>
	public void Update()
	{
		if(_enabled && _menuController != MenuController.NONE && ShellManager.Instance != null)
		{
			if(ShellManager.Instance.helpItemInstanceList.Count > 0)
			{
				GameObject helpItemInstance = null;
				for(int i = 0; i < ShellManager.Instance.helpItemInstanceList.Count; ++i)
				{
					helpItemInstance = ShellManager.Instance.helpItemInstanceList[i];
					if(helpItemInstance != null && helpItemInstance.activeInHierarchy)
					{
						if(ShellManager.Instance.helpItemVisibilityList.Count > 0)
						{
							SwipeDownRoot.SetActive(false);
						}
					}
				}
			}
			else if(ShellManager.Instance.helpItemVisibilityList.Count > 0)
			{
				// An empty help item list hides the hint only while help visibility is recorded.
				SwipeDownRoot.SetActive(false);
			}
		}
	}

	private IEnumerator TrySetActive()
	{
		// Waits MenuControllerDelay seconds and then one more frame before deciding.
		yield return new WaitForSeconds(MenuControllerDelay);
		yield return null;

		if(_enabled && _menuController != MenuController.NONE)
		{
			if(ShellManager.Instance.helpItemVisibilityList.Count <= 0)
			{
				// The hint is shown only for DRAFTPICKS while the user still needs draft pick
				// help; other cases leave the root as it is.
				if(_menuController == MenuController.DRAFTPICKS && AppManager.Instance.StorageManager.UserData.DoesUserNeedDraftPickHelp())
				{
					SwipeDownRoot.SetActive(true);
				}
			}
			else
			{
				SwipeDownRoot.SetActive(false);
			}
		}
		else
		{
			SwipeDownRoot.SetActive(false);
		}
	}
}
