/*
 * Registers an already built tournament game with Telbeto as a group. Start checks for a login,
 * stores the game's metadata and full data as plain XML attributes, and asks for a group under the
 * game's ID. The callback finishes or terminates according to the reply and then reports success
 * or failure.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class CreateTournamentGameFromAttributesAction : GameAction
{
    private Action<bool> _callback;
    private GameData _gameData;

    public CreateTournamentGameFromAttributesAction(GameData gameData, Action<bool> callback)
    {
        _callback = callback;
        _gameData = gameData;
    }
    
    public override void Start()
    {
        base.Start();
        UnityEngine.Debug.Log("Creating tournament game from game data ");
        // A missing login terminates with no callback, so callers learn of it only through the
        // action ending.
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Fail the creation because we are not logged in
            Terminate();
            return;
        }
        
        // Create the Group
        List<GroupAttribute> attributes = new List<GroupAttribute>();
        
        // Metadata attribute
        GroupAttribute gameMetaInfoAttribute = new GroupAttribute();
        gameMetaInfoAttribute.name = ETelbeToGroupAttributeKey.GameMetaData.ToString();
        // The XML is not compressed here, and neither the Compressed flag nor a next-turn
        // attribute is written.
        gameMetaInfoAttribute.value = _gameData.ToMetaData().ToXML();
        attributes.Add(gameMetaInfoAttribute);
        
        // Game data attribute
        GroupAttribute gameDataAttribute = new GroupAttribute();
        gameDataAttribute.name = ETelbeToGroupAttributeKey.GameData.ToString();
        gameDataAttribute.value = _gameData.ToXML();
        attributes.Add(gameDataAttribute);
        
        Telbeto.Instance.CreateGroup(_gameData.ID, "Game", attributes, true, CreateGroupRequest.OwnerAbandonBehaviour.DELETE_GROUP, CreateGroupCallback);
    }
    
    void CreateGroupCallback(CreateGroupMessage message)
    {
        bool success = true;
        if (message.response.status == Status.SUCCESS)
        {
            UnityEngine.Debug.Log("Created game(group).");
            Finish();
        }
        else
        {
            success = false;
            UnityEngine.Debug.Log("Could not create game(group)");
            Terminate();
        }

        // The callback fires only for a server reply, after Finish or Terminate, and is skipped
        // when null.
        if (_callback != null)
        {
            _callback(success);
        }
    }
}
