/*
 * Registers an already built prime event game with Telbeto as a group. After the login check,
 * Start packs the game's metadata and full data as uncompressed XML attributes and requests a
 * group keyed by the game's ID. The callback ends the action according to the reply status and
 * then passes the result on.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class CreatePrimeEventGameFromAttributesAction : GameAction
{
    private Action<bool> _callback;
    private GameData _gameData;

    public CreatePrimeEventGameFromAttributesAction(GameData gameData, Action<bool> callback)
    {
        _callback = callback;
        _gameData = gameData;
    }
    
    public override void Start()
    {
        base.Start();
        UnityEngine.Debug.Log("Creating prime event game from game data ");
        // Without a login the action ends at once and the callback is never invoked; only a server
        // reply reaches it.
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
        // Both values are stored as plain XML, so readers of the group must not expect the
        // compressed keys used by CreateGameFromAttributesAction.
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

        // The outcome reaches the optional callback after the action has already been finished or
        // terminated.
        if (_callback != null)
        {
            _callback(success);
        }
    }
}
