/*
 * Builds and drives the start-new-game dialog. Setup clears the table and refills it in a fixed
 * order: header, invite, Facebook, random opponent, nickname and Google+ challenges, a second
 * header, then the two bonus-game rows. Rows the user may not start yet are greyed out but still
 * added. Each click handler must pass ShellManager.ProposeClick, usually closes the dialog, and
 * hands off to ShellManager or StorageManager with a callback in this class. The bonus-game flow
 * loops: an owned consumable is used, otherwise a purchase is offered whose success, or a later
 * currency top-up, leads back to the same Execute method.
 */
using UnityEngine;

public class DialogStartNewGame : UIDialog 
{
	/// <summary>
	/// Scene rows that Setup reparents into Table; Facebook, random and both sim rows are re-added
	/// on every Setup rather than instantiated.
	/// </summary>
	public GameObject RandomButton;
	public GameObject FullSimButton;
	public GameObject ShortSimButton;
	public GameObject FacebookButton;
	/// <summary>
	/// Overwritten with a fresh instance of the invite prefab on each Setup that passes the
	/// IsBuildAmazon check.
	/// </summary>
	public GameObject AppInviteButton;
	
	/// <summary>
	/// Row container; the order of AddItem calls in Setup is the order rows appear, so reordering
	/// those calls reorders the dialog.
	/// </summary>
	public UIVTable	  Table;
	/// <summary>
	/// Prefab cloned by AddChallengeUserButton, once per challenge row.
	/// </summary>
	public GameObject StartNewGameNicknameOrEmailButton;
	/// <summary>
	/// Prefab cloned by AddHeader for each section title.
	/// </summary>
	public GameObject StartGameHeader;

	
	// Bonus Game Button Stuff
	public GameObject FullSimButtonStart;
	/// <summary>
	/// Start and arrow are hidden when sim games are not allowed, while the icon is only ever
	/// switched on, so a disabled row keeps its icon.
	/// </summary>
	public GameObject FullSimButtonArrow;
	public GameObject FullSimButtonIcon;
	
	// Quick Bonus Game Button Stuff
	public GameObject ShortSimButtonStart;
	public GameObject ShortSimButtonArrow;
	public GameObject ShortSimButtonIcon;
	
	// Random Opponent Button Stuff
	public GameObject RandomButtonStart;
	public GameObject RandomButtonArrow;
	public GameObject RandomButtonIcon;

	// New Localization Variables
	public UILabel FacebookName;
	public UILabel FacebookDescription;
	public UILabel FacebookStartLabel;
	
	public UILabel RandomName;
	public UILabel RandomDescription;
	public UILabel RandomStartLabel;
	
	public UILabel BonusName;
	public UILabel BonusDescription;
	public UILabel BonusStartLabel;
	
	public UILabel QuickBonusName;
	public UILabel QuickBonusDescription;
	public UILabel QuickBonusStartLabel;
	
	//Help Stuff
	public Transform StartNewGameHelpLocation;
	/// <summary>
	/// Created once by Setup and then shown or hidden every frame by Update; the null check in
	/// Setup stops a second help item being made on repeat calls.
	/// </summary>
	public GameObject helpItem;
	
	/// <summary>
	/// Set by the two purchase methods of each flow just before BuyConsumablePack, and read in the
	/// buy callbacks to pick the price, currency type and top-up mode. Short and full flows share
	/// this one field, so it reflects whichever purchase started last.
	/// </summary>
	private bool bBonusGamePurchaseUsingAlternatePrice;
	
