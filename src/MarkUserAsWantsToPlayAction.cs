/*
 * Adds or updates the user's entry under the random-match matchmaking ID on the Telbeto backend
 * and keeps UserData.WantsToPlay in step with the outcome. With status true, Start sends the score
 * from UserData.GetRandomMatchScore. With status false, it sends a fixed score of 1000 under the
 * same ID, and a separate callback handles the reply.
 */
using UnityEngine;
using System;
using zenmetor.Telbeto;
using System.Collections.Generic;

public class MarkUserAsWantsToPlayAction : GameAction
{
	private bool _status = false;
	private System.Action<bool> _callback;
	/// <summary>
	/// Decides what WantsToPlay becomes after a successful status-true request.
	/// </summary>
	private bool _bUserNeedsVisualForWaitingForMatch;

	public MarkUserAsWantsToPlayAction(bool status, bool bUserNeedsVisualForWaitingForMatch, System.Action<bool> callback)
	{
		_status = status;
		_callback = callback;
		_bUserNeedsVisualForWaitingForMatch = bUserNeedsVisualForWaitingForMatch;
	}
	
	public override void Start()
	{
		base.Start();
		
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			return;
		}

		if (_status) {
			MatchmakingScore m = new MatchmakingScore();
			m.matchmakingId = FindRandomMatchAction.RANDOM_MATCHMAKING_ID;
			m.playerId = AppManager.Instance.StorageManager.UserData.ID;
			m.score = AppManager.Instance.StorageManager.UserData.GetRandomMatchScore();
			
			var scorelist = new System.Collections.Generic.List<zenmetor.Telbeto.MatchmakingScore>();
			scorelist.Add(m);
			
			Telbeto.Instance.SetMatchmakingScores (
				scorelist,
				OnSetMatchmakingScore);
		} else {
			MatchmakingScore m = new MatchmakingScore();
			m.matchmakingId = FindRandomMatchAction.RANDOM_MATCHMAKING_ID;
			m.playerId = AppManager.Instance.StorageManager.UserData.ID;
			// Both branches call SetMatchmakingScores. Only the score and the reply handler
			// differ.
			m.score = 1000;
			var scorelist = new System.Collections.Generic.List<zenmetor.Telbeto.MatchmakingScore>();
			scorelist.Add(m);
			
			Telbeto.Instance.SetMatchmakingScores (
				scorelist,
				OnRemoveMatchmakingScore);
		}
	}

	private void OnSetMatchmakingScore (SetMatchmakingScoresMessage message)
	{
		bool result = true;
		if (message.response.status == ResponseCode.OK)
		{
			// On success WantsToPlay takes the value of this flag, so a successful request can
			// still leave it false.
			if (_bUserNeedsVisualForWaitingForMatch) {
				AppManager.Instance.StorageManager.UserData.WantsToPlay = true;
			} else {
				AppManager.Instance.StorageManager.UserData.WantsToPlay = false;
			}
			result = true;
			Finish();
		}
		else
		{
			// A failed request always clears WantsToPlay, whatever the flag says.
			AppManager.Instance.StorageManager.UserData.WantsToPlay = false;
			result = false;
			Terminate();
		}
		
		if (_callback != null) {
			_callback(result);
		}
	}

	private void OnRemoveMatchmakingScore (SetMatchmakingScoresMessage message)
	{
		bool result = true;
		if (message.response.status == ResponseCode.OK)
		{
			AppManager.Instance.StorageManager.UserData.WantsToPlay = false;
			result = true;
			Finish();
		}
		else
		{
			// On failure WantsToPlay keeps its previous value here, unlike in
			// OnSetMatchmakingScore.
			result = false;
			Terminate();
		}
		
		if (_callback != null) {
			_callback(result);
		}
	}
}
