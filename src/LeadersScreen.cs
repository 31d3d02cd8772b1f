/*
 * Drives a leaderboard screen that tracks the selected stat and time scope, asks the storage
 * manager for matching entries and rebuilds a vertical table in the callback. Tab handlers swap
 * each tab's active and inactive backgrounds, change the selection and fetch again. The rebuild
 * shows the player's rank and score, a prize row and the top entries. When the player is outside
 * the top list, a divider and the separate entry list follow. Update shows a countdown to the next
 * daily or weekly rollover in UTC.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor;
using Zenmetor.Localization;
using zenmetor.Analytics;
using zenmetor.Telbeto;
using System;
using System.Linq;


public class LeadersScreen : ShellMenu
{
	public UIVTable table;
	
	public UILabel Rank;
	public UILabel Score;
	public UILabel TimeLeft;
	
	// Titles
	public UILabel StandingsTitleLabel;
	public UILabel TitleLabel;
	
	public GameObject LeaderboardItemPrefab;
	public GameObject LeaderboardItemDividerPrefab;
	public GameObject LeaderboardPriorItemsPrefab;
	
	public GameObject DivisionActiveBG;
	public GameObject DivisionInactiveBG;
	
	public GameObject GlobalActiveBG;
	public GameObject GlobalInactiveBG;
	
	public GameObject DailyActiveBG;
	public GameObject DailyInactiveBG;
	
	public GameObject WeeklyActiveBG;
	public GameObject WeeklyInactiveBG;
	
	public GameObject AllTimeActiveBG;
	public GameObject AllTimeInactiveBG;
	
	public GameObject HitsActiveBG;
	public GameObject HitsInactiveBG;
	
	public GameObject RunsActiveBG;
	public GameObject RunsInactiveBG;
	
	public GameObject WinsActiveBG;
	public GameObject WinsInactiveBG;
	
	public GameObject LeadersPrizesItem;

	

	/// <summary>
	/// Both are read again when the async callback builds titles and labels, so changing them while
	/// a request is pending changes how the reply is labelled.
	/// </summary>
	private ELeaderboardType leaderboardType;
	private ELeaderboardScope leaderboardScope;
	
	public override void Init()
	{
		base.Init();
	}
	public override void OnEnter()
	{
		base.OnEnter();
		ShellManager.Instance.TurnOffMask();
		Debug.Log("Entering leaders screen...");
		
		// Each entry starts on the Hits stat; the header tab picks the scope, and the Show call
		// chosen below also issues the first fetch.
		leaderboardType = ELeaderboardType.Hits;
		leaderboardScope = ELeaderboardScope.Daily;
		
		SetActiveInactive(DivisionActiveBG, DivisionInactiveBG);
		SetActiveInactive(GlobalInactiveBG, GlobalActiveBG);
		SetActiveInactive(HitsActiveBG, HitsInactiveBG);
		SetActiveInactive(RunsInactiveBG, RunsActiveBG);
		SetActiveInactive(WinsInactiveBG, WinsActiveBG);

        // Weekly and AllTime tabs map to their own scopes; any other index falls back to daily.
        switch (headerIndex)
        {
            case (int)MainHeader.TabIndex.Weekly:
                ShowWeekly();
                break;
            case (int)MainHeader.TabIndex.AllTime:
                ShowAllTime();
                break;
            default:
                ShowDaily();
                break;
        }       
	}
	
	void GetLeaderboard()
	{
		// Hidden again at the end of RefreshScreen, even when the reply is null.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		AppManager.Instance.StorageManager.GetLeaderboardEntries(leaderboardType, leaderboardScope, ELeaderboardRecency.Current, RefreshScreen);
	}
	
	void AddPrizesItem(string title, List<LeaderboardReward> Items)
	{
		GameObject newCell = (GameObject) Instantiate(LeadersPrizesItem);
		if (newCell != null)
		{
			table.AddItem(newCell);
			LeadersPrizesItem leadersPrizesItem = newCell.GetComponent<LeadersPrizesItem>();
			leadersPrizesItem.Set(title, Items);
			
			// The button is given the name ShowPriorStandings as a string, so that method must
			// keep this name.
			UIButtonMessageWithParam button = newCell.GetComponent<UIButtonMessageWithParam>();
			if (button != null)
			{
				button.target = gameObject;
				button.functionName = "ShowPriorStandings";
			}
			SetForwardEventsTarget(newCell, table.gameObject);
		}
	}
	
	void RefreshScreen(LeaderboardData data)
	{
		// Clearing first means a null reply leaves an empty table rather than the previous board.
		table.Clear();
		
		if (data != null)
		{
			// If we don't have a score, fabricate one
			var myEntry = data.me;
			// A missing entry becomes one with the player's name and ID and a rank and value of
			// -1. The labels render these as dashes, and the divider section below is skipped.
			if (myEntry == null)
			{
				myEntry = new LeaderboardDataEntry();
				myEntry.nickName = AppManager.Instance.StorageManager.UserData.Name;
				myEntry.playerId = AppManager.Instance.StorageManager.UserData.ID;
				myEntry.rank = -1;
				myEntry.value = -1;
			}
			
			// If we don't have top entry, create one
			var top = data.top;
			if (top == null)
			{
				top = new List<LeaderboardDataEntry>();
			}
			
			var entries = data.entries;
			if (entries == null)
			{
				entries = new List<LeaderboardDataEntry>();
			}
			
			// Build title
			if (StandingsTitleLabel != null)
			{
				// For example the Weekly scope with the Runs stat builds "GLOBAL WEEKLY RUNS",
				// which is then looked up for localization.
				string title = "GLOBAL ";
				switch (leaderboardScope)
				{
					case ELeaderboardScope.Daily:
						title += "DAILY ";
						break;
					case ELeaderboardScope.Weekly:
						title += "WEEKLY ";
						break;
					case ELeaderboardScope.AllTime:
						title += "OVERALL ";
						break;
				}
				title += leaderboardType.ToString().ToUpperInvariant();
				StandingsTitleLabel.text = Strings.GetString(title);
			}
			
			// Build Ranking
			if (Rank != null)
			{
				// A value of 0 also hides the rank, so a ranked player with no score sees a dash.
				if (myEntry.rank == -1 || myEntry.value ==0)
				{
					Rank.text = " - ";
				}
				else
				{
					Rank.text = "#" + myEntry.rank;
				}
			}
			
			// Build Score
			if (Score != null)
			{
				if (myEntry.value > 0)
				{
					Score.text = myEntry.value.ToString() + " " + Strings.GetString(leaderboardType.ToString());
				}
				else
				{
					Score.text = " - ";
				}
			}
			
			// Rewards
			List<LeaderboardReward> leaderboardRewards = AppManager.Instance.StorageManager.Configuration.LeaderboardRewards.GetForLeaderboard(leaderboardType, leaderboardScope);
			// The prize row appears only when the configuration has rewards for this stat and
			// scope, and it comes before any standings row.
			if (leaderboardRewards != null && leaderboardRewards.Count() > 0)
			{
				String title;
				if (leaderboardScope == ELeaderboardScope.Daily)
				{
					title = Strings.GetString("End Of Day Rewards");
				}
				else if (leaderboardScope == ELeaderboardScope.Weekly)
				{
					title = Strings.GetString("End Of Week Rewards");
				}
				else
				{
					title = Strings.GetString("All Time Rewards");
				}
				AddPrizesItem(title, leaderboardRewards);			
			}			
			
			// Display Top Entries
			bool foundCurrentPlayer = top.Exists((LeaderboardDataEntry i) => i.playerId == AppManager.Instance.StorageManager.UserData.ID);
			// The count runs one ahead of the rows added, so the break fires after the second row.
			// For example, with ten top entries and the player ranked 57 outside them, two top
			// rows show, then the divider and the entry list. A player found in the top list, or
			// with rank -1, gets every top entry.
			int count = 1;
			foreach (LeaderboardDataEntry entry in top)
			{
				AddLeaderboardItem(entry);
				count++;
				
				if (!foundCurrentPlayer && myEntry.rank != -1 && count >= 3)
				{
					break;
				}
			}
			
			// Display Added Divider + My Rankings
			if (!foundCurrentPlayer && myEntry.rank != -1)
			{
				// Add divider
				AddLeaderboardDivider();
				
				LeaderboardDataEntry sameEntryInEntries = entries.Find((LeaderboardDataEntry i) => i.playerId == AppManager.Instance.StorageManager.UserData.ID);
				int minEntryRank = -1;
				if (sameEntryInEntries != null)
				{
					minEntryRank = sameEntryInEntries.rank;
				}
				
				// The player's overall rank minus their rank in the entries list shifts that list
				// onto the overall scale. An overall rank of 57 and a list rank of 5 give an
				// offset of 52, so a list entry ranked 3 shows as #55. If the player is absent,
				// minEntryRank stays -1 and the offset is rank + 1.
				int offset =  myEntry.rank - minEntryRank;
				
				foreach (LeaderboardDataEntry entry in entries)
				{
					AddLeaderboardItem(entry, offset);
				}
			}
			
		}
		
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	void Update()
	{
		//display current rankings timer
		if (TimeLeft != null)
		{
			// With no UTC time available, the label keeps its last text.
			if(Telbeto.Instance.GetUtcTime() != null)
			{
				if (leaderboardScope == ELeaderboardScope.Daily)
				{
					DateTime utcNow = (DateTime)Telbeto.Instance.GetUtcTime();
					// The rollover is the last tick of the current UTC day, so the span stays
					// under one day and Hours, Minutes and Seconds are enough for HH:MM:SS.
					DateTime nextDailyRollover = utcNow.Date.AddDays(1).AddTicks(-1);
					TimeSpan timeUntilDailyRollover = nextDailyRollover - utcNow;
					
					if(timeUntilDailyRollover > TimeSpan.Zero)
					{
						TimeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", timeUntilDailyRollover.Hours, timeUntilDailyRollover.Minutes, timeUntilDailyRollover.Seconds);	
					}
					else
					{
						TimeLeft.text = Strings.GetString("Final");
					}
					
				}
				else if (leaderboardScope == ELeaderboardScope.Weekly)
				{
					DateTime utcNow = (DateTime)Telbeto.Instance.GetUtcTime();
					// Sunday is 0, so 7 minus DayOfWeek ranges from 1 to 7 and the modulo by 8
					// leaves it unchanged; the rollover is the last tick of Saturday. A Wednesday
					// (3) gives 4 days, which reaches Sunday 00:00, minus one tick.
					int daysUntilEOW = (7-(int)utcNow.DayOfWeek+(int)DayOfWeek.Sunday)%8;
					DateTime nextWeeklyRollover = utcNow.Date.AddDays(daysUntilEOW).AddTicks(-1);
					
					TimeSpan timeUntilWeeklyRollover = nextWeeklyRollover - utcNow;
					
					if(timeUntilWeeklyRollover > TimeSpan.Zero)
					{
						
						TimeLeft.text = StringUtils.GetTimeRemainingLabel(timeUntilWeeklyRollover); 
					}
					else
					{
						TimeLeft.text = Strings.GetString("Final");
					}
				}
				else
				{
					// AllTime has no rollover, so only a dash is shown.
					TimeLeft.text = "-";
				}
				
			}
		}
	}
	
	void AddLeaderboardItem(LeaderboardDataEntry entry, int rankOffset = 0)
	{
		GameObject newCell = (GameObject) Instantiate(LeaderboardItemPrefab);
		if (newCell != null)
		{
			table.AddItem(newCell);
			LeadersItemMinimum leadersItem = newCell.GetComponent<LeadersItemMinimum>();
			int rank;
			// With CGSEnabled the entry's rank is shown unchanged; otherwise rankOffset is added,
			// which is zero for top rows and the computed offset for the entry list.
			if (AppManager.Instance.TelbetoStatus.CGSEnabled)
			{
				rank = entry.rank;
			}
			else
			{
				rank = entry.rank + rankOffset;
			}
			leadersItem.Set("#" + rank, entry.nickName, entry.value + " " + Strings.GetString(leaderboardType.ToString()), entry.playerId == AppManager.Instance.StorageManager.UserData.ID);
			SetForwardEventsTarget(newCell, table.gameObject);
		}
	}
	
	public void ShowPriorStandings()
	{
		// When ShellManager refuses the click on this screen's collider, the handler does nothing.
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		// Previous recency fetches the finished period for the same stat and scope, and its reply
		// opens a dialog instead of refreshing the table.
		AppManager.Instance.StorageManager.GetLeaderboardEntries(leaderboardType, leaderboardScope, ELeaderboardRecency.Previous, OnGetPriorRankings);
	}
	
	void OnGetPriorRankings(LeaderboardData data)
	{
		if (data != null)
		{
			ShellManager.Instance.ShowPriorStandingsDialog(data, leaderboardType, leaderboardScope);
		}
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	void AddLeaderboardDivider()
	{
		GameObject newCell = (GameObject) Instantiate(LeaderboardItemDividerPrefab);
		if (newCell != null)
		{
			table.AddItem(newCell);
			SetForwardEventsTarget(newCell, table.gameObject);
		}
	}
	
	public void ShowGlobal()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		// Neither the scope nor the stat changes here, so this swaps the backgrounds and fetches
		// the current board again.
		SetActiveInactive(GlobalActiveBG, GlobalInactiveBG);
		SetActiveInactive(DivisionInactiveBG, DivisionActiveBG);
		GetLeaderboard();
	}
	
	public void ShowHits()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		SetActiveInactive(HitsActiveBG, HitsInactiveBG);
		SetActiveInactive(RunsInactiveBG, RunsActiveBG);
		SetActiveInactive(WinsInactiveBG, WinsActiveBG);
		leaderboardType = ELeaderboardType.Hits;
		GetLeaderboard();
	}
	
	public void ShowRuns()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		SetActiveInactive(HitsInactiveBG, HitsActiveBG);
		SetActiveInactive(RunsActiveBG, RunsInactiveBG);
		SetActiveInactive(WinsInactiveBG, WinsActiveBG);
		leaderboardType = ELeaderboardType.Runs;
		GetLeaderboard();
	}
	
	public void ShowWins()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		SetActiveInactive(HitsInactiveBG, HitsActiveBG);
		SetActiveInactive(RunsInactiveBG, RunsActiveBG);
		SetActiveInactive(WinsActiveBG, WinsInactiveBG);
		leaderboardType = ELeaderboardType.Wins;
		GetLeaderboard();
	}
	
	/// <summary>
	/// The scope handlers have no ProposeClick check, and OnEnter calls them directly to pick the
	/// starting scope.
	/// </summary>
	public void ShowDaily()
	{
		SetActiveInactive(DailyActiveBG, DailyInactiveBG);
		SetActiveInactive(WeeklyInactiveBG, WeeklyActiveBG);
		SetActiveInactive(AllTimeInactiveBG, AllTimeActiveBG);
		leaderboardScope = ELeaderboardScope.Daily;
		GetLeaderboard();
	}
	
	public void ShowWeekly()
	{
		SetActiveInactive(DailyInactiveBG, DailyActiveBG);
		SetActiveInactive(WeeklyActiveBG, WeeklyInactiveBG);
		SetActiveInactive(AllTimeInactiveBG, AllTimeActiveBG);
		leaderboardScope = ELeaderboardScope.Weekly;
		GetLeaderboard();
	}
	
	public void ShowAllTime()
	{
		SetActiveInactive(DailyInactiveBG, DailyActiveBG);
		SetActiveInactive(WeeklyInactiveBG, WeeklyActiveBG);
		SetActiveInactive(AllTimeActiveBG, AllTimeInactiveBG);
		leaderboardScope = ELeaderboardScope.AllTime;
		GetLeaderboard();
	}
	
	/// <summary>
	/// Either argument may be null; each tab pair is swapped by passing the newly selected
	/// background first.
	/// </summary>
	private void SetActiveInactive(GameObject makeActive, GameObject makeInactive)
	{
		if (makeActive != null)
		{
			makeActive.SetActive(true);
		}
		
		if (makeInactive != null)
		{
			makeInactive.SetActive(false);
		}
	}
}
