/*
 * Keeps the shell's top bar in step with the stored user data. Each frame, once storage is ready,
 * Update copies soft and hard currency and the upper-cased section name into the labels. It also
 * creates the help marker once and shows it when a pending help condition matches the current
 * section. Refresh hides the free-video button as soon as the user has any monetized count. Each
 * of the three button handlers first passes the click through ShellManager.ProposeClick and does
 * nothing if it is refused.
 */
using UnityEngine;

public class CommonHeader : ShellMenu 
{
	public UILabel SoftCurrency;
	public UILabel HardCurrency;
	public UILabel SectionName;

	/// <summary>
	/// Created lazily in Update by ShellManager.SetupHelpItem at MenuNavButtonHelpLocation; while
	/// that call returns null, it is tried again on the next frame.
	/// </summary>
	private GameObject helpItem ;
	
	public GameObject videoButton;
	public Transform MenuNavButtonHelpLocation;

	public override void Refresh()
    {
        // A count of 1 or more hides the video offer, and 0 or below shows it.
        if(AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
        { 
            videoButton.SetActive(false);
        }
        else
        { 
            videoButton.SetActive(true);
        }
		
	}

	private void Update()
	{
		// Nothing runs until storage reports Ready, so the labels keep whatever text they already
		// had while loading.
		if ( AppManager.Instance.StorageManager.State == StorageManagerState.Ready )
		{
			UserData ud = AppManager.Instance.StorageManager.UserData;
			if ( ud != null )
			{
				if ( SoftCurrency != null )
					SoftCurrency.text = ud.SoftCurrency.ToString();
				
				if ( HardCurrency != null )
					HardCurrency.text = ud.HardCurrency.ToString();
				
				if ( SectionName != null && ShellManager.Instance.SectionName != null )
					SectionName.text = ShellManager.Instance.SectionName.ToUpper();
			}
	
			// The help marker is set up even when UserData is null, because this runs before the
			// null check below returns.
			if ( helpItem == null )
				helpItem = ShellManager.Instance.SetupHelpItem(MenuNavButtonHelpLocation);
			
			if ( ud == null )
				return;
			
			//bonus game help
			bool  needBonusGameHelp = ud.DoesUserNeedBonusGameHelp();
			//first draft pick help
			bool needDraftPickHelp = ud.DoesUserNeedDraftPickHelp() ;	
			//first mystery box help
			bool needMysteryBoxHelp =	ud.DoesUserNeedMysteryBoxHelp();
			//first franchise player help
			bool needFranchisePlayerHelp = ud.DoesUserNeedFranchisePlayerHelp();
			//needs to change name
			bool needChangeNameHelp =ud.DoesUserNeedChangeNameHelp();
			//needs to collect something from achievements?
			bool needCollectAchievements =ud.DoesUserNeedCollectAchievementsHelp();

			
			// The branches are checked in order and the first match wins, and every one needs
			// SecondaryMenuOn. For example, with bonus-game and draft-pick help both pending, the
			// Store section shows the marker through the first branch and any other section shows
			// it through the second.
			if(needBonusGameHelp && ShellManager.Instance.SectionName == "Store" && ShellManager.Instance.SecondaryMenuOn)
			{
				if(  helpItem != null )
				helpItem.SetActive(true);
			}
			else if ((needDraftPickHelp|| needFranchisePlayerHelp || needMysteryBoxHelp) && ShellManager.Instance.SectionName != "Store" && ShellManager.Instance.SecondaryMenuOn)
			{
							if(  helpItem != null )
					helpItem.SetActive(true);
			}
			else if (needChangeNameHelp && ShellManager.Instance.SectionName == "Games"  && ShellManager.Instance.SecondaryMenuOn)
			{
					if(  helpItem != null )
						helpItem.SetActive(true);
			}
			else if (needCollectAchievements && ShellManager.Instance.SectionName != "Stats"  && ShellManager.Instance.SecondaryMenuOn)
			{
					if(  helpItem != null )
						helpItem.SetActive(true);
			}	
			else
			{	
				// No condition matched, so the marker is hidden on every frame until one does.
				if(  helpItem != null )
					helpItem.SetActive(false);
			}
		}
	}

 
	public void BuyHardCurrency() 
	{
		if(!ShellManager.Instance.ProposeClick(gameObject.collider,(int)UIButtonTracker.eTYPE.eTYPE_QUICKCLICK))
		{return;}	
	
		GameAnalytics.ReportAddCurrencyButtonClicked();
		AppManager.Instance.GameSoundManager.PlayUISlide();
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
	}

	public void BuySoftCurrency() 
	{
		if(!ShellManager.Instance.ProposeClick(gameObject.collider,(int)UIButtonTracker.eTYPE.eTYPE_QUICKCLICK))
		{return;}
		
		GameAnalytics.ReportAddCurrencyButtonClicked();
		AppManager.Instance.GameSoundManager.PlayUISlide();
		// Opens the purchase dialog in the same hard-currency mode as BuyHardCurrency.
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
	}

	public void WatchVideoForHardCurrency() 
	{
		if(!ShellManager.Instance.ProposeClick(gameObject.collider,(int)UIButtonTracker.eTYPE.eTYPE_QUICKCLICK))
		{return;}
		
		AppManager.Instance.GameSoundManager.PlayUIClick();
		// Bring up the video ad
		ShellManager.Instance.ShowDialogGetFreeStuff();
	}				
}
