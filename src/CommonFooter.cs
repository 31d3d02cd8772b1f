/*
 * Drives the shell's footer bar: it highlights the selected tab, shows the active user's name,
 * record, rank icon and uniform colours, and picks at most one help pointer to show. Init must run
 * first; it selects the first tab, creates the four help pointers through ShellManager and, on
 * supporting Android builds, spawns extra gifting and Amazon buttons beside the settings button.
 * Update then refreshes every label each frame once storage reports Ready, so changes to user data
 * appear without any explicit call. Button handlers forward to ShellManager and then select the
 * matching tab background by index.
 */
using UnityEngine;

public class CommonFooter : ShellMenu 
{
	/// <summary>
	/// Indexed in parallel with InactiveBackgrounds by tab, as the press handlers pass them: 0
	/// play, 1 team, 2 store, 3 stats, 4 settings, 5 compete.
	/// </summary>
	public GameObject[] ActiveBackgrounds;
	public GameObject[] InactiveBackgrounds;
	
	public BadgeItem SettingsBadge;

	public UILabel UserNameLabel;
	public UILabel WinsTitleLabel;
	public UILabel WinsNumberLabel;
	public UILabel LossesTitleLabel;
	public UILabel LossesNumberLabel;
	
	public UILabel UserFirstInitialLabel;
	public UISprite RankIconSprite;
	
	public UISprite HelmetBase;
	public UISprite HelmetBill;

	public Transform GameButtonHelpLocation;
	public Transform StoreButtonHelpLocation;
	public Transform ChangeNameHelpLocation;
	public Transform StatsButtonHelpLocation;
	
	/// <summary>
	/// Help pointers created in Init at the matching help locations; Update shows at most one of
	/// them.
	/// </summary>
	private GameObject helpItemGames;
	private GameObject helpItemStore;
	private GameObject helpItemChangeName;
	private GameObject helpItemStats;
	
	public GameObject CompeteButtonChosen;
	public GameObject CompeteButtonNotChosen;
	public GameObject CompeteButtonLocked;
	
	public GameObject GiftingGameObj;
	public UIButtonMessage GiftingButton;

	public GameObject AmazonGameCircleObj;
	public UIButtonMessage AmazonGameCircleButton;

	public override void Init()
	{
		base.Init();
		SetActiveBackground(0);
		
		helpItemGames = ShellManager.Instance.SetupHelpItem(GameButtonHelpLocation);
		helpItemStore = ShellManager.Instance.SetupHelpItem(StoreButtonHelpLocation);
		helpItemChangeName = ShellManager.Instance.SetupHelpItem(ChangeNameHelpLocation);
		// Keeps the change-name pointer at the help location's x and y but moves it to local z 1.
		helpItemChangeName.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
		helpItemStats = ShellManager.Instance.SetupHelpItem(StatsButtonHelpLocation);

		// The extra buttons are created only when the platform supports them; otherwise
		// GiftingGameObj and AmazonGameCircleObj keep whatever the inspector assigned.
		if(AAds_Wrapper.Instance.IsGiftingSupported)
		{
			InitGiftingButton();
		}

		if(AJavaTools.Properties.IsBuildAmazon() && Zenmetor.Plugins.ASocial.Amazon.IsSignedIn())
		{
			InitAmazonGameServiceButton();
		}
	}
	
