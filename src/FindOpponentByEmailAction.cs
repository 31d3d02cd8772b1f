/*
 * Resolves an opponent's email address to a player ID for a game about to start. Start requires a
 * login and searches Telbeto for at most one player by the lower-cased email. The callback writes
 * the found ID into the shared StartGameParams and finishes. Otherwise it records an error
 * description there, passes the params to the error callback and terminates; a match on the
 * current user's own ID is also treated as an error.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class FindOpponentByEmailAction : GameAction
{
    private string _email;
    private Action<StartGameParams> _errorCallback;
    private StartGameParams _pars;
    
    public FindOpponentByEmailAction(string email, StartGameParams pars, Action<StartGameParams> errorCallback)
    {
        _errorCallback = errorCallback;
        _pars = pars;
        _email = email;
    }

    public override void Start()
    {
        base.Start();
        UnityEngine.Debug.Log("Getting opponent data to start a game...");
        
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Here the action terminates before the error callback runs, and no Error flag or
            // description is set on the params.
            Terminate();
            
            // Fail the search because we are not logged in
            if (_errorCallback != null)
            {
                _errorCallback(_pars);
            }
            return;
        }

        List<string> emails = new List<string>();
        // The address is lower-cased before the search, and a limit of 1 asks for only one match.
        emails.Add(_email.ToLower());
        // player email to ID
        Telbeto.Instance.SearchForPlayers(PlayerCredentialType.EMAIL, emails, 1, SearchForPlayersCallback);
    }

    void SearchForPlayersCallback(SearchForPlayersMessage message)
    {
        Status status = message.response.status;
        
        // A successful reply with no players counts as not found.
        if (status == Status.SUCCESS && message.response.players.Count > 0)
        {
            UnityEngine.Debug.Log("Found opponent: " + message.response.players[0].playerId);
            // Matching the stored user ID stops a player from starting a game against themselves.
            if(message.response.players[0].playerId == AppManager.Instance.StorageManager.UserData.ID)
            {
                _pars.Error = true;
                _pars.ErrorDescription = "Cannot challenge yourself!";
                if (_errorCallback != null)
                { 
                    _errorCallback(_pars);
                }
                Terminate();
            }
            else
            {
                _pars.OpponentID = message.response.players[0].playerId;
                _pars.Error = false;
                Finish();
            }
        }
        else
        {
            UnityEngine.Debug.Log("Could not find opponent by email: " + _email);
            _pars.Error = true;
            _pars.ErrorDescription = "Could not find opponent";
            if (_errorCallback != null)
            {
                _errorCallback(_pars);
            }

            Terminate();
        }
    }
}
