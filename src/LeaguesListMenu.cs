/*
 * Builds a scrollable list of joinable leagues for one reward-category tab and handles joining
 * them. Refresh chooses a four- or five-tab subheader: five tabs are used when any league offers a
 * mystery box that allows the user's division rank. It then adds one row for each league that
 * passes the tab, category and division filters. Join handlers check the entry fee, store the fee
 * details in fields and start the join. JoinLeagueCallback later reads those fields to report the
 * spend.
 */
using UnityEngine;

public class LeaguesListMenu : ShellMenu
{
	/// <summary>
	/// Tab filter: "GOLD", "PLAYER", "RING" or "MYSTERYBOX" keeps leagues whose first reward is of
	/// that kind; a null or empty value shows every league; any other text shows none.
	/// </summary>
	public string 			leagueCategory;
	public UIVTable			table;
	public GameObject		headerPrefab;
	public GameObject		leagueItemPrefab;

	public ShellHeader		fourTabsSubheader;
	public ShellHeader		fiveTabsSubheader;

	private ECurrencyType 	_currencyTypeUserPaidForMetric; // stash this away for when we get a success/fail callback about buying in
	/// <summary>
	/// The fee amount and league name are kept next to the currency type because JoinLeagueCallback
	/// receives only a success flag.
	/// </summary>
	private int 			_iEntryFeePaidForMetric;
	private string 			_leagueNameForMetric;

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
		base.Refresh();

		table.Clear();

