/*
 * Sends a game-group invite to the opponent named in the start parameters' game data and reports
 * to the optional callback whether the server accepted it. The opponent is derived from the game
 * data relative to the local user's ID; the opponent ID in the start parameters is only logged.
 */
using UnityEngine;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class InviteOpponentToGameAction : GameAction
{
	private string _opponentId;
	private System.Action<bool> _callback = null;
	private List<PlayerAndAttributes> _opponentsWithAttributes = null;
	private GameData _gameData = null;
  private StartGameParams _pars = null;

  public InviteOpponentToGameAction(StartGameParams pars, System.Action<bool> callback = null) : base()
	{
		_callback = callback;
    _pars      = pars;
	}

	public override void Start()
	{
		base.Start();

    Debug.Log("Inviting opponent to the game...");
		
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			// When login is off the action ends and the caller is told the invite was not sent.
			Terminate();
			if (_callback != null)
			{
				_callback(false);
			}
			return;
		}		

    var opponentId = _pars.GameData.OpponentID(AppManager.Instance.StorageManager.UserData.ID);
   
    Debug.Log("Inviting oppponent...");
    Debug.Log("ME: " + AppManager.Instance.StorageManager.UserData.ID);
    Debug.Log("Opponent: " + opponentId);
    Debug.Log("Opponent 2: " + _pars.OpponentID);

		// If the derived opponent is the local user, no invite is sent.
		if (opponentId == AppManager.Instance.StorageManager.UserData.ID)
		{
			return;
		}

    // The invite targets the group whose ID is the game's ID, with group type "Game".
    Telbeto.Instance.SendJoinGroupInvite(_pars.GameData.ID, "Game", opponentId, 0, string.Empty,
        new SendJoinGroupInviteMessage.OnResponse(SendJoinGroupInviteCallback), 20f);
	}

	private void SendJoinGroupInviteCallback(SendJoinGroupInviteMessage message)
	{
		bool result = true;

		if (message.response.status == Status.SUCCESS)
		{
			Debug.Log("Sent game invitation: " + message.response.invitationId);
			Finish();
		}		
		else
		{
			result = false;
			Debug.Log("Could not send game invitation: " + message.response.description);
			Terminate();
		}

		// Callback runs after Finish or Terminate, with true only on a successful send.
		if (_callback != null)
		{
			_callback(result);
		}
	}
}
