/*
 * Uploads the user's owned draft picks as one player attribute built from the stored user data.
 * OnSaveAttributes finishes the action on success and terminates it otherwise. Only after that
 * does it report the result to the optional callback. A logged-out start terminates and never
 * calls the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveDraftPicksOwnedAction : GameAction
{
	private Action<bool> _callback;

	public SaveDraftPicksOwnedAction(Action<bool> callback)
		: base()
	{
		_callback = callback;
	}

	public override void Start()
	{
		base.Start();

		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			// Terminate does not return here, so stop explicitly when the user is logged out.
			Terminate();
			return;
		}

		List<PlayerAttribute> attributes = new List<PlayerAttribute>();

		PlayerAttribute att 			= TelbeToAttribute.DraftPicksOwnedAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att);

		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributes, OnSaveAttributes, 0f);
	}

	private void OnSaveAttributes(SetAttributesMessage message)
	{
		bool success = true;
		if (message.response.status == ResponseStatus.SUCCESS)
		{
			// completed the save action
			Finish();
		}
		else
		{
			success = false;
			Terminate();
		}
		
		if(_callback != null)
			_callback(success);
	}	
}
