/*
 * Downloads one game's state from a Telbeto group of type "Game" and appends it to a list the
 * caller owns. Start asks for the Compressed flag and for both the plain and the compressed forms
 * of the game data and the hit result. The reply handler uses the flag to pick one pair and
 * deserializes it from XML. It merges the optional hit result into the game, then finishes and
 * invokes the callback.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System.Collections.Generic;
using System;
public class LoadGameDataAction : GameAction
{
	private GameMetaData _gameMetaData;
	/// <summary>
	/// Caller-supplied list. The loaded game is appended, so entries already in it stay in place.
	/// </summary>
	private System.Collections.Generic.List<GameData> _games;
	private System.Action<bool> _callback;

	public LoadGameDataAction(GameMetaData gameMetaData, System.Collections.Generic.List<GameData> games, System.Action<bool> callback)
	{
		Debug.Log ("LoadGameDataAction()");
		_gameMetaData = gameMetaData;
		_games = games;
		_callback = callback;
	}

	public override void Start()
	{
		base.Start();

		Debug.Log ("Loading game from a group...");
		
		if (Telbeto.Instance.loginType == LoginType.NONE) {
			Terminate();
			return;
		}

		List<string> attributes = new List<string> ();
		attributes.Add(ETelbeToGroupAttributeKey.Compressed.ToString());
		attributes.Add(ETelbeToGroupAttributeKey.GameData.ToString());
		attributes.Add(ETelbeToGroupAttributeKey.GameHitResult.ToString());

		attributes.Add(ETelbeToGroupAttributeKey.GameDataCompressed.ToString());
		attributes.Add(ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString());

		Telbeto.Instance.GetGroupAttributes(_gameMetaData.ID,
		                                  "Game",
		                                  attributes,
		                                  GetGroupAttributesCallback);
	}

	private void GetGroupAttributesCallback(GetGroupAttributesMessage message)
	{
		bool result = false;
		if (message.response.status == ResponseCode.OK)
		{
			// A missing Compressed attribute means plain XML. When the attribute is present, its
			// value must be a boxed bool for the cast.
			var compressedAttr = message.response.attributes.Find(item => item.name == ETelbeToGroupAttributeKey.Compressed.ToString());
			bool compressed = false;
			if (compressedAttr != null) {
				compressed = (bool)compressedAttr.value;
			}
			GameData gameData;
			if (compressed) {		
				GroupAttribute gameDataTextAttr = message.response.attributes.Find(
					attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameDataCompressed.ToString()));
				// Compressed values arrive as byte arrays, which DataCompression turns back into
				// the XML string.
				gameData = Serializable<GameData>.FromXML (DataCompression.DecompressString((byte[])gameDataTextAttr.value));

				GroupAttribute gameHitResultAttr = message.response.attributes.Find(
					attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString()));

				// The hit result is optional. When it is absent, the game keeps whatever
				// hit-result fields its own XML held.
				if (gameHitResultAttr != null && gameHitResultAttr.value != null) {
					GameHitResult gameHitResult = Serializable<GameHitResult>.FromXML (
						DataCompression.DecompressString((byte[])gameHitResultAttr.value));

					gameData.DataSavedWhenHitResultDetermined = gameHitResult.DataSavedWhenHitResultDetermined;
					gameData.SavedHitResult = gameHitResult.SavedHitResult;
				}
				
				// Records which storage format the game came from. Both branches set it.
				gameData.Compressed = true;
			} else {
				GroupAttribute gameDataTextAttr = message.response.attributes.Find(
					attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameData.ToString()));
				gameData = Serializable<GameData>.FromXML(gameDataTextAttr.value.ToString());

				GroupAttribute gameHitResultAttr = message.response.attributes.Find(
					attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameHitResult.ToString()));

				if (gameHitResultAttr != null && gameHitResultAttr.value != null) {
					GameHitResult gameHitResult = Serializable<GameHitResult>.FromXML(
						gameHitResultAttr.value.ToString());
					
					gameData.DataSavedWhenHitResultDetermined = gameHitResult.DataSavedWhenHitResultDetermined;
					gameData.SavedHitResult = gameHitResult.SavedHitResult;
				}
				
				gameData.Compressed = false;
			}

			
			// The game is added only on success. A failed reply leaves the list untouched, and the
			// callback gets false.
			_games.Add (gameData);

			result = true;
			Finish();
		}
		else
		{
			Debug.Log("Could not load game data from a group: " + message.response.description);
			result = false;
			Terminate();
		}
		
		if (_callback != null) {
			_callback(result);
		}
	}
}
