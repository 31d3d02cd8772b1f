/*
 * Uploads the user's inactive players as one player attribute built from the stored user data.
 * OnSetAttributes calls Finish on success and Terminate otherwise, then reports the result to the
 * optional callback. A logged-out start terminates and never calls the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveInactivePlayersAction : GameAction
{
	private Action<bool> _callback;
	
	public SaveInactivePlayersAction(Action<bool> callback)
		: base()
	{
		_callback = callback;
	}
	
	public override void Start()
	{
		base.Start();

		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			// Terminate does not return here, so leave explicitly.
			Terminate();
			return;
		}

		List<PlayerAttribute> attributes = new List<PlayerAttribute>();
		
		PlayerAttribute att = TelbeToAttribute.InactivePlayersAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att);

		// save everything at once

		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributes, OnSetAttributes, 0f);
	}
	
	private void OnSetAttributes(SetAttributesMessage message)
	{
		bool success = true;
		if (message.response.status == ResponseStatus.SUCCESS)
		{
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
