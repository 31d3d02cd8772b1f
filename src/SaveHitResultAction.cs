/*
 * Writes only the active game's hit result to its "Game" group as a single attribute. The
 * constructor copies the game's hit-result fields and ID into a new GameHitResult. Start then
 * serializes it, compressing it when the game's Compressed flag is set. The handler calls Finish
 * or Terminate and then the optional callback. A logged-out start terminates without a callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveHitResultAction : GameAction
{
	private Action<bool> 	_callback;
	private GameHitResult 	_hitResult;
	private string 			_id;
	/// <summary>
	/// The hit-result fields and group ID are read when the action is built, but Compressed is read
	/// from this game later, at Start.
	/// </summary>
	private GameData 		_gameData;
	
	public SaveHitResultAction(Action<bool> callback)
		: base()
	{
		_callback 					= callback;
		_gameData 					= AppManager.Instance.ActiveGame;
		_hitResult 					= new GameHitResult();
		_hitResult.DataSavedWhenHitResultDetermined = _gameData.DataSavedWhenHitResultDetermined;
		_hitResult.SavedHitResult 	= _gameData.SavedHitResult;
		_id 						= _gameData.ID;
	}
	
	public override void Start()
	{
		base.Start();
		UnityEngine.Debug.Log("Saving active game hit result...");
		
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			// Terminate does not return here, so return explicitly and send nothing when the user
			// is logged out.
			Terminate();
			return;
		}
		
		List<GroupAttribute> attributes = new List<GroupAttribute>();
		
		GroupAttribute att = new GroupAttribute();
		// The Compressed flag picks both the key name and whether the XML is compressed. This
		// matches the keys that SaveActiveGameAction writes for the same flag.
		if(_gameData.Compressed)
		{
			att.name = ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString();
			att.value = DataCompression.CompressString(_hitResult.ToXML());
		}
		else
		{
			att.name = ETelbeToGroupAttributeKey.GameHitResult.ToString();
			att.value = _hitResult.ToXML();
		}
		attributes.Add(att);
		
		Telbeto.Instance.SetGroupAttributes(_id, "Game", attributes, SetGroupAttributesCallback, 0f);
	}
	
	private void SetGroupAttributesCallback(SetGroupAttributesMessage message)
	{
		bool success = false;
		if (message.response.status == ResponseStatus.SUCCESS)
		{
			UnityEngine.Debug.Log("Successfully saved game hit result.");
			success = true;
			Finish();
		}
		else
		{
			UnityEngine.Debug.Log("Error saving game hit result: " + message.response.description);
			success = false;
			Terminate();
		}
		
		if(_callback != null)
		{
			_callback(success);
		}
	}
}
