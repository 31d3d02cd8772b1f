/*
 * Reads a game's saved state from its server group and makes it the app's active game. Start
 * requests the compression flag plus both the plain and compressed forms of the game data and hit
 * result. The callback uses the flag to choose one pair, deserializes the XML, merges any saved
 * hit result into the game data and stores it in AppManager.ActiveGame before finishing. The
 * callback gets true only on success.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class LoadActiveGameAction : GameAction
{
	private GameMetaData _gameMetaData = null;
	/// <summary>
	/// Optional; not called when login is off.
	/// </summary>
	private System.Action<bool> _callback = null;
	
	public LoadActiveGameAction(GameMetaData gameMetaData, System.Action<bool> callback) : base()
	{
		_gameMetaData = gameMetaData;
		_callback = callback;
	}
	
	public override void Start()
	{
		base.Start();

    Debug.Log("Loading game from a group...");

		// Terminate ends the action when login is off, so no group request is sent.
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			return;
		}

		List<string> attributes = new List<string>();
    attributes.Add(ETelbeToGroupAttributeKey.Compressed.ToString());
    attributes.Add(ETelbeToGroupAttributeKey.GameData.ToString());
    attributes.Add(ETelbeToGroupAttributeKey.GameHitResult.ToString());
    attributes.Add(ETelbeToGroupAttributeKey.GameDataCompressed.ToString());
    attributes.Add(ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString());			
		Telbeto.Instance.GetGroupAttributes(_gameMetaData.ID, "Game", attributes, new GetGroupAttributesMessage.OnResponse(GetGroupAttributesCallback));
	}

	private void GetGroupAttributesCallback(GetGroupAttributesMessage message)
	{
		bool result = false;
		if (message.response.status == Status.SUCCESS)
    {
      GroupAttribute compressedAttribute = message.response.attributes.Find(item => item.name == ETelbeToGroupAttributeKey.Compressed.ToString());
      bool isCompressed = false;

      // A missing Compressed attribute means plain storage.
      if (compressedAttribute != null)
      {
          isCompressed = (bool)compressedAttribute.value;
      }
      Debug.Log("Loading game with compressed attributes " + isCompressed);

      GameData parsedGameData;
      // Compressed values are byte arrays that are decompressed to an XML string; plain values are
      // already XML text.
      if (isCompressed)
      {
        GroupAttribute gameDataAttribute = message.response.attributes.Find(attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameDataCompressed.ToString()));
        parsedGameData = Serializable<GameData>.FromXML(DataCompression.DecompressString((byte[])gameDataAttribute.value));
        // Records on the game data itself which form it was loaded from.
        parsedGameData.Compressed = true;
      }
      else
      {
        GroupAttribute gameDataAttribute = message.response.attributes.Find(attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameData.ToString()));
        parsedGameData = Serializable<GameData>.FromXML(gameDataAttribute.value.ToString());
        parsedGameData.Compressed = false;
      }

      // The hit result uses the same format as the game data; with Compressed true only
      // GameHitResultCompressed is read and GameHitResult is ignored.
      if (isCompressed)
      {
        GroupAttribute hitResultAttribute = message.response.attributes.Find(attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString()));
        // The hit result is optional: when it is absent or null, the parsed game's saved-hit
        // fields keep their deserialized values.
        if (hitResultAttribute != null && hitResultAttribute.value != null)
        {
          GameHitResult hitResult = Serializable<GameHitResult>.FromXML(DataCompression.DecompressString((byte[])hitResultAttribute.value));
          parsedGameData.DataSavedWhenHitResultDetermined = hitResult.DataSavedWhenHitResultDetermined;
          parsedGameData.SavedHitResult = hitResult.SavedHitResult;
        }
      }
      else
      {
        GroupAttribute hitResultAttribute = message.response.attributes.Find(attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameHitResult.ToString()));
        if (hitResultAttribute != null && hitResultAttribute.value != null)
        {
          GameHitResult hitResult = Serializable<GameHitResult>.FromXML(hitResultAttribute.value.ToString());
          parsedGameData.DataSavedWhenHitResultDetermined = hitResult.DataSavedWhenHitResultDetermined;
          parsedGameData.SavedHitResult = hitResult.SavedHitResult;
        }
      }

			// The active game is replaced only on success; a failed request leaves the previous
			// one in place.
			AppManager.Instance.ActiveGame = parsedGameData;

			result = true;
			
			Finish();
		}
		else
		{
			Debug.Log("Could not load game data from a group: " + message.response.description);
			result = false;
			Terminate();
		}

    // Runs after Finish or Terminate.
    if (_callback != null)
    {
      _callback(result);
    }
	}
}
