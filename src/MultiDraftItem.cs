using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

/// <summary>
/// Store row for a multi-pick draft bundle: shows name, description, price and a currency-coloured
/// buy button, then buys and opens every pick in the bundle.
/// </summary>
public class MultiDraftItem : MonoBehaviour
{
    public UILabel name;
    public UILabel description;
    public UILabel price;
	
	public GameObject BuyButtonBlue; // drafts cost soft? use blue button
	public GameObject BuyButtonGreen; // drafts cost hard? use green button
	
	public GameObject HardCurrencyIcon;
	public GameObject SoftCurrencyIcon;
	
    private MultiDraft _md;
        
	private TransactionDefinition multiDraftPickTransactionDef;
	private PriceObjectCurrency[] multiDraftPickCurrencyObjs;
	private int multiDraftPickHardCost = 0;
	private int multiDraftPickSoftCost = 0;
	
	public GameObject[] draftIcons;
	
    private DialogMultiDraftSummary _summaryScreen = null;
	
	private ERosterPositionType rosterPos;
	private List<string> playerExclusionList = new List<string>();				  
	
    /// <summary>
    /// A null summaryScreen keeps any summary screen set by an earlier call, so it is not cleared
    /// by re-use.
    /// </summary>
    public void Set(MultiDraft md, DialogMultiDraftSummary summaryScreen = null)
    {
		if (summaryScreen != null)
		{
			_summaryScreen = summaryScreen;
		}
		
        _md = md;
		
		// Costs are cached here because the buy-complete analytics and the opening loop read them
		// later.
		multiDraftPickTransactionDef = _md.GetTransactionDefinition();
		multiDraftPickCurrencyObjs = multiDraftPickTransactionDef.CurrencyPriceObjects.ToArray();
		multiDraftPickSoftCost = PriceObjectCurrency.GetTotalCost(multiDraftPickCurrencyObjs, ECurrencyType.SOFT);
		multiDraftPickHardCost = PriceObjectCurrency.GetTotalCost(multiDraftPickCurrencyObjs, ECurrencyType.HARD);
		
        if (name != null)
            name.text = Strings.GetString(md.Name).ToUpper();
		
		SetIcons();
		
        if (description != null)
            description.text = Strings.GetString(md.Description);
		
        if (price != null)
        {
			// Hard cost wins the price label when both costs are set, but soft cost wins the
			// button choice below, so a mixed price shows the hard figure on a blue button.
			if (multiDraftPickHardCost > 0)
			{
				price.text = multiDraftPickHardCost.ToString();
			}					
			else if (multiDraftPickSoftCost > 0)
			{
				price.text = multiDraftPickSoftCost.ToString();
			}			
        }		
		
		// With both costs zero neither branch runs and the buttons and icons keep whatever state
		// they had.
		if(multiDraftPickSoftCost > 0) // drafts cost soft? use blue button
		{
			if(BuyButtonBlue != null)
			{
				if(SoftCurrencyIcon != null)
				{
					SoftCurrencyIcon.SetActive(true);
				}
				
				BuyButtonBlue.SetActive(true);
			}
			if(BuyButtonGreen != null)
			{
				BuyButtonGreen.SetActive(false);
			}
		}
		else if(multiDraftPickHardCost > 0) // drafts cost hard? use green button
		{
			if(BuyButtonGreen != null)
			{
				if(HardCurrencyIcon != null)
				{
					HardCurrencyIcon.SetActive(true);
				}
				
				BuyButtonGreen.SetActive(true);
			}
			if(BuyButtonBlue != null)
			{
				BuyButtonBlue.SetActive(false);
			}
		}
    }
	
	/// <summary>
	/// Shows one icon slot per icon name and hides the rest; for example 3 names and 5 slots
	/// activate slots 0 to 2.
	/// </summary>
	void SetIcons()
	{
		GameObject tmpIcon = null;
		
		List<string> iconNames = _md.GetIconNames();
		
		int iconNamesCount = iconNames.Count;
		
		int i = 0;
		
		UISprite sprite = null;
		
		for(int j = 0; j < draftIcons.Length; j++)
		{			
			// i runs one ahead of j, so i <= iconNamesCount holds exactly while j is a valid index
			// into iconNames.
			i++;
			
			tmpIcon = draftIcons[j];
			
			if(i <= iconNamesCount && tmpIcon != null)
			{
				sprite = tmpIcon.GetComponentInChildren<UISprite>();
				
				if (sprite != null)
				{
					tmpIcon.SetActive(true);
					sprite.spriteName = iconNames[j];
				}
				else
				{
					// A slot with no child sprite is hidden rather than shown blank.
					tmpIcon.SetActive(false);
				}				
			}
			else if (tmpIcon != null)
			{
				tmpIcon.SetActive(false);
			}
		}		
	}

    public void ClickAction()
    {
		// A rejected click proposal stops here, before the summary screen closes.
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
			return;

        if(_summaryScreen != null)
        {
            _summaryScreen.CloseAction();
        }
        
        OnMultiDraftBuy();
    }

    public void InfoAction()
    {
        OnMultiDraftInfo();
    }

    /// <summary>
    /// The info button runs the same buy path as a click, only without the click check or the
    /// summary close.
    /// </summary>
    private void OnMultiDraftInfo()
    {
		OnMultiDraftBuy();
    }

