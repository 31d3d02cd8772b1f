/*
 * Saves one game from a caller-supplied list to its "Game" group. It writes the game data, the
 * metadata and the next-turn user ID in one SetGroupAttributes call. Only the first list entry is
 * sent, and its LastUpdatedTime is stamped first. Unlike SaveActiveGameAction, it writes no hit
 * result and uses the parameterless ToXML. The callback gets the result after Finish or Terminate.
 * A logged-out start or an empty list terminates with no callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveGameDataAction : GameAction
{
	private Action<bool> _callback;
	private List<GameData> _gameDataList;
	
	public SaveGameDataAction(List<GameData> gameDataList, Action<bool> callback)
		: base()
	{
		_callback = callback;
		_gameDataList = gameDataList;
	}
	
	public override void Start()
	{
		base.Start();
		UnityEngine.Debug.Log("Saving active game data...");

		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			return;
		}
		
		// An empty list ends the action without calling the callback, just as a logged-out start
		// does.
		if (_gameDataList.Count < 1) 
		{
			Terminate();
			return;
		}
		
		// Save the first game from the list only
		GameData gameData = _gameDataList[0];
		// The timestamp is set before serializing, so the uploaded XML carries the new
		// LastUpdatedTime.
		gameData.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();
		
		List<GroupAttribute> attributes = new List<GroupAttribute>();
		
		// game data
		
		GroupAttribute att = new GroupAttribute();
		if(gameData.Compressed) 
		{
			att.name 	= ETelbeToGroupAttributeKey.GameDataCompressed.ToString();
			att.value 	= DataCompression.CompressString(gameData.ToXML());
		}
		else
		{
			att.name  	= ETelbeToGroupAttributeKey.GameData.ToString();
			att.value 	= gameData.ToXML();
		}
		attributes.Add(att);
		
		// game meta data
		
		GroupAttribute metaAtt = new GroupAttribute();
		if(gameData.Compressed) 
		{
			metaAtt.name = ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString();
			metaAtt.value = DataCompression.CompressString(gameData.ToMetaData().ToXML());
		}
		else
		{
			metaAtt.name = ETelbeToGroupAttributeKey.GameMetaData.ToString();
			metaAtt.value = gameData.ToMetaData().ToXML();
		}
		attributes.Add(metaAtt);
		
		// next turn attribute
		
		GroupAttribute nextTurnIdAtt = new GroupAttribute();
		nextTurnIdAtt.name = ETelbeToGroupAttributeKey.NextTurnUserId.ToString();
		// The next-turn ID is taken from the metadata as it is, with no check on whether the game
		// is complete.
		nextTurnIdAtt.value = gameData.ToMetaData().UserNextTurnID;
		attributes.Add(nextTurnIdAtt);
		
		// save everything at once
		
		Telbeto.Instance.SetGroupAttributes(gameData.ID, "Game", attributes, SetGroupAttributesCallback, 0f);
	}
	
	private void SetGroupAttributesCallback(SetGroupAttributesMessage message)
	{
		bool success = false;
		if (message.response.status == ResponseStatus.SUCCESS)
		{
			UnityEngine.Debug.Log("Successfully saved game data.");
			success = true;
			Finish();
		}
		else
		{
			UnityEngine.Debug.Log("Error saving game data: " + message.response.description);
			success = false;
			Terminate();
		}
		
		// The callback runs after Finish or Terminate, so it sees the action already ended.
		if(_callback != null)
		{
			_callback(success);
		}
	}
}
