/*
 * Builds a dialog that lists the player's Facebook friends who have the app, one row each;
 * pressing a row starts a match with that friend. Set hides both areas, marks the invite list as
 * done and starts a coroutine that adds rows, throttled by the static CoroutineCount. When both
 * lists report done, the friends area is shown. Checkbox rows for invites update
 * selectedFriendIDs, which InviteMultipleFriendsAction sends in one request. A match request ends
 * in FacebookMatchCallback, which loads the game on success and closes the dialog in every case.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FacebookFriendSelect : UIDialog
{
    public GameObject InstalledFriendsArea;
    public GameObject NotInstalledFriendsArea;

    public UIVTable InstalledFriendsTable;
	public UIVTable NotInstalledFriendsTable;
	public GameObject facebookFriendPrefab;
    public GameObject facebookFriendCheckboxPrefab;
    public GameObject loadMoreFriendsPrefab;
    public GameObject FacebookFriendsActive;
    public GameObject FacebookFriendsInactive;
    public GameObject InviteFriendsActive;
    public GameObject InviteFriendsInactive;
    private List<String> selectedFriendIDs = new List<String>();
    private int maxFriendsAllowed = 400;
    private string _myName;
    bool bPlayActive = false;
    private bool installedIsDone = false;
    private bool notInstalledIsDone = false;
    private bool canShowInviteFriends = true;

    /// <summary>
    /// Shared by every instance. Row creation pauses while it is at or above coroutineCap, and
    /// OnDestroy sets it back to zero.
    /// </summary>
    public static int CoroutineCount;

    private static int coroutineCap=200;
    public static bool CanStartCoroutine
    {
        // True up to and including the cap of 200.
        get { return CoroutineCount <= coroutineCap; }
    }

    public void Set(List<FacebookFriendData> installed, string myName)
    {
        
        _myName = myName;

        FacebookFriendsActive.SetActive(false);
        InstalledFriendsArea.SetActive(false);
        InviteFriendsActive.SetActive(false);
        NotInstalledFriendsArea.SetActive(false);

        // Only the installed list is built here, so the invite list is marked done up front;
        // otherwise the completion test in CreateFriendItem would never pass.
        notInstalledIsDone = true;
        StartCoroutine(this.CreateFriendItem(installed, true));
    }

    private IEnumerator CreateFriendItem(IList<FacebookFriendData> friendList, bool installed)
    {
        // Each row waits this 0.1 seconds before it downloads its picture.
        float loadPictureDelay = 0.1f;

        if (installed)
        {
            InstalledFriendsTable.Clear();
            foreach (var friend in friendList)
            {
                AddFriendItem(friend, InstalledFriendsTable, loadPictureDelay);
                // After each row, wait in 0.01 second steps until the shared counter drops below
                // the cap.
                while (CoroutineCount >= coroutineCap)
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
            installedIsDone = true;
        }
        else
        {
            NotInstalledFriendsTable.Clear();
            foreach (var friend in friendList)
            {
                AddFriendItemCheckbox(friend, NotInstalledFriendsTable, loadPictureDelay);
                while (CoroutineCount >= coroutineCap)
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
            notInstalledIsDone = true;
        }

        // Both flags are reset before finishing, so a later build must set them again.
        if (installedIsDone && notInstalledIsDone)
        {
            installedIsDone = false;
            notInstalledIsDone = false;

            FinishedFriendCreation();
        }
    }

    void FinishedFriendCreation()
    {
        FacebookFriendsActive.SetActive(true);
        InstalledFriendsArea.SetActive(true);
        // bPlayActive is set first so that DisplayFriendsAction skips the click sound for this
        // automatic switch.
        bPlayActive = true;
        InviteFriendsActive.SetActive(false);
        NotInstalledFriendsArea.SetActive(false);
        DisplayFriendsAction();
    }

    public void DisplayFriendsAction()
    {
        FacebookFriendsActive.SetActive(true);
        InstalledFriendsArea.SetActive(true);
        InviteFriendsActive.SetActive(false);
        NotInstalledFriendsArea.SetActive(false);

        // The click sound plays only on a call made before the list has finished building, while
        // bPlayActive is still false.
        if (!bPlayActive)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
            bPlayActive = true;
        }
    }

    public void InviteFriendsAction()
    {
        ASocial_Wrapper.Instance.Facebook.SendAppRequest((List<String>)null, false);
    }

    void AddFriendItemCheckbox(FacebookFriendData friendData, UIVTable Table, float loadPictureDelay)
    {
        Debug.Log("Adding friend to the list: " + friendData.name + ", id: " + friendData.id);
        var friendEntryItem = (GameObject)GameObject.Instantiate(facebookFriendCheckboxPrefab);
        
        if (friendEntryItem != null)
        {
            Table.AddItem(friendEntryItem);
            FacebookFriendCheckbox facebookFriend = friendEntryItem.GetComponent<FacebookFriendCheckbox>();
            facebookFriend.Set(friendData, InviteFriendAction, InviteFriendSelected, loadPictureDelay);
            SetForwardEventsTarget(friendEntryItem, Table.gameObject);
        }
	}

	/// <summary>
	/// Selecting adds the ID and deselecting removes one copy of it; this list is what
	/// InviteMultipleFriendsAction sends.
	/// </summary>
	void InviteFriendSelected(FacebookFriendData facebookFriendData, bool selected)
    {

        if (selected)
        {
            selectedFriendIDs.Add(facebookFriendData.id);
        }
        else
        {
            selectedFriendIDs.Remove(facebookFriendData.id);
        }
    }
    
	void AddFriendItem(FacebookFriendData friendData, UIVTable Table, float loadPictureDelay)
	{
        Debug.Log("Adding friend to the list: " + friendData.name + ", id: " + friendData.id);
        var friendEntryItem = (GameObject)GameObject.Instantiate(facebookFriendPrefab);
        
		if (friendEntryItem != null)
		{
            Table.AddItem(friendEntryItem);
			FacebookFriend facebookFriend = friendEntryItem.GetComponent<FacebookFriend>();
			// The row's callback is PlayWithFriendAction, so pressing the row asks for a match
			// with that friend.
			facebookFriend.Set(friendData, PlayWithFriendAction, loadPictureDelay);
			SetForwardEventsTarget(friendEntryItem, Table.gameObject);
		}
	}
	
	public void PlayWithFriendAction(FacebookFriendData friendData)
	{
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        // The player's own name from Set is sent along with the friend's ID and name; the outcome
        // arrives in FacebookMatchCallback.
        AppManager.Instance.StorageManager.FacebookMatch(friendData.id, friendData.name, _myName, FacebookMatchCallback);
	}

    public void InviteFriendAction(FacebookFriendData friendData)
	{
        AppManager.Instance.GameSoundManager.PlayUIClick();
        ASocial_Wrapper.Instance.Facebook.SendAppRequest(friendData);
        if (controller)
        {
            controller.Dismiss();
        }
    }

	public void FacebookMatchCallback(StartGameParams pars)
	{
        // A null result means no opponent was found, an error result shows its description, and
        // only a result without an error loads the game. The dialog closes in all three cases.
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (pars == null)
        {
            ShellManager.Instance.ShowErrorMessageDialog(Zenmetor.Localization.Strings.GetString("Could not find opponent"), null);
        }
        else if (!pars.Error)
        {
            AppManager.Instance.StorageManager.LoadActiveGame(pars.GameData.ToMetaData(), OnLoadGameplay);
        }
        else
        {
            Debug.Log("ERROR: " + pars.ErrorDescription);
            ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
        }
		Close();
	}

    void OnLoadGameplay(bool success)
    {
        // The progress popup is hidden again once loading ends, and gameplay starts only on
        // success.
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (success)
        {
            Loading.LoadGameplay();
        }
    }

    public void InviteMultipleFriendsAction()
    {
        foreach (String friendID in selectedFriendIDs)
        {
            Debug.Log("Selected friend: " + friendID);
        }

        // Sends one request for all selected IDs, then dismisses the dialog's controller if there
        // is one.
        ASocial_Wrapper.Instance.Facebook.SendAppRequest(selectedFriendIDs, false);
        
        if (controller)
        {
            controller.Dismiss();
        }

    }

    public void CancelAction()
    {
        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }

    void OnDestroy()
    {
        // The static counter outlives the dialog, so it is zeroed here and the next instance's
        // throttle starts from zero.
        CoroutineCount = 0;
    }
}
