/*
 * Sends one matchmaking-score entry for the opponent named in the start parameters to the
 * random-match queue, then reports the server's answer. Start builds the entry and sends the
 * request. OnSetMatchmakingScore ends the action with Finish or Terminate and only afterwards
 * passes the outcome to the optional callback. A logged-out start terminates without calling the
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;

public class RemoveFromRandomMatchLeaderboardAction : GameAction
{
	private PlayerAndAttributes _opponentAndAttributes;
	private Action<bool>        _callback;
	private StartGameParams     _pars;
	
	public RemoveFromRandomMatchLeaderboardAction(StartGameParams pars, Action<bool> callback = null)
		: base()
	{
		_callback = callback;
		_pars = pars;
	}
	
	public override void Start()
	{
		// This line reads _pars before base.Start, so the parameters must be set even for a
		// logged-out start.
		Debug.Log("Removing opponent from the matching queue: "+_pars.OpponentNickName);
		base.Start();

		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			// Terminate does not return here, so return explicitly to skip the matchmaking
			// request after a logged-out start.
			Terminate();
			return;
		}
		
		MatchmakingScore opponent = new MatchmakingScore();
		opponent.matchmakingId = FindRandomMatchAction.RANDOM_MATCHMAKING_ID;
		opponent.playerId = _pars.OpponentID;
		// Every call sends the same fixed score; nothing from the parameters changes it.
		opponent.score = 1000L;
		List<MatchmakingScore> entries = new List<MatchmakingScore>();
		entries.Add(opponent);
		
		Telbeto.Instance.SetMatchmakingScores(entries, OnSetMatchmakingScore, 0);
	}
	
	private void OnSetMatchmakingScore(SetMatchmakingScoresMessage message)
	{
		bool success = true;
		if (message.response.status == ResponseStatus.SUCCESS)
		{
			Debug.Log("Removed from Random Matching");
			
			success = true;
			Finish();
		}
		else
		{
			Debug.Log("Failed to removed from Random Matching");

			success = false;
			Terminate();
		}
		
		if(_callback != null)
		{
			_callback(success);
		}
	}
}
