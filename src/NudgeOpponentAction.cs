/*
 * Records a nudge time on a game's Telbeto group. Once the write succeeds, it sends the opponent a
 * localized push notification naming the user. NudgeInProgress on the storage manager is set
 * before the write and cleared after the reply. RefreshGameListAction checks this flag and skips
 * updating nudge times while it is set.
 */
using UnityEngine;
using System;

using zenmetor.Telbeto;
using System.Collections.Generic;

public class NudgeOpponentAction : GameAction
{
	private System.Action<bool> _callback;
	private GameMetaData _gameMetaData = null;

	public NudgeOpponentAction(GameMetaData gameMetaData, System.Action<bool> callback)
	{
		_callback = callback;
		_gameMetaData = gameMetaData;
	}

	public override void Start()
	{
		base.Start();
		
		if (Telbeto.Instance.loginType == LoginType.NONE) {
			Terminate();
			return;
		}

		List<GroupAttribute> attributes = new List<GroupAttribute>();
		GroupAttribute attr = new GroupAttribute();
		// The timestamp goes on the user's own side: VisitingTeamLastNudged if the user is the
		// visiting team, HomeTeamLastNudged otherwise.
		if (_gameMetaData.VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID) {
			attr.name = ETelbeToGroupAttributeKey.VisitingTeamLastNudged.ToString();
			attr.value = Telbeto.Instance.GetUtcTime().ToString();
			attributes.Add(attr);
		} else {
			attr.name = ETelbeToGroupAttributeKey.HomeTeamLastNudged.ToString();
			attr.value = Telbeto.Instance.GetUtcTime().ToString();
			attributes.Add(attr);

		}
		attributes.Add(attr);		

		AppManager.Instance.StorageManager.NudgeInProgress = true;
		Telbeto.Instance.SetGroupAttributes(_gameMetaData.ID,
		                                  "Game",
		                                  attributes,
		                                  SetGroupAttributesCallback);
	}

	private void SetGroupAttributesCallback(SetGroupAttributesMessage message)
	{
		bool result = false;
		if (message.response.status == ResponseCode.OK)
		{
			Debug.Log("Successfully saved game data.");
			result = true;			
			// The opponent's ID is looked up from the game using the current user's ID.
			PushNotification.SendPushNotification(_gameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID),
			                                      string.Format(Zenmetor.Localization.Strings.GetString ("{0} reminds you to take your turn in Tap Sports Baseball"), AppManager.Instance.StorageManager.UserData.Name));
			Finish();
		}
		else
		{
			Debug.Log("Error saving game data: " + message.response.description);
			result = false;
			Terminate();
		}
		// Cleared on both success and failure, so a later refresh resumes updating nudge times.
		AppManager.Instance.StorageManager.NudgeInProgress = false;
		
		if (_callback != null) {
			_callback(result);
		}
	}
}
