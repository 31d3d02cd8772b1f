/*
 * Builds the prime event screen as a vertical table. Each Refresh clears the table and adds the
 * event summary item, a tab header and the content for the selected tab. The tab handlers store
 * the new tab and call Refresh, so switching tabs rebuilds the whole list. Rewards adds the tier
 * progress item and one row per final-standings reward. Rankings asks storage for leaderboard
 * entries and appends them in the DoFillRankings callback, behind a network progress popup. The
 * shared primeEventData field is reloaded from UserData on each Refresh and is used by the collect
 * and info buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompetePrimeMenu : ShellMenu
{
	/// <summary>
	/// The numeric values are passed to the header as tab indices, so their order must match the
	/// header's tabs: Rewards 0, Rankings 1, Training 2.
	/// </summary>
	private enum CurrentTab
	{
		Rewards = 0,
		Rankings,
		Training
	}

    public UIVTable Table;
    public GameObject HeaderPrefab;
    public GameObject PrimeItemPrefab;
    public GameObject RewardTiersPrefab;
    public GameObject RewardRankPrefab;
    public GameObject RewardRankTwoItemPrefab;
    public GameObject LeaderboardItemPrefab;
	public GameObject LeaderboardItemDividerPrefab;
	public GameObject LeaderboardHeaderPrefab;
    public GameObject LeaderboardPriorRankingHeaderPrefab;
    public GameObject NoPrimeEventsRoot;
    
    private PrimeEventItem eventItem;
    /// <summary>
    /// Replaced by the newly instantiated header on every Refresh. The tab handlers set the index
    /// on the previous header before Refresh creates the next one.
    /// </summary>
    private ShellHeader midHeader;
    private UserPrimeEventData primeEventData;
	private CurrentTab currentTab = CurrentTab.Rewards;
	
	public override void Init()
	{
        base.Init();
        this.Table.Init();
		
		UserData userData = AppManager.Instance.StorageManager.UserData;
        
        this.primeEventData = userData.PrimeEventData;
        
        // With event data present, Init selects the Rewards tab, which performs the first Refresh.
        // Without event data the table stays empty until Refresh is called.
        if (this.primeEventData != null)
        {
            if (this.primeEventData.State == PrimeEventState.SpringTraining)
            {
                this.RewardsPressed();
            }
            else
            {
                this.RewardsPressed();
            }
        }
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}

    private void CollectPrimeTierRewardPressed()
    {
        ShellManager.Instance.CollectPrimeEventThresholdRewardIfEarned(this.primeEventData);
    }

    private void PrimeProgressInfoPressed()
    {
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider, (int)UIButtonTracker.eTYPE.eTYPE_QUICKCLICK))
        {
            return;
        }

        ShellManager.Instance.ShowPrimeProgressDialog(this.primeEventData);
    }
	
	public override void Refresh()
	{
		base.Refresh();
		
		Table.Clear();
		
		UserData userData = AppManager.Instance.StorageManager.UserData;

        this.primeEventData = userData.PrimeEventData;

        // With no event, or a finished event scored 0 or less, the empty-state message is shown
        // and the table stays empty, but only when configuration has no next active event.
        // Otherwise the normal content is built.
        if (userData.PrimeEventData.State == PrimeEventState.None ||
            (userData.PrimeEventData.State == PrimeEventState.Finished && userData.PrimeEventData.Score <= 0))
        {
            // Show the no prime events message
            if (AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive() == null)
            {
                if (this.NoPrimeEventsRoot != null)
                {
                    this.NoPrimeEventsRoot.SetActive(true);
                }

                return;
            }
        }
		
		// Hidden here because an earlier Refresh may have shown it.
		if (this.NoPrimeEventsRoot != null)
		{
            this.NoPrimeEventsRoot.SetActive(false);
		}
        
		GameObject newItem = (GameObject)Instantiate(this.PrimeItemPrefab);
		
		if(newItem != null)
		{		
			this.Table.AddItem(newItem, "Main");
			
			this.eventItem = newItem.GetComponent<PrimeEventItem>();
			
			if (this.eventItem != null)
            {
			    this.eventItem.Set(userData.PrimeEventData);
			}

            // Routes the summary item's forwarded events to the table object.
            ShellMenu.SetForwardEventsTarget(newItem, this.Table.gameObject);
		}
		
		// Standard header
        GameObject newHeaderItem = (GameObject)Instantiate(this.HeaderPrefab);
		
		if(newHeaderItem != null)
		{		
			this.Table.AddItem(newHeaderItem, "Header");
			
			// Points the header's button messages at this menu, with no parameter.
			ShellMenu.SetButtonMessageTarget(newHeaderItem, this.gameObject, null);
            ShellMenu.SetForwardEventsTarget(newHeaderItem, this.Table.gameObject);

            this.midHeader = newHeaderItem.GetComponent<ShellHeader>();

            if (this.midHeader != null)
            {
				// Uses the stored tab so the rebuilt header shows the same selection.
				this.midHeader.SetActiveTabIndex ((int)this.currentTab);
            }
		}
        
		// Training fills nothing, so that tab shows only the summary item and the header.
		switch (this.currentTab)
		{
		case CurrentTab.Rewards:
			this.FillRewards();
			break;
		case CurrentTab.Training:
			this.FillTraining();
			break;
		case CurrentTab.Rankings:
			this.FillRankings();
			break;
		}
	}

    private void RewardsPressed()
    {
        if (this.midHeader != null)
	    {
		    this.midHeader.SetActiveTabIndex(0);
	    }

		// The tab is stored before Refresh because Refresh reads it to choose what to fill.
		this.currentTab = CurrentTab.Rewards;
		
        this.Refresh();
    }
	
    private void RankingsPressed()
    {
	    if (this.midHeader != null)
	    {
		    this.midHeader.SetActiveTabIndex(1);
	    }

        this.currentTab = CurrentTab.Rankings;
		
		this.Refresh();
    }

    private void TrainingPressed()
    {
	    if (this.midHeader != null)
	    {
		    this.midHeader.SetActiveTabIndex(2);
	    }

        this.currentTab = CurrentTab.Training;
		
		this.Refresh();
    }
    
    private void FillRewards()
    {
        // Reward progressions
        if (RewardTiersPrefab != null)
        {
			GameObject newItem = (GameObject)Instantiate(RewardTiersPrefab);
			
			if(newItem != null)
			{		
				this.Table.AddItem(newItem, "RewardTiers");
				
				PrimeProgressRewardsItem progRewardItem = newItem.GetComponent<PrimeProgressRewardsItem>();
				
				if (progRewardItem != null)
				{
				    progRewardItem.Set(this.primeEventData, PrimeProgressRewardsItem.CreationSource.CompetePrimeMenu);
				}
                
                ShellMenu.SetForwardEventsTarget(newItem, this.Table.gameObject);
                // The tier item's collect and info buttons call back into this menu's handlers by
                // method name.
                ShellMenu.SetButtonMessageWithParamTarget(progRewardItem.CollectRoot, this.gameObject, null, "CollectPrimeTierRewardPressed");
                ShellMenu.SetButtonMessageWithParamTarget(progRewardItem.InfoButtonRoot, this.gameObject, null, "PrimeProgressInfoPressed");
			}
        }

        // final standings
		PrimeEventConfig eventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(this.primeEventData.PrimeEventID);
        
        for (int i=0; i < eventConfig.FinalStandingsRewards.FinalStandings.Count; i++)
        {
            this.AddRankRewardItem (eventConfig.FinalStandingsRewards.FinalStandings[i]);
        }
    }
    
    private void FillRankings()
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        // The request is asynchronous. DoFillRankings appends the rows later, after the summary
        // item and header that Refresh has already added.
        AppManager.Instance.StorageManager.GetEventLeaderboardEntries(this.primeEventData, this.DoFillRankings);
    }
    
    private void DoFillRankings(UserPrimeEventData eventData, LeaderboardData data)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        
        if (data != null)
        {
            this.AddLeaderboardPriorRankingHeader(eventData);
            this.AddLeaderboardHeader();
            
            LeaderboardDataEntry meEntry = data.me;
            List<LeaderboardDataEntry> topEntries = data.top;
            List<LeaderboardDataEntry> playerEntries = data.entries;
            
            // When the server returns no entry for the user, a placeholder with rank -1 is used.
            // Below, -1 means unranked, which turns off both the trimmed top list and the nearby
            // section.
            if (meEntry == null)
            {
                meEntry = new LeaderboardDataEntry();
                meEntry.nickName = AppManager.Instance.StorageManager.UserData.Name;
                meEntry.playerId = AppManager.Instance.StorageManager.UserData.ID;
                meEntry.rank = -1;
                meEntry.value = -1;
            }
            
            if (topEntries == null)
            {
                topEntries = new List<LeaderboardDataEntry>();
            }

            if (playerEntries == null)
            {
                playerEntries = new List<LeaderboardDataEntry>();
            }

            // Compares player IDs, so the user counts as in the top list only if an entry carries
            // the same ID.
            bool hasMeInTop = topEntries.Exists(i => i.playerId == AppManager.Instance.StorageManager.UserData.ID);
            
            int rankOffset = 0;
            // Starts at 1 and grows after each row. When the user is ranked but not in the top
            // list, the loop stops once this reaches 3, that is after two top rows, leaving room
            // for the nearby section.
            int itemsPerTable = 1;

            foreach (LeaderboardDataEntry e in topEntries)
            {
                this.AddLeaderboardItem(e);
                 
                itemsPerTable++;
                
                if (!hasMeInTop && meEntry.rank != -1 && itemsPerTable >= 3)
                {
                    break;
                }
            }
            
            // nearby entries, if there is any
            if (!hasMeInTop && meEntry.rank != -1)
            {
                // Only a ranked user outside the top list gets a divider and the nearby rows.
                this.AddLeaderboardDivider();
                
                LeaderboardDataEntry firstNearby = playerEntries.Find(i => i.playerId == AppManager.Instance.StorageManager.UserData.ID);
                int firstNearbyRank = -1; 
                
                if (firstNearby != null)
                {
                    firstNearbyRank = firstNearby.rank;
                }
                
                // Shifts nearby ranks so the user's own row shows the overall rank. Example: an
                // overall rank of 150 and a nearby entry at rank 5 give an offset of 145, so a
                // nearby entry at rank 4 shows as #149. If the user is missing from the nearby
                // list, firstNearbyRank stays -1 and the offset becomes rank + 1.
                rankOffset = (meEntry.rank - firstNearbyRank);
                
                
                foreach (LeaderboardDataEntry e in playerEntries)
                {
                    this.AddLeaderboardItem(e, rankOffset);
                }
            }
        }
        else
        {
			Debug.Log("GetEventLeaderboardEntries FAIL");
			// On failure the retry popup runs FillRankings again, which issues the same request.
			NetworkPopupsManager.Instance.ShowNetworkRetry(this.FillRankings);
		}
    }
    
    private void FillTraining()
    {
    }
    
    private void AddLeaderboardHeader()
    {
        GameObject newItem = (GameObject)Instantiate(LeaderboardHeaderPrefab);
        
        if (newItem != null)
        {
            this.Table.AddItem(newItem);
        }
    }

    private void AddLeaderboardPriorRankingHeader(UserPrimeEventData eventData)
    {
        string priorEventID = eventData.GetPreviousEventID();

        // The prior-ranking header appears only during spring training when a previous event ID
        // exists. Its dates stay empty unless that event's config reports them valid.
        if (eventData.State == PrimeEventState.SpringTraining && !string.IsNullOrEmpty(priorEventID)) 
        {
            GameObject scrollHeaderItem = (GameObject)Instantiate(LeaderboardPriorRankingHeaderPrefab);
            
            if (scrollHeaderItem != null)
            {
                this.Table.AddItem(scrollHeaderItem);

                PriorRankingHeaderItem headerItem = scrollHeaderItem.GetComponent<PriorRankingHeaderItem>();

                string startTime = string.Empty;
                string endTime = string.Empty;

                PrimeEventsList eventList = AppManager.Instance.StorageManager.Configuration.PrimeEventsList;
                PrimeEventConfig eventConfig = eventList.GetByID(priorEventID);

                if (eventConfig.DatesAreValid)
                {
                    startTime = eventConfig.EventStartDateProxyWithoutTime();
                    endTime = eventConfig.EventEndDateProxyWithoutTime();
                }

                headerItem.Set(startTime, endTime);
            }
        }
    }
    
    private void AddLeaderboardItem(LeaderboardDataEntry entry, int rankOffset = 0)
    {
        GameObject newItem = (GameObject)Instantiate(LeaderboardItemPrefab);
        
        if (newItem != null)
        {
            this.Table.AddItem(newItem);
            
            LeadersItemMinimum mainItem = newItem.GetComponent<LeadersItemMinimum>();

			int newRank;
			// With CGSEnabled the rank is shown as received and rankOffset is ignored. Otherwise
			// the offset from DoFillRankings is added, which is 0 for top rows.
			if(AppManager.Instance.TelbetoStatus.CGSEnabled)
			{
				newRank = entry.rank;
			}
			else
			{
				newRank = entry.rank + rankOffset;
			}
			
            mainItem.Set("#" + newRank.ToString(),
                         entry.nickName,
                         entry.value.ToString(),
                         entry.playerId == AppManager.Instance.StorageManager.UserData.ID); 
        }
    }

    private void AddLeaderboardDivider()
    {
        GameObject newItem = (GameObject)Instantiate(LeaderboardItemDividerPrefab);
        
        if (newItem != null)
        {
            this.Table.AddItem(newItem);
        }
    }

    private void AddRankRewardItem(PrimeEventFinalStandings standing)
    {
        GameObject itemPrefab = this.RewardRankPrefab;
        // Standings with exactly two items use the two-item prefab when one is assigned, and all
        // others use RewardRankPrefab. Nothing is added if the chosen prefab is null.
        if (this.RewardRankTwoItemPrefab != null && standing.Items.Length == 2)
        {
            itemPrefab = this.RewardRankTwoItemPrefab;
        }
        
        if (itemPrefab != null)
        {
            GameObject newItem = (GameObject)Instantiate(itemPrefab);
            
            if(newItem != null)
            {       
                this.Table.AddItem(newItem);
                
                PrimeRankedRewardItem rankedRewardItem = newItem.GetComponent<PrimeRankedRewardItem>();
                
                if (rankedRewardItem != null)
                {
                    rankedRewardItem.Set(standing, PrimeRankedRewardItem.CreationSource.CompetePrimeMenu);
                }
            }
        }
    }
}