		// Stops at the first reward whose mystery box allows the user's division rank within its
		// inclusive min–max range; the inner break only leaves the reward loop, so the outer check
		// ends the league loop too.
		bool hasMysteryRewards = false;
		foreach (LeagueConfig leagueConfig in AppManager.Instance.StorageManager.Configuration.LeagueConfigs.Leagues)
		{
			foreach (RewardData rewardData in leagueConfig.Rewards)
			{
				if (!string.IsNullOrEmpty(rewardData.MysteryBoxID))
				{
					MysteryBox mysteryBox = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID(rewardData.MysteryBoxID);
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank >= mysteryBox.MinLegalDivisionRank &&
						AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank <= mysteryBox.MaxLegalDivisionRank)
					{
						hasMysteryRewards = true;
						break;
					}
				}
			}
			if (hasMysteryRewards)
			{
				break;
			}
		}

		// If the matching subheader slot is unassigned, subHeader keeps whatever it already holds.
		if (hasMysteryRewards)
		{
			if (fiveTabsSubheader != null)
			{
				subHeader = fiveTabsSubheader;
			}
		}
		else
		{
			if (fourTabsSubheader != null)
			{
				subHeader = fourTabsSubheader;
			}
		}

		LeagueConfigs leagueConfigs = AppManager.Instance.StorageManager.Configuration.LeagueConfigs;
		// iterate through the range of league configurations...
		leagueConfigs.Leagues.Sort((LeagueConfig item1, LeagueConfig item2) => item1.SortIndex.CompareTo(item2.SortIndex));
		
		for (int iLeagueIndex = 0; iLeagueIndex < leagueConfigs.Leagues.Count; iLeagueIndex++)
		{
			// see if this league should be displayed on the tab we're currently seeing
			bool bShowingLeagueOnThisCategoryTypeTab = false;
			// Only the first reward decides the tab: a league whose Rewards[0] has HardCurrency 50
			// appears under GOLD even if its later rewards are rings.
			if (!string.IsNullOrEmpty(leagueCategory))
			{
				if (leagueCategory.Equals("GOLD") && leagueConfigs.Leagues[iLeagueIndex].Rewards[0].HardCurrency > 0)
				{
					bShowingLeagueOnThisCategoryTypeTab = true;
				}
				else if (leagueCategory.Equals("PLAYER") && !string.IsNullOrEmpty(leagueConfigs.Leagues[iLeagueIndex].Rewards[0].FreeAgentID))
				{
					bShowingLeagueOnThisCategoryTypeTab = true;
				}
				else if (leagueCategory.Equals("RING") && leagueConfigs.Leagues[iLeagueIndex].Rewards[0].ConsumableCount > 0)
				{
					bShowingLeagueOnThisCategoryTypeTab = true;
				}
				else if (leagueCategory.Equals("MYSTERYBOX") && leagueConfigs.Leagues[iLeagueIndex].Rewards[0].MysteryBoxCount > 0)
				{
					bShowingLeagueOnThisCategoryTypeTab = true;
				}
			}
			else
			{
				bShowingLeagueOnThisCategoryTypeTab = true;
			}

			if (bShowingLeagueOnThisCategoryTypeTab)
			{
				// only show competitive leagues that the user is eligible to play in
				if (leagueConfigs.Leagues[iLeagueIndex].Category.Equals("FAST") ||
				    leagueConfigs.Leagues[iLeagueIndex].Category.Equals("STANDARD"))
				{
					// Inclusive range check: with effective division 4, a league allowing 2 to 5
					// is shown and one allowing 5 to 8 is not. Leagues of any category other than
					// FAST or STANDARD are never listed.
					if (AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions() <= leagueConfigs.Leagues[iLeagueIndex].MaxProgressionDivisionAllowed &&
					    AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions() >= leagueConfigs.Leagues[iLeagueIndex].MinProgressionDivisionAllowed)
					{
						AddLeagueItem(leagueConfigs.Leagues[iLeagueIndex].ID);
					}
				}
			}
		}        
	}

	private void AddLeagueItem(string leagueTypeID)
	{
		// Each row is keyed in the table by its league ID, and the same ID is given to the row's
		// LeagueItem and used as the button message parameter.
		GameObject obj = (GameObject)Instantiate(leagueItemPrefab);
		if (obj != null)
		{
			table.AddItem(obj, leagueTypeID);                   // add the item to the proper place in the vtable

			LeagueItem leagueItem = obj.GetComponent<LeagueItem>();    // get the code that populates the item...
			if (leagueItem != null)
			{
				leagueItem.Set(leagueTypeID);							// and set the user data the item should be showing
			}

			// make sure buttons forward scroll events to this parent object
			ShellMenu.SetForwardEventsTarget(obj, table.gameObject);
			
			// if there is an action button in here, hook it up to us so we get its messages
			ShellMenu.SetButtonMessageTarget(obj, this.gameObject, leagueTypeID);			
		}
	}
	
	/// <summary>
	/// Receives the league ID as an object and casts it to string. Joins only when the league has a
	/// positive soft entry fee; with a fee of 0 this press does nothing.
	/// </summary>
	private void JoinSoftPressed(object leagueType)
	{
		string strLeagueID = (string)leagueType;

		if (!string.IsNullOrEmpty(strLeagueID))
		{
			Debug.Log("JOIN SOFT " + leagueType);

			LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(strLeagueID);
			if (leagueConfig != null && leagueConfig.EntryFeeSoftCurrency > 0)
			{
				// A balance equal to the fee is enough, so 100 soft against a fee of 100 joins;
				// otherwise the shortfall dialog is shown for soft currency only.
				if (AppManager.Instance.StorageManager.UserData.SoftCurrency >= leagueConfig.EntryFeeSoftCurrency)
				{
					string bucket = LeagueData.GetBucketForUser();
					// The metric fields are written before JoinLeague so the callback can report
					// what was paid.
					_currencyTypeUserPaidForMetric = ECurrencyType.SOFT;
					_iEntryFeePaidForMetric = leagueConfig.EntryFeeSoftCurrency;
					_leagueNameForMetric = leagueConfig.Name;
					AppManager.Instance.StorageManager.JoinLeague(strLeagueID, ECurrencyType.SOFT, bucket, JoinLeagueCallback);
				}
				else
				{
					ECurrencyType[] aTypes = { ECurrencyType.SOFT };
					ShellManager.Instance.ShowNotEnoughCurrencyDialog(aTypes);
				}
			}
		}
	}
	
	/// <summary>
	/// Same flow as JoinSoftPressed, but using the hard-currency fee and balance.
	/// </summary>
	private void JoinHardPressed(object leagueType)
	{
		string strLeagueID = (string)leagueType;
		if (!string.IsNullOrEmpty(strLeagueID))
		{
			Debug.Log("JOIN HARD " + leagueType);

			LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(strLeagueID);
			if (leagueConfig != null && leagueConfig.EntryFeeHardCurrency > 0)
			{
				if (AppManager.Instance.StorageManager.UserData.HardCurrency >= leagueConfig.EntryFeeHardCurrency)
				{
					string bucket = LeagueData.GetBucketForUser();
					_currencyTypeUserPaidForMetric = ECurrencyType.HARD;
					_iEntryFeePaidForMetric = leagueConfig.EntryFeeHardCurrency;
					_leagueNameForMetric = leagueConfig.Name;
					AppManager.Instance.StorageManager.JoinLeague(strLeagueID, ECurrencyType.HARD, bucket, JoinLeagueCallback);
				}
				else
				{
					ECurrencyType[] aTypes = { ECurrencyType.HARD };
					ShellManager.Instance.ShowNotEnoughCurrencyDialog(aTypes);
				}
			}
		}
	}
	
	/// <summary>
	/// Both store handlers ignore their flag and open the purchase dialog in the matching currency
	/// mode.
	/// </summary>
	private void ShowStoreSoft(bool success)
	{
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode, null);
	}
	
	private void ShowStoreHard(bool success)
	{
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, null);
	}

	/// <summary>
	/// On failure nothing happens. On success, the menus are updated before navigating to the
	/// compete leagues view; then the stored fee is reported, with the hard flag true only when the
	/// last join used hard currency.
	/// </summary>
	public void JoinLeagueCallback(bool bSuccess)
	{
		if (bSuccess)
		{
			ShellManager.Instance.UpdateMenusAfterLeaguesListChange();

			// push the user back to the compete leagues subhead after joining successfully
			ShellManager.Instance.CompeteLeaguesPressed();

			// report metric for joining, and how much it cost
			GameAnalytics.ReportCurrencySpentOnAnItem(_currencyTypeUserPaidForMetric == ECurrencyType.HARD, _iEntryFeePaidForMetric, _leagueNameForMetric, "League");
		}
	}
}
