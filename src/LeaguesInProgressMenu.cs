/*
 * Lists the user's current leagues as rows in a vertical table and routes their button presses to
 * the parent shell. Init prepares the table before the first Refresh. Each Refresh rebuilds every
 * row from the stored league list, so callers refresh after that list changes. Each row carries
 * its LeagueData as the message argument, and the private press handlers cast it back before
 * handing off to the parent.
 */
using UnityEngine;

public class LeaguesInProgressMenu : ShellMenu {

	public UIVTable table;
	
	public GameObject headerPrefab;
	public GameObject leagueItemPrefab;
	
	public ShellHeader fourTabsSubheader;
	public ShellHeader fiveTabsSubheader;
	
	public GameObject emptyListRoot;
	public GameObject mysteryBoxButton;
	
	public override void Init() {
		base.Init();
		
		table.Init();

		Refresh();
	}
	
	public override void OnEnter() {
		base.OnEnter();
		
	}
	
	public override void OnExit() {
		base.OnExit();
	}	

	public override void Refresh() {
		base.Refresh();
		
		// Clearing first keeps rows from piling up across repeated refreshes.
		table.Clear();
		
		// If we have mystery box associated with reward, show 5 tabs
		bool bMysteryBox = false;
		// The scan stops at the first reward whose mystery box allows the user's division rank,
		// inclusive at both ends. With rank 5, a box for ranks 3 through 5 counts and one for 6
		// through 9 does not.
		foreach(LeagueConfig leagueConfig in AppManager.Instance.StorageManager.Configuration.LeagueConfigs.Leagues) {
			foreach(RewardData reward in leagueConfig.Rewards) {
				if (!string.IsNullOrEmpty(reward.MysteryBoxID)) {
					MysteryBox mysteryBox = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID(reward.MysteryBoxID);
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank >= mysteryBox.MinLegalDivisionRank &&
						AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank <= mysteryBox.MaxLegalDivisionRank) {
						bMysteryBox = true;
						break;
					}
				}
			}
			if (bMysteryBox) {
				break;	
			}
		}
		
		// Only an assigned subheader replaces the current one, so an unset variant keeps the
		// previous subHeader.
		if (bMysteryBox) {
			if (fiveTabsSubheader != null) {
				subHeader = fiveTabsSubheader;
			}
		} else {
			if (fourTabsSubheader != null) {
				subHeader = fourTabsSubheader;
			}	
		}
		
		LeagueList currentLeagueList = AppManager.Instance.StorageManager.UserData.LeagueList;
		
		System.Collections.Generic.List<LeagueData> currentLeaguesList = currentLeagueList.ToList();
		
		for (int i=0; i < currentLeaguesList.Count; i++) {
			AddLeagueItem(currentLeaguesList[i]);
		}
		
		// The mystery box button is updated only for an empty list, where it follows the same rank
		// check as the tabs.
		if (emptyListRoot != null) {
			if (currentLeaguesList.Count == 0) {
				if (mysteryBoxButton != null) {
					mysteryBoxButton.SetActive(bMysteryBox);	
				}
				emptyListRoot.SetActive(true);	
			} else {
				emptyListRoot.SetActive(false);	
			}
		}
		
	}
	
	/// <summary>
	/// Instantiates a row, registers it with the table under its league and fills it. The row's
	/// events forward to the table, and its button messages arrive here carrying leagueData.
	/// </summary>
	private void AddLeagueItem(LeagueData leagueData) {
		GameObject obj = (GameObject)Object.Instantiate(leagueItemPrefab);
		if (obj != null) {
			table.AddItem(obj, leagueData);
			
			LeagueItem leagueItem = obj.GetComponent<LeagueItem>();
			if (leagueItem != null) {
				leagueItem.Set(leagueData);
			}
			
			SetForwardEventsTarget(obj, table.gameObject);
			SetButtonMessageTarget(obj, this.gameObject, leagueData);
		}
	}	
	
	private void StartGamePressed(object leagueDataObj) {
		LeagueData leagueData = (LeagueData) leagueDataObj;
		if (leagueData != null) {
			parent.StartNextLeagueGame(leagueData);
		}		
	}	
	
	private void ViewLeaguePressed(object leagueDataObj) {
		LeagueData leagueData = (LeagueData) leagueDataObj;
		if (leagueData != null) {
			parent.ShowLeagueDialog(leagueData);
		}
	}
	
	private void LeagueChatPressed(object leagueDataObj) {
		LeagueData leagueData = (LeagueData) leagueDataObj;
		if (leagueData != null) {
			parent.ShowLeagueChatDialog(leagueData);
		}
	}
	
	private void CollectPressed(object leagueDataObj) {
		LeagueData leagueData = (LeagueData) leagueDataObj;
		if (leagueData != null) {
			parent.CollectLeagueReward(leagueData);
		}
	}	
	
	/// <summary>
	/// Reports the withdrawal before asking storage to remove the league.
	/// </summary>
	private void WithdrawPressed(object leagueDataObj) {
		LeagueData leagueData = (LeagueData) leagueDataObj;
		if (leagueData != null) {
			GameAnalytics.ReportLeagueWithdraw(leagueData);
			AppManager.Instance.StorageManager.RemoveFromLeague(leagueData, WithdrawFinished);
		}
	}
	
	/// <summary>
	/// Rebuilds the menus whether or not the removal succeeded.
	/// </summary>
	private void WithdrawFinished(bool success) {
		parent.UpdateMenusAfterLeaguesListChange();
	}
	
	/// <summary>
	/// Tab buttons pass no argument and only hand off to the parent.
	/// </summary>
	private void RingLeaguesPressed() {
		parent.RingLeaguesPressed();
	}
	
	private void PlayerLeaguesPressed() {
		parent.PlayerLeaguesPressed();
	}
	
	private void GoldLeaguesPressed() {
		parent.GoldLeaguesPressed();
	}
	
	private void MysteryBoxLeaguesPressed() {
		parent.MysteryBoxLeaguesPressed();	
	}
	
}