	public void Setup(System.Action callback)
	{
		// Clearing first keeps repeated Setup calls from stacking duplicate rows, since every
		// branch below adds rows unconditionally.
		Table.Clear();
		
		//add header
		AddHeader(Zenmetor.Localization.Strings.GetString("FIND AN OPPONENT"));
		
		// New Localization Things
		if (FacebookName != null)
		{
			FacebookName.text = Zenmetor.Localization.Strings.GetString("FACEBOOK");
		}
		if (FacebookDescription != null)
		{
			FacebookDescription.text = Zenmetor.Localization.Strings.GetString("Connect with your Facebook friends and play!");
		}
		if (FacebookStartLabel != null)
		{
			FacebookStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
		}
				
		//add app invite button
		if (!AJavaTools.Properties.IsBuildAmazon())
		{
			// Resources.Load returns null when the path is missing, so the cast and null check
			// skip the row instead of failing later.
			AppInviteButton = (GameObject)Instantiate(Resources.Load("Android/AndroidAppInviteButton"));
			if (AppInviteButton != null)
			{
				AppInviteButton.name = "AndroidAppInviteButton";
				// Layer and parent are copied from the Facebook row so the clone renders and lays
				// out with the other rows; FacebookButton must be assigned even when its own row
				// is skipped below.
				AppInviteButton.layer = FacebookButton.gameObject.layer;
				AppInviteButton.transform.parent = FacebookButton.transform.parent;
				// Messages from this button are sent to the dialog's own gameObject, where the
				// handlers of this class live.
				AppInviteButton.GetComponent<UIButtonMessageWithParam>().target = base.gameObject;

				// The prefab must contain children named TitleLabel, PlayLabel and
				// DescriptionLabel, or FindChild returns null and the chained GetComponent throws.
				AppInviteButton.transform.FindChild("TitleLabel").GetComponent<UILabel>().text = Zenmetor.Localization.Strings.GetString("INVITE FRIENDS");
				AppInviteButton.transform.FindChild("PlayLabel").GetComponent<UILabel>().text = Zenmetor.Localization.Strings.GetString("Start");
				AppInviteButton.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = Zenmetor.Localization.Strings.GetString("Send your friends a FREE $10 value Welcome Pack & compete TODAY!");
				
				Table.AddItem(AppInviteButton,null);
			}
		}
		
		// Users logged in by Email get no Facebook row; Device and any other login type do.
		if(AppManager.Instance.StorageManager.GetLoginType() != StorageManagerLoginType.Email)
		{
			Table.AddItem(FacebookButton, null);
			SetForwardEventsTarget(FacebookButton, Table.gameObject);
		}
		
		//add random opponant button
		if (AppManager.Instance.StorageManager.UserData.AllowedToStartRandomOpponentGame())
		{
			// New Localization Things
			if (RandomName != null)
			{
				RandomName.text = Zenmetor.Localization.Strings.GetString("RANDOM OPPONENT");			
			}
			if (RandomDescription != null)
			{
				RandomDescription.text = Zenmetor.Localization.Strings.GetString("We'll find a game or two for you automatically.");
			}
			if (RandomStartLabel != null)
			{
				RandomStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
			}
			if (RandomButtonStart != null)
			{
				RandomButtonStart.SetActive(true);
			}
			if (RandomButtonArrow != null)
			{
				RandomButtonArrow.SetActive(true);
			}
			if (RandomButtonIcon != null)
			{
				RandomButtonIcon.SetActive(true);
			}
			// Enabled path: the row is added with its labels set and its start, arrow and icon
			// visible.
			Table.AddItem(RandomButton, null);
			SetForwardEventsTarget(RandomButton, Table.gameObject);
		}
		else
		{				
			// New Localization Things
			if (RandomName != null)
			{
				RandomName.text = Zenmetor.Localization.Strings.GetString("RANDOM OPPONENT");						
				// Disabled path: grey name, red description, empty start label and hidden start
				// and arrow mark the row as blocked. It is still added, so StartRandomGame must
				// recheck permission when clicked.
				RandomName.color = Color.gray;
			}
			if (RandomDescription != null)
			{
				string tmp = Zenmetor.Localization.Strings.GetString("Finish other Random Opponent games in progress");
				// The limit only appears if the localized string contains a {0} placeholder. A
				// stray brace in a translation would make string.Format throw.
				RandomDescription.text = string.Format(tmp, UserData.MAX_SIMULTANEOUS_ACTIVE_RANDOM_OPPONENT_GAMES);
				RandomDescription.color = Color.red;
			}
			if (RandomStartLabel != null)
			{
				RandomStartLabel.text = string.Empty;
			}
			if (RandomButtonStart != null)
			{
				RandomButtonStart.SetActive(false);
			}
			if (RandomButtonArrow != null)
			{
				RandomButtonArrow.SetActive(false);
			}
			Table.AddItem(RandomButton, null);
			SetForwardEventsTarget(RandomButton, Table.gameObject);
		}	
		
		//add challenge stuff
		AddChallengeUserButton(Zenmetor.Localization.Strings.GetString("NICKNAME"),Zenmetor.Localization.Strings.GetString("Play a friend by entering their team nickname."), true, ChallengeByNickname);
		// The Google+ row appears only when the Telbeto login is not Facebook and IsBuildAmazon is
		// false.
		if(zenmetor.Telbeto.Telbeto.Instance.loginType != zenmetor.Telbeto.LoginType.FACEBOOK && !AJavaTools.Properties.IsBuildAmazon()){
			AddChallengeUserButton(Zenmetor.Localization.Strings.GetString("GOOGLE+"),Zenmetor.Localization.Strings.GetString("Play a friend from Google+."), true, StartGameWithGoogle);
		}
		
		//add Quick game stuff
		AddHeader(Zenmetor.Localization.Strings.GetString("PLAY RIGHT NOW"));
		// One permission check governs both bonus rows: either both are playable or both are
		// greyed with the same red message.
		if (AppManager.Instance.StorageManager.UserData.AllowedToStartSimGame())
		{
			
			// New Localization Things
			if (BonusName != null)
			{
				BonusName.text = Zenmetor.Localization.Strings.GetString("BONUS GAME");
			}
			if (BonusDescription != null)
			{
				BonusDescription.text = Zenmetor.Localization.Strings.GetString("Play a full 9-inning game with no waiting!");
			}
			if (BonusStartLabel != null)
			{
				BonusStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
			}
			if (FullSimButtonStart != null)
			{
				FullSimButtonStart.SetActive(true);
			}
			if (FullSimButtonArrow != null)
			{
				FullSimButtonArrow.SetActive(true);
			}
			if (FullSimButtonIcon != null)
			{
				FullSimButtonIcon.SetActive(true);
			}
			Table.AddItem(FullSimButton, null);
			SetForwardEventsTarget(FullSimButton, Table.gameObject);
			
			// New Localization Things
			if (QuickBonusName != null)
			{
				QuickBonusName.text = Zenmetor.Localization.Strings.GetString("QUICK BONUS GAME");
			}
			if (QuickBonusDescription != null)
			{
				QuickBonusDescription.text = Zenmetor.Localization.Strings.GetString("Jump to the 9th inning, then play with no wait!");
			}
			if (QuickBonusStartLabel != null)
			{
				QuickBonusStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
			}
			if (ShortSimButtonStart != null)
			{
				ShortSimButtonStart.SetActive(true);
			}
			if (ShortSimButtonArrow != null)
			{
				ShortSimButtonArrow.SetActive(true);
			}
			if (ShortSimButtonIcon != null)
			{
				ShortSimButtonIcon.SetActive(true);
			}
			// The help marker is created only on the enabled path and only while the user still
			// needs bonus-game help.
			if (AppManager.Instance.StorageManager.UserData.DoesUserNeedBonusGameHelp() && helpItem == null)
			{
				helpItem = ShellManager.Instance.SetupHelpItem(StartNewGameHelpLocation);
			}
			Table.AddItem(ShortSimButton, null);
			SetForwardEventsTarget(ShortSimButton, Table.gameObject);
		}
		else
		{
			// New Localization Things
			if (BonusName != null)
			{
				BonusName.text = Zenmetor.Localization.Strings.GetString("BONUS GAME");
				BonusName.color = Color.gray;
			}
			if (BonusDescription != null)
			{
				BonusDescription.text = Zenmetor.Localization.Strings.GetString("Finish other Bonus Games or Playoffs in progress");
				BonusDescription.color = Color.red;
			}					
			if (BonusStartLabel != null)
			{
				BonusStartLabel.text = string.Empty;
			}
			if (FullSimButtonStart != null)
			{
				FullSimButtonStart.SetActive(false);
			}
			if (FullSimButtonArrow != null)
			{
				FullSimButtonArrow.SetActive(false);
			}
			// As with the random row, the disabled full and quick rows remain clickable entries,
			// which is why FullSimAction and ShortSimAction re-test AllowedToStartSimGame.
			Table.AddItem(FullSimButton, null);
			SetForwardEventsTarget(FullSimButton, Table.gameObject);
			
			// New Localization Things
			if (QuickBonusName != null)
			{
				QuickBonusName.text = Zenmetor.Localization.Strings.GetString("QUICK BONUS GAME");
				QuickBonusName.color = Color.gray;
			}
			if (QuickBonusDescription != null)
			{
				QuickBonusDescription.text = Zenmetor.Localization.Strings.GetString("Finish other Bonus Games or Playoffs in progress");
				QuickBonusDescription.color = Color.red;
			}
			if (QuickBonusStartLabel != null)
			{
				QuickBonusStartLabel.text = string.Empty;
			}
			if (ShortSimButtonStart != null)
			{
				ShortSimButtonStart.SetActive(false);
			}
			if (ShortSimButtonArrow != null)
			{
				ShortSimButtonArrow.SetActive(false);
			}
			Table.AddItem(ShortSimButton, null);
			SetForwardEventsTarget(ShortSimButton, Table.gameObject);
		}
	}
	