	void Update () 
	{
		// Nothing is refreshed until storage is Ready, so the labels keep their previous text
		// while loading.
		if(AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
		{
			UserData activeUser = AppManager.Instance.StorageManager.UserData;
			
			if(UserNameLabel != null)
			{
				// A null name shows as empty text; any other name is shown in upper case.
				if(activeUser.Name != null)
				{
					UserNameLabel.text = activeUser.Name.ToUpper();
				}		
				else
				{
					UserNameLabel.text = string.Empty;
				}
			}
						
			if(WinsTitleLabel != null)
			{
				WinsTitleLabel.text = Zenmetor.Localization.Strings.GetString("WINS");
			}
			
			if(WinsNumberLabel != null)
			{
				// Concatenating with an empty string turns the count into text, so 12 wins shows
				// as "12".
				WinsNumberLabel.text = string.Empty+activeUser.UserStatData.OverallWins;
			}
			
			if(LossesTitleLabel != null)
			{
				LossesTitleLabel.text = Zenmetor.Localization.Strings.GetString("LOSSES");
			}
			
			if(LossesNumberLabel != null)
			{
				LossesNumberLabel.text = string.Empty+activeUser.UserStatData.OverallLosses;
			}
			
			if(RankIconSprite != null)
			{
				// The rank icon is left unchanged when no division matches the user's
				// DivisionRank.
				ProgressionDivision division = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(activeUser.UserProgressionData.DivisionRank);
				if(division != null)
				{
					RankIconSprite.spriteName = division.IconName;
				}
			}
			
			if(UserFirstInitialLabel != null)
			{
				string hexColor = activeUser.ActiveUniform.PrimaryLightColor;
				// A missing light colour falls back to a fixed hex string, so StringToColor always
				// gets input.
				if(hexColor == null)
				{
					hexColor = "0xffffff";	
				}
				Color32 color = UniformData.StringToColor(hexColor);
				UserFirstInitialLabel.color = color;

				// Only the first character is shown, upper-cased, so a name "sam" shows "S"; a
				// null or empty name clears the label.
				if(!string.IsNullOrEmpty(activeUser.Name))
				{
					UserFirstInitialLabel.text = string.Empty+activeUser.Name.Substring(0,1).ToUpper();
				}		
				else
				{
					UserFirstInitialLabel.text = string.Empty;
				}
			}
			
			// Both helmet parts take the uniform's dark colour, and they are tinted only when both
			// references are set.
			if(HelmetBase != null && HelmetBill != null)
			{
				string hexcolor = activeUser.ActiveUniform.PrimaryDarkColor;
				Color32 color = UniformData.StringToColor(hexcolor);
				HelmetBase.color = color;
				HelmetBill.color = color;
			}

			bool doesUserNeedBonusGameHelp = activeUser.DoesUserNeedBonusGameHelp();
			bool doesUserNeedDraftPickHelp = activeUser.DoesUserNeedDraftPickHelp();
			bool doesUserNeedMysteryBoxHelp = activeUser.DoesUserNeedMysteryBoxHelp();
			bool doesUserNeedFranchisePlayerHelp = activeUser.DoesUserNeedFranchisePlayerHelp();
			bool doesUserNeedChangeNameHelp = activeUser.DoesUserNeedChangeNameHelp();
			bool doesUserNeedCollectAchievementsHelp = activeUser.DoesUserNeedCollectAchievementsHelp();
			
			// The checks form a priority order: bonus game first, then the three store-related
			// needs, then change name, then achievements. So at most one pointer is visible, and
			// with no need all four are hidden.
			if(doesUserNeedBonusGameHelp)
			{
				if(helpItemGames != null){ helpItemGames.SetActive(true); }
				if(helpItemStore != null){ helpItemStore.SetActive(false); }
				if(helpItemChangeName != null){ helpItemChangeName.SetActive(false); }
				if(helpItemStats != null){ helpItemStats.SetActive(false); }
			}
			else if(doesUserNeedDraftPickHelp || doesUserNeedFranchisePlayerHelp || doesUserNeedMysteryBoxHelp)
			{
				if(helpItemStore != null){ helpItemStore.SetActive(true); }
				if(helpItemGames != null){ helpItemGames.SetActive(false); }
				if(helpItemChangeName != null){ helpItemChangeName.SetActive(false); }
				if(helpItemStats != null){ helpItemStats.SetActive(false); }
			}
			else if(doesUserNeedChangeNameHelp)
			{
				if(helpItemGames != null){ helpItemGames.SetActive(false); }
				if(helpItemStore != null){ helpItemStore.SetActive(false); }
				if(helpItemChangeName != null){ helpItemChangeName.SetActive(true); }
				if(helpItemStats != null){ helpItemStats.SetActive(false); }
			}
			else if(doesUserNeedCollectAchievementsHelp)
			{
				if(helpItemGames != null){ helpItemGames.SetActive(false); }
				if(helpItemStore != null){ helpItemStore.SetActive(false); }
				if(helpItemChangeName != null){ helpItemChangeName.SetActive(false); }
				if(helpItemStats != null){ helpItemStats.SetActive(true); }
			}
			else
			{
				if(helpItemGames != null){ helpItemGames.SetActive(false); }
				if(helpItemStore != null){ helpItemStore.SetActive(false); }
				if(helpItemChangeName != null){ helpItemChangeName.SetActive(false); }
				if(helpItemStats != null){ helpItemStats.SetActive(false); }
			}

			
			
			CompeteButtonLocked.SetActive(false);
						
			// The settings badge is refreshed each frame along with the rest of the footer.
			UpdateBadges();
		}
	}
	
	void OnNameTapped()
	{
		// The nickname dialog opens only when ShellManager accepts the click on this object's
		// collider.
		if(ShellManager.Instance.ProposeClick(gameObject.collider, 1))
		{
			ShellManager.Instance.ShowChangeNicknameDialog();
		}
	}
	
	void PlayPressed()
	{
		ShellManager.Instance.GamePressed(true);
		SetActiveBackground(0);
	}
	
	void TeamPressed()
	{
		ShellManager.Instance.TeamPressed();
		SetActiveBackground(1);
	}
	
	void CompetePressed()
	{
		// Compete stays closed for users in the Test group of an active LockCompeteUntilSemiPro
		// test while their DivisionRank is 0, and the early return also leaves the current tab
		// highlighted. If the test is missing or inactive, or the user is in another group, the
		// press goes through.
		ABTest test = AppManager.Instance.StorageManager.Configuration.ABTests.FindByName("LockCompeteUntilSemiPro");
		if(test != null && test.Active)
		{
			EABTestGroup group = AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID);
			if(group == EABTestGroup.Test)
			{
				if(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0) return;
			}
		}
	
		ShellManager.Instance.CompetePressed();
		SetActiveBackground(5);
	}
	
