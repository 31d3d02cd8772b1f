/*
 * Resolves one Google ID to a player ID through a Telbeto player search and writes either the ID
 * or an error into the shared StartGameParams. Start ends the action without searching when there
 * is no login. Otherwise SearchForPlayersCallback receives the reply, Finishes when at least one
 * player came back and Terminates otherwise, then passes the outcome to the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;
/// <summary>
/// Resolves a Google player ID to a player ID and stores it in StartGameParams. Success or failure
/// is reported through the callback.
/// </summary>
public class FindOpponentByGoogleAction : GameAction
{
    private string _googleId;
    private Action<bool> _callback;
    private StartGameParams _pars;

    public FindOpponentByGoogleAction(string googleId, StartGameParams pars, Action<bool> callback)
    {
        _callback = callback;
        _pars = pars;
        _googleId = googleId;
    }

    public override void Start()
    {
        base.Start();
        UnityEngine.Debug.Log("Getting opponent data to start a game...");

        // With no login the action terminates at once: _pars stays untouched and the callback is
        // not called.
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        List<string> googleIds = new List<string>();
        googleIds.Add(_googleId);
        // player Google ID to ID
        Telbeto.Instance.SearchForPlayers(PlayerCredentialType.GOOGLE, googleIds, 1, SearchForPlayersCallback);
    }

    void SearchForPlayersCallback(SearchForPlayersMessage message)
    {
        bool success = true;
        if (message.response != null && message.response.status == Status.SUCCESS && message.response.players != null && message.response.players.Count > 0)
        {
            UnityEngine.Debug.Log("Found opponent: " + message.response.players[0].playerId);
            // The search asked for at most 1 result, so only the first player is used.
            _pars.OpponentID = message.response.players[0].playerId;
            _pars.Error = false;
            Finish();
        }
        else
        {
            UnityEngine.Debug.Log("Could not find opponent by googleId: " + _googleId);
            success = false;
            _pars.Error = true;
            _pars.ErrorDescription = "Could not find opponent";

            Terminate();
        }
        // The callback runs after Finish or Terminate, once the action's own listeners have fired
        // and been released. If the action had already ended, _pars is still written and the
        // callback still runs.
        if (_callback != null)
        {
            _callback(success);
        }
    }
}