    public void OnMultiDraftBuy()
    {
		// Buying is refused up front unless every pack in the bundle can supply its full quantity,
		// so a purchase never leaves picks that cannot be opened.
		if(CanConsumeAllDraftedPlayersInTheMultiDraft()) // Check if the players in the multidraft have available slots in their inventory
		{
			AppManager.Instance.StorageManager.BuyMultiDraft(_md, OnMultiDraftBuyComplete);
		}		
		else
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup(true);
		}		
    }

	/// <summary>
	/// Returns true only if every pack resolves and has players for its quantity; one failure stops
	/// the loop and returns false. An empty pack list also returns false.
	/// </summary>
	private bool CanConsumeAllDraftedPlayersInTheMultiDraft() // Check if the players in the multidraft have available slots in their inventory
	{
		bool returnState = false;
		
		for(int i = 0; i < _md.DraftPickPacks.Items.Length; i++)
		{
			DraftPick open = (DraftPick) AppManager.Instance.StorageManager.Configuration.GetDraftPick(_md.DraftPickPacks.Items[i].DraftPickID);
			
			if(open != null)
			{
				if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(open, _md.DraftPickPacks.Items[i].Quantity, false))
				{
					returnState = true;
				}
				else
				{				
					returnState = false;
					break;
				}
			}
			else
			{
				returnState = false;
				break;	
			}
		}
		return returnState;
	}

    private void OnMultiDraftBuyComplete(bool success)
    {
        if (success)
        {
			// Only one currency is reported, hard taking priority, matching the price label.
			if (multiDraftPickHardCost > 0)
			{
				GameAnalytics.ReportCurrencySpentOnAnItem(true, multiDraftPickHardCost, _md.Name, "MultiDraft");
			}
			else if (multiDraftPickSoftCost > 0)
			{
				GameAnalytics.ReportCurrencySpentOnAnItem(false, multiDraftPickSoftCost, _md.Name, "MultiDraft");
			}
            OnMultiDraftOpen(); // open them
        }
    }
	
    void AddToExclusionList(string playerID)
    {
        if (playerExclusionList != null)
        {
			playerExclusionList.Add(playerID);
		}
	}

    /// <summary>
    /// Opens every pick just bought: draws players, records them, updates counters, then saves each
    /// dirty store once.
    /// </summary>
    private void OnMultiDraftOpen()
    {
		// Reset the player exclusion list
        playerExclusionList.Clear(); //  for the playerPool filter so that no duplicate player is clicked for acquisition during a multidraft
		
		// Reset the bought players container
		_md.BoughtPlayers.Clear();
		
		bool isFirstFewDraftPickLabelDirty = false;
		bool isRosterDirty = false;
		bool isUserStatDataDirty = false;
		
		for (int i = 0; i < _md.DraftPickPacks.Items.Length; i++)
		{
			DraftPick open = (DraftPick) AppManager.Instance.StorageManager.Configuration.GetDraftPick(_md.DraftPickPacks.Items[i].DraftPickID);
			
			if (open != null)
			{
				for (int j = 0; j < _md.DraftPickPacks.Items[i].Quantity; j++)
				{
					// Get the player from the buyable pool and then add it to the exclusion list
					PlayerData bought = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(open, playerExclusionList, false);
					
					_md.BoughtPlayers.Add(bought);
					AddToExclusionList(bought.ID);
					
					// The owned pick is removed as its player is drawn, so owned-pick counts match
					// the players added.
					AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Pop(open.ID); // open them
					// automatically put the player in the inactive list
					AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add(bought.ID);
					
					// if user opens the first 5 draft picks
					if(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter < 5)
					{
						AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter++;
						GameAnalytics.ReportUsersEarlyDraftPick(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter, open.Name, bought.ID, bought.OverallRating, bought.Firstname + " " + bought.Lastname);
						
						isFirstFewDraftPickLabelDirty = true;
					}
					
					// if user paid hard currency and successfuly opens the first 3 draft picks
					if(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter < 3 && multiDraftPickHardCost > 0)
					{
						AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter++;
						GameAnalytics.ReportUsersEarlyHardCurrencyDraftPick(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter, open.Name, bought.ID, bought.OverallRating, bought.Firstname + " " + bought.Lastname);    
						
						isFirstFewDraftPickLabelDirty = true;
					}
					
					
					// Add the opened draftpick to the users roster and get the roster position for use in the menu update
					bool newlyAcquiredPlayerIsOnRoster = AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam(bought.ID, out rosterPos);
					// The flag stays true once any player in the bundle lands on the roster.
					if (!isRosterDirty)
					{
						if (newlyAcquiredPlayerIsOnRoster)
						{
							isRosterDirty = true;
						}
					}
					
					// Check if the opened draftpick is a premium one and set the user stat data flag but save this later to avoid multiple saves
					if (open.IsPremium && !AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick)
					{
						AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick = true;
						
						if (!isUserStatDataDirty)
						{
							isUserStatDataDirty = true;
						}
					}
				}
			}
		}
		
		// Save the above dirty information
		
		AppManager.Instance.StorageManager.SaveInactivePlayersData();
		
		if (isFirstFewDraftPickLabelDirty)
		{
			AppManager.Instance.StorageManager.SaveMiscUserData();
		}
		
		if (isRosterDirty)
		{
			AppManager.Instance.StorageManager.SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(false); // Roster franchise could change and also the spending data tier
		}
		
		if (isUserStatDataDirty)
		{
			AppManager.Instance.StorageManager.SaveUserStatsData();
		}
		
		//Save the draft pick owned container		
		AppManager.Instance.StorageManager.SaveDraftPicksOwned(OnDraftPickOpenComplete);
    }

    private void OnDraftPickOpenComplete(bool success)
    {
		ShellManager.Instance.UpdateMenusAfterPlayerBought();
				
		ShellManager.Instance.ShowDialogMultiDraftAcquired(_md);
        
		// The network progress indicator is hidden even when the save fails, since success is not
		// checked.
		NetworkPopupsManager.Instance.HideNetworkProgress();
    }
}
