using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the player's game-services friends who have the game, to start a match with one. Rows
/// reuse the social friend item, filled from each friend.
/// </summary>
public class GoogleFriendSelect : UIDialog
{
	public GameObject InstalledFriendsArea;
	public GameObject NoFriendsArea;
	public UIVTable InstalledFriendsTable;
	public GameObject friendPrefab;

	/// <summary>
	/// Null lists mean the friends could not be loaded; only friends who have the game get a row.
	/// </summary>
	public void Set(IList<PlayGameServices.Friend> installed, IList<PlayGameServices.Friend> notInstalled)
	{
		InstalledFriendsTable.Clear();
		int count = 0;
		if (installed != null)
		{
			foreach (PlayGameServices.Friend friend in installed)
			{
				FacebookFriendData friendData = new FacebookFriendData();
				friendData.id = friend.PlayerId;
				friendData.name = friend.DisplayName;
				friendData.installed = true;
				AddFriendItem(friendData);
				count++;
			}
		}
		InstalledFriendsArea.SetActive(count > 0);
		if (NoFriendsArea != null)
		{
			NoFriendsArea.SetActive(count == 0);
		}
	}

	void AddFriendItem(FacebookFriendData friendData)
	{
		GameObject friendEntryItem = (GameObject)GameObject.Instantiate(friendPrefab);
		if (friendEntryItem != null)
		{
			InstalledFriendsTable.AddItem(friendEntryItem, friendData.id);
			FacebookFriend friendItem = friendEntryItem.GetComponent<FacebookFriend>();
			friendItem.Set(friendData, PlayWithFriendAction, 0.1f);
			SetForwardEventsTarget(friendEntryItem, InstalledFriendsTable.gameObject);
		}
	}

	public void PlayWithFriendAction(FacebookFriendData friendData)
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		AppManager.Instance.StorageManager.GoogleMatch(friendData.id, GoogleMatchCallback);
	}

	/// <summary>
	/// The dialog closes in every outcome; a found opponent's game is loaded and played.
	/// </summary>
	public void GoogleMatchCallback(StartGameParams pars)
	{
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
			ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
		}
		Close();
	}

	void OnLoadGameplay(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if (success)
		{
			Loading.LoadGameplay();
		}
	}

	public void CancelAction()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
}