	void StorePressed()
	{
		ShellManager.Instance.StorePressed();
		SetActiveBackground(2);

		// Opening the store also requests content named store_launch through PlayHavenInterface.
		Zenmetor.PlayHavenInterface.ContentRequest("store_launch");
	}

	void StatsPressed()
	{
		ShellManager.Instance.StatsPressed();
		SetActiveBackground(3);
	}

	void SettingsPressed()
	{
		ShellManager.Instance.SettingsPressed();
		SetActiveBackground(4);
	}
	
	/// <summary>
	/// Every active background is hidden and every inactive one shown, then the pair at index is
	/// swapped, so only the chosen tab shows its active look. The index must be valid for both
	/// arrays; a null entry at that index is skipped.
	/// </summary>
	public void SetActiveBackground(int index)
	{
		// hide them all
		foreach(GameObject go in ActiveBackgrounds)
		{
			go.SetActive(false);
		}
		
		// show the inactive ones
		foreach(GameObject go in InactiveBackgrounds)
		{
			go.SetActive(true);
		}
		
		// reactivate the one we want
		if(ActiveBackgrounds[index] != null)
		{
			ActiveBackgrounds[index].SetActive(true);
		}
		
		// hide the inactive version of the one we want
		if(InactiveBackgrounds[index] != null)
		{
			InactiveBackgrounds[index].SetActive(false);
		}
	}
	
	private void UpdateBadges()
	{
		int notificationCount = 0;
		// Only the HelpShift notification count feeds the settings badge, and a count of 0 is
		// still passed to Set.
		notificationCount += Zenmetor.HelpShift.NotificationCount;
		
		if(SettingsBadge != null)
		{
			SettingsBadge.Set(notificationCount);
		}
	}


	private void InitGiftingButton()
	{
		// Expects a child named Panel that holds a SettingsButton; the new button is parented
		// under Panel and starts at the settings button's world position.
		Transform panel = transform.FindChild("Panel");
		Transform settingButton = panel.FindChild("SettingsButton");

		GiftingGameObj = (GameObject)Instantiate(Resources.Load("Android/AndroidGiftingButton"));
		GiftingGameObj.name = "AndroidGiftingButton";
		GiftingGameObj.layer = gameObject.layer;
		GiftingGameObj.transform.parent = panel;
		GiftingGameObj.transform.position = settingButton.position;	//Make sure the button is close to the settings button

		// The prefab's own UIPanel is removed, so the button has no panel of its own under the
		// footer's Panel.
		UIPanel panelComponent = GiftingGameObj.GetComponent<UIPanel>();
		if(panelComponent != null)
		{
			Destroy(panelComponent);
		}

		// Set it all back since they changed some of it when you change the parent
		GiftingGameObj.layer = settingButton.gameObject.layer;
		// Now move it where we want it
		GiftingGameObj.transform.position += new Vector3(315f,-82f,-1f);
		
		// Pointing the button's UIButtonMessage at this footer routes its message to this object's
		// handlers.
		GiftingButton = GiftingGameObj.GetComponent<UIButtonMessage>();
		GiftingButton.target = gameObject;
	}

	private void InitAmazonGameServiceButton()
	{
		// Same setup as InitGiftingButton, with the Amazon game service prefab and its own offset.
		Transform panel = transform.FindChild("Panel");
		Transform settingButton = panel.FindChild("SettingsButton");
		
		AmazonGameCircleObj = (GameObject)Instantiate(Resources.Load("Android/AndroidAmazonGameServiceButton"));
		AmazonGameCircleObj.name = "AndroidAmazonGameServiceButton";
		AmazonGameCircleObj.layer = gameObject.layer;
		AmazonGameCircleObj.transform.parent = panel;
		AmazonGameCircleObj.transform.position = settingButton.position;	//Make sure the button is close to the settings button
		
		UIPanel panelComponent = AmazonGameCircleObj.GetComponent<UIPanel>();
		if(panelComponent != null)
		{
			Destroy(panelComponent);
		}
		
		// Set it all back since they changed some of it when you change the parent
		AmazonGameCircleObj.layer = settingButton.gameObject.layer;
		// Now move it where we want it
		AmazonGameCircleObj.transform.position += new Vector3(418f,-85f,-1f);
		
		AmazonGameCircleButton = AmazonGameCircleObj.GetComponent<UIButtonMessage>();
		AmazonGameCircleButton.target = gameObject;
	}

	private void OnDestroy()
	{
		// Only the gifting button's UIButtonMessage component is destroyed here, not its
		// GameObject.
		Destroy(GiftingButton);
	}

	void onAndroidGiftingButtonClick()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		AAds_Wrapper.Instance.LaunchGifting();
	}

	void onAndroidAmazonGameServiceButtonClick()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();

		// The dialog opens only when ASocial_Wrapper reports that Android game services are signed
		// in; otherwise the tap just plays the click sound.
		if(ASocial_Wrapper.Instance.AndroidGameServices.IsSignedIn)
		{
			ShellManager.Instance.ShowAndroidGameServicesDialog();
		}
	}
}
