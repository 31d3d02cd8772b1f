/*
 * Fetches only the FreeAgentData player attribute from the Telbeto backend, deserializes its XML
 * into the shared UserData, then ends the action and reports the outcome. Start sends the request,
 * and OnGetAttributes runs when the reply arrives.
 */
using UnityEngine;
using zenmetor.Telbeto;
public class LoadFreeAgentDataAction : GameAction
{
	private System.Action<bool> _callback;

	public LoadFreeAgentDataAction(System.Action<bool> callback)
	{
		_callback = callback;
	}
	
	public override void Start()
	{
		base.Start();
		
		// Without a login the request is never sent and the action terminates here.
		if (Telbeto.Instance.loginType == LoginType.NONE) {
			Terminate();
			return;
		}

		System.Collections.Generic.List<string> attributes = new System.Collections.Generic.List<string>() { 
			ETelbeToPlayerAttributeKey.FreeAgentData.ToString() 
		};

		Telbeto.Instance.GetAttributes(Telbeto.Instance.playerInfo.playerId, 
		                             attributes, 
		                             OnGetAttributes);
	}

	private void OnGetAttributes(GetAttributesMessage message)
	{
		// An OK reply counts as success even if the attribute is absent, and FreeAgentData then
		// keeps its earlier value.
		bool result = true;
		if (message.response.status == ResponseCode.OK) {			
			foreach(var attr in message.response.attributes) {
				if (attr.name == ETelbeToPlayerAttributeKey.FreeAgentData.ToString()) {
					AppManager.Instance.StorageManager.UserData.FreeAgentData = Serializable<FreeAgentData>.FromXML(attr.value.ToString());
				}				
			}
			Finish();
		} else {
			Debug.Log("Could not load user data: " + message.response.description);
			Terminate();
			result = false;
		}
		
		if (_callback != null) {
			_callback(result);
		}
	}
}
