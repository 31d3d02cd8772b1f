/*
 * Uploads the current user's ABTestGroups data as a single player attribute and reports whether
 * the server accepted it. Start builds the attribute from the stored user data and sends it.
 * OnSetAttributes calls Finish or Terminate and then the optional callback with the result. A
 * logged-out start terminates without a callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveABTestGroupAction : GameAction
{
	private Action<bool> _callback;
	
	public SaveABTestGroupAction(Action<bool> callback)
		: base()
	{
		_callback = callback;
	}
	
	public override void Start()
	{
		base.Start();		
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			return;
		}
		
		List<PlayerAttribute> attributes = new List<PlayerAttribute>();
		
		PlayerAttribute att = TelbeToAttribute.ABTestGroupsAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att);
		
		// Save everything at once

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
