/*
 * Uploads the user's gameplan as one player attribute built from the stored user data.
 * OnSaveGameplanData calls Finish or Terminate, then gives the success flag to the optional
 * callback. A logged-out start terminates without calling the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveGameplanAction : GameAction
{
	private Action<bool> _callback;
	
	public SaveGameplanAction(Action<bool> callback)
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
		
		PlayerAttribute att = TelbeToAttribute.GameplanAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att);
		
		// save everything at once

		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributes, OnSaveGameplanData, 0f);
	}
	
	private void OnSaveGameplanData(SetAttributesMessage message)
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
