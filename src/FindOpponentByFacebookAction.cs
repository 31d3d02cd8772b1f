/*
 * Resolves a Facebook ID to a player ID for a game about to start. Start requires a login and
 * searches Telbeto for at most one player with that ID. The callback stores the found ID in the
 * shared StartGameParams and finishes, or sets the error fields and terminates. It then reports
 * success to the optional callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;
public class FindOpponentByFacebookAction : GameAction
{
    private string _facebookId;
    private Action<bool> _callback;
    private StartGameParams _pars;

    public FindOpponentByFacebookAction(string facebookId, StartGameParams pars, Action<bool> callback)
    {
        _callback = callback;
        _pars = pars;
        _facebookId = facebookId;
    }
    
    public override void Start()
    {
        base.Start();
        UnityEngine.Debug.Log("Getting opponent data to start a game...");
        
        // Not being logged in terminates without calling the callback or setting any error on the
        // params.
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }
        
        List<string> facebookIds = new List<string>();
        facebookIds.Add(_facebookId);
        // player Facebook ID to ID
        Telbeto.Instance.SearchForPlayers(PlayerCredentialType.FACEBOOK, facebookIds, 1, SearchForPlayersCallback);
    }
    
    void SearchForPlayersCallback(SearchForPlayersMessage message)
    {
        bool success = true;
        // A null response or a null player list is treated like no match rather than throwing;
        // unlike the email search, a match on the current user's own ID is accepted.
        if (message.response != null && message.response.status == Status.SUCCESS && message.response.players != null && message.response.players.Count > 0)
        {
            UnityEngine.Debug.Log("Found opponent: " + message.response.players[0].playerId);
            _pars.OpponentID = message.response.players[0].playerId;
            _pars.Error = false;
            Finish();
        }
        else
        {
            UnityEngine.Debug.Log("Could not find opponent by facebookId: " + _facebookId);
            success = false;
            _pars.Error = true;
            _pars.ErrorDescription = "Could not find opponent";

            Terminate();
        }
        if (_callback != null)
        {
            _callback(success);
        }
    }
}
