using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

/// <summary>
/// Saves the user's active uniform as a player attribute.
/// </summary>
public class SaveActiveUniformAction : GameAction
{
	private Action<bool> _callback;
	
	public SaveActiveUniformAction(Action<bool> callback)
		: base()
	{
		_callback = callback;
	}
	
	public override void Start()
	{
		base.Start();
		
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			// Terminate does not return here, so return explicitly to skip the save when the user
			// is logged out.
			Terminate();
			return;
		}
		
		List<PlayerAttribute> attributes = new List<PlayerAttribute>();
		
		PlayerAttribute att = TelbeToAttribute.ActiveUniformAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att);
		
		//save everything at once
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
