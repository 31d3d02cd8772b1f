/*
 * Removes the current user's entry from three global boards of one leaderboard type: daily, weekly
 * and all-time. Start builds each board name from the type, "_GLOBAL_" and a suffix taken from the
 * server's UTC time, then sends three removal requests that share one response handler. The
 * handler counts responses in _removedCount and ends the action only when the third arrives. A
 * logged-out start terminates without calling the callback.
 */
using System;
using System.Globalization;
using zenmetor.Telbeto;
using UnityEngine;

public class RemoveLeaderboardEntryAction : GameAction
{
	private ELeaderboardType _leaderboard;
	private Action<bool> _callback;
	/// <summary>
	/// Counts responses to the three removal requests. It starts at zero and is never reset, so
	/// each instance serves one Start.
	/// </summary>
	private int _removedCount;

	public RemoveLeaderboardEntryAction(ELeaderboardType leaderboard, Action<bool> callback)
		: base()
	{
		_leaderboard = leaderboard;
		_callback = callback;
	}

	public override void Start()
	{
		base.Start();

		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			
			return;
		}

		// Only Hits, Runs and Wins send requests. For any other value nothing is sent, so no
		// response arrives and neither Finish nor the callback runs.
		switch (_leaderboard)
		{
		case ELeaderboardType.Hits:

			// Todaly Leaderboard

			string hitsDailyLeaderboardName = ELeaderboardType.Hits.ToString() + "_GLOBAL_" + Telbeto.Instance.GetUtcTime().Value.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
			// The daily suffix is the current UTC day as M/d/yyyy in the invariant culture, so a
			// single-digit month or day has no leading zero.
			Telbeto.Instance.RemoveLeaderboardEntry(hitsDailyLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			// All-Time Leaderboards

			string hitsAllTimeLeaderboardName = ELeaderboardType.Hits.ToString() + "_GLOBAL_ALLTIME";
			// All three requests use the same handler, which does not tell the boards apart and
			// only counts responses.
			Telbeto.Instance.RemoveLeaderboardEntry(hitsAllTimeLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			// Weekly Leaderboard

			string hitsWeeklyLeaderboardName = ELeaderboardType.Hits.ToString() + "_GLOBAL_" + ThisWeekString ();
			Telbeto.Instance.RemoveLeaderboardEntry(hitsWeeklyLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			break;

		case ELeaderboardType.Runs:

			// Todaly Leaderboard

			string runsDailyLeaderboardName = ELeaderboardType.Runs.ToString() + "_GLOBAL_" + Telbeto.Instance.GetUtcTime().Value.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
			Telbeto.Instance.RemoveLeaderboardEntry(runsDailyLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			// All-Time Leaderboards

			string runsAllTimeLeaderboardName = ELeaderboardType.Runs.ToString() + "_GLOBAL_ALLTIME";
			Telbeto.Instance.RemoveLeaderboardEntry(runsAllTimeLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			// Weekly Leaderboard

			string runsWeeklyLeaderboardName = ELeaderboardType.Runs.ToString() + "_GLOBAL_" + ThisWeekString ();
			Telbeto.Instance.RemoveLeaderboardEntry(runsWeeklyLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			break;

		case ELeaderboardType.Wins:
			// Todaly Leaderboard

			string winsDailyLeaderboardName = ELeaderboardType.Wins.ToString() + "_GLOBAL_" + Telbeto.Instance.GetUtcTime().Value.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
			Telbeto.Instance.RemoveLeaderboardEntry(winsDailyLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			// Weekly Leaderboard

			string winsWeeklyLeaderboardName = ELeaderboardType.Wins.ToString() + "_GLOBAL_" + ThisWeekString ();
			Telbeto.Instance.RemoveLeaderboardEntry(winsWeeklyLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);
	
			// All-Time Leaderboards

			string winsAllTimeLeaderboardName = ELeaderboardType.Wins.ToString() + "_GLOBAL_ALLTIME";
			Telbeto.Instance.RemoveLeaderboardEntry(winsAllTimeLeaderboardName, AppManager.Instance.StorageManager.UserData.ID, OnRemovedLeaderboardEntry, 0f);

			break;
		}
	}

	/// <summary>
	/// Builds the weekly suffix by stepping back from the server's UTC time to the first day of the
	/// week. It formats that day the same way as the daily suffix.
	/// </summary>
	private string ThisWeekString()
	{
		// The week start is fixed to the en-US setting, Sunday, whatever the device culture is.
		CultureInfo currentCulture = CultureInfo.GetCultureInfo("en-US");
		DayOfWeek firstDay = currentCulture.DateTimeFormat.FirstDayOfWeek;
		
		DateTime dateOfThisWeek = Telbeto.Instance.GetUtcTime().Value;
		// For example, a Wednesday steps back three days to the Sunday before it, and a Sunday is
		// returned unchanged. The loop runs at most six times.
		while (dateOfThisWeek.DayOfWeek != firstDay)
		{
			dateOfThisWeek = dateOfThisWeek.AddDays(-1);
		}

		return dateOfThisWeek.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Each removal request calls this handler. Finish and the callback run once, after all three
	/// boards have responded. The response status is not checked, so the
	/// callback always receives true.
	/// </summary>
	private void OnRemovedLeaderboardEntry(RemoveLeaderboardEntryMessage message)
	{
		bool success = true;

		Debug.Log("Removed entry from leaderboard: " + message.response.leaderboardName);

		_removedCount++;
		// The first two responses return here without finishing. The third calls Finish and then
		// the callback.
		if (_removedCount < 3)
		{
			return;
		}
		
		success = true;
		
		Finish();

		if(_callback != null)
		{
			_callback(success);
		}
	}
}
