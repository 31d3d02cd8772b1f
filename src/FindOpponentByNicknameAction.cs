/*
 * Resolves a nickname to an opponent player ID for starting a game, and writes the outcome into
 * the caller's StartGameParams. Start rejects a logged-out session, and a nickname equal to the
 * local user's own name, before asking the Telbeto service to search players by nickname. The
 * reply arrives in SearchForPlayersCallback. A result whose ID is the local user's is rejected as
 * well. A valid result sets OpponentID and clears Error, while no result or a failed status sets
 * an error description and terminates with false.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System;
using System.Collections.Generic;

public class FindOpponentByNicknameAction : GameAction {

    private string _nickname;
    private Action<bool> _callback;
    private StartGameParams _pars;

    public FindOpponentByNicknameAction(String nickname, StartGameParams pars, Action<bool> callback) {
        _callback = callback;
        _pars = pars;
        _nickname = nickname;
    }

    public override void Start() {
        base.Start();

        Debug.Log("Getting opponent data to start a game...");

        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();
            return;
        }

        // Comparing names here avoids sending a request for the user's own nickname; the ID check
        // in the callback handles a result that still turns out to be the user.
        if(AppManager.Instance.StorageManager.UserData.Name == _nickname) {
            _pars.Error = true;
            _pars.ErrorDescription = "Cannot challenge yourself";


            _callback(false);
            Terminate();
            return;
        }

        List<string> nicknames = new List<string>();
        nicknames.Add(_nickname);
        // One result is requested, and the callback only ever reads players[0].
        Telbeto.Instance.SearchForPlayers(PlayerCredentialType.NICKNAME, nicknames, 1, SearchForPlayersCallback);
    }

    private void SearchForPlayersCallback(SearchForPlayersMessage message) {

        bool status = true;

        if(message.response.status == Status.SUCCESS && message.response.players.Count > 0) {

            Debug.Log("Found opponent: " + message.response.players[0].playerId);

            if(message.response.players[0].playerId == AppManager.Instance.StorageManager.UserData.ID) {
                _pars.Error = true;
                _pars.ErrorDescription = "Cannot challenge yourself";

                status = false;
                Terminate();
                if(_callback != null) {
                    _callback(status);
                }
                return;
            }

            _pars.OpponentID = message.response.players[0].playerId;
            _pars.Error = false;


            status = false;
            Finish();
            return;
        }

        Debug.Log("Could not find opponent by nickname: " + _nickname);
        _pars.Error = true;
        _pars.ErrorDescription = "Could not find an opponent";

        status = false;
        Terminate();
        if(_callback != null) {
            _callback(status);
        }
    }

   
}
