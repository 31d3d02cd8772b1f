/*
 * Fills a StartGameParams with an opponent's nickname and attributes, either fetched for
 * OpponentID from the Telbeto service or built from a configured playoff roster. With no
 * OpponentID, or when the server returns no player info or an empty nickname, the default roster
 * is used. The exception is when failIfNotFound is set: then the callback gets false and the
 * action terminates. A player returned with info but no nickname is also scheduled for removal
 * from the random-match leaderboard. A failed request status terminates with false.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System;
using System.Collections.Generic;

public class GetOpponentAttributesAction : GameAction {

    private string _opponentId;
    private Action<bool> _callback;
    private StartGameParams _pars;
    /// <summary>
    /// Defaults to false, so the two-argument constructor always falls back to a default opponent.
    /// </summary>
    private bool _failIfNotFound = false;

   
    public GetOpponentAttributesAction(StartGameParams pars, Action<bool> callback) {
        _callback = callback;
        _pars = pars;
    }
    
    public GetOpponentAttributesAction(StartGameParams pars, bool failIfNotFound, Action<bool> callback) {
        _callback = callback;
        _pars = pars;
        _failIfNotFound = failIfNotFound;
    }
    
    
    public override void Start() {
        base.Start();

        Debug.Log("Getting opponent data to start a game for " + _pars.OpponentID);

        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();
            return;
        }

        // These five keys are the same ones SetDefaultOpponent builds, so both paths leave
        // OpponentAttributes with the same attribute names.
        List<string> reportedAttributes = new List<string>();
        if(_pars.OpponentID != null) {
            reportedAttributes.Add(ETelbeToPlayerAttributeKey.Roster.ToString());
            reportedAttributes.Add(ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
            reportedAttributes.Add(ETelbeToPlayerAttributeKey.GameplanData.ToString());
            reportedAttributes.Add(ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());
            reportedAttributes.Add(ETelbeToPlayerAttributeKey.UserProgressionData.ToString());

            Telbeto.Instance.GetAttributes(_pars.OpponentID, reportedAttributes, OnGetAttributes);

        }
        else {
            // With failIfNotFound set, a missing ID ends the action with false and no default is
            // substituted.
            if(_failIfNotFound) {
                _callback(false);
                Terminate();
                return;
            }
            // With the default opponent no server request is made, and the callback reports
            // success.
            SetDefaultOpponent();
            Finish();
            if(_callback != null) {
                _callback(true);
            }
            return;
        }
            

        
    }
    
    private void OnGetAttributes(GetAttributesMessage message) {

        bool status = true;

        if(message.response.status == Status.SUCCESS) {

            Debug.Log("Got opponent attributes for " + (message.response.playerInfo != null ? message.response.playerInfo.nickName : null));

            if(message.response.playerInfo == null || message.response.playerInfo.nickName == null || message.response.playerInfo.nickName == string.Empty) {

                if(message.response.playerInfo != null) {
                    Debug.Log("Found user with invalid date, removing from leaderboard!");
                    // Started with a null callback and not waited on; this action carries on
                    // whatever the removal's outcome.
                    new RemoveFromRandomMatchLeaderboardAction(new StartGameParams() {OpponentID = message.response.playerInfo.playerId}, null).Start();
                }
                

                if(_failIfNotFound == true) {
                    if(_callback != null) {
                        _callback(false);
                    }
                    Terminate();
                    return;
                }
                
                // status stays true here, so the callback reports success even though a default
                // opponent replaced the server's player.
                SetDefaultOpponent();
                
            }
            else {
                _pars.OpponentNickName = message.response.playerInfo.nickName;
                _pars.OpponentAttributes = message.response.attributes;    
            }
            // Finish runs on both the fetched and the default path; only a failed request status
            // terminates.
            Finish();
        }
        else {
            Debug.Log("Could not get opponent attributes: " + message.response.description);

            Terminate();
            status = false;
        }
        
        if(_callback != null) {
            _callback(status);
        }
    }


    /// <summary>
    /// Picks the playoff roster one rank below the user's division rank, or rank 0 when the rank is
    /// 0 or less. For example, DivisionRank 3 selects roster 2. That roster's roster, upgrades,
    /// gameplan and progression are turned into XML attributes, and its uniform ID into an
    /// attribute, under the same keys the server request uses.
    /// </summary>
    private void SetDefaultOpponent() {
        int divisionRank;
        if(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0) {
            divisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank - 1; // take max of 5 if max is 6
        }
        else {
            divisionRank = 0;
        }
        
        UserData userData = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank(divisionRank);

        _pars.OpponentID = userData.ID;
        _pars.OpponentNickName = userData.Name;
        
        List<PlayerAttribute> currentPlayerAttributes = new List<PlayerAttribute>();
        
        PlayerAttribute rosterData = new PlayerAttribute();
        rosterData.name = ETelbeToPlayerAttributeKey.Roster.ToString();
        rosterData.value = userData.RosterData.ToXML();
        currentPlayerAttributes.Add(rosterData);
        
        PlayerAttribute upgradesMapData = new PlayerAttribute();
        upgradesMapData.name = ETelbeToPlayerAttributeKey.UpgradesOwned.ToString();
        upgradesMapData.value = userData.UpgradesOwned.ToXML();
        currentPlayerAttributes.Add(upgradesMapData);
        
        PlayerAttribute gameplanData = new PlayerAttribute();
        gameplanData.name = ETelbeToPlayerAttributeKey.GameplanData.ToString();
        gameplanData.value = userData.Gameplan.ToXML();
        currentPlayerAttributes.Add(gameplanData);
        
        PlayerAttribute activeUniformData = new PlayerAttribute();
        activeUniformData.name = ETelbeToPlayerAttributeKey.ActiveUniformID.ToString();
        activeUniformData.value = userData.ActiveUniformID;
        currentPlayerAttributes.Add(activeUniformData);


        PlayerAttribute userProgressionData = new PlayerAttribute();
        userProgressionData.name = ETelbeToPlayerAttributeKey.UserProgressionData.ToString();

        UserProgressionData data2 = userData.UserProgressionData;
        // The roster's progression is given the local user's own division rank before serializing,
        // so the opponent reports the user's division rather than the roster's.
        data2.DivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
        userProgressionData.value = data2.ToXML();
        currentPlayerAttributes.Add(userProgressionData);
        
        
        
        _pars.OpponentAttributes = currentPlayerAttributes;
    }
}
