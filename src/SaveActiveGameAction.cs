/*
 * Saves the active game to its server-side "Game" group in one SetGroupAttributes call. The call
 * carries four attributes: the game data, its metadata, a newly built hit result and the next-turn
 * user ID. The game's Compressed flag decides both the key names and whether each XML payload is
 * compressed. The callback gets the result only after Finish or Terminate. A logged-out start
 * terminates without one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using zenmetor.Telbeto;

public class SaveActiveGameAction : GameAction
{
	private Action<bool> _callback;
	/// <summary>
	/// The active game is captured when the action is built. Its LastUpdatedTime is stamped then
	/// too, even if Start later terminates because the user is logged out.
	/// </summary>
	private GameData _gameData;
	
	public SaveActiveGameAction(Action<bool> callback)
		: base()
	{
		_callback = callback;
		_gameData = AppManager.Instance.ActiveGame;
		_gameData.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();		
	}

	/// <summary>
	/// These serializers are shared by every instance and reused across saves. Start rebuilds
	/// either one only if it is null.
	/// </summary>
	static XmlSerializer gameDataSerializer = new XmlSerializer(typeof(GameData));
	static XmlSerializer metaDataSerializer = new XmlSerializer(typeof(GameMetaData));

	public override void Start()
	{
		base.Start();

		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			return;
		}

		if (gameDataSerializer == null)
		{
			gameDataSerializer = new XmlSerializer(typeof(GameData));
		}

		if (metaDataSerializer == null)
		{
			metaDataSerializer = new XmlSerializer(typeof(GameMetaData));
		}

		List<GroupAttribute> gameAttributes = new List<GroupAttribute>();
		
		GroupAttribute att = new GroupAttribute();
		// All three payload attributes check the same Compressed flag, so they are either all
		// compressed under the *Compressed keys or all plain.
		if (_gameData.Compressed)
		{
			att.name 	= ETelbeToGroupAttributeKey.GameDataCompressed.ToString();
			att.value 	= DataCompression.CompressString(_gameData.ToXML(gameDataSerializer));
		}
		else
		{
			att.name  	= ETelbeToGroupAttributeKey.GameData.ToString();
			att.value 	= _gameData.ToXML(gameDataSerializer);
		}
		gameAttributes.Add(att);

		GroupAttribute gameMetaAtt = new GroupAttribute();
		if (_gameData.Compressed)
		{
			gameMetaAtt.name = ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString();
			gameMetaAtt.value = DataCompression.CompressString(_gameData.ToMetaData().ToXML(metaDataSerializer));
		}
		else
		{
			gameMetaAtt.name = ETelbeToGroupAttributeKey.GameMetaData.ToString();
			gameMetaAtt.value = _gameData.ToMetaData().ToXML(metaDataSerializer);
		}
		gameAttributes.Add(gameMetaAtt);
		
		// A new hit result with DataSavedWhenHitResultDetermined set to false is written every
		// time, so a full save replaces whatever hit result the group held.
		GameHitResult gameHitResult = new GameHitResult();
		gameHitResult.DataSavedWhenHitResultDetermined = false;
		
		GroupAttribute hitAtt = new GroupAttribute();
		if (_gameData.Compressed)
		{
			hitAtt.name = ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString();
			hitAtt.value = DataCompression.CompressString(gameHitResult.ToXML());
		}
		else
		{
			hitAtt.name = ETelbeToGroupAttributeKey.GameHitResult.ToString();
			hitAtt.value = gameHitResult.ToXML();
		}
		gameAttributes.Add(hitAtt);
		
		GroupAttribute nextTurnIdAtt = new GroupAttribute();
		nextTurnIdAtt.name = ETelbeToGroupAttributeKey.NextTurnUserId.ToString();
		// This value can be an empty string. See GetValidNextTurnID.
		nextTurnIdAtt.value = GetValidNextTurnID();
		gameAttributes.Add(nextTurnIdAtt);

		Telbeto.Instance.SetGroupAttributes(_gameData.ID, "Game", gameAttributes, SetGroupAttributesCallback, 0f);
	}

	/// <summary>
	/// While the game is incomplete, this returns the metadata's next-turn ID. Once the game is
	/// complete, it returns that ID only if the current user's side has posted its post-game update
	/// and the other side has not. In every other case it returns an empty string.
	/// </summary>
	private string GetValidNextTurnID()
	{
		if(!_gameData.Complete)
		{
			return _gameData.ToMetaData().UserNextTurnID;
		}
		else
		{

			// Whoever posted the post-game data first will gets the credit for ending the game
			// sessions.  If the one who posted the post-game data first was the visiting team user
			// and the home team user hasn't posted the post-game data at the moment, then the next
			// turn ID for the game group will be set to the home team user so he can get credit as well.

			if(_gameData.IsCurrentUserVisitingTeam())
			{
				if(_gameData.VisitingTeamUserDataPostGameUpdate == true && _gameData.HomeTeamUserDataPostGameUpdate == false)
					return _gameData.ToMetaData().UserNextTurnID;
			}
			else
			{
				// This is the home-team case, the mirror of the visiting-team case: the home side
				// has posted and the visiting side has not.
				if(_gameData.VisitingTeamUserDataPostGameUpdate == false && _gameData.HomeTeamUserDataPostGameUpdate == true)
					return _gameData.ToMetaData().UserNextTurnID;
			}

			// This is reached when both sides or neither side have posted, or when only the other
			// side has.
			return string.Empty;
		}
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
		
		if(_callback != null)
		{
			_callback(success);
		}
	}
}
