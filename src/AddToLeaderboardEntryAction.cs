/*
 * Adds the user's hits, runs and wins to three leaderboards in parallel: hits go to the current
 * daily board, runs to the current weekly board and wins to the all-time board. Only positive
 * values are sent. _pending counts the outstanding requests so that the callback fires once, after
 * the last success or the first failure.
 */
using System;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class AddToLeaderboardEntryAction : BaseLeaderboardAction
{
	private System.Action<bool> _callback;
	private int _hits;
	private int _runs;
	private int _wins;
	/// <summary>
	/// Number of leaderboard responses still awaited; set in Start and decremented by each OK
	/// response.
	/// </summary>
	private int _pending;
	/// <summary>
	/// Set once the outcome has been reported, so that later responses are ignored.
	/// </summary>
	private bool _done;

	public AddToLeaderboardEntryAction
	(
		int hits,
		int runs,
		int wins,
		System.Action<bool> callback
	)
	{
		_callback = callback;
		_hits = hits;
		_runs = runs;
		_wins = wins;
	}

	public override void Start ()
	{
		base.Start ();

		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}

		_done = false;
		// Example: hits 4, runs 0 and wins 1 give 2 requests.
		_pending = ( _hits > 0 ? 1 : 0 ) + ( _runs > 0 ? 1 : 0 ) + ( _wins > 0 ? 1 : 0 );
		if( _pending == 0 )
		{
			_done = true;
			// Having nothing to send counts as success.
			Finish();
			if( _callback != null ) _callback( true );
			return;
		}

		// update hits
		string lname;
		if( _hits > 0 )
		{
			lname = LeaderboardName( ELeaderboardType.Hits, ELeaderboardScope.Daily, ELeaderboardRecency.Current );
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry( lname, AppManager.Instance.StorageManager.UserData.ID, _hits, OnApplyDeltaToLeaderboardEntry, 0 );
		}

		// update runs
		if( _runs > 0 )
		{
			lname = LeaderboardName( ELeaderboardType.Runs, ELeaderboardScope.Weekly, ELeaderboardRecency.Current );
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry( lname, AppManager.Instance.StorageManager.UserData.ID, _runs, OnApplyDeltaToLeaderboardEntry, 0 );
		}
		
		// update wins
		if( _wins > 0 )
		{
			lname = LeaderboardName( ELeaderboardType.Wins, ELeaderboardScope.AllTime, ELeaderboardRecency.Current );
			Telbeto.Instance.ApplyDeltaToLeaderboardEntry( lname, AppManager.Instance.StorageManager.UserData.ID, _wins, OnApplyDeltaToLeaderboardEntry, 0 );
		}
	}

	private void OnApplyDeltaToLeaderboardEntry( ApplyDeltaToLeaderboardEntryMessage message )
	{
		// Once a failure has been reported, replies still arriving from the other requests return
		// here without effect.
		if( _done ) return;
		bool success = true;
		if( message.response.status == ResponseStatus.OK )
		{
			Debug.Log ( "Updated leaderboard: " + message.response.leaderboardName );
			success = true;
			// Every OK reply except the last returns early; the last one falls through to Finish
			// and the callback.
			if( --_pending > 0 ) return;
			Finish();
		}
		else
		{
			success = false;
			Terminate ();
		}
		_done = true;
		if( _callback != null ) _callback( success );
	}
}