	void Update()
	{	
		if (helpItem != null)
		{		
			// Polled every frame, so the marker hides as soon as the user data says help is no
			// longer needed, with no explicit call from the bonus flow.
			helpItem.SetActive(AppManager.Instance.StorageManager.UserData.DoesUserNeedBonusGameHelp());
		}
	}
	
	public void ChallengeByEmail(string email)
	{
		// Every public action starts with this gate and does nothing when it returns false.
		if(!ShellManager.Instance.ProposeClick(collider, 1))
			return;
	
		// The dialog closes before the login check, so even a null email under a non-Device login
		// ends with the dialog closed and no request sent.
		Close();
		
		//email field can be empty only if logged in as email (forgot login)
		if(AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
		{
			// Device-login users cannot be matched by email; they are sent to email registration
			// instead of a match request.
			ShellManager.Instance.ShowEmailRegistrationDialog();
		}
		else if(email != null)
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			// The progress popup shown here is hidden in OnNicknameOrEmailMatch on every path.
			AppManager.Instance.StorageManager.EmailMatch(email, OnNicknameOrEmailMatch);
		}
	}
	
	public void ChallengeByNickname(string nickname)
	{
		if(!ShellManager.Instance.ProposeClick(collider, 1))
			return;
		
		Close();
		
		if(nickname != null)
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			// Nickname matching shares OnNicknameOrEmailMatch with the email path; a null nickname
			// just closes the dialog.
			AppManager.Instance.StorageManager.NicknameMatch(nickname, OnNicknameOrEmailMatch);
		}
	}
	
	public void OnNicknameOrEmailMatch(StartGameParams pars)
	{
		// Hidden first so the popup clears on null, success and error alike; LoadActiveGame's own
		// callback hides it again.
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(pars == null)
		{
			Debug.Log("Should not happen...");
		}
		else if(!pars.Error)
		{
			// Stored in the field as well as passed on, because a failed load's retry in
			// ReloadGameForGameplay needs the same metadata later.
			_currentMetaData = pars.GameData.ToMetaData();
						
			// Success hands off to OnLoadGameplay, which either enters gameplay or offers a retry.
			AppManager.Instance.StorageManager.LoadActiveGame(_currentMetaData, OnLoadGameplay);
		}
		else
		{
			Debug.Log("ERROR: " + pars.ErrorDescription);
			ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
		}
	}
	
	private void OnLoadGameplay(bool success)
	{	
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if (success)
		
		{
			Loading.LoadGameplay();					
		}
		else
		{
			// Let's show them an error Dialog... and see if they want to try again
			NetworkPopupsManager.Instance.ShowNetworkRetry(ReloadGameForGameplay);
		}
	}
	
	private void ReloadGameForGameplay()
	{
		// Relies on _currentMetaData set by the last successful match; a retry after a different
		// match reuses that newer value.
		ShellManager.Instance.LoadGameForGameplay(_currentMetaData);
	}
	
	GameMetaData _currentMetaData;
	
	/// <summary>
	/// Clones the challenge prefab, appends it to Table and configures it. The action passed in is
	/// handed to the row's Setup, so it must take one string even when, as with
	/// StartGameWithGoogle, the value is ignored.
	/// </summary>
	private void AddChallengeUserButton(string label, string description, bool bNickname, System.Action<string> action)
	{
		GameObject btn = (GameObject)Instantiate(StartNewGameNicknameOrEmailButton);
		if (btn != null)
		{
			Table.AddItem(btn, null);
			
			StartNewGameNicknameOrEmail comp = btn.GetComponent<StartNewGameNicknameOrEmail>();
			
			bool showSocialMediaText = false;
			
			// Social-media text is shown only for a non-nickname row while the user is on a Device
			// login.
			if(!bNickname && AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device){
				showSocialMediaText = true;
			}
			
			comp.Setup(label, description, bNickname, showSocialMediaText, action);
			
			SetForwardEventsTarget(btn, this.Table.gameObject);
		}
	}
	
	public void StartRandomGame()
	{	
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		// Rechecked because the greyed random row still sits in the table and can be clicked.
		if(AppManager.Instance.StorageManager.UserData.AllowedToStartRandomOpponentGame())
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			// The dialog closes right after the request; OnFindRandomMatch either loads the found
			// game or hides the progress popup.
			AppManager.Instance.StorageManager.FindRandomMatch(OnFindRandomMatch);
			Close();
		}
	}
	
	public void StartGameWithNickname()
	{
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		// Opens the separate challenge dialog in nickname mode and then closes this one.
		ShellManager.Instance.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.NICKNAME);
		Close();
	}
	
	void OnStartGame()
	{
		ShellManager.Instance.RefreshMainMenu();
	}
	
	public void PlayoffAction()
	{
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		// onStartPlayoffGame only refreshes the main menu; closing happens straight away without
		// waiting for it.
		ShellManager.Instance.StartPlayoffGame(onStartPlayoffGame);
		Close();

	}
	
	public void OnAppInvite()
	{
		Debug.Log("DBG - DialogStartNewGame:OnAppInvite()");
		// Unlike the other actions, this opens the invite dialog without the ProposeClick gate and
		// without closing this dialog.
		ASocial_Wrapper.Instance.AppInvites.ShowAppInviteDialog();
	}
	
	public void StartGameWithFacebook()
	{
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		Close();
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		
		//connect to Facebook first
		if(AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
		{
			ShellManager.Instance.FacebookConnect(true);
		}
		
		//start game with Facebook friend (inside!)
		else
			ShellManager.Instance.StartGameWithFacebookFriend();
	}
	
	public void StartGameWithEmail()
	{
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
				
		// Opens the email challenge dialog; this dialog is left open.
		ShellManager.Instance.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.EMAIL);
	}
	
	public void CancelAction()
	{
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
	
	public void ShortSimAction()
	{
		// This is the Bonus Game - Short Sim Action
		
		Debug.Log("Short Sim Action Pressed");
		
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		// Rechecked because the disabled quick-bonus row is still clickable.
		if(AppManager.Instance.StorageManager.UserData.AllowedToStartSimGame())
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			
			ExecuteShortSimAction();
		}
	}
	
	/// <summary>
	/// Re-entry point for the quick-bonus flow, called from the click handler, after a purchase
	/// succeeds and after a currency top-up. Each call re-reads the owned count, so a completed
	/// purchase leads to UseConsumable, and a still-empty inventory shows the buy popup again.
	/// </summary>
	public void ExecuteShortSimAction()
	{
		// This is executed after a Bonus Game consumable is available to the user
		// Either they had one or just purchased one

		// Use the Consumable, if available
		// Else bring up In Game buy Screen
		
		if (AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
		{
			// Use the Consumable
			AppManager.Instance.StorageManager.UseConsumable("Bonus Game", OnUseBonusGameForShortSim);
		}
		else
		{
			// Bring up the In Game UI to buy another
			ConsumablePack consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
			if (consumablePack != null)
			{
				string message = Zenmetor.Localization.Strings.GetString("You currently don't have any Bonus Games!");
				
				// Any currency type other than SOFT is treated as hard here: a SOFT pack gives
				// false, every other value gives true.
				bool bPriceIsHardCurrency = (consumablePack.PriceCurrencyType == ECurrencyType.SOFT) ? false : true;
				bool bInFlowAltPriceIsHardCurrency = (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.SOFT) ? false : true;
				
				// The popup offers two prices, standard and in-flow alternate, wired to the two
				// purchase methods; the null slot gets no handler.
				ShellManager.Instance.ShowBuyInGameFlowOuterShellPopup(message, consumablePack.GetPriceForUser(), bPriceIsHardCurrency, consumablePack.GetInFlowAlternativePriceForUser(), bInFlowAltPriceIsHardCurrency, PurchaseBonusGameAndUseForShortSim, null, PurchaseBonusGameAndUseForShortSimUsingAlternatePrice);
				
			}
		}

		// Runs on every path, whether a consumable was used, the popup shown or no pack was found.
		if(controller != null)
		{
			controller.Dismiss();
		}
		

	}
	
	/// <summary>
	/// Standard-price purchase; the flag is cleared before buying so the callback reports and tops
	/// up using the standard price.
	/// </summary>
	public void PurchaseBonusGameAndUseForShortSim()
	{
		ConsumablePack consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		if (consumablePack != null)
		{
			this.bBonusGamePurchaseUsingAlternatePrice = false;
			AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyABonusGameToUseForShortSim, true, false);
		}
	}
	
	public void PurchaseBonusGameAndUseForShortSimUsingAlternatePrice()
	{
		ConsumablePack consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		if (consumablePack != null)
		{
			this.bBonusGamePurchaseUsingAlternatePrice = true;
			// Alternate-price purchase; the fourth argument follows the flag, true here and false
			// in the standard version.
			AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyABonusGameToUseForShortSim, true, true);
		}
	}
	
		/// <summary>
		/// On success the pack is looked up again for analytics, which assumes
		/// GetConsumablePackForOneItemForAGivenCategory still finds the pack it found at purchase
		/// time.
		/// </summary>
		public void OnBuyABonusGameToUseForShortSim(bool success)
	{
		if (success)
		{
			// Calls the Execute method again, now expected to find the bought consumable and use
			// it.
			ExecuteShortSimAction();

			// Account for it in game analytics
			ConsumablePack consumablePack = null;
			consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
			
			int price = consumablePack.GetPriceForUser();
			bool bWasHardCurrency = (consumablePack.PriceCurrencyType == ECurrencyType.HARD) ? true : false;
			if (this.bBonusGamePurchaseUsingAlternatePrice)
			{
				// Example: a pack priced 5 HARD with an alternate of 500 SOFT, bought at the
				// alternate price, is reported as soft currency with price 500.
				price = consumablePack.GetInFlowAlternativePriceForUser();
				bWasHardCurrency = (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD) ? true : false;
			}
			
			GameAnalytics.ReportCurrencySpentOnAnItem(bWasHardCurrency, price, consumablePack.Name, RewardsManager.GetInternalNameForRewardType(RewardType.BonusGame));
		}
		else
		{
			// It wasn't successful -- meaning they might of not had enough currency to buy from the store
			// which means we should show them the purchase in app currency screen
			if (this.bBonusGamePurchaseUsingAlternatePrice)
			{
				ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode, this.OnShowPurchaseCurrencyDialogForShortSim);
			}
			else
			{
				ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, this.OnShowPurchaseCurrencyDialogForShortSim);
			}
		}
	}
	
	private void OnShowPurchaseCurrencyDialogForShortSim(bool success)
	{
		if (success)
		{
			// Rather then repeat the text, let's just try it against
			ExecuteShortSimAction();
		}
	}
	
	
		/// <summary>
		/// Full-sim twin of OnBuyABonusGameToUseForShortSim; it differs only in re-entering
		/// ExecuteFullSimAction and in the callback it gives the currency dialog.
		/// </summary>
		public void OnBuyABonusGameToUseForFullSim(bool success)
	{
		if (success)
		{
			ExecuteFullSimAction();
			
			// Account for it in game analytics
			ConsumablePack consumablePack = null;
			consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
			
			int price = consumablePack.GetPriceForUser();
			bool bWasHardCurrency = (consumablePack.PriceCurrencyType == ECurrencyType.HARD) ? true : false;
			if (this.bBonusGamePurchaseUsingAlternatePrice)
			{
				price = consumablePack.GetInFlowAlternativePriceForUser();
				bWasHardCurrency = (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD) ? true : false;
			}
			
			GameAnalytics.ReportCurrencySpentOnAnItem(bWasHardCurrency, price, consumablePack.Name, RewardsManager.GetInternalNameForRewardType(RewardType.BonusGame));
		}
		else
		{
			// It wasn't successful -- meaning they might of not had enough currency to buy from the store
			// which means we should show them the purchase in app currency screen
			if (this.bBonusGamePurchaseUsingAlternatePrice)
			{
				ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode, this.OnShowPurchaseCurrencyDialogForFullSim);
			}
			else
			{
				ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, this.OnShowPurchaseCurrencyDialogForFullSim);
			}
		}
	}
	
	private void OnShowPurchaseCurrencyDialogForFullSim(bool success)
	{
		if (success)
		{
			// Rather then repeat the text, let's just try it against
			ExecuteFullSimAction();
		}
	}

	
	public void FullSimAction()
	{
		// This is the Bonus Game Action
		
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		// Rechecked because the greyed full-bonus row is still clickable.
		if(AppManager.Instance.StorageManager.UserData.AllowedToStartSimGame())
		{
			
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			
			Debug.Log("Full Sim Action Pressed");
			
			ExecuteFullSimAction();
		}
	}
	
	/// <summary>
	/// Full-sim re-entry point with the same owned-count test, price flags and Dismiss step as
	/// ExecuteShortSimAction, ending in StartFullSimGame on use.
	/// </summary>
	public void ExecuteFullSimAction()
	{
		// This is executed after a Bonus Game consumable is available to the user
		// Either they had one or just purchased one
		
		// Use the Consumable, if available
		// Else bring up In Game buy Screen
		
		if (AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
		{
			// Use the Consumable
			AppManager.Instance.StorageManager.UseConsumable("Bonus Game", OnUseBonusGameForFullSim);
		}
		else
		{
			// Bring up the In Game UI to buy another
			ConsumablePack consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
			if (consumablePack != null)
			{
				string message = Zenmetor.Localization.Strings.GetString("You currently don't have any Bonus Games!");
				
				bool bPriceIsHardCurrency = (consumablePack.PriceCurrencyType == ECurrencyType.SOFT) ? false : true;
				bool bInFlowAltPriceIsHardCurrency = (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.SOFT) ? false : true;
				
				ShellManager.Instance.ShowBuyInGameFlowOuterShellPopup(message, consumablePack.GetPriceForUser(), bPriceIsHardCurrency, consumablePack.GetInFlowAlternativePriceForUser(), bInFlowAltPriceIsHardCurrency, PurchaseBonusGameAndUseForFullSim, null, PurchaseBonusGameAndUseForFullSimUsingAlternatePrice);
				
			}
		}

		if(controller != null)
		{
			controller.Dismiss();
		}		
	
	}
	
	public void PurchaseBonusGameAndUseForFullSim()
	{
		ConsumablePack consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		if (consumablePack != null)
		{
			// Clears the shared price flag before buying so OnBuyABonusGameToUseForFullSim reports
			// and tops up with the standard price.
			this.bBonusGamePurchaseUsingAlternatePrice = false;
			AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyABonusGameToUseForFullSim, true, false);
		}		
	}
	
	public void PurchaseBonusGameAndUseForFullSimUsingAlternatePrice()
	{
		ConsumablePack consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		if (consumablePack != null)
		{
			// Sets the shared flag so the callback reports the alternate price and opens the
			// soft-currency top-up on failure.
			this.bBonusGamePurchaseUsingAlternatePrice = true;
			AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyABonusGameToUseForFullSim, true, true);
		}		
	}
	
	public void OnUseBonusGameForShortSim(bool success)
	{
		if (success)
		{
			// The tried-a-bonus-game stat is set and saved only the first time; later uses skip
			// the save.
			if (!AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame)
			{
				AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame = true;
				AppManager.Instance.StorageManager.SaveUserStatsData(null);
			}
						
			// This progress popup stays up on success; OnStartSimGame hides it only on null or
			// error, leaving the success path to the game load.
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			ShellManager.Instance.RefreshMainMenu();
			GameAnalytics.ReportConsumableUsed(true, false, false, false);
			ShellManager.Instance.StartShortSimGame(OnStartSimGame);
		}
	}
	
	public void OnUseBonusGameForFullSim(bool success)
	{
		if (success)
		{
			if (!AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame)
			{
				AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame = true;
				AppManager.Instance.StorageManager.SaveUserStatsData(null);
			}
			
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			ShellManager.Instance.RefreshMainMenu();
			GameAnalytics.ReportConsumableUsed(true, false, false, false);
			// Same sequence as the quick version except for the sim start call.
			ShellManager.Instance.StartFullSimGame(OnStartSimGame);
		}
	}
	
	public void OnFindRandomMatch(GameData gameData)
	{	
		// A null game means no opponent yet; the menu refresh shows the pending request and the
		// progress popup is cleared. A found game loads with the popup still showing.
		if(gameData != null)
		{
			Debug.Log("Found random opponent to play, loading the game...");
			ShellManager.Instance.LoadGameForGameplay(gameData.ToMetaData());
		}
		else
		{
			Debug.Log("Waiting for an opponent.");
			ShellManager.Instance.RefreshMainMenu();
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}
	
	//start simulation game
	public void OnStartSimGame(StartGameParams pars)
	{
		// Null and error both hide the progress popup; only the error case also shows a message
		// dialog.
		if(pars == null)
		{	
			Debug.Log("Should not happen...");
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
		else if(!pars.Error)
		{
			ShellManager.Instance.LoadGameForGameplay(pars.GameData.ToMetaData());
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			Debug.Log("ERROR: " + pars.ErrorDescription);
			ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
		}
	}
	
	public void onStartPlayoffGame(GameData gameData)
	{
		Debug.Log("Started Playoff Game");
		ShellManager.Instance.RefreshMainMenu();
	}
	
	/// <summary>
	/// Clones the header prefab, appends it at the current end of Table, and sets its title.
	/// </summary>
	private void AddHeader(string title)
	{
		GameObject btn = (GameObject)Instantiate(StartGameHeader);
		if (btn != null)
		{
			Table.AddItem(btn, null);
			
			StartGameHeader comp = btn.GetComponent<StartGameHeader>();
			
			comp.Set(title);
			
			SetForwardEventsTarget(btn, Table.gameObject);
		}
	}
	
	/// <summary>
	/// The string parameter exists only to match AddChallengeUserButton's action type and is not
	/// read.
	/// </summary>
	public void StartGameWithGoogle(string stub){
		if(!ShellManager.Instance.ProposeClick(collider, 1))
		{
			return;
		}
		
		Close();
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		
		//connect to Google first
		if(AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
		{
			ADebug.Log("DBG --> trying to connect with google");
			ShellManager.Instance.GoogleConnect(true);
		}
		
		//start game with Google friend
		else {
			ADebug.Log("DBG --> trying to start game with google friend");
			ShellManager.Instance.StartGameWithGoogleFriend();
		}
	}
}
