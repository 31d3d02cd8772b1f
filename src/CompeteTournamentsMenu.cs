/*
 * Lists the bracket tournaments the user may join or, while a tournament is in progress, that
 * tournament's standings. Refresh clears the table and rebuilds it with listPosition counting up
 * from 0, so each Add method inserts its item after the previous one. Joining goes through the
 * storage manager. Whatever the result, it then refreshes the main menu and this list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompeteTournamentsMenu : ShellMenu
{
	public UIVTable table;
	public GameObject headerPrefab;
	public GameObject SinglePlayerTournametItemPrefab;
	public GameObject TournamentStandingsItemPrefab;
	public GameObject TurnHeaderPrefab;

    /// <summary>
    /// Insertion index for the next table item. Refresh resets it and each Add method advances it.
    /// </summary>
    private int listPosition;
	
	public override void Init()
	{
		base.Init();
		
		table.Init();
		
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	public override void Refresh()
	{
		table.Clear();
		
		base.Refresh();

        this.listPosition = 0;

        if (this.ShouldShowJoinTournamentList())
		{ 
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("AVAILABLE TOURNAMENTS"));
			List<BracketTournament> bracketTournaments = AppManager.Instance.StorageManager.Configuration.BracketTournaments.Tournaments;
			if(bracketTournaments != null)
			{
				// Looks tournaments up by sort index from 1 to Count, so the items appear in
				// sort-index order.
				for (int iTempsortIndex = 1; iTempsortIndex <= bracketTournaments.Count; iTempsortIndex++ )
				{
					BracketTournament bracketTournament = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetBySortIndex(iTempsortIndex);

					if (bracketTournament != null)
					{
						// Both bounds are inclusive. With min 2 and max 5, a user whose effective
						// division is 5 sees the tournament and a user at 6 does not.
						if(bracketTournament.MinDivisionRankAllowedToEnter <= AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions()
								&&
						   bracketTournament.MaxDivisionRankAllowedToEnter >= AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions())	
							AddBracketTournamentItem(bracketTournament);
					}
				}
			}    
		}
        else
        {
			AddHeaderItem(Zenmetor.Localization.Strings.GetString("TOURNAMENT PROGRESS"));
			AddTournamentStandingsItem(AppManager.Instance.StorageManager.UserData.BracketTournamentData);
		}
	}

    /// <summary>
    /// In general, don't show the join tournament list if we are in a tournament and there
    /// are either games left to play or you haven't finished looking at the results yet.
    /// </summary>
    /// <returns></returns>
    private bool ShouldShowJoinTournamentList()
    {
        bool shouldShow = false;

        BracketTournamentData tData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
        // Any one condition is enough: no tournament data, no tournament ID, or the
        // post-tournament menu already dismissed.
        if (tData == null ||
            tData.BracketTournamentId == null ||
            tData.PostTourneyMenuDismissed == true)
        {
            shouldShow = true;
        }

        return shouldShow;
	}

    private void AddBracketTournamentItem(BracketTournament bracketTournament)
	{
		GameObject newItem = (GameObject)Instantiate(SinglePlayerTournametItemPrefab);
		
		if(newItem != null)
		{
			this.table.InsertItem(newItem, this.listPosition , null );
            this.listPosition++;
			
			SinglePlayerTournamentItem mainItem = newItem.GetComponent<SinglePlayerTournamentItem>();
			mainItem.Set(bracketTournament, JoinTournament);
			
			ShellMenu.SetForwardEventsTarget(newItem, this.table.gameObject);
		}
	}

    private void AddHeaderItem(string strText)
    {
		GameObject newItem = (GameObject)Instantiate(TurnHeaderPrefab);
		
		if(newItem != null)
		{
			this.table.InsertItem(newItem, this.listPosition , null );
            this.listPosition++;
			
			TurnHeader mainItem = newItem.GetComponent<TurnHeader>();
			mainItem.Set(strText);
            ShellMenu.SetForwardEventsTarget(newItem, this.table.gameObject);
		}
	}

	private void AddTournamentStandingsItem(BracketTournamentData bracketTournamentData)
	{
		GameObject newItem = (GameObject)Instantiate(TournamentStandingsItemPrefab);
		
		if(newItem != null)
		{
			this.table.InsertItem(newItem, this.listPosition , null );
            this.listPosition++;
			
			TournamentStandingsItem mainItem = newItem.GetComponent<TournamentStandingsItem>();
			
			mainItem.Set(bracketTournamentData, null);
			
			ShellMenu.SetForwardEventsTarget(newItem, this.table.gameObject);
		}
	}
	
	private void JoinTournament(BracketTournament bracketTournament)
	{
		if(!ShellManager.Instance.ProposeClick(this.gameObject.collider,(int)UIButtonTracker.eTYPE.eTYPE_QUICKCLICK))
		{return;}	
		
		// Checked again so a join cannot start while the user is still in a tournament, even from
		// a list item built earlier.
		if ( !this.ShouldShowJoinTournamentList() )	return;
		
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.StartSinglePlayerTournament(bracketTournament, (bool status) => {
			if(status)
			{
				// Analytics records the fee only on success, flagging hard currency when the fee
				// type string is exactly "HARD".
				GameAnalytics.ReportCurrencySpentOnAnItem(bracketTournament.EntryFeeCurrencyType == "HARD", bracketTournament.EntryFeeAmount, bracketTournament.Name, "Tournament");
			}
			// These steps run on success and on failure alike, so the list is rebuilt from the
			// stored state and the progress popup is hidden.
			ShellManager.Instance.RefreshMainMenuAfterUserJoinsTournament();
			this.table.ScrollToTop();
			this.Refresh();
			NetworkPopupsManager.Instance.HideNetworkProgress();
			});
	}
}
