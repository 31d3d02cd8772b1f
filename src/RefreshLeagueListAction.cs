using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using zenmetor.Telbeto;

/// <summary>
/// Action that reloads the player's leagues from the server and leaves any league that completed
/// more than three days ago. Reports true only after the list has been rebuilt.
/// </summary>
public class RefreshLeagueListAction : GameAction
{
	private Action<bool> _callback;

	public RefreshLeagueListAction(Action<bool> callback)
		: base()
	{
		this._callback = callback;
	}

	public override void Start()
	{
		base.Start();

		// Without a login there is nothing to query, so the action ends at once and reports
		// failure.
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();
			
			// Action to perform upon failure.
			
			if(_callback != null)
			{
				_callback(false);
			}
			
			return;
		}
		
		RefreshLeagues();
	}
	
	private void RefreshLeagues()
	{		
		UnityEngine.Debug.Log("Refreshing Leagues list...");
		
		// The 20-second value is passed to the group query; the other actions in this folder pass
		// 0.
		Telbeto.Instance.GetMyGroups("League", OnGetMyGroups, 20f);
	}
	
	private void OnGetMyGroups(GetMyGroupsMessage message)
	{
		if (message.response.status == ResponseStatus.SUCCESS)
		{
			// Clear existing list

			AppManager.Instance.StorageManager.UserData.LeagueList.Clear();

			// The local list has already been cleared, so an empty groups response leaves the
			// player with no leagues.
			foreach (GroupSummary groupSummary in message.response.groups)
			{
				UnityEngine.Debug.Log ("Received league info: " + groupSummary.name);

				LeagueData data = new LeagueData();

				// Retrieve LeagueID

				data.LeagueId = groupSummary.name;

				// Retrieve LeagueTypeId

				data.LeagueTypeId = groupSummary.attributes.Find(i => i.name == "LeagueTypeId").value.ToString();

				// Retrieve LeagueStarted

				var leagueStarted = groupSummary.attributes.Find(i => i.name == "LeagueStarted");
				if (leagueStarted != null)
				{
					data.LeagueStarted = true;
				}

				// Retrieve LeagueExpirationDateTime

				var expirationDateTime = groupSummary.attributes.Find(i => i.name == "ExpirationDateTime");
				if (expirationDateTime != null)
				{
					IFormatProvider culture = CultureInfo.InvariantCulture;

					// The yyyy date format doesn't work when "Chinese" is the machine culture. The "Invariant Culture" is being used instead.

					string dateString = expirationDateTime.value.ToString();
					try
					{
						// The format is fixed and parsed with the invariant culture so the result
						// doesn't depend on the device's settings. If parsing fails,
						// ExpirationDateTime keeps its default value.
						data.ExpirationDateTime = DateTime.ParseExact(dateString, "MM/dd/yyyy H:mm:ss", culture);
					}
					catch
					{
					}
				}

				// Retrieve League Users' Data

				data.LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();

				foreach (var leagueAttribute in groupSummary.attributes)
				{
					if (leagueAttribute.name.StartsWith("LeagueUserData"))
					{
						// Retrieve user ID

						string userId = leagueAttribute.name.ToString ().Split ('_') [1];

						// Retrieve data

						var userData = Serializable<LeagueUserData>.FromXML(leagueAttribute.value.ToString());

						// Store into dictionary

						data.LeagueUserDataDictionary.Add (userId, userData);
					}
				}

				// Identify & delete expired league
				if (data.IsLeagueComplete() && AppManager.Instance.StorageManager.CurrentDateTime() - data.ExpirationDateTime > TimeSpan.FromDays(3))
				{
					// leaveGroup deletes the group if you're the last leaver
					Telbeto.Instance.LeaveGroup(data.LeagueId, "League");
				}
				else
				{
					// Save League Data to local

					AppManager.Instance.StorageManager.UserData.LeagueList.Add (data);
				}
			}

			// The count is taken after the expired leagues were skipped, so it covers kept leagues
			// only.
			UnityEngine.Debug.Log (">>>>>>>>>>>>>>>> Leagues in the list: " + AppManager.Instance.StorageManager.UserData.LeagueList.ToList().Count());

			// Action to perform upon Success

			if(_callback != null)
			{
				_callback(true);
			}

			Finish();
		}
		else
		{
			// Action to perform upon failure.

			if(_callback != null)
			{
				_callback(false);
			}

			Terminate();
		}
	}
}
