/*
 * Builds a new game from an opponent's stored player attributes and registers it with Telbeto as a
 * group. Start requires a login and deserialises the opponent's roster, upgrades, gameplan,
 * progression and uniform from XML attributes. It then calls GameManager.CreateGame with the user
 * and the opponent in an argument order and with options that depend on MatchType. The game is
 * serialised into compressed group attributes and CreateGroup is requested. The callback stores
 * the game on the shared StartGameParams or clears it, finishes or terminates, and reports the
 * outcome.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class CreateGameFromAttributesAction : GameAction
{
    private Action<bool> _callback;
    private GameData _gameData;
    /// <summary>
    /// Supplies the opponent's attributes and match options, and receives the created game, or
    /// null, once the group request returns.
    /// </summary>
    private StartGameParams _pars;
    
    public CreateGameFromAttributesAction(StartGameParams pars, Action<bool> callback = null)
    {
        _callback = callback;
        _pars = pars;
    }

    public override void Start()
    {
        // Both simulation branches copy this fixed true into SimulatePartsOfGame; the other match
        // types leave that property untouched.
        bool simSync = true;

        base.Start();
        UnityEngine.Debug.Log("Creating game from opponent attributes ... ");
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Fail the creation because we are not logged in
            Terminate();
            return;
        }

        // We have opponent ID that we need to find in the players attributes
        PlayerAttribute opponentRosterAttribute = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.Roster.ToString());
        PlayerAttribute opponentFranchiseRosterAttribute = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString());
        PlayerAttribute opponentActiveUniformAttribute = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());
        // Get the roster
        FranchiseRosterData franchiseData = null;
        // The franchise roster is passed on only by the non-simulation branch; both simulation
        // branches pass null in its place.
        if (opponentFranchiseRosterAttribute != null)
        {
            franchiseData = Serializable<FranchiseRosterData>.FromXML(opponentFranchiseRosterAttribute.value.ToString());
        }
        string opponentActiveUniform = null;
        // A missing uniform attribute falls back to uniform ID "1".
        if (opponentActiveUniformAttribute == null)
        {
            opponentActiveUniform = "1";
        }
        else
        {
            opponentActiveUniform = opponentActiveUniformAttribute.value.ToString();
        }

        PlayerAttribute opponentUpgradesOwnedAttribute = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
        UpgradesOwned opponentUpgradesOwned = null;
        // Missing upgrades or gameplan fall back to freshly constructed objects, while missing
        // progression stays null.
        if (opponentUpgradesOwnedAttribute != null)
        {
            opponentUpgradesOwned = Serializable<UpgradesOwned>.FromXML(opponentUpgradesOwnedAttribute.value.ToString());
        }
        else
        {
            // We want at least a base upgrade
            opponentUpgradesOwned = new UpgradesOwned();
        }

        PlayerAttribute opponentGameplanAttribute = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.GameplanData.ToString());
        Gameplan opponentGameplan = null;
        if (opponentGameplanAttribute != null)
        {
            opponentGameplan = Serializable<Gameplan>.FromXML(opponentGameplanAttribute.value.ToString());
        }
        else
        {
            // We want at least a base gameplan
            opponentGameplan = new Gameplan();
        }

        PlayerAttribute opponentUserProgressionAttribute = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.UserProgressionData.ToString());
        UserProgressionData opponentUserProgression = null;
        if (opponentUserProgressionAttribute != null)
        {
            opponentUserProgression = Serializable<UserProgressionData>.FromXML(opponentUserProgressionAttribute.value.ToString());
        }
        else
        {
            opponentUserProgression = null;
        }


        




        // Simulation games list the opponent's data before the user's in the CreateGame arguments,
        // with a null league and DateTime.MaxValue as the expiry.
        if (_pars.MatchType == MatchType.Simulation)
        {
            _gameData = AppManager.Instance.GameManager.CreateGame(_pars.MatchType, _pars.OpponentID, _pars.OpponentNickName, 
                Serializable<RosterData>.FromXML(opponentRosterAttribute.value.ToString()),
                null,
                opponentUpgradesOwned,
                opponentGameplan,
                AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(opponentActiveUniform),
                opponentUserProgression,
                AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.Name,
                AppManager.Instance.StorageManager.UserData.RosterData,
                AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
                AppManager.Instance.StorageManager.UserData.UpgradesOwned,
                AppManager.Instance.StorageManager.UserData.Gameplan,
                AppManager.Instance.StorageManager.UserData.ActiveUniform,
                AppManager.Instance.StorageManager.UserData.UserProgressionData, null, DateTime.MaxValue);
            
            // A simulation that is not full is marked quick and its scoreboard starts at inning 9;
            // FullSimulation false gives QuickBonusGameLength true and Inning 9.
            _gameData.QuickBonusGameLength = _pars.FullSimulation == false;

            _gameData.SimulatePartsOfGame = simSync;

            if (_gameData.QuickBonusGameLength)
            {
                _gameData.Scoreboard.Inning = 9;
            }
        }
        else if (_pars.MatchType == MatchType.LeagueSimulation)
        {
            // League games may show an override name instead of the opponent's stored nickname,
            // and they carry the league ID and the auto-expire time from the params.
            var nickname = _pars.OpponentNickName;

            if (_pars.OverrideOpponentName != null)
            {
                nickname = _pars.OverrideOpponentName;
            }

            _gameData = AppManager.Instance.GameManager.CreateGame(_pars.MatchType, _pars.OpponentID, nickname, 
                Serializable<RosterData>.FromXML(opponentRosterAttribute.value.ToString()),
                null,
                opponentUpgradesOwned,
                opponentGameplan,
                AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(opponentActiveUniform),
                opponentUserProgression,
                AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.Name,
                AppManager.Instance.StorageManager.UserData.RosterData,
                AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
                AppManager.Instance.StorageManager.UserData.UpgradesOwned,
                AppManager.Instance.StorageManager.UserData.Gameplan,
                AppManager.Instance.StorageManager.UserData.ActiveUniform,
                AppManager.Instance.StorageManager.UserData.UserProgressionData, _pars.LeagueID, _pars.DateTimeAutoExpire);
            
            // League simulations are never quick-length, whatever FullSimulation holds.
            _gameData.QuickBonusGameLength = false;
            _gameData.SimulatePartsOfGame = simSync;
        }
        else
        {
            // Other match types list the user's data first, include the opponent's franchise
            // roster, and use no league and no expiry.
            _gameData = AppManager.Instance.GameManager.CreateGame(_pars.MatchType, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.Name,
            AppManager.Instance.StorageManager.UserData.RosterData,
            AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
            AppManager.Instance.StorageManager.UserData.UpgradesOwned,
            AppManager.Instance.StorageManager.UserData.Gameplan,
            AppManager.Instance.StorageManager.UserData.ActiveUniform,
            AppManager.Instance.StorageManager.UserData.UserProgressionData, _pars.OpponentID, _pars.OpponentNickName,
            Serializable<RosterData>.FromXML(opponentRosterAttribute.value.ToString()),
            franchiseData,
            opponentUpgradesOwned,
            opponentGameplan,
            AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(opponentActiveUniform),
            opponentUserProgression, null, DateTime.MaxValue);
            
            // The game counts as a Facebook match when either side has a Facebook name. The names
            // are then placed by whether the current user is the visiting team, so each name lands
            // on that player's own side.
            if (string.IsNullOrEmpty(_pars.UserFacebookName) && string.IsNullOrEmpty(_pars.OpponentFacebookName))
            {
                _gameData.IsFacebookMatch = false;
            }
            else
            {
                _gameData.IsFacebookMatch = true;
                if (_gameData.IsCurrentUserVisitingTeam())
                {
                    // User is away
                    _gameData.VisitingTeamFacebookName = _pars.UserFacebookName;
                    _gameData.HomeTeamFacebookName = _pars.OpponentFacebookName;
                }
                else
                {
                    _gameData.VisitingTeamFacebookName = _pars.OpponentFacebookName;
                    _gameData.HomeTeamFacebookName = _pars.UserFacebookName;
                }
            }
        }
        // Compressed is set before serialising, so the flag sits inside the stored game data and
        // is also published as its own attribute.
        _gameData.Compressed = true;
        // Create the Group
        List<GroupAttribute> attributes = new List<GroupAttribute>();
        // Game Compressed Bool
        GroupAttribute compAttribute = new GroupAttribute();
        compAttribute.name = ETelbeToGroupAttributeKey.Compressed.ToString();
        compAttribute.value = _gameData.Compressed;
        attributes.Add(compAttribute);


        // Metadata attribute (compressed)
        GroupAttribute gameMetaInfoCompressedAttribute = new GroupAttribute();
        gameMetaInfoCompressedAttribute.name = ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString();
        // Metadata and full game data are stored as compressed XML strings, unlike the playoff,
        // prime event and tournament actions, which store plain XML under different keys.
        gameMetaInfoCompressedAttribute.value = DataCompression.CompressString(_gameData.ToMetaData().ToXML());
        attributes.Add(gameMetaInfoCompressedAttribute);


        // Game data attribute
        GroupAttribute gameDataCompressedAttribute = new GroupAttribute();
        gameDataCompressedAttribute.name = ETelbeToGroupAttributeKey.GameDataCompressed.ToString();
        gameDataCompressedAttribute.value = DataCompression.CompressString(_gameData.ToXML());
        attributes.Add(gameDataCompressedAttribute);


        // Next turn attribute
        GroupAttribute nextTurnUserId = new GroupAttribute();
        nextTurnUserId.name = ETelbeToGroupAttributeKey.NextTurnUserId.ToString();
        // The next-turn user ID is copied out of the metadata into its own plain attribute.
        nextTurnUserId.value = _gameData.ToMetaData().UserNextTurnID;
        attributes.Add(nextTurnUserId);

        // The group is keyed by the game's ID, typed "Game", and created with DELETE_GROUP as the
        // owner-abandon behaviour; the reply arrives in CreateGroupCallback.
        Telbeto.Instance.CreateGroup(_gameData.ID, "Game", attributes, true, CreateGroupRequest.OwnerAbandonBehaviour.DELETE_GROUP, CreateGroupCallback);
    }

    void CreateGroupCallback(CreateGroupMessage message)
    {
        bool success = true;
        if (message.response.status == Status.SUCCESS)
        {
            UnityEngine.Debug.Log("Created game(group).");
            // GameData is set only once the server confirms, so later steps see null after a
            // failed creation.
            _pars.GameData = _gameData;
            Finish();
        }
        else
        {
            success = false;
            UnityEngine.Debug.Log("Could not create game(group)");
            _pars.GameData = null;
            Terminate();
        }
        // The optional callback runs after Finish or Terminate and receives the same outcome.
        if (_callback != null)
        {
            _callback(success);
        }
    }
}
