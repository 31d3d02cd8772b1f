using System;
using System.Collections;

using System.Collections.Generic;
using System.Linq;

using Zenmetor.Localization;
using Zenmetor.Plugins.ASocial;

using UnityEngine;

using Zenmetor.SoundManager;

using Facebook;
using Facebook.MiniJSON;

using AJavaTools;

using zenmetor.Telbeto;

public class ShellManager : MonoBehaviour {

	public static ShellManager Instance;

	private float lastClickTime = -1;

	public Transform popupsRoot;
	public ControlStateController slidingController;
	public GameObject MainScreenMask;
	public bool SecondaryMenuOn;

	public string SectionName;
	public string ScreenName;

	private ShellMenu				 activeMenu;
	private ShellHeader			  activeHeader;
    private ShellHeader              activeSubHeader;

	public int currentTeamMenu;
	
	private bool isLoading = true;
	
	public bool IsLoading()
	{
		return isLoading;
	}
	private Collider lastClickCollider;

	public Collider blockInputCollider;

	public CommonFooter	  sideMenu;

	public ShellMenu		 mainMenu;
	public ShellMenu		 settingsMenu;

	public ShellMenu		 teamPitchersMenu;
	public ShellMenu		 teamBattersMenu;
	public GameObject	  teamSwapDialog;
	public ShellMenu		 teamCustomizeMenu;
	public ShellMenu		 teamUpgradesMenu;
	public ShellMenu		 teamStatusMenu;

	public GameObject	  debugDialogPrefab;

	public ShellMenu		 consumablesMenu;

	public ShellMenu		 draftPicksMenu;
	public ShellMenu		 eliteDraftPicksMenu;
	public ShellMenu			storeUpgradesMenu;
	public ShellMenu			storeUniformsMenu;
	public ShellMenu		 storeFranchiseMenu;
	public ShellMenu		 storeFreeAgentsMenu;

	public ShellMenu		 competePrimeMenu;
	public ShellMenu		 leaguesInProgressMenu;
	public ShellMenu		 leaguesRingMenu;
	public ShellMenu		 leaguesPlayerMenu;
	public ShellMenu		 leaguesGoldMenu;
	public ShellMenu		 leaguesMysteryMenu;
	public ShellMenu		competeTournamentsMenu;

	public ShellMenu			leadersScreen;

	public ShellHeader	 teamHeader;
	public ShellHeader	 storeHeader;
	public ShellHeader	 statsHeader;
	
	public ShellHeader	 competeHeader;
	public ShellHeader leaguesSubHeader;
	public ShellHeader  leagues4TabSubHeader;

	public ShellMenu	   commonHeader;

	public ShellMenu	 statsGamesMenu;
	public ShellMenu	 statsTeamMenu;
    public ShellMenu     statsBattersMenu;
    public ShellMenu     statsPitchersMenu;
    public ShellMenu     statsAchievementsMenu;

	public GameObject	challengeUserDialogPrefab;
	public GameObject	changeNicknameDialogPrefab;
	
	public GameObject	createEmailAccountPrefab;
	public GameObject	emailLoginPrefab;

	public GameObject	startNewGameDialogPrefab;
	public GameObject	showProgressionInfoDialogPrefab;
	public GameObject	facebookFriendSelectDialogPrefab;
	public GameObject	notificationDialogPrefab;

	public GameObject	notEnoughCurrencyDialogPrefab;
	public GameObject	notEnoughFranchiseCoinsDialogPrefab;
	public GameObject	notEnoughFranchiseSlotsDialogPrefab;
	public GameObject	notEnoughRingsDialogPrefab;
    public GameObject    notEnoughEnergyDialogPrefab;

    public GameObject    playerInfoDialogPrefab;

    public GameObject    purchaseCurrencyDialogPrefab;

	public GameObject	errorMessagePrefab;
	
	public GameObject	draftPickDialogPrefab;

	public GameObject	noPlayersAvailableDialogPrefab;
	public GameObject	priorStandingsDialogPrefab;

	public GameObject	consumeablePurchasedPrefab;
	public GameObject	uniformPurchasedPrefab;
	public GameObject	upgradePurchasedPrefab;
	public GameObject	achievementRewardCollectedPrefab;
	
	public GameObject	playerAcquiredPrefab;

	public GameObject	dialog2ChoicesPrefab;
	public GameObject   dialogAreYouSurePrefab;
	public GameObject   dialogAboutPrefab;
	public GameObject   dialogBuyInGameFlowPrefab;
	public GameObject   dialogLoginStreakPrefab;
	public GameObject 	dialogLoginStreakEndedPrefab;
	public GameObject 	tieredSpenderIntroPrefab;	
	public GameObject   eliteDraftPicksIntroPrefab;
	public GameObject   mysteryBoxIntroPrefab;
	public GameObject 	dialogMerchOnSalePrefab;
	public GameObject	dialogCVAdsConfirmation;
	public GameObject 	tieredSpenderInfoPrefab;
	public GameObject	dialogLeagueUpdatePrefab;
	public GameObject	leagueInfoDialogPrefab;
	public GameObject	leagueChatDialogPrefab;

	public GameObject	helpItemPrefab;
	[NonSerialized]
	public List<HelpItemVisibilityManager>	helpItemVisibilityList = new List<HelpItemVisibilityManager>();
	[NonSerialized]
	public List<GameObject>	helpItemInstanceList = new List<GameObject>();

	public GameObject	dialogGetFreeStuffPrefab;
	public GameObject	dialogFreeStuffAwardedPrefab;
	public GameObject	dialogFBAwardPrefab;
	public GameObject   mysteryBoxInfoPrefab;
	public GameObject   mysteryBoxPopupPrefab;
	public GameObject dialogThreePlayerSetsPrefab;
	public GameObject dialogMultiDraftPickPrefab;
	public GameObject dialogMultiDraftSummaryPrefab;
	public GameObject dialogPositionDraftPicksPrefab;

	float				LEAGUE_UPDATES_INTERVAL	= 30f;
	float				GAME_UPDATES_INTERVAL	= 10f;

	public GameObject				googleFriendSelectDialogPrefab;
	public GameObject	fanRewardsFullItemPrefab;
	public GameObject	fanRewardsMiniItemPrefab;

	public GameObject	welcomeCodeItemPrefab;

	public GameObject		forgotEmailPasswordDialogPrefab;
	public GameObject		changeEmailPasswordDialogPrefab;

	public GameObject		dialogSinglePlayerTournamentInfoPrefab;

	public GameObject	dialogNewFeaturesPrefab;

	public GameObject	franchisePlayerDialogPrefab;
	public GameObject	dialogProgressionBumpUpPrefab;
	public GameObject	dialogProgressionBumpUpRewardsSummaryPrefab;

	public GameObject dialogPrimeEventIntroductionPrefab;
	public GameObject dialogPrimeEventCompletePrefab;

	public GameObject dialogPrimeProgressInfoDialogPrefab;

	public GameObject dialogWelcomeCodePrefab;

	public GameObject dialogRewardsGeneric;

	private static int RETRY_COUNT = 3;
	
	void Awake()
	{
		if( Instance == null )
		{
			Instance = this;
		}
		else
		{
			GameObject.DestroyImmediate( gameObject );
		}
	}
	
	public UILabel MenuLocation;
	
	public ShellMenu ActiveMenu{
		get{ return activeMenu;}
	}

	public static int numberOfLaunches;

	public SwipeDownHelpItem	swipeDownHelpItem;

	public DailyChallengeData[]	dailyChallengesData;

	public Zenmetor.SoundManager.ISoundEffectInstance music;
	bool bSurpressSecondaryMenuSound = false;
	bool inTransition;

	TieredSpenderEvent _TieredSpenderEventActive = null;
	PrimeEventState    _previousPEState;
	ItemSale			_ItemSaleActive = null;

	float nextLeagueUpdateTime;
	
	float nextGameUpdateTime;

	public bool bUpdateMenusForDraftPickAwarded;
	public string strRewardQuantityAndText;
	
	IEnumerator Start()
	{

		++numberOfLaunches;
		
		slidingController.BringInImmediate();
		
		SetActiveEvents();
		
		commonHeader.Init();
		//side menu
		InitMenu( sideMenu );
		yield return null;

		//main hub
		InitMenu( mainMenu );
		yield return null;
		
		InitMenu( leadersScreen );
		yield return null;

		//team
		InitMenu( teamPitchersMenu );
		yield return null;
		InitMenu( teamBattersMenu );
		yield return null;
		InitMenu( teamCustomizeMenu );
		yield return null;
		InitMenu( teamUpgradesMenu );
		yield return null;
		InitMenu( teamStatusMenu);
		yield return null;

		//store
		InitMenu( draftPicksMenu );
		yield return null;
		InitMenu( eliteDraftPicksMenu );
		yield return null;
		InitMenu( storeFreeAgentsMenu);
		yield return null;
		InitMenu( storeFranchiseMenu);
		yield return null;
		InitMenu( storeUpgradesMenu );
		yield return null;
		InitMenu( storeUniformsMenu);
		yield return null;

		//stats
		InitMenu( statsGamesMenu );
		yield return null;
		InitMenu( statsTeamMenu );
		yield return null;
		InitMenu( statsBattersMenu );
		yield return null;
		InitMenu( statsPitchersMenu );
		yield return null;
        InitMenu(statsAchievementsMenu);
        yield return null;

		//settings
		InitMenu(settingsMenu);
		yield return null;
		
		InitHeader( teamHeader );
		yield return null;
		InitHeader( storeHeader );
		yield return null;
		InitHeader( statsHeader );
		yield return null;

		//compete
		InitHeader( competeHeader );
		yield return null;
		InitHeader( leaguesSubHeader );
		yield return null;
		InitHeader( leagues4TabSubHeader );
		yield return null;
		InitMenu( leaguesInProgressMenu );
		yield return null;
		InitMenu( leaguesRingMenu );
		yield return null;
		InitMenu( leaguesPlayerMenu );
		yield return null;
		InitMenu( leaguesGoldMenu );
		yield return null;
		InitMenu( leaguesMysteryMenu );
		yield return null;
		InitMenu( competeTournamentsMenu );
		yield return null;
		InitMenu( competePrimeMenu );
		yield return null;

		UserData userData = AppManager.Instance.StorageManager.UserData;

		// start with main screen
		GamePressed(false);
		// bring it in
		activeMenu.Controller.BringInImmediate();
		
		yield return null;

		commonHeader.Refresh();
		
		
		if (numberOfLaunches == 1) {
			//we have just logged in, increase the number of logins
			if(userData!=null && userData.MiscUserData!=null){
			userData.MiscUserData.OverallLogins++;
			}
			
			if(userData!=null && userData.UserStatData!=null && userData.UserStatData.HasTriedTutorial){			
				if (userData.HasMonetizedCount == 0 || ADebug.IsBuildDebug()) {
					Zenmetor.PlayHavenInterface.ContentRequest ("game_launch");
				}
			}
			
			//if this is the first time play, report it
			if (userData == null || userData.UserStatData == null || !userData.UserStatData.HasTriedTutorial) {
			    GameAnalytics.ReportTutorialStarted ();
			}
			
			if (AppManager.Instance.StorageManager.UserData.PrimeEventData != null && 
				(AppManager.Instance.StorageManager.UserData.PrimeEventData.State == PrimeEventState.Started) &&
				(AppManager.Instance.StorageManager.UserData.PrimeEventData.Score > 0)) {
				AppManager.Instance.StorageManager.GetEventLeaderboardEntries (AppManager.Instance.StorageManager.UserData.PrimeEventData, OnGetLeaderboardEntries);
			}
			
		} else {
			bool videAdShown = false;
			
			if (!videAdShown)
			{
			    if (userData.HasMonetizedCount == 0)
			        Zenmetor.PlayHavenInterface.ContentRequest ("after_inning");
			    else
			        Zenmetor.PlayHavenInterface.ContentRequest ("after_inning_vgp");
			
			    AppManager.Instance.ShowInterstitial ("after_inning");
			}
		}
		
		
		music = SoundManager.Instance.GetEffect("MenuMusic").SpawnInstance();
		music.Play();

		bool progressionBumpUpDialogShown = false;
		bool franchiseDialogShown = false;
		if ( AppManager.Instance.StorageManager.UserData.UserQualifiesForProgressionBumpUp()  )
			{
				ShowProgressionBumpUpDialog();
				progressionBumpUpDialogShown = true;
			}
		else
		{ 
			int k;
			for (k = 0; k < userData.FranchiseRosterData.Players.Count; k++)
			{
				
				if (userData.FranchiseRosterData.Players[k].GamesLeft == 1)
				{
					if (userData.MiscUserData.FranchisePlayerRunningOutLastID == null ||
		 			userData.MiscUserData.FranchisePlayerRunningOutLastID != userData.FranchiseRosterData.Players[k].ID || 
					AppManager.Instance.StorageManager.CurrentDateTime() - userData.MiscUserData.FrachisePlayerRunningOutLastShown > TimeSpan.FromHours(1))
					{
						ShowFranchisePlayerDialog(userData.FranchiseRosterData.Players[k], UpdateMiscellaneousDialogRelatedData );	
						franchiseDialogShown = true;						
						userData.MiscUserData.FranchisePlayerRunningOutLastID = 
							userData.FranchiseRosterData.Players[k].ID;
						userData.MiscUserData.FrachisePlayerRunningOutLastShown = 
							AppManager.Instance.StorageManager.CurrentDateTime();
						AppManager.Instance.StorageManager.SaveMiscUserData( null );
						break;
					}
						
				}
			}		
		} 
		if(AppManager.Instance.StorageManager.UserData.AllowedToStartDailyChallenge())
		{
			GetDailyChallenges();
		}
		if( !franchiseDialogShown && !progressionBumpUpDialogShown )
		{
			UpdateMiscellaneousDialogRelatedData();
		}		
		nextLeagueUpdateTime = Time.realtimeSinceStartup + LEAGUE_UPDATES_INTERVAL;
		nextGameUpdateTime = Time.realtimeSinceStartup + GAME_UPDATES_INTERVAL;

		isLoading = false;
		
		CustomAndroidUtils.Instance.SendQueries();
		googleFriendSelectDialogPrefab = Resources.Load("Android/GoogleFriends/GoogleFriendSelect") as GameObject;
	}
	
	public void GetDailyChallenges()
	{
		if(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData== null)
		{
			AppManager.Instance.StorageManager.UserData.UserDailyChallengeData = new UserDailyChallengeData();
		}
		
		if(AppManager.Instance.StorageManager.CurrentDateTime().Subtract(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.ActiveDay).TotalHours >=
           24 || AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items == null || 
           AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count  == 0)
		{
			UserData user = AppManager.Instance.StorageManager.UserData;
			
			AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.ActiveDay = AppManager.Instance.StorageManager.CurrentStartDateTimePT();
			
			if(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items == null)
			{
				AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items = new List<UserDailyChallengeEventData>();
			}
			
			dailyChallengesData = new DailyChallengeData[3];
			PopulateDailyChallenges(user,0);
			PopulateDailyChallenges(user,1);
			PopulateDailyChallenges(user,2);
			mainMenu.SetupMiscVariables();
			AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(user.UserDailyChallengeData, delegate(bool success) {
				if (!success) {
					Debug.LogError("Couldn't save dailyChallenge");
				}
			});
		}
		else
		{
			dailyChallengesData = new DailyChallengeData[3];
			
			if(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items!= null)
			{
				for (int j=0; j<AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count; j++)
				{
					string id = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items[j].ID;
					dailyChallengesData[j] = AppManager.Instance.StorageManager.DailyChallengeList.GetByID(id);
				}
			}
		}
	}
	
	private void PopulateDailyChallenges(UserData user, int slot)
	{
		if(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items!=null && AppManager.Instance.StorageManager.DailyChallengeList != null)
		{
			dailyChallengesData[slot] = AppManager.Instance.StorageManager.DailyChallengeList.GetValidChallengeForUserAtSlot(user,slot);

			if(dailyChallengesData[slot] == null)
			{
				
				AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items = null;
				return;
			}
			UserDailyChallengeEventData challenge = new UserDailyChallengeEventData();
			challenge.Complete = false;
			challenge.Count = 0;
			challenge.ID = dailyChallengesData[slot].ID;
			challenge.iTimesUserTriedToCollectReward = 0;
			challenge.RewardCollected = false;
			challenge.Slot = dailyChallengesData[slot].Slot;
			if(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count < slot + 1)
			{
				AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Add(challenge);
				GameAnalytics.ReportNewDailyChallengeAvailable (challenge.ID);
			}
			else
			{
				AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items[slot] = challenge;
				GameAnalytics.ReportNewDailyChallengeAvailable (challenge.ID);
			}
		}
	}

	private void UpdateMetaDailyChallengeUpgrades(EUpgradeCategory category)
	{
		if(dailyChallengesData!=null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData!=null)
		{
			bool bTargetMet = false;
			for(int i=0; i<dailyChallengesData.Length; i++)
			{
				if(dailyChallengesData[i] == null) continue;
				bool bSatisfiesTarget = false;
				UserDailyChallengeEventData challenge = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.GetChallengeByID(dailyChallengesData[i].ID);
				
				if(!challenge.Complete && dailyChallengesData[i].GetObjectiveType() == Objective.ObjectiveType.Meta)
				{
					
					if(dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeAny)
					{
						//User purchased an upgrade
						bSatisfiesTarget = true;
					}
					else if(category == EUpgradeCategory.BaseCoach || category == EUpgradeCategory.HittingCoach || category == EUpgradeCategory.Trainer)
					{
						if(dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyOffensiveUpgradeAny)
						{
							//Offensive upgrades bought
							bSatisfiesTarget = true;
						}
						else
						{
							switch(category)
							{
							case EUpgradeCategory.BaseCoach:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeBaseCoach;
								break;
							case EUpgradeCategory.HittingCoach:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeHittingCoach;
								break;
							case EUpgradeCategory.Trainer:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeTrainer;
								break;
							}
						}
					}
					else
					{
						if(dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyDefensiveUpgradeAny)
						{
							//Defensive upgrades bought
							bSatisfiesTarget = true;
						}
						else
						{

							switch(category)
							{
							case EUpgradeCategory.CatcherArm:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeCatcherArm;
								break;
							case EUpgradeCategory.InfieldHands:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeInfieldHands;
								break;
							case EUpgradeCategory.OutfieldArms:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeOutfieldArms;
								break;
							case EUpgradeCategory.OutfieldHands:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradeOutfieldHands;
								break;
							case EUpgradeCategory.PitchCalling:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradePitchCalling;
								break;
							case EUpgradeCategory.PitchingCoach:
								bSatisfiesTarget = dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyUpgradePitchingCoach;
								break;
							}
						}
					}
					
					if(bSatisfiesTarget)
					{
						challenge.UpdateChallenge(1, dailyChallengesData[i].GetMaxAmount(dailyChallengesData[i].GetTargetType()));
						bTargetMet = true;
					}
				}
			}
			
			if(bTargetMet)
			{
				AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData, null);
			}	
		}
	}
	
	public void UpdateMetaDailyChallengeDraftPicks(DraftPick draftPick, List<string> playerExclusionList)
	{
		if(dailyChallengesData!=null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData!=null)
		{
			bool bTargetMet = false;
			for(int i=0; i<dailyChallengesData.Length; i++)
			{
				if(dailyChallengesData[i] == null) continue;
				bool bSatisfiesTarget = false;
				UserDailyChallengeEventData challenge = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.GetChallengeByID(dailyChallengesData[i].ID);
				
				if(!challenge.Complete && dailyChallengesData[i].GetObjectiveType() == Objective.ObjectiveType.Meta)
				{
					if(dailyChallengesData[i].GetTargetType() == Requirement.TargetType.TradeInactives)
					{
						// user just used an draft pick to swap out inactives
						bSatisfiesTarget = (playerExclusionList != null);
					}
					else
					{	
						switch(draftPick.ID)
						{
						case "NumberOneDraftPick":
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyOpenNumber1Pick);
							break;
						case "FirstRoundDraftPick":
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyOpen1stRoundPick);
							break;
						case "SecondRoundDraftPick":
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyOpen2ndRoundPick);
							break;
						case "LateRoundDraftPick":
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyOpenLateRoundPick);
							break;
						case "CatcherDraftPick":
						case "FirstBaseDraftPick":
						case "SecondBaseDraftPick":
						case "ThirdBaseDraftPick":
						case "ShortstopDraftPick":
						case "OutfieldDraftPick":
						case "StartingPitcherDraftPick":
						case "ReliefPitcherDraftPick":
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.BuyPositionalDraft);
							break;
						}
					}
					
					if(bSatisfiesTarget)
					{
						challenge.UpdateChallenge(1, dailyChallengesData[i].GetMaxAmount(dailyChallengesData[i].GetTargetType()));
						bTargetMet = true;
					}
				}
			}
			
			if(bTargetMet)
			{
				AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData, null);
			}
		}
	}
	
	public void UpdateMetaDailyChallengePlayGame(GameMetaData gameInfo)
	{
		if(dailyChallengesData!=null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData!=null)
		{
			bool bTargetMet = false;
			for(int i=0; i<dailyChallengesData.Length; i++)
			{
				if(dailyChallengesData[i] == null) continue;
				bool bSatisfiesTarget = false;
				UserDailyChallengeEventData challenge = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.GetChallengeByID(dailyChallengesData[i].ID);
				
				if(!challenge.Complete && dailyChallengesData[i].GetObjectiveType() == Objective.ObjectiveType.Meta)
				{
					switch(gameInfo.Matchup)
					{
					case MatchType.RandomOpponent:
						bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.PlayRandomGame);
						break;
					case MatchType.Simulation:
						if(gameInfo.Inning < 5)
						{
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.PlayBonusGame);
						}
						else
						{
							bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.PlayQuickBonusGame);
						}
						break;
					}
					
					if(bSatisfiesTarget)
					{
						challenge.UpdateChallenge(1, dailyChallengesData[i].GetMaxAmount(dailyChallengesData[i].GetTargetType()));
						bTargetMet = true;
					}
				}
			}
			
			if(bTargetMet)
			{
				AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData, null);
			}
		}
	}
	
	public void UpdateMetaDailyChallengeBuyHardCurrency(CurrencyPack pack)
	{
		if(dailyChallengesData!=null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData!=null)
		{
			bool bTargetMet = false;
			for(int i=0; i<dailyChallengesData.Length; i++)
			{
				if(dailyChallengesData[i] == null) continue;
				bool bSatisfiesTarget = false;
				UserDailyChallengeEventData challenge = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.GetChallengeByID(dailyChallengesData[i].ID);
				
				if(!challenge.Complete && dailyChallengesData[i].GetObjectiveType() == Objective.ObjectiveType.Meta)
				{
					switch(pack.Cost)
					{
					case "4.99":
						bSatisfiesTarget = (dailyChallengesData[i].GetTargetType() == Requirement.TargetType.Buy499GoldPack);
						break;
					}
					
					if(bSatisfiesTarget)
					{
						challenge.UpdateChallenge(1, dailyChallengesData[i].GetMaxAmount(dailyChallengesData[i].GetTargetType()));
						bTargetMet = true;
					}
				}
			}
			
			if(bTargetMet)
			{
				AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData, null);
			}
		}
	}
	
	public void UpdateMetaDailyChallengeByTarget(Requirement.TargetType targetChange)
	{
		if(dailyChallengesData!=null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData!=null)
		{
			bool bTargetMet = false;
			for(int i=0; i<dailyChallengesData.Length; i++)
			{
				if(dailyChallengesData[i] == null) continue;
				
				UserDailyChallengeEventData challenge = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.GetChallengeByID(dailyChallengesData[i].ID);
				if(challenge == null)
				{
					continue;
				}
				if(!challenge.Complete && dailyChallengesData[i].GetObjectiveType() == Objective.ObjectiveType.Meta && dailyChallengesData[i].GetTargetType() == targetChange)
				{
					challenge.UpdateChallenge(1, dailyChallengesData[i].GetMaxAmount(dailyChallengesData[i].GetTargetType()));
					bTargetMet = true;
				}
			}
			
			if(bTargetMet)
			{
				AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData, null);
			}
		}
	}

	void OnDestroy()
	{
		
	}

	
	void InitMenu( ShellMenu menu )
	{
		if( menu != null )
		{
			if (menu.Controller != null) {
				menu.Controller.BringInImmediate();
			}
			
			UpdateChildAnchors( menu.gameObject );
			menu.Init();
			
			if (menu.Controller != null) {
				menu.Controller.DismissImmediate();
			}
			
			if(AJavaTools.Properties.IsBuildAmazon() && SystemInfo.deviceModel.Equals("Amazon KFARWI") && SystemInfo.graphicsDeviceName.Equals("PowerVR Rogue Han") )
			{
				if(menu.name.Equals("StoreUpgradesMenu") || menu.name.Equals("TeamUpgradesMenu"))
				{
					
					foreach(Transform child in menu.transform.GetChild(1).GetChild(0).GetChild(0))
					{
						if(child.name.Equals("UpgradeItem(Clone)"))
						{
							if(child.Find("Shines")!=null)
							{
								child.FindChild("Shines").gameObject.SetActive(false);	
							}
							if(child.Find("Level Sections").transform.FindChild("UpgradeNextBar").GetComponent<TweenAlpha>()!=null)
							{
								child.Find("Level Sections").transform.FindChild("UpgradeNextBar").GetComponent<TweenAlpha>().enabled = false;
							}
						}
					}
				}
			}
		}
	}

	void InitHeader( ShellHeader menu )
	{
		if( menu != null )
		{
			UpdateChildAnchors( menu.gameObject );
			menu.Init();
			
			if (menu.Controller != null) {
				menu.Controller.DismissImmediate();
			}
		}
	}

	void UpdateChildAnchors( GameObject root )
	{
		UIAnchor[] anchors = root.GetComponentsInChildren< UIAnchor >( true );
		
		for( int i=0; i< anchors.Length; ++i )
		{
			anchors[i].Awake();
			anchors[i].Start();
			anchors[i].enabled = false;
		}
	}

	void BringInImmediate( ShellMenu menu )
	{
		if( menu != null )
		{
			if (menu.Controller != null)
			{
				menu.Controller.BringInImmediate( false );
			}
			
			menu.Init();
		}
	}

	void DismissImmediate( ShellMenu menu )
	{
		if( menu != null )
		{
			if (menu.Controller != null)
			{
				menu.Controller.DismissImmediate();
			}
		}
	}

	void BringInImmediate( ShellHeader menu )
	{
		if( menu != null )
		{
			if (menu.Controller != null)
			{
				menu.Controller.BringInImmediate( false );
			}
			
			menu.Init();
		}
	}

	void DismissImmediate( ShellHeader menu )
	{
		if( menu != null )
		{
			if (menu.Controller != null)
			{
				menu.Controller.DismissImmediate();
			}
		}
	}

	void Update()
	{
		if( inTransition )
		{
			if( activeMenu.Controller == null || activeMenu.Controller.State == ControlStateController.ControlState.Active )
			{
				inTransition = false;
				blockInputCollider.enabled = false;
			}
		}


		if( AppManager.Instance.StorageManager.State == StorageManagerState.NetworkProblem )
		{
			NetworkPopupsManager.Instance.ShowNetworkRetry(OnRetry);
			AppManager.Instance.StorageManager.Stop();
		}
        
		if( AppManager.Instance.StorageManager.State != StorageManagerState.Ready )
		{
			return;
		}

		if( isLoading )
		{	
			return;
		}
		
		if( Time.realtimeSinceStartup > nextLeagueUpdateTime )
		{
			nextLeagueUpdateTime = Time.realtimeSinceStartup + LEAGUE_UPDATES_INTERVAL;
			AppManager.Instance.StorageManager.RefreshLeagues( null );
		}

		if( Time.realtimeSinceStartup > nextGameUpdateTime )
		{
			nextGameUpdateTime = Time.realtimeSinceStartup + GAME_UPDATES_INTERVAL;
			AppManager.Instance.StorageManager.RefreshGameList( null );
		}
		
		if( AppManager.Instance.StorageManager.RefreshNeeded )
		{
			UpdateMenusAfterGamesListChange();
		}
		
		if (_TieredSpenderEventActive != null) {
			_TieredSpenderEventActive = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
			if (_TieredSpenderEventActive == null) {
				AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEvents();
				UpdateMenusWhenTieredSpenderEventEnds();
			}
		}
		
		if(AppManager.Instance.StorageManager.UserData.PrimeEventData != null)
		{
			AppManager.Instance.StorageManager.UserData.PrimeEventData.UpdateActiveEvent(null);
			if (AppManager.Instance.StorageManager.UserData.PrimeEventData.State != _previousPEState)
			{
				UpdateMenusWhenPrimeEventUpdates();
			}
			_previousPEState = AppManager.Instance.StorageManager.UserData.PrimeEventData.State;
		}
		
		if (_ItemSaleActive != null) {
			_ItemSaleActive = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
			if (_ItemSaleActive == null) {
				UpdateMenusWhenItemSaleEnds();
			}
		}
	}
	
	private void OnGetLeaderboardEntries(UserPrimeEventData uped, LeaderboardData lbd)
	{
		UpdateMenusWhenPrimeEventUpdates();
	}
	
	public void SetActiveEvents() {
		_TieredSpenderEventActive = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
		
		if(AppManager.Instance.StorageManager.UserData.PrimeEventData != null)
		{
			AppManager.Instance.StorageManager.UserData.PrimeEventData.UpdateActiveEvent(null);
		}
		
		_ItemSaleActive = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
	}

	DraftPick rewardedDP;
	void FacebookRewardCallback( bool success )
	{
		if(success && rewardedDP != null)
		{
			ShowDialogFBAward(rewardedDP);			
			UpdateMenusAfterPlayerBought();
		}
	} 
	void OnRetry()
	{
		AppManager.Instance.StorageManager.State = StorageManagerState.TelbetoLoginOnly;
		NetworkPopupsManager.Instance.ShowNetworkProgress();
	}
	
	/// <summary>
	/// Click delays, in seconds, that buttons pass to ProposeClick by name.
	/// </summary>
	public static class EClicks
	{
		public const int PURCHASECURRENCY_GETFREESTUFF = 1;
	}

	//this function is shared by buttons, sliders, and confirmations, mask this function with a collider large enough to
	//	stop user input
	public bool ProposeClick( Collider collider, int clickDelay = 1 )
	{
		bool retval = false;

		float now = Time.realtimeSinceStartup;
		
		// compute delta time between clicks
		if( lastClickTime == -1 ||	// first time.
		    lastClickTime + clickDelay <= now ||
		    (collider == lastClickCollider && collider != null))
		{
			retval = true;
			lastClickTime = now;
			lastClickCollider = collider;
		}
		else
		{
			Debug.Log( "This click was too fast, skipping..." );
		}
		
		return retval;
	}

	
	public void TurnOnMask()
	{
		MainScreenMask.SetActive( true );
	}
	
	public void TurnOffMask()
	{
		MainScreenMask.SetActive( false );
	}

	public void ToggleSecondaryMenu()
	{
		if(!bSurpressSecondaryMenuSound)
		{
			AppManager.Instance.GameSoundManager.PlayUISlide();
		}

		if(SecondaryMenuOn)
		{
			slidingController.Dismiss();
			SecondaryMenuOn = false;
		}
		else
		{
			slidingController.BringIn();
			SecondaryMenuOn = true;
		}


	}

	public void SetActiveMenu( ShellMenu newActive, bool dontSlide = false )
	{
		if (MenuLocation != null) {
			MenuLocation.text = AppManager.Instance.StorageManager.UserData.Name;
		}
  
		if (newActive == null) {
			return;
		}
    
		blockInputCollider.enabled = true;
		inTransition = true;

		if( activeMenu != null )
		{
			activeMenu.OnExit();

			if (activeMenu.Controller != null) {
				if (dontSlide) {
					activeMenu.Controller.Dismiss();
				}
				else {
					activeMenu.Controller.DismissImmediate ();
				}
			}
		}

		activeMenu = newActive;
        
		if( activeMenu != null ) {
			if (activeMenu.Controller != null) {
				if (dontSlide) {
					activeMenu.Controller.BringIn();
				}
				else {
					activeMenu.Controller.BringInImmediate ();
				}
			}
            
			activeMenu.OnEnter();
		}

		if( activeHeader != activeMenu.header )
		{
			if( activeHeader != null )
			{
				activeHeader.OnExit();

				if (activeHeader.Controller != null) {
					activeHeader.Controller.Dismiss();
				}
			}
		
			activeHeader = activeMenu.header;

			if( activeHeader != null )
			{
				activeHeader.OnEnter();

				if (activeHeader.Controller != null) {
					activeHeader.Controller.BringIn();
				}
			}
		}

		if( activeSubHeader != activeMenu.subHeader )
		{
			if( activeSubHeader != null )
			{
				activeSubHeader.OnExit();
				
				if (activeSubHeader.Controller != null) {
					activeSubHeader.Controller.Dismiss();
				}
			}
			
			activeSubHeader = activeMenu.subHeader;
			
			if( activeSubHeader != null )
			{
				activeSubHeader.OnEnter();
				
				if (activeSubHeader.Controller != null) {
					activeSubHeader.Controller.BringIn();
				}
			}
		}

		if( activeHeader != null )
		{
			activeHeader.SetActiveTabIndex( activeMenu.headerIndex );
		}

		if( activeSubHeader != null )
		{
			activeSubHeader.SetActiveTabIndex( activeMenu.subHeaderIndex );
		}
		
		if( sideMenu != null )
		{
			sideMenu.SetActiveBackground( activeMenu.sideMenuIndex );
		}

		if (!dontSlide) {
			bSurpressSecondaryMenuSound = true;
			ToggleSecondaryMenu();
			bSurpressSecondaryMenuSound = false;
		}
	}

	public void Refresh()
	{
		activeMenu.Refresh();
	}
	
	public void CommonHeaderRefresh()
	{
		commonHeader.Refresh();
	}

	//side menu
	public void GamePressed(bool bPlaySound = true)
	{
		if(bPlaySound)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}

		SetActiveMenu( mainMenu, false );
		SectionName = Strings.GetString( "Games" );
		ScreenName = Strings.GetString( "" );
	}
	
	public void SettingsPressed()
	{
		
		AppManager.Instance.GameSoundManager.PlayUIClick();
		SetActiveMenu( settingsMenu, false );
		SectionName = Strings.GetString( "Settings" );
		ScreenName = Strings.GetString( "" );
	}
	
	public void DebugPressed()
	{
		GameObject dlgObj = (GameObject)Instantiate( debugDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DebugDialog dlg = dlgObj.GetComponent<DebugDialog>();
		dlg.Init();
		if( dlg != null )
		{
			dlg.Show();
		}
	}
	
	
	public void AboutPressed()
	{
		ShowAboutPopup();
		ScreenName = Strings.GetString( "About" );
		
	}

	//team
	public void TeamPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		SetActiveMenu(teamBattersMenu, false);
		SectionName = Strings.GetString( "Team" );
		ScreenName = Strings.GetString( "Batters" );
	}
	public void LeadersPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		SetActiveMenu(leadersScreen, false);
		SectionName = Strings.GetString( "LEADERS" );
		ScreenName = Strings.GetString( "Hits" );
	}
	

	public void CompetePressed()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		if(activeMenu != competePrimeMenu)
		{
			CompetePrimeMenu compMenu = competePrimeMenu as CompetePrimeMenu;
			compMenu.Table.ScrollToTop();
		}
		SetActiveMenu( competePrimeMenu, false );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Prime" );
	}
	
	public void TeamPitchersPressed()
	{
		if(activeMenu != teamPitchersMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( teamPitchersMenu, true );
		SectionName = Strings.GetString( "Team" );
		ScreenName = Strings.GetString( "Pitchers" );
	}
	
	public void TeamBattersPressed()
	{
		if(activeMenu != teamBattersMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( teamBattersMenu, true );
		SectionName = Strings.GetString( "Team" );
		ScreenName = Strings.GetString( "Batters" );
	}

	public void TeamUpgradesPressed()
	{
		if(activeMenu != teamUpgradesMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( teamUpgradesMenu, true );
		SectionName = Strings.GetString( "Team" );
		ScreenName = Strings.GetString( "Upgrades" );
	}
	
	public void TeamUniformsPressed()
	{
		if(activeMenu != teamStatusMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( teamStatusMenu, true );
		SectionName = Strings.GetString( "Team" );
		ScreenName = Strings.GetString( "Uniforms" );
	}

	//this function is sent the player index of the player to swap out
	public void TeamSwapPressed( string playerId, Action<string/*freeAgentID*/, string /*franchisePlayerID*/> callbackAction )
	{
		GameObject dlgObj = (GameObject)GameObject.Instantiate( teamSwapDialog );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		TeamSwapDialog dlg = dlgObj.GetComponent<TeamSwapDialog>();
		dlg.Set( playerId, callbackAction );
		if( dlg != null )
		{
			dlg.Show();
		}
		
		ScreenName = Strings.GetString( "Swap" );
	}
	
	public void TeamCustomizePressed()
	{
		if(activeMenu != teamCustomizeMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( teamCustomizeMenu, true );
		SectionName = Strings.GetString( "Team" );
		ScreenName = Strings.GetString( "Customize" );
	}
	
	//store
	public void StorePressed()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		SetActiveMenu( draftPicksMenu, false );
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Draft Picks" );
		
		SetSwipeDownMenuController(SwipeDownHelpItem.MenuController.DRAFTPICKS);
	}
	
	public void DraftPicksPressed()
	{
		if(activeMenu != draftPicksMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( draftPicksMenu, true );
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Draft Picks" );
		SetSwipeDownMenuController(SwipeDownHelpItem.MenuController.DRAFTPICKS);
	}
	
	public void EliteDraftPicksPressed()
	{
		if(activeMenu != eliteDraftPicksMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		
		SetActiveMenu( eliteDraftPicksMenu, true );
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Elite Draft Picks" );
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewEliteDrafts);
	}

	public void FreeAgentsPressed()
	{
		if(activeMenu != storeFreeAgentsMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( storeFreeAgentsMenu, true );
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Free Agents" );
	}
	
	public void FranchisePressed()
	{
		if(activeMenu != storeFranchiseMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( storeFranchiseMenu, true );
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Franchise" );
	}
	
	public void TurnOnSwipeDownPopup()
	{
		swipeDownHelpItem.TurnOn();
	}

	public void SetSwipeDownMenuController(SwipeDownHelpItem.MenuController controller)
	{
		swipeDownHelpItem.SetMenuController(controller);
	}
	
	public bool IsActiveMenuDraftPicksMenu()
	{
		return activeMenu == draftPicksMenu;
	}

	public bool IsActiveMenuEliteDraftPicksMenu()
	{
		return activeMenu == eliteDraftPicksMenu;
	}	
	
	public bool IsActiveMenuFreeAgentsMenu()
	{
		return activeMenu == storeFreeAgentsMenu;
	}
	
	public bool IsActiveMenuFranchisePlayersMenu()
	{
		return activeMenu == storeFranchiseMenu;
	}
	
	public bool IsActiveMenuConsumablesMenu()
	{
        return activeMenu == consumablesMenu;
	}

	public bool IsActiveMenuAchievementsMenu()
	{
		return activeMenu == statsAchievementsMenu;
	}	
	
	//these are called from the main hub
	public void ConsumablesPressed()
	{
		if(activeMenu != consumablesMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
        }
        SetActiveMenu(consumablesMenu, true);
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Boosts" );
	}

	public void StoreUpgradesPressed()
	{
		if(activeMenu != storeUpgradesMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
        }
        SetActiveMenu(storeUpgradesMenu, true);
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Upgrades" );
	}
	
	public void StoreUniformsPressed()
	{
		if(activeMenu != storeUniformsMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
        }
        SetActiveMenu(storeUniformsMenu, true);
		SectionName = Strings.GetString( "Store" );
		ScreenName = Strings.GetString( "Uniforms" );
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewStoreUniforms);
	}

	public void StatsPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		SetActiveMenu( statsGamesMenu, false );
		SectionName = Strings.GetString( "Stats" );
		ScreenName = Strings.GetString( "Games" );
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewStatsMenu);
	}
	
	public void StatsGamesPressed()
	{
		if(activeMenu != statsGamesMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( statsGamesMenu, true );
		SectionName = Strings.GetString( "Stats" );
		ScreenName = Strings.GetString( "Games" );
	}
	
	public void StatsTeamPressed()
	{
		if(activeMenu != statsTeamMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( statsTeamMenu, true );
		SectionName = Strings.GetString( "Stats" );
		ScreenName = Strings.GetString( "Team" );
	}
	
    public void StatsBattersPressed()
    {
		if(activeMenu != statsBattersMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu(statsBattersMenu, true);
        SectionName = Strings.GetString( "Stats" );
		ScreenName = Strings.GetString( "Batters" );
    }

    public void StatsPitchersPressed()
    {
		if(activeMenu != statsPitchersMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu(statsPitchersMenu, true);
        SectionName = Strings.GetString( "Stats" );
		ScreenName = Strings.GetString( "Pitchers" );
    }

    public void StatsAchievementsPressed()
    {
		if(activeMenu != statsAchievementsMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu(statsAchievementsMenu, true);
        SectionName = Strings.GetString( "Stats" );
        ScreenName = Strings.GetString( "Achievements" );
    }
	
	public void CompetePrimePressed()
	{
		if(activeMenu != competePrimeMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
			CompetePrimeMenu compMenu = competePrimeMenu as CompetePrimeMenu;
			compMenu.Table.ScrollToTop();
		}
		SetActiveMenu( competePrimeMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Prime" );
	}

	public void CompeteLeaguesPressed()
	{
		if(activeMenu != leaguesInProgressMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( leaguesInProgressMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Leagues" );
	}
	
	public void RingLeaguesPressed()
	{
		if(activeMenu != leaguesRingMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( leaguesRingMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Leagues" );
	}
	
	public void PlayerLeaguesPressed()
	{
		if(activeMenu != leaguesPlayerMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( leaguesPlayerMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Leagues" );
	}
	
	public void GoldLeaguesPressed()
	{
		if(activeMenu != leaguesGoldMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( leaguesGoldMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Leagues" );
	}
	
	public void MysteryBoxLeaguesPressed()
	{
		if(activeMenu != leaguesMysteryMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( leaguesMysteryMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Leagues" );
	}
	
	public void CompeteTournamentsPressed()
	{
		if(activeMenu != competeTournamentsMenu)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		SetActiveMenu( competeTournamentsMenu, true );
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Tournaments" );
	}

	

	public void CompeteDailyPressed() {
		if(activeMenu != leadersScreen)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		leadersScreen.headerIndex = (int)MainHeader.TabIndex.Daily;
		SetActiveMenu(leadersScreen, true);
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Daily" );
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewDailyLeaderBoards);
    }

	public void CompeteWeeklyPressed() {
		if(activeMenu != leadersScreen)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		leadersScreen.headerIndex = (int)MainHeader.TabIndex.Weekly;
		SetActiveMenu(leadersScreen, true);
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "Weekly" );
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewWeeklyLeaderBoards);
	}

	public void CompeteAllTimePressed() {
		if(activeMenu != leadersScreen)
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
		}
		leadersScreen.headerIndex = (int)MainHeader.TabIndex.AllTime;
		SetActiveMenu(leadersScreen, true);
		SectionName = Strings.GetString( "Compete" );
		ScreenName = Strings.GetString( "AllTime" );
	}

	public void ShowChallengeUserDialog( DialogChallengeUser.ChallengeType challengeType )
	{
		
		GameObject dlgObj = (GameObject)Instantiate( challengeUserDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogChallengeUser dlg = dlgObj.GetComponent<DialogChallengeUser>();
		dlg.Set( challengeType );
		if( dlg != null )
		{
			dlg.Show();
		}
	}

	public void ShowNotificationDialog( string message, Action<bool> postOKAction )
	{
		GameObject dlgObj = (GameObject)Instantiate( notificationDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogNotification dlg = dlgObj.GetComponent<DialogNotification>();
		dlg.Set( message, postOKAction );
		if( dlg != null )
		{
			dlg.Show();
		}
	}

    public void ShowNotEnoughConsumableDialog(ConsumableType[] failedConsumables)
    {
		if (failedConsumables.Contains(ConsumableType.FRANCHISE_PLAYER_COIN))
        {
			ShowNotEnoughFranchiseCoinsDialog();
		}
		else if(failedConsumables.Contains(ConsumableType.BLUE_RING) || failedConsumables.Contains(ConsumableType.GREEN_RING) || failedConsumables.Contains(ConsumableType.PURPLE_RING))
		{
			ShowNotEnoughRingsDialog(failedConsumables);
		}
    }

    public void ShowNotEnoughCurrencyDialog(ECurrencyType[] failedCurrencies)
    {
        GameObject dlgObj = (GameObject)Instantiate(notEnoughCurrencyDialogPrefab);
        dlgObj.transform.parent = popupsRoot;
        dlgObj.transform.localPosition = Vector3.zero;
        dlgObj.transform.localRotation = Quaternion.identity;
        dlgObj.transform.localScale = Vector3.one;
        DialogNotEnoughCurrency dlg = dlgObj.GetComponent<DialogNotEnoughCurrency>();
        if (dlg != null)
        {
            dlg.Set(failedCurrencies);
            AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, false, true);
            dlg.Show();
        }
    }
	
	public void ShowErrorMessageDialog( string message, Action<bool> postOKAction )
	{
		GameObject dlgObj = (GameObject)Instantiate( errorMessagePrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogErrorMessage dlg = dlgObj.GetComponent<DialogErrorMessage>();
		dlg.Set( message, postOKAction );
		if( dlg != null )
		{
			dlg.Show();
		}
	}

	public void ShowUpgradePurchasedDialog( EUpgradeCategory category )
	{
		GameObject dlgObj = (GameObject)Instantiate( upgradePurchasedPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogUpgradePurchased dlg = dlgObj.GetComponent<DialogUpgradePurchased>();
		if( dlg != null )
		{
			dlg.Set( category );
			dlg.Show();
			AppManager.Instance.GameSoundManager.PlayUIUpgrade();
		}
		UpdateMetaDailyChallengeUpgrades(category);
	}

	public void ShowPriorStandingsDialog(LeaderboardData data, ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope)
	{
		GameObject dlgObj = (GameObject)Instantiate( priorStandingsDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogYourPriorLeaders dlg = dlgObj.GetComponent<DialogYourPriorLeaders>();
		if( dlg != null )
		{
			AppManager.Instance.GameSoundManager.PlayUIUpgrade();
			dlg.Set(data, leaderboardType, leaderboardScope);
			dlg.Show();
		}
	}

	public void ShowAchievementRewardCollectedDialog( int iQuantity, bool bHardCurrency, int iStarsToShowInDialog, Action<bool> postOKAction )
	{
		GameObject dlgObj = (GameObject)Instantiate( achievementRewardCollectedPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogAchievementRewardCollected dlg = dlgObj.GetComponent<DialogAchievementRewardCollected>();
		dlg.Set(iQuantity, bHardCurrency, iStarsToShowInDialog, postOKAction );
		if( dlg != null )
		{
			dlg.Show();
		}
	}
    
	
	public void ShowUniformPurchasedDialog(Uniform uniform, Action<bool> postOKAction)
    {
        GameObject dlgObj = (GameObject)Instantiate( uniformPurchasedPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogUniformPurchased dlg = dlgObj.GetComponent<DialogUniformPurchased>();
        dlg.Set(uniform, postOKAction);
		if( dlg != null )
		{
			AppManager.Instance.GameSoundManager.PlayUIStinger();
			dlg.Show();
		}
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.BuyUniform);
    }
    
	public void ShowConsumeablePurchasedDialog(string itemInfo, int iLevel, bool bRewardNotPurchase, Action<bool> postOKAction)
	{
		GameObject dlgObj = (GameObject)Instantiate( consumeablePurchasedPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogConsumeablePurchased dlg = dlgObj.GetComponent<DialogConsumeablePurchased>();
		dlg.Set(itemInfo, iLevel, bRewardNotPurchase, postOKAction );
		if( dlg != null )
		{
			AppManager.Instance.GameSoundManager.PlayUIUpgrade();
			dlg.Show();
		}
	}
	
	public void ShowDialogPlayerAcquired( string playerID, Action<bool> postOKAction )
	{
		GameObject dlgObj = (GameObject)Instantiate( playerAcquiredPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogPlayerAcquired dlg = dlgObj.GetComponent<DialogPlayerAcquired>();
		dlg.Set(playerID, postOKAction);
		if( dlg != null )
		{
			AppManager.Instance.GameSoundManager.PlayUIStinger();
			dlg.Show();
		}
	}
	
	public void ShowDialogMultiDraftSummary(MultiDraft md)
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogMultiDraftSummaryPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogMultiDraftSummary dlg = dlgObj.GetComponent<DialogMultiDraftSummary>();
		if( dlg != null )
		{
			dlg.Set(md);
			dlg.Show();
			AppManager.Instance.GameSoundManager.PlayUIStinger();
		}
	}
	
	public void ShowDialogMultiDraftAcquired(MultiDraft md)
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogMultiDraftPickPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogMultiDraft5Acquired dlg = dlgObj.GetComponent<DialogMultiDraft5Acquired>();
		if( dlg != null )
		{
			dlg.Set(md);	
			dlg.Show();
			AppManager.Instance.GameSoundManager.PlayUIStinger();
		}
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.BuyOpenMultiDraft);
	}	
	
	public void ShowPrimeProgressDialog( UserPrimeEventData uped )
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogPrimeProgressInfoDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogPrimeProgressInfo dlg = dlgObj.GetComponent<DialogPrimeProgressInfo>();
		if( dlg != null )
		{
			AppManager.Instance.GameSoundManager.PlayUISlide();
			dlg.Set( uped);	
			dlg.Show();
		}
	}

	public void ShowDialogGeneralRewardsAcquired( RewardData[] arewardData )
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogRewardsGeneric );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogRewardGeneric dlg = dlgObj.GetComponent<DialogRewardGeneric>();
		if( dlg != null )
		{
			dlg.Set(arewardData, null);	
			dlg.Show();
			AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
		}
	}
	
	public void ShowDialogGetFreeStuff()
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogGetFreeStuffPrefab );
		BoxCollider collider = dlgObj.GetComponent<BoxCollider>();
		//the dialog will not show on top of the footer without this extra push
		if(collider!=null)
		{
			Vector3 size = collider.size;
			size.z = 6;
			collider.size = size;
		}
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		UIDialog dlg = dlgObj.GetComponent<UIDialog>();
		if( dlg != null )
		{
			dlg.Show();
			GameAnalytics.ReportVideoAdEvent(1);
		}
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewFreeGold);
	}
	
	
	public void ShowDialogFreeStuffAwarded(int count)
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogFreeStuffAwardedPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogOk dlg = dlgObj.GetComponent<DialogOk>();
		if( dlg != null )
		{
			dlg.SetText(string.Format(Strings.GetString("You got {0} Gold!"), count));
			dlg.Show();
		}
	}

	public void ShowDialogFBAward(DraftPick dp)
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogFBAwardPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogOk dlg = dlgObj.GetComponent<DialogOk>();
		if( dlg != null )
		{
			dlg.SetText(string.Format(Strings.GetString("You got {0}!"), Strings.GetString(dp.Name)));
			dlg.Show();
		}
	}
	
	public void ShowLeagueDialog(LeagueData league)
	{
		GameObject dlgObj = (GameObject)Instantiate( leagueInfoDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		LeagueInfoDialog dlg = dlgObj.GetComponent<LeagueInfoDialog>();
		if( dlg != null )
		{
			dlg.Set(league);
			dlg.Show();
		}
	}
	
	public void ShowLeagueChatDialog(LeagueData league)
	{
		GameObject dlgObj = (GameObject)Instantiate( leagueChatDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogLeagueChat dlg = dlgObj.GetComponent<DialogLeagueChat>();
		if( dlg != null )
		{
			dlg.Initialize(league);
			dlg.Show();
		}
	}
	
    public void ShowProgressionBumpUpDialog()
    {
        GameObject dlgObj = (GameObject)Instantiate(dialogProgressionBumpUpPrefab );
        dlgObj.transform.parent = popupsRoot;
        dlgObj.transform.localPosition = Vector3.zero;
        dlgObj.transform.localRotation = Quaternion.identity;
        dlgObj.transform.localScale = Vector3.one;
        DialogDivisionBump dlg = dlgObj.GetComponent<DialogDivisionBump>();
        if (dlg != null)
        {
            dlg.Set();
            dlg.Show();			
        }
    }
	
	public void ShowDialogDivisionBumpRewardsSummary( int previousUserDivision, int newUserDivision)
    {
        GameObject dlgObj = (GameObject)Instantiate( dialogProgressionBumpUpRewardsSummaryPrefab );
        dlgObj.transform.parent = popupsRoot;
        dlgObj.transform.localPosition = Vector3.zero;
        dlgObj.transform.localRotation = Quaternion.identity;
        dlgObj.transform.localScale = Vector3.one;
        DialogDivisionBumpRewardsSummary dlg = dlgObj.GetComponent<DialogDivisionBumpRewardsSummary>();
        if (dlg != null)
        {
            dlg.Set(previousUserDivision, newUserDivision);
            dlg.Show();			
        }
    }

	public void NewGamePressed()
	{
		ShowStartNewGameDialog( OnStartNewGame );
	}
	
	
	public void OnStartNewGame()
	{
		Loading.LoadMenu();
	}
	
	public void ShowStartNewGameDialog(Action callback)
	{
		GameObject dlgObj = (GameObject)Instantiate( startNewGameDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogStartNewGame dlg = dlgObj.GetComponent<DialogStartNewGame>();
		if( dlg != null )
		{
			dlg.Setup(callback);
			dlg.Show();
		}
	}
	
	public void ShowProgressionInfoDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( showProgressionInfoDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogProgressionInfo dlg = dlgObj.GetComponent<DialogProgressionInfo>();
		if( dlg != null )
		{
			dlg.Setup();
			dlg.Show();
		}
	}
	
	public void ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode mode, System.Action<bool> callback = null)
	{
		GameObject dlgObj = Instantiate( purchaseCurrencyDialogPrefab ) as GameObject;
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogPurchaseCurrency dlg = dlgObj.GetComponent<DialogPurchaseCurrency>();
		if( dlg != null )
		{
			dlg.Setup(mode, callback, false);
			dlg.Show();
		}
	}


	public void ShowChangeNicknameDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( changeNicknameDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogChangeNickname dlg = dlgObj.GetComponent<DialogChangeNickname>();
		if( dlg != null )
		{
			AppManager.Instance.GameSoundManager.PlayUISlide();
			dlg.Init();
			dlg.Show();
		}
		
		if (!AppManager.Instance.StorageManager.UserData.UserStatData.HasChangedHisName)
		{
			AppManager.Instance.StorageManager.UserData.UserStatData.HasChangedHisName = true;
			AppManager.Instance.StorageManager.SaveUserStatsData(null);
		}
	}
	
	public void ShowEmailRegistrationDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( createEmailAccountPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogCreateEmailAccount dlg = dlgObj.GetComponent<DialogCreateEmailAccount>();
		if( dlg != null )
		{
			dlg.Set(Strings.GetString("Create a Zenmetor Account using your e-mail ID.  This will be tied to your user data and progress so you can login and play on other devices."));
			dlg.Show();
		}
	}
	
	
	public void ShowForgotEmailPasswordDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( forgotEmailPasswordDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogForgotEmailPassword dlg = dlgObj.GetComponent<DialogForgotEmailPassword>();
		if( dlg != null )
		{
			dlg.Set(Strings.GetString("Enter email address for your account"));
			dlg.Show();
		}
	}

	public void ShowSinglePlayerTournamentInfoDialog()
	{
		CompeteTournamentsPressed();
	}

	public void ShowChangeEmailPasswordDialog(string email)
	{
		GameObject dlgObj = (GameObject)Instantiate( changeEmailPasswordDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogChangeEmailPassword dlg = dlgObj.GetComponent<DialogChangeEmailPassword>();
		if( dlg != null )
		{
			dlg.Set(Strings.GetString("Reset your password"), email);
			dlg.Show();
		}
	}
	
	public void ShowAndroidGameServicesDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( Resources.Load("Android/DialogAndroidGameServices") );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogAndroidGameServices dlg = dlgObj.GetComponent<DialogAndroidGameServices>();
		if( dlg != null )
		{
			dlg.Show();
		}
	}

	public void StartRematchGame( string opponentId, Action<bool, string> callback )
	{
		AppManager.Instance.StorageManager.Rematch( opponentId, callback );
	}
	
	public void StartFacebookRematchGame( string opponentId, string myName, string facebookName, Action<bool, string> callback )
	{
		AppManager.Instance.StorageManager.FacebookRematch( opponentId, myName, facebookName, callback );
	}

	public void StartShortSimGame( Action<StartGameParams> callback )
	{
		AppManager.Instance.StorageManager.StartSimGame( false, callback );
	}
	
	public void StartFullSimGame( Action<StartGameParams> callback )
	{
		AppManager.Instance.StorageManager.StartSimGame( true, callback );
	}

	public void ShowEmailLoginDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( emailLoginPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogEmailLogin dlg = dlgObj.GetComponent<DialogEmailLogin>();
		if( dlg != null )
		{
			dlg.Set(Strings.GetString("Login to your Zenmetor Account using your e-mail ID.  This will allow you to retrieve previous user data and progress."));
			dlg.Show();
		}
	}

	public void ShowPlayerInfoDialog( PlayerData playerData, Action<string, string> callbackAction )
	{
		GameObject dlgObj = (GameObject)Instantiate( playerInfoDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogPlayerInfo dlg = dlgObj.GetComponent<DialogPlayerInfo>();
		if( dlg != null )
		{			
			AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
			dlg.Set(playerData, callbackAction);
			dlg.Show();
		}
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewPlayerCard);
	}

	public void StartGameWithFacebookFriend()
	{
		Debug.Log("In StartGameWithFacebookFriend()");
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		if (ASocial_Wrapper.Instance.Facebook.status != FacebookStatus.COMPLETE)
		{
			ADebug.Log("KPW --> facebook is not loggged in yet");
			NetworkPopupsManager.Instance.HideNetworkProgress();
			Instance.FacebookConnect(true);
		}
		else
		{
			ADebug.Log("KPW --> facebook is logged in, so show the friends");
			GetFriendsAndShowDialog();
		}
	}
	
	//this is the connection callback
	void OnLogin(FBResult result)
	{
		if (result.Error != null) {
			Debug.Log("Could not login into facebook: " + result.Error);
		} else {
			Debug.Log("Successfully logged in to facebook.");
			GetFriendsAndShowDialog();
		}
	}
	
	void GetFriendsAndShowDialog() 
	{
		installedFriends = null;
		FBFriendDriver(ASocial_Wrapper.Instance.Facebook.GetFriends(false), ASocial_Wrapper.Instance.Facebook.GetFriends(true));
	}
	
	 
	List<FacebookFriendData> installedFriends;


	List<FacebookFriendData> ParseFacebookFriendsResponse(FBResult response)
    {
        List<FacebookFriendData> friends = new List<FacebookFriendData>();
		
		var dict = Json.Deserialize(response.Text) as Dictionary<string, object>;
			
		var friendsList = dict["data"] as IList;
		for (int i = 0; i < friendsList.Count; i++)
		{
			var user = friendsList[i] as IDictionary;
			var picture = user["picture"] as IDictionary;
			var pictureData = picture["data"] as IDictionary;
			var pictureUrl = (string)pictureData["url"];
				
			FacebookFriendData friend = new FacebookFriendData();
			friend.id = (string)user["id"];
			friend.name = (string)user["name"];
			friend.pictureUrl = pictureUrl;			
			friend.installed = false;
					
			friends.Add(friend);
		}
		
		
        return friends;
    }
	
	void GetFacebookUserTokenForBusiness()
    {
        FB.API("me?fields=token_for_business", HttpMethod.GET, OnGetFacebookUserTokenForBusiness);
    }

    void OnGetFacebookUserTokenForBusiness(FBResult response)
    {
        if (response.Error == null)
        {
            string token = ParseFacebookTokenForBusinessResponse(response);
			AppManager.Instance.StorageManager.UserData.FBBusinessToken = token;
			AppManager.Instance.StorageManager.SaveUserStringAttribute(ETelbeToPlayerAttributeKey.FBBusinessToken.ToString(), AppManager.Instance.StorageManager.UserData.FBBusinessToken, OnSaveUserFBBusinessToken);
        }
        else
        {
			NetworkPopupsManager.Instance.HideNetworkProgress();
        }
    }

	string ParseFacebookTokenForBusinessResponse(FBResult response)
    {
        string token = string.Empty;

        var dict = Json.Deserialize(response.Text) as Dictionary<string, object>;
        token = dict["token_for_business"] as string;

        return token;
    }

	void OnSaveUserFBBusinessToken(bool success)
    {
		NetworkPopupsManager.Instance.HideNetworkProgress();
    }
    
    void GetFacebookFriends()
    {
		FB.API("me/friends?fields=name,picture", HttpMethod.GET, OnGetFacebookFriends);
    }

	public void OnGetFacebookFriends(FBResult response)
    {
		Debug.Log("Received response from facebook for friends: " + response.Text);
        if (response.Error == null)
        {
            installedFriends = ParseFacebookFriendsResponse(response);
			
			FB.API("/v2.0/me", HttpMethod.GET, delegate(FBResult response2) { 
				if (response2.Error == null) {
            		var dict = Json.Deserialize(response2.Text) as Dictionary<string, object>;
            		object name = dict["name"];

                    ShowFacebookFriendDialog(installedFriends, name.ToString());
                } else {
					Debug.LogError("Facebook call: /v2.0/me: " + response2.Error);
                }
            });
        }
        else
        {
            ShowNotificationDialog("Could not get your friends list from facebook.  Please try again later! (" + response.Error + ")", null);
            installedFriends = null;
        }
		
		NetworkPopupsManager.Instance.HideNetworkProgress();
    }
	
	public void ShowFacebookFriendDialog(List<FacebookFriendData> installedFriends, string myName)
	{
		GameObject dlgObj = (GameObject)Instantiate( facebookFriendSelectDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		FacebookFriendSelect dlg = dlgObj.GetComponent<FacebookFriendSelect>();
		if( dlg != null )
		{
			dlg.Set(installedFriends, myName);
			dlg.Show();
		}
	}
		
	public void FacebookConnect(bool startGameWithFriend = false)
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		if (startGameWithFriend)
		{
			AppManager.Instance.StorageManager.FacebookConnect(StartGameWithFacebookFriend);
		}
		else
		{
			AppManager.Instance.StorageManager.FacebookConnect(FinishFacebookConnect);
		}
	}
	
    void FinishFacebookConnect()
    {

    }
    
	void OnUnityFBLogin(FBResult result)
	{
		if (result.Error != null) {
			NetworkPopupsManager.Instance.HideNetworkProgress();
		} else {
            GetFacebookUserTokenForBusiness();
        }
	}
	
	public void FBFriendDriver(IList<FacebookUser> invitableFriends, IList<FacebookUser> appFriends) 
	{	
		StartCoroutine(PopulateFriendList(invitableFriends, appFriends));
	}
	
	IEnumerator PopulateFriendList(IList<FacebookUser> invitableFriends, IList<FacebookUser> appFriends) 
	{ 
		List<FacebookFriendData> installFriends = new List<FacebookFriendData>();
		if (appFriends != null) {
		    foreach (FacebookUser user in appFriends) {
		        FacebookFriendData f = new FacebookFriendData();
		        f.pictureUrl = user.pictureUrl.OriginalString;
		        f.installed = true;
		        f.name = user.name;
		        f.id = user.id;

		        installFriends.Add(f);
		        yield return new WaitForSeconds(0.01f);
		    }
		}

	    Instance.ShowFacebookFriendDialog(installFriends, string.Empty);
	    
	    NetworkPopupsManager.Instance.HideNetworkProgress();
        
	}
	
	public void ShowGoogleFriendDialog(IList<PlayGameServices.Friend> installed, IList<PlayGameServices.Friend> notInstalled)
	{
		GameObject dlgObj = (GameObject)Instantiate( googleFriendSelectDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		GoogleFriendSelect dlg = dlgObj.GetComponent<GoogleFriendSelect>();
		if( dlg != null )
		{
			dlg.Set(installed, notInstalled);
			dlg.Show();
		}
	}
	public void GetGoogleFriendsAndShowDialog() 
	{
		PlayGameServices.LoadFriends();
	}
	
	public void GoogleFriendsAreLoaded()
	{
		if (PlayGameServices.FriendsList == null)
		{
			ShowGoogleFriendDialog(null, null);
		}
		else
		{
			var usersWithApp = PlayGameServices.FriendsList.Where(f => f.HasAppInstalled);
			var usersWithAppSorted = usersWithApp.OrderBy(f => f.DisplayName);
			IList<PlayGameServices.Friend> usersWithAppSortedList = usersWithAppSorted.ToList<PlayGameServices.Friend>();
		
			var usersWithoutApp = PlayGameServices.FriendsList.Where(f => !f.HasAppInstalled);
			var usersWithoutAppSorted = usersWithoutApp.OrderBy(f => f.DisplayName);
			IList<PlayGameServices.Friend> usersWithoutAppSortedList = usersWithoutAppSorted.ToList<PlayGameServices.Friend>();
		
			ShowGoogleFriendDialog(usersWithAppSortedList, usersWithoutAppSortedList);
		}
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	public void StartGameWithGoogleFriend()
	{
    	NetworkPopupsManager.Instance.ShowNetworkProgress();
		GetGoogleFriendsAndShowDialog();
	}
	
	public void GoogleConnect(bool startGameWithFriend = false)
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		if (startGameWithFriend)
		{
			ASocial_Wrapper.Instance.AndroidGameServices.ShowFriendDialog = true;
			ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
			ADebug.Log("KPW --> we just tried to sign in");
		}
		else
		{
			ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}
	
	public void RefreshMainMenu()
	{
		AppManager.Instance.StorageManager.RefreshNeeded = true;
	}
	
	public void EmailLogout()
	{
		ShowAreYouSurePopup(
			Strings.GetString("WARNING: Logging out will reset your progress and "+
		                   "user data. You can restore this information by logging " +
		                   "in with email again later. Are you sure you want to log out?"),
			Strings.GetString("No"), 
			Strings.GetString("Logout"), 
			null, 
			EmailLogoutUserIsSure );
	}
	
	public void EmailLogoutUserIsSure()
	{
		AppManager.Instance.StorageManager.EmailLogout();
		
		if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
		{
        	ASocial_Wrapper.Instance.AndroidGameServices.SignOut();
		}
	}
	
	public void FacebookLogout()
	{
		ShowAreYouSurePopup(
			Strings.GetString("WARNING: Logging out will reset your progress and "+
		                   "user data. You can restore this information by connecting " +
		                   "with Facebook again later. Are you sure you want to log out?"),
			Strings.GetString("No"), 
			Strings.GetString("Logout"), 
			null, 
			FacebookLogoutUserIsSure );
	}
	
	public void FacebookLogoutUserIsSure()
	{
		AppManager.Instance.StorageManager.FacebookLogout();
	}

	public void StartTutorialGame() {
		UserData tutorialTeamVisiting = AppManager.Instance.StorageManager.Configuration.TutorialUserData;

		UserData tutorialTeamHome = tutorialTeamVisiting;
		
		GameData game = AppManager.Instance.GameManager.CreateGame( MatchType.Tutorial,
		                                                           
		                                                           tutorialTeamVisiting.ID,	
		                                                           tutorialTeamVisiting.Name,
		                                                           tutorialTeamVisiting.RosterData,
		                                                           null,					// FranchiseRosterData not for tutorial
		                                                           tutorialTeamVisiting.UpgradesOwned,
		                                                           tutorialTeamVisiting.Gameplan,
		                                                           tutorialTeamVisiting.ActiveUniform,
		                                                           null,					// UserProgressionData not for tutorial
		                                                           
		                                                           tutorialTeamHome.ID,
		                                                           tutorialTeamHome.Name,
		                                                           tutorialTeamHome.RosterData,
		                                                           null,					// FranchiseRosterData not for tutorial
		                                                           tutorialTeamHome.UpgradesOwned,
		                                                           tutorialTeamHome.Gameplan,
		                                                           tutorialTeamHome.ActiveUniform,
		                                                           null,					// UserProgressionData not for tutorial
		                                                           null,					// EventId not for tutorial
		                                                           
		                                                           System.DateTime.MaxValue );
        
        game.IsTutorial = true;
		game.TutorialStep = 0;
		
		//adjust team names
		game.VisitingTeam.Name = Strings.GetString( "Stars" );
		game.HomeTeam.Name = Strings.GetString( "Stripes" );
		
		//set the inning log so pitch throws don't mess it up
		game.CurrentInningLog = new InningLogEntry();
		
		AppManager.Instance.ActiveGame = game;
		
		Loading.LoadGameplay();
	}
	
	public void StartPlayoffGame(System.Action<GameData> callback)
	{    	
    	UserData team = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
    	UserData user = AppManager.Instance.StorageManager.UserData;
				
		GameData game = AppManager.Instance.GameManager.CreateGame(MatchType.PlayoffSimulation,
	                                                               
	                                                               team.ID,
                                                                   team.Name,
                                                                   team.RosterData,
                                                                   null,                   // FranchiseRosterData not for playoffs
                                                                   team.UpgradesOwned,
                                                                   team.Gameplan,
                                                                   team.ActiveUniform,
                                                                   team.UserProgressionData,
	                                                               
	                                                               user.ID,
	                                                               user.Name,
	                                                               user.RosterData,
	                                                               user.FranchiseRosterData,
	                                                               user.UpgradesOwned,
	                                                               user.Gameplan,
	                                                               user.ActiveUniform,
	                                                               user.UserProgressionData,
                                                                   null,                  // EventID not for playoffs
	                                                               
	                                                               System.DateTime.MaxValue);
		game.SimulatePartsOfGame = true;
		
		AppManager.Instance.StorageManager.StartPlayoffGame(game, callback);
	}
	
	public void StartBracketTournamentGame(BracketTournamentRoundData btrData, System.Action<GameData> callback)
	{
    	UserData user = AppManager.Instance.StorageManager.UserData;
				
		GameData game = AppManager.Instance.GameManager.CreateGame(MatchType.TournamentSimulation,
	                                                               
	                                                               btrData.OpponentId,
                                                                   btrData.OpponentName,
                                                                   btrData.RosterData,
                                                                   null,                          // FranchiseRosterData not for tournaments
                                                                   btrData.OpponentUpgradesOwned,
                                                                   btrData.OpponentGameplan,
                                                                   btrData.OpponentUniform,
                                                                   btrData.OpponentUserProgressionData,
	                                                               
	                                                               user.ID,
	                                                               user.Name,
	                                                               user.RosterData,
	                                                               user.FranchiseRosterData,
	                                                               user.UpgradesOwned,
	                                                               user.Gameplan,
	                                                               user.ActiveUniform,
	                                                               user.UserProgressionData,
	                                                               null,                          // EventID not for tournaments
	                                                               
	                                                               System.DateTime.MaxValue);
		game.SimulatePartsOfGame = true;

		btrData.GameID = game.ID;
		
		AppManager.Instance.StorageManager.StartTournamentGame(game, callback);
	}
	
	public void StartPrimeEventGame(UserPrimeEventRoundData uperData, System.DateTime dateTimePrimeEventEnds, System.Action<GameData> callback)
	{
    	UserData user = AppManager.Instance.StorageManager.UserData;
				
		GameData game = AppManager.Instance.GameManager.CreateGame(MatchType.PrimeEventSimulation,
	                                                               
	                                                               uperData.OpponentId,
                                                                   uperData.OpponentName,
                                                                   uperData.RosterData,
                                                                   null,                          // FranchiseRosterData not for tournaments
                                                                   uperData.OpponentUpgradesOwned,
                                                                   uperData.OpponentGameplan,
                                                                   uperData.OpponentUniform,
                                                                   uperData.OpponentUserProgressionData,
	                                                               
	                                                               user.ID,
	                                                               user.Name,
	                                                               user.RosterData,
	                                                               user.FranchiseRosterData,
	                                                               user.UpgradesOwned,
	                                                               user.Gameplan,
	                                                               user.ActiveUniform,
	                                                               user.UserProgressionData,
	                                                               AppManager.Instance.StorageManager.UserData.PrimeEventData.PrimeEventID,
	                                                               
	                                                               dateTimePrimeEventEnds);
		game.SimulatePartsOfGame = true;
		
		uperData.GameID = game.ID;
		
		AppManager.Instance.StorageManager.StartPrimeEventGame(game, callback);
	}
	
	public void CreateNextLeagueHomeGame(string strLeagueID, System.Action<StartGameParams> callback)
	{
		if(AppManager.Instance.StorageManager.UserData.LeagueList != null)
		{
			LeagueData leagueData = AppManager.Instance.StorageManager.UserData.LeagueList.Get(strLeagueID);
			if(leagueData != null)
			{
				string strOppIDForNextGame = leagueData.GetOpponentIDForUsersNextNewHomeGame();
				if(strOppIDForNextGame != null)
				{
					string strOppName = null;
					LeagueUserData lud = leagueData.GetLeagueUserDataForID(strOppIDForNextGame);
					if(lud != null)
					{
						strOppName = lud.Name;
					}
					AppManager.Instance.StorageManager.CreateLeagueGameWithOpponentIDForGivenLeagueID(strOppIDForNextGame, strLeagueID, strOppName, leagueData.ExpirationDateTime, callback);
				}
				else
				{
					callback(null);
				}
			}
			else
			{
				callback(null);
			}
		}
		else
		{
			callback(null);
		}
	}
	
	public void Show2ChoicesPopup( string text, string choice1, string choice2, Action choice1action, Action choice2action )
	{
		GameObject dlgObj = (GameObject)Instantiate( dialog2ChoicesPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		Dialog2Choices dlg = dlgObj.GetComponent<Dialog2Choices>();
		if( dlg != null )
		{
			dlg.Setup( text, choice1, choice2, choice1action, choice2action );
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
	}

	public void ShowAreYouSurePopup( string text, string choice1, string choice2, Action choice1action, Action choice2action )
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogAreYouSurePrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogAreYouSure dlg = dlgObj.GetComponent<DialogAreYouSure>();
		if( dlg != null )
		{
			dlg.Setup( text, choice1, choice2, choice1action, choice2action );
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
	}
	
	public void ShowAboutPopup()
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogAboutPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogAbout dlg = dlgObj.GetComponent<DialogAbout>();
		if( dlg != null )
		{
			dlg.Setup();
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
    }

	public void ShowBuyInGameFlowOuterShellPopup( string text, int price, bool bHardCurrency, int altPrice, bool bAltHardCurrency, Action buyChoiceAction, Action cancelChoiceAction, Action buyAlternateChoiceAction )
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogBuyInGameFlowPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogBuyInGameFlow dlg = dlgObj.GetComponent<DialogBuyInGameFlow>();
		if( dlg != null )
		{
			dlg.Setup( text, price, bHardCurrency, altPrice, bAltHardCurrency, true, false, false, buyChoiceAction, cancelChoiceAction, buyAlternateChoiceAction );
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
	}

	public void ShowLoginStreakDialog(int i, string rewardNameAndQuantityText)
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogLoginStreakPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogLoginStreak dlg = dlgObj.GetComponent<DialogLoginStreak>();
		if( dlg != null )
		{
			dlg.Setup(i, rewardNameAndQuantityText, null);
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
	}

	public void ShowLoginStreakEndedDialog(int iDayWhenStreakEnded)
	{
		LoginStreakDay logStreakDay =  AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(iDayWhenStreakEnded);
		if (logStreakDay != null)
		{
			strRewardQuantityAndText = GetLoginStreakDayRewardText(logStreakDay);
		}
		else
		{
			strRewardQuantityAndText = string.Empty;
		}


		GameObject dlgObj = (GameObject)Instantiate( dialogLoginStreakEndedPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogLoginStreakEnded dlg = dlgObj.GetComponent<DialogLoginStreakEnded>();
		if( dlg != null )
		{
			dlg.Setup(iDayWhenStreakEnded, strRewardQuantityAndText, null);
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
	}
		
	public void ShowTieredSpenderIntro(string strID)
	{
		GameObject dlgObj = (GameObject)Instantiate( tieredSpenderIntroPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogTieredSpenderIntroduction dlg = dlgObj.GetComponent<DialogTieredSpenderIntroduction>();
		if( dlg != null )
		{
			dlg.Set( strID, GetGoldPressed, SeeEventPressed);
			dlg.Show();
		}
	}
	
	public void ShowEliteDraftPicksIntro()
	{
		GameObject dlgObj = (GameObject)Instantiate( eliteDraftPicksIntroPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogEliteDraftPicksIntro dlg = dlgObj.GetComponent<DialogEliteDraftPicksIntro>();
		if( dlg != null )
		{
			dlg.Set();
			dlg.Show();
		}
	}
	
	public void ShowMysterBoxIntro()
	{
		GameObject dlgObj = (GameObject)Instantiate( mysteryBoxIntroPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogMysteryBoxIntro dlg = dlgObj.GetComponent<DialogMysteryBoxIntro>();
		if( dlg != null )
		{
			dlg.Set();
			dlg.Show();
		}
	}

	
	void GetGoldPressed()
	{
		ShowPurchaseCurrencyDialog( EDialogPurchaseCurrencyMode.HardCurrencyMode, null );
	}
	
	void SeeEventPressed(string strEventID)
	{
		UserTieredSpendingEventData utsed = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.GetByID(strEventID);
		if(utsed != null)
		{
			ShowTieredSpenderInfo(utsed);
		}
	}
	
	public void ShowTieredSpenderInfo(UserTieredSpendingEventData utsed)
	{
		GameObject dlgObj = (GameObject)Instantiate( tieredSpenderInfoPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogTieredSpenderInfo dlg = dlgObj.GetComponent<DialogTieredSpenderInfo>();
		if( dlg != null )
		{
			dlg.Init(utsed);
			dlg.Show();
		}
	}
	
	public void ShowDraftPickPopup(DraftPick dp, bool openRightAway, List<string> playerExclusionList = null, bool closeAfterFirstPurchase = false, bool canAfford = false)
	{
		GameObject dlgObj = (GameObject)Instantiate( draftPickDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogOpenDraftPick dlg = dlgObj.GetComponent<DialogOpenDraftPick>();
		if( dlg != null )
		{
			dlg.Init(dp, openRightAway, playerExclusionList, false, closeAfterFirstPurchase, canAfford);
			dlg.OnClose = OnPopupDismiss;
			dlg.Show();
		}
	}
	
	public void ShowNoPlayersAvailablePopup(bool multiDraft = false)
	{
		GameObject dlgObj = (GameObject)Instantiate( noPlayersAvailableDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogOk dlg = dlgObj.GetComponent<DialogOk>();
		if( dlg != null )
		{
			if(!multiDraft){
				dlg.SetText( Strings.GetString( "You already have all the players you could possibly get from this draft pick! Try another type of draft pick!" ) );
			}else{
				dlg.SetText( Strings.GetString( "You already have some the players you could possibly get from this multi draft!" ) );
			}
			dlg.Show();
		}
	}
	
	public void ShowMysteryBoxInfo(MysteryBox mBox, System.Action<bool> postOKAction)
	{
		GameObject dlgObj = (GameObject)Instantiate( mysteryBoxInfoPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		MysteryBoxInfo dlg = dlgObj.GetComponent<MysteryBoxInfo>();
		if( dlg != null )
		{
			dlg.Set(mBox, postOKAction);
			dlg.Show();
		}
	}
	
	public void ShowMysteryBoxPopup(MysteryBox mBox, RewardData reward, System.Action<bool> postOKAction)
	{
		GameObject dlgObj = (GameObject)Instantiate( mysteryBoxPopupPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		MysteryBoxPopup dlg = dlgObj.GetComponent<MysteryBoxPopup>();
		if( dlg != null )
		{
			dlg.Set(mBox, reward, postOKAction);
			dlg.Show();
		}
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.BuyOpenMysteryBoxAny);
	}
	
	public void ShowNoPacksAvailablePopup()
	{
		GameObject dlgObj = (GameObject)Instantiate( noPlayersAvailableDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogOk dlg = dlgObj.GetComponent<DialogOk>();
		if( dlg != null )
		{
			dlg.SetText( Strings.GetString( "You already have all the players you could possibly get from the player packs!" ) );
			dlg.Show();
		}
	}
	
	public GameObject ShowHelpItem(Transform transPos, GameObject initialHelpItem)
	{
		//see if you have already been assigned one
		if(initialHelpItem != null)
		{
			return initialHelpItem;
		}
		//Otherwise create one
		if((helpItemPrefab != null))
		{
			GameObject helpItemInstance = (GameObject)Instantiate(helpItemPrefab);
			helpItemInstance.transform.parent = transPos;
			helpItemInstance.transform.localPosition = Vector3.zero;
			helpItemInstance.SetActive( true );
			return helpItemInstance;
		}
		return null;
	}
	
	public GameObject SetupHelpItem(Transform transPos)
	{
		if((helpItemPrefab != null))
		{
			GameObject helpItemInstance = (GameObject)Instantiate(helpItemPrefab);
			if(helpItemInstance != null)
			{
				helpItemInstance.SetActive(false);
				helpItemInstance.transform.parent = transPos;
				helpItemInstance.transform.localPosition = new Vector3(0, 0, -1);			
				helpItemInstanceList.Add(helpItemInstance);
			}
			return helpItemInstance;	
		}
		return null;
	}
	
	public void CloseOpenedDialog(bool immediately)
    {
		UIDialog currentDialog = null;
		currentDialog = popupsRoot.GetComponentInChildren<UIDialog>();
		if(currentDialog != null)
		{
			if(immediately)
			{
				currentDialog.CloseImmediate();
			}
			else
			{
				currentDialog.Close();
			}
    	}
	}

	public void ShowThreePlayerPacksDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogThreePlayerSetsPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogPlayerPacks dlg = dlgObj.GetComponent<DialogPlayerPacks>();
		if( dlg != null )
		{
			dlg.Init();
			dlg.Show();
		}
		UpdateMetaDailyChallengeByTarget(Requirement.TargetType.View3PlayerPacks);
	}
	
	public void ShowPositionDraftPicksDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( dialogPositionDraftPicksPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogPositionDrafts dlg = dlgObj.GetComponent<DialogPositionDrafts>();
		if( dlg != null )
		{
			dlg.Init();
			dlg.Show();
		}
	}
	
	public void OnDraftPickInfo(DraftPick dp)
	{
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, true))
		{
			ShowDraftPickPopup(dp, false);
		}
		else
		{
			ShowNoPlayersAvailablePopup(false);
		}		
	}
	
	public void OnDraftPickBuy(DraftPick dp)
	{
		if(!AppManager.Instance.StorageManager.UserData.DoesUserOwnAnyDraftPicks())
		{
			AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = true;
		}
		
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
		{
			ShowDraftPickPopup(dp, true);
		}
		else
		{
			ShowNoPlayersAvailablePopup(false);
		}		
	}
	
	public void OnDraftPickOpen(DraftPick dp)
	{	
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
		{
			ShowDraftPickPopup(dp, true);
		}
		else
		{
			ShowNoPlayersAvailablePopup(false);
		}
	}
	
	public void PurchaseFranchiseSlot()
    {
		FranchiseRosterData rd = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
		FranchisePlayers fp = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;
		if(rd.UnlockedSlots < fp.HardCurrencyCost.Length)
		{
       		AppManager.Instance.StorageManager.PurchaseFranchiseSlot(new System.Action<bool>(FranchiseSlotCallback));
		}
		else
		{
			FranchiseSlotCallback(false);
		}
    }
    
    private void FranchiseSlotCallback(bool success)
    {
        if (success)
        {
			UpdateMetaDailyChallengeByTarget(Requirement.TargetType.BuyFranchisePlayerSlot);
			RefreshMenusAfterFranchisePlayerUpdate();
			AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
        }
    }

	public void ShowCVAdsConfirm(string text, System.Action onAction ) {
		GameObject dlgObj = (GameObject)Instantiate( dialogCVAdsConfirmation );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogCVAdsConfirm dlg = dlgObj.GetComponent<DialogCVAdsConfirm>();
		if( dlg != null )
		{
			dlg.Init(text, onAction );
			dlg.Show();
		}
	}

	public void ShowNotEnoughFranchiseCoinsDialog()
	{
		GameObject dlgObj = (GameObject)Instantiate( notEnoughFranchiseCoinsDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		UIDialog dlg = dlgObj.GetComponent<UIDialog>();
		if( dlg != null )
		{
			dlg.Show();
		}
	}

	public void ShowNotEnoughRingsDialog(ConsumableType[] failedConsumables)
	{
		GameObject dlgObj = (GameObject)Instantiate( notEnoughRingsDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogNotEnoughRings dlg = dlgObj.GetComponent<DialogNotEnoughRings>();
		if(dlg != null)
		{
			dlg.Set( failedConsumables );
			dlg.Show();
		}
	}

    public void ShowNotEnoughFranchiseSlotsDialog()
    {
        GameObject dlgObj = (GameObject)Instantiate( notEnoughFranchiseSlotsDialogPrefab );
        dlgObj.transform.parent = popupsRoot;
        dlgObj.transform.localPosition = Vector3.zero;
        dlgObj.transform.localRotation = Quaternion.identity;
        dlgObj.transform.localScale = Vector3.one;
        DialogNotEnoughFranchiseSlots dlg = dlgObj.GetComponent<DialogNotEnoughFranchiseSlots>();
        if( dlg != null )
		{
			dlg.Init();
			dlg.Show();
		}
    }

	void OnPopupDismiss()
	{

	}

	//updates to refresh various menus
	public void UpdateMenusAfterGamesListChange() {
		mainMenu.Refresh();
	}
	
	public void UpdateMenusAfterPlayerBought()
	{
		teamBattersMenu.Refresh();
		teamPitchersMenu.Refresh();
		AppManager.Instance.StoreManager.EnsureFreeAgentsGoodEnough();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		storeFreeAgentsMenu.Refresh();
		
		mainMenu.Refresh();
	}
	
	public void RefreshMenusAfterChangingNickname()
    {
        draftPicksMenu.Refresh();
        eliteDraftPicksMenu.Refresh();
    }
	
	public void UpdateMenusAfterPlayerCollectedInTieredSpenderEvent()
	{
		UpdateMenusAfterPlayerBought();
		consumablesMenu.Refresh();
		storeUpgradesMenu.Refresh();
	}
	
	public void UpdateMenusWhenTieredSpenderEventEnds()
	{
		mainMenu.Refresh();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		storeFreeAgentsMenu.Refresh();
		consumablesMenu.Refresh();
		storeUpgradesMenu.Refresh();
	}

	public void UpdateMenusWhenPrimeEventUpdates()
	{
		mainMenu.Refresh();
		competePrimeMenu.Refresh();
	}
	
	public void UpdateMenusWhenItemSaleEnds()
	{
		mainMenu.Refresh();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		storeFreeAgentsMenu.Refresh();
		consumablesMenu.Refresh();
		storeUpgradesMenu.Refresh();
		storeUniformsMenu.Refresh();
	}

	public void UpdateMenusAfterDraftPickAwarded()
	{
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		mainMenu.Refresh();
	}
	
	public void UpdateMenusAfterUniformBought()
    {
        teamStatusMenu.Refresh();
    }
    
	public void UpdateMenusAfterLeaguesListChange() {
		leaguesInProgressMenu.Refresh();
		leaguesRingMenu.Refresh();
		leaguesPlayerMenu.Refresh();
		leaguesGoldMenu.Refresh();
		leaguesMysteryMenu.Refresh();
		mainMenu.Refresh();
	}
	
	public void RefreshMenusAfterUpgradePurchased()
	{
		teamUpgradesMenu.Refresh();
		storeUpgradesMenu.Refresh();
		mainMenu.Refresh();
	}
	
	public void UpdateMenusAfterSpecialtyPackPurchase()
	{
		RefreshMainMenu();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		mainMenu.Refresh();
	}
	
	public void RefreshStatsAchievementsMenu()
	{
		statsAchievementsMenu.Refresh();
	}
	
	public void RefreshTieredSpenderMenus()
	{
		mainMenu.Refresh();
		storeUpgradesMenu.Refresh();
		storeFreeAgentsMenu.Refresh();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		consumablesMenu.Refresh();
	}
	
	public void RefreshMenusAfterFranchisePlayerUpdate()
	{
		storeFranchiseMenu.Refresh();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		teamBattersMenu.Refresh();
	}
	
	public void RefreshMainMenuAfterUserJoinsTournament()
	{
		mainMenu.Refresh();
	}
	
	public void UpdateMenusAfterConsumableBought()
	{
		storeFranchiseMenu.Refresh();
		teamBattersMenu.Refresh();
	}
	
	public void RefreshCompeteTournamentsMenu()
	{
		competeTournamentsMenu.Refresh();
	}
	
	public void RefreshMenusAfterRewardAwarded()
	{
		mainMenu.Refresh();
		storeFreeAgentsMenu.Refresh();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		consumablesMenu.Refresh();
		teamBattersMenu.Refresh();
		teamPitchersMenu.Refresh();
		storeFranchiseMenu.Refresh();
		storeUpgradesMenu.Refresh();
	}
	
	
	public IEnumerator RefreshAllNoStats( float delay )
	{
		if (NetworkPopupsManager.Instance != null) {
			NetworkPopupsManager.Instance.ShowNetworkProgress();
		}

        yield return new WaitForSeconds(delay);
		
		mainMenu.Refresh();
		yield return null;
		
		leadersScreen.Refresh();
		yield return null;
		
		teamPitchersMenu.Refresh();
		yield return null;
		teamBattersMenu.Refresh();
		yield return null;
		teamUpgradesMenu.Refresh();
		yield return null;
		teamStatusMenu.Refresh();
		yield return null;
		draftPicksMenu.Refresh();
		yield return null;
		eliteDraftPicksMenu.Refresh();
		yield return null;
		storeFreeAgentsMenu.Refresh();
		yield return null;
		storeUpgradesMenu.Refresh();
		yield return null;
		teamStatusMenu.Refresh();
		yield return null;
		competePrimeMenu.Refresh();
		
		yield return null;
		
		settingsMenu.Refresh();
		
		yield return null;
		
		teamCustomizeMenu.Refresh();
		
		yield return null;
		
		consumablesMenu.Refresh();
		
		yield return null;
		
		storeFranchiseMenu.Refresh();
		
		yield return null;
		
		leaguesInProgressMenu.Refresh();
		
		yield return null;
		
		leaguesRingMenu.Refresh();
		
		yield return null;
		
		leaguesPlayerMenu.Refresh();
		
		yield return null;
		
		leaguesGoldMenu.Refresh();
		
		yield return null;
		
		leaguesMysteryMenu.Refresh();
		
		yield return null;
		
		competeTournamentsMenu.Refresh();
		
		yield return null;
		
		commonHeader.Refresh();
		
		yield return null;
		
		if (NetworkPopupsManager.Instance != null) {
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}
	
	public void RefreshAll()
	{
	
		mainMenu.Refresh();
		leadersScreen.Refresh();
		teamPitchersMenu.Refresh();
		teamBattersMenu.Refresh();
		teamUpgradesMenu.Refresh();
		teamStatusMenu.Refresh();
		draftPicksMenu.Refresh();
		eliteDraftPicksMenu.Refresh();
		storeFreeAgentsMenu.Refresh();
		storeUpgradesMenu.Refresh();
		storeUniformsMenu.Refresh();
		teamStatusMenu.Refresh();
		statsGamesMenu.Refresh();
		statsTeamMenu.Refresh();
		statsBattersMenu.Refresh();
		statsPitchersMenu.Refresh();
		statsAchievementsMenu.Refresh();
		competePrimeMenu.Refresh();
		settingsMenu.Refresh();
		teamCustomizeMenu.Refresh();
		consumablesMenu.Refresh();
		storeFranchiseMenu.Refresh();
		leaguesInProgressMenu.Refresh();
		leaguesRingMenu.Refresh();
		leaguesPlayerMenu.Refresh();
		leaguesGoldMenu.Refresh();
		leaguesMysteryMenu.Refresh();
		competeTournamentsMenu.Refresh();
		commonHeader.Refresh();
	}

	public void StartIAPTransaction(string AppleIAPProductID)
	{
		if (!AJavaTools.Properties.IsBuildAmazon() && NetworkPopupsManager.Instance != null) {
			NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Strings.GetString("Purchase In Progress"));
		}
		
		AppManager.Instance.IAPStartTransaction( AppleIAPProductID );
	}
	
	public GameObject CreateFullFanRewardsItem()
	{
		return (GameObject)Instantiate(fanRewardsFullItemPrefab);
	}
	
	public GameObject CreateMiniFanRewardsItem()
	{
		return (GameObject)Instantiate(fanRewardsMiniItemPrefab);
	}

	public GameObject CreateWelcomeCodeItem(){
		return (GameObject)Instantiate(welcomeCodeItemPrefab);
	}

	public void UpdateMiscellaneousDialogRelatedData()
	{
		BaseStorageManager sm = AppManager.Instance.StorageManager;
		UserData userData = sm.UserData;
		Configuration config = sm.Configuration;
		bool bBroken;
		int iDayWhenBroken;
		bool bUpdatedLoginStreakData = sm.CheckForLoginStreakUpdate(out bBroken, out iDayWhenBroken);
		if(bUpdatedLoginStreakData)
		{
			if(bBroken){
				ShowLoginStreakEndedDialog(iDayWhenBroken);
			}else{
				RewardUserForCurrentLoginStreakDay();
			}
		}
		else
		{
			//U1.1 new features dialog
			bool bWhatsNewVersionOneDotOneScreenShownToUser = AppManager.Instance.StorageManager.UserData.MiscUserData.WhatsNewVersionOneDotOneScreenShownToUser;
			if(!bWhatsNewVersionOneDotOneScreenShownToUser)
			{
				AppManager.Instance.StorageManager.UserData.MiscUserData.WhatsNewVersionOneDotOneScreenShownToUser = true;
				AppManager.Instance.StorageManager.SaveMiscUserData(null);
				
				bool bHasWon = AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins > 0;
				bool bIsPostUra = Config.VersionNumber == "1.1.0" ? true : false;
				if(bIsPostUra && bHasWon)
				{
					//show whats new 1.1.0 dialog if this is the first login after user wins a game
					ShowEliteDraftPicksIntro();
					
					return;
				}
			}
			
			//U1.3 new features dialog
			bool bWhatsNewVersionOneDotThreeScreenShownToUser = AppManager.Instance.StorageManager.UserData.MiscUserData.WhatsNewVersionOneDotThreeScreenShownToUser;
			if(!bWhatsNewVersionOneDotThreeScreenShownToUser)
			{
				AppManager.Instance.StorageManager.UserData.MiscUserData.WhatsNewVersionOneDotThreeScreenShownToUser = true;
				AppManager.Instance.StorageManager.SaveMiscUserData(null);
				
				bool bIsPostU13 = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0;
				bool bIsOneDotThree = Config.VersionNumber == "1.3.0" ? true : false;
				if(bIsOneDotThree && bIsPostU13)
				{
					//show whats new 1.3.0 dialog if this is the first login after user playoffs for a game
					ShowMysterBoxIntro();
					return;
				}
			}
			
			UserPrimeEventData primeEventData = null;
			bool bUpdatedPrimeEventState =  sm.CheckForPrimeEventUpdate(out primeEventData);
			if(bUpdatedPrimeEventState)
			{
				if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0 ||
					AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents > 0) //Earned Quarter Division Reward or paid for a gold package
				{
					ShowPrimeEventIntroductionDialog(primeEventData);
					return;
				}
			}
			
			userData.UserTieredSpendingData.UpdateActiveEvents();
			if (userData.UserTieredSpendingData.GetVisibleForRightNow() != null ) {
				RefreshTieredSpenderMenus();
			}
			
			string tieredSpenderID;
			bool bUpdatedTieredSpenderEventState =  sm.CheckForTieredSpenderEventDialogUpdate(out tieredSpenderID);
			if(bUpdatedTieredSpenderEventState )
			{
				ShowTieredSpenderIntro(tieredSpenderID);
			}
			else if(config.MiscAppConfig.TSB16Available && userData.MiscUserData.TSB16DialogTime.AddHours(config.MiscAppConfig.TSB16DialogPeriodHours) < sm.CurrentDateTime()  )
			{
				#if UNITY_IPHONE || UNITY_ANDROID
				ShowDialogNewFeatures();
				userData.MiscUserData.TSB16DialogTime = sm.CurrentDateTime();
				sm.SaveMiscUserData(null);
				#endif
			}
			else
			{
				bool bShowItemSaleDialog = sm.CheckIfItemSaleDialogShouldBeShown();
				if(bShowItemSaleDialog)
				{
					//show the dialog to notify users about the sale only after users earned a division reward or made a gold purchase.
					if(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0 ||
					   AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents > 0)
					{
						ItemSale saleItem = config.ItemSales.GetActiveForRightNow();
						if(saleItem != null){
							ShowItemSaleDialog(saleItem);
							userData.MiscUserData.ItemSaleDialogSaleID = saleItem.ID;
							userData.MiscUserData.ItemSaleDialogLastShown = sm.CurrentDateTime();
							sm.SaveMiscUserData(null);
						}
						return;
					}
				}
				
				bool bLeagueCompleted;
				List<LeagueGameProgressionData> lgpdList;
				string strOppName;
				bool bTimeRunningOut;
				bool bCheckForLeagueUpdataReturn = sm.CheckIfLeagueUpdateDialogShouldBeShown(out bLeagueCompleted, out lgpdList,  out strOppName, out bTimeRunningOut);
				if(bCheckForLeagueUpdataReturn)
				{
					ShowLeagueUpdateDialog(bLeagueCompleted, lgpdList,  strOppName, bTimeRunningOut);
					userData.MiscUserData.LeagueUpdateDialogLastShown = sm.CurrentDateTime();
					sm.SaveMiscUserData(null);
				}
			}
		}
	}
	
	public void RewardUserForCurrentLoginStreakDay()
	{
		bUpdateMenusForDraftPickAwarded = false;
		strRewardQuantityAndText = string.Empty;
		LoginStreakDay logStreakDay =  AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar);
		if (logStreakDay != null)
		{
			RewardType type = RewardType.Nothing;
			type = logStreakDay.GetRewardTypeFromReward();			
			strRewardQuantityAndText = GetLoginStreakDayRewardText(logStreakDay);
			GameAnalytics.ReportLoginStreak(logStreakDay.Day);
			GameAnalytics.ReportLoginStreakRewardEarned(type, logStreakDay.Quantity);
			switch (type)
			{
				case RewardType.SoftCurrency:
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, logStreakDay.Quantity, LoginStreakAwardComplete, false);
					break;
				case RewardType.HardCurrency:
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, logStreakDay.Quantity, LoginStreakAwardComplete, false);
					break;
				case RewardType.Number1DraftPick:
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("NumberOneDraftPick"), LoginStreakAwardComplete);
					bUpdateMenusForDraftPickAwarded = true;
					break;
				case RewardType.FirstRoundDraftPick:
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("FirstRoundDraftPick"), LoginStreakAwardComplete);
					bUpdateMenusForDraftPickAwarded = true;
					break;
				case RewardType.SecondRoundDraftPick:
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("SecondRoundDraftPick"), LoginStreakAwardComplete);
					bUpdateMenusForDraftPickAwarded = true;
					break;
				case RewardType.LateRoundDraftPick:
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("LateRoundDraftPick"), LoginStreakAwardComplete);
					bUpdateMenusForDraftPickAwarded = true;
					break;
				default:
					break;
			}
		}
	}
	
	string GetLoginStreakDayRewardText(LoginStreakDay logStreakDay)
	{
		RewardType type = RewardType.Nothing;
		type = logStreakDay.GetRewardTypeFromReward();
		string strQantityAndRewardText = string.Empty;
		switch (type)
		{
			case RewardType.SoftCurrency:
				strQantityAndRewardText = string.Format("{0} Cash", logStreakDay.Quantity);
				break;
			case RewardType.HardCurrency:
				strQantityAndRewardText = string.Format("{0} Gold", logStreakDay.Quantity);
				break;
			case RewardType.Number1DraftPick:
				strQantityAndRewardText = string.Format("{0} Number One Draft Pick", logStreakDay.Quantity);
				break;
			case RewardType.FirstRoundDraftPick:
				strQantityAndRewardText = string.Format("{0} First Round Draft Pick", logStreakDay.Quantity);
				break;
			case RewardType.SecondRoundDraftPick:
				strQantityAndRewardText = string.Format("{0} Second Round Draft Pick", logStreakDay.Quantity);
				break;
			case RewardType.LateRoundDraftPick:
				strQantityAndRewardText = string.Format("{0} Late Round Draft Pick", logStreakDay.Quantity);
				break;
			default:
				break;
			}
		return strQantityAndRewardText;
	}
	
	void LoginStreakAwardComplete(bool bSuccess)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		//check to see if a draft pick was awarded before updating the menus that contain draft pick count
		if(bUpdateMenusForDraftPickAwarded)
		{
			UpdateMenusAfterDraftPickAwarded();
		}
		
		int iDayForLoginStreakShown = AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar;
		ShowLoginStreakDialog(iDayForLoginStreakShown, strRewardQuantityAndText);
	}
	
	void ShowItemSaleDialog(ItemSale itemSale)
	{
		if(itemSale != null)
		{
			GameObject dlgObj = (GameObject)Instantiate( dialogMerchOnSalePrefab);
			dlgObj.transform.parent = popupsRoot;
			dlgObj.transform.localPosition = Vector3.zero;
			dlgObj.transform.localRotation = Quaternion.identity;
			dlgObj.transform.localScale = Vector3.one;
			DialogMerchOnSale dlg = dlgObj.GetComponent<DialogMerchOnSale>();
			if( dlg != null )
			{
				dlg.Set(itemSale);
				dlg.Show();
			}
		}
	}
	
	public void ShowLeagueUpdateDialog(bool bComplete, List<LeagueGameProgressionData> lgpdList, string strOppName, bool bTimeRunningOut)
	{
		GameObject dlgObj = (GameObject)Instantiate(dialogLeagueUpdatePrefab);
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogLeagueUpdate dlg = dlgObj.GetComponent<DialogLeagueUpdate>();
		if( dlg != null )
		{
			dlg.Set(bComplete, lgpdList, strOppName, bTimeRunningOut);
			dlg.Show();
		}	
	}

	public void ShowRewardDialog(RewardData reward)
	{
		if(!string.IsNullOrEmpty(reward.FreeAgentIDToDisplayForLocalUser()))
		{
			UpdateMenusAfterPlayerBought();
			ShowDialogPlayerAcquired(reward.FreeAgentIDToDisplayForLocalUser(), null);
		}
		else
		{
			RewardData[] arEntryRewards = new RewardData[1];
			arEntryRewards[0] = reward;
			ShowDialogGeneralRewardsAcquired(arEntryRewards);
		}
	}
	
	public void ShowPrimeEventIntroductionDialog(UserPrimeEventData primeEvent)
	{
		if(dialogPrimeEventIntroductionPrefab != null)
		{
			GameObject dlgObj = (GameObject)Instantiate(dialogPrimeEventIntroductionPrefab );
			dlgObj.transform.parent = popupsRoot;
			dlgObj.transform.localPosition = Vector3.zero;
			dlgObj.transform.localRotation = Quaternion.identity;
			dlgObj.transform.localScale = Vector3.one;
			DialogPrimeEventIntro dlg = dlgObj.GetComponent<DialogPrimeEventIntro>();
			if( dlg != null )
			{
				dlg.Init(primeEvent);
				dlg.Show();
			}
		}
	}	
	
	public void ShowPrimeEventCompleteDialog(int finalRank, RewardData[] reward)
	{
		if(dialogPrimeEventCompletePrefab != null)
		{
			GameObject dlgObj = (GameObject)Instantiate(dialogPrimeEventCompletePrefab );
			dlgObj.transform.parent = popupsRoot;
			dlgObj.transform.localPosition = Vector3.zero;
			dlgObj.transform.localRotation = Quaternion.identity;
			dlgObj.transform.localScale = Vector3.one;
			DialogPrimeReward dlg = dlgObj.GetComponent<DialogPrimeReward>();
			if( dlg != null )
			{
				dlg.Init(finalRank, reward);
				dlg.Show();
			}
		}
	}

    public void ShowNotEnoughEnergyDialog()
    {
        if (notEnoughEnergyDialogPrefab != null)
        {
            GameObject dlgObj = (GameObject)Instantiate(notEnoughEnergyDialogPrefab);
            dlgObj.transform.parent = popupsRoot;
            dlgObj.transform.localPosition = Vector3.zero;
            dlgObj.transform.localRotation = Quaternion.identity;
            dlgObj.transform.localScale = Vector3.one;
            DialogNotEnoughEnergy dlg = dlgObj.GetComponent<DialogNotEnoughEnergy>();
            if(dlg != null)
            {
                dlg.Init(true);
                dlg.Show();
            }
        }
    }

    public void ShowAddEnergyDialog()
    {
        if (notEnoughEnergyDialogPrefab != null)
        {
            GameObject dlgObj = (GameObject)Instantiate(notEnoughEnergyDialogPrefab);
            dlgObj.transform.parent = popupsRoot;
            dlgObj.transform.localPosition = Vector3.zero;
            dlgObj.transform.localRotation = Quaternion.identity;
            dlgObj.transform.localScale = Vector3.one;
            DialogNotEnoughEnergy dlg = dlgObj.GetComponent<DialogNotEnoughEnergy>();
            if(dlg != null)
            {
                dlg.Init(false);
                dlg.Show();
            }
        }
    }
	
	public void ShowDialogNewFeatures()
	{
		GameObject dlgObj = (GameObject)Instantiate(dialogNewFeaturesPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogNewFeatures dlg = dlgObj.GetComponent<DialogNewFeatures>();
		if( dlg != null )
		{
			dlg.Init();
			dlg.Show();
		}
	}

	public void ShowFranchisePlayerDialog( FranchiseRosterPlayer player, Action closeCallback )
	{
		GameObject dlgObj = (GameObject)Instantiate( franchisePlayerDialogPrefab );
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogFranchisePlayer dlg = dlgObj.GetComponent<DialogFranchisePlayer>();
		if( dlg != null )
		{
			dlg.OnClose += closeCallback;
			dlg.Init( player );
			dlg.Show();
		}
	}

	
	public GameMetaData _currentMetaData;

	public void StartNextLeagueGame(LeagueData leagueData)
	{
		if(leagueData != null)
		{
			GameMetaData metaData = AppManager.Instance.StorageManager.UserData.GameList.GetLeagueGameInProgressMetadata(leagueData.LeagueId);
			if(metaData != null)
			{
				LoadGameForGameplay(metaData);
			}
			else
			{
				NetworkPopupsManager.Instance.ShowNetworkProgress();
					CreateNextLeagueHomeGame(leagueData.LeagueId, OnNewLeagueGameReadyToGo);
			}
		}
	}

	void OnNewLeagueGameReadyToGo(StartGameParams pars)
	{
		if (pars != null) {
			if (!pars.Error) {
				GameMetaData metaData = pars.GameData.ToMetaData ();
				LoadGameForGameplay (metaData);
			} else {
				NetworkPopupsManager.Instance.HideNetworkProgress();
				Debug.Log (Strings.GetString (pars.ErrorDescription));
			}
		} else {
			Debug.Log("OnNewLeagueGameReadyToGo | pars are null!");
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}

	LeagueData leagueToCollect;
	RewardData leagueRewardToCollect;

    public void CollectLeagueReward(LeagueData leagueData)
    {
		leagueToCollect = leagueData;
		if(leagueData != null && !leagueData.IsRewardCollected())
		{
			leagueRewardToCollect = leagueData.GetRewardForUser(AppManager.Instance.StorageManager.UserData.ID);

			if(leagueRewardToCollect != null)
			{
				leagueRewardToCollect = AppManager.Instance.StorageManager.AwardReward(leagueRewardToCollect, OnLeagueRewardCollected);
			}
		}		
	}
	
	void OnLeagueRewardCollected( bool success )
	{
		if(leagueToCollect != null)
		{
			leagueToCollect.MarkRewardCollected();
			AppManager.Instance.StorageManager.UpdateLeagueUserData(leagueToCollect, OnLeagueSaved);
		}
	}
	
	void OnLeagueSaved(bool success)
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.RefreshLeagues( OnLeaguesRefreshed );
	}
	
	void OnLeaguesRefreshed( bool success )
    {
        if (leagueRewardToCollect != null)
        {
            ShowRewardDialog(leagueRewardToCollect);
            GameAnalytics.ReportLeagueRewardCollected(leagueRewardToCollect);
        }
        UpdateMenusAfterLeaguesListChange();
        RefreshMenusAfterRewardAwarded();
        NetworkPopupsManager.Instance.HideNetworkProgress();
    }
	
	//Someone pressed the play button
	public void LoadGameForGameplay(GameMetaData currentMetaData)
	{
		if(currentMetaData != null)
		{
			_currentMetaData = currentMetaData;
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			AppManager.Instance.StorageManager.LoadActiveGame(currentMetaData, OnLoadGameplay);
			UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewStoreUniforms); //hack to add checking the store on this
		}
		
		UpdateMetaDailyChallengePlayGame(currentMetaData);
	}
	
	private void ReloadGameForGameplay(){
		LoadGameForGameplay(_currentMetaData);
	}
	
	//the network is done, if it was successful, load gameplay
	public void OnLoadGameplay( bool success )
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		
		if (success) {
			Loading.LoadGameplay();
		}
		else
		{
			NetworkPopupsManager.Instance.ShowNetworkRetry(ReloadGameForGameplay);			
		}
	}
	
	
	public void OnStartTournamentGame(GameData gameData)
	{
		if(gameData != null)
		{
			LoadGameForGameplay(gameData.ToMetaData());
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}
	
	public void OnStartPrimeEventGame(GameData gameData)
	{
		if(gameData != null)
		{
			_metaDataPrimeEventGame = gameData.ToMetaData();
			UseOneEnergyUnitToStartGame(StartPrimeEventGameOnEnergyUnitDeducted);
		}
	}
	
	public void UseOneEnergyUnitToStartGame(System.Action<bool> callback)
	{
		if(AppManager.Instance.StorageManager.UserData.EnergyData.UseEnergy(1))
		{
			AppManager.Instance.StorageManager.SaveUserAttribute<UserEnergyData>(AppManager.Instance.StorageManager.UserData.EnergyData, callback);
		}
		else
		{
			if(callback != null)
			{
				callback(false);
			}
		}
	}
	
	GameMetaData _metaDataPrimeEventGame;
	
	public void StartPrimeEventGameOnEnergyUnitDeducted(bool bSuccess)
	{
		if(bSuccess)
		{
			if(_metaDataPrimeEventGame != null)
			{
				AppManager.Instance.StorageManager.LoadActiveGame(_metaDataPrimeEventGame, OnLoadGameplay);
				_metaDataPrimeEventGame = null;
			}
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			ShowNotEnoughEnergyDialog();
		}
	}
	
	public void CollectPrimeEventRewardIfEarned(UserPrimeEventData primeEvent)
	{
		if(primeEvent.State == PrimeEventState.Finished)
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			AppManager.Instance.StorageManager.GetEventLeaderboardEntries(primeEvent, UserPrimeEventUpdateUserLeaderboardRankCallback);
		}
		else
		{
			UserPrimeEventUpdateUserLeaderboardRankCallback(primeEvent, null);
		}
	}
	
	RewardData[] _rewardDataToDisplay;
	int _iUserFinalPrimeEventRank;

	public void UserPrimeEventUpdateUserLeaderboardRankCallback(UserPrimeEventData primeEvent, LeaderboardData leaderboardData)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
			
		_rewardDataToDisplay = null;
		_iUserFinalPrimeEventRank = 1000;
		
		if( leaderboardData != null )
		{
			if( leaderboardData.me != null )
			{
				primeEvent.MostRecentRank = leaderboardData.me.rank;
			}
			else
			{
				primeEvent.MostRecentRank = 1000;
			}
			_iUserFinalPrimeEventRank = primeEvent.MostRecentRank;
			
			PrimeEventConfig primeEventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(primeEvent.PrimeEventID);
			if(primeEventConfig != null)
			{
				RewardData[] arFinalStandingsRewardsData = primeEventConfig.FinalStandingsRewards.GetRewardsForUserRank(primeEvent.MostRecentRank);
				_rewardDataToDisplay = arFinalStandingsRewardsData;
				if(arFinalStandingsRewardsData != null)
				{
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					AppManager.Instance.StorageManager.AwardListOfRewards( arFinalStandingsRewardsData, OnPrimeEventFinalStandingsRewardCollected ); 
					
					GameAnalytics.ReportPrimeEventRewardCollectedAtEndOfEvent(primeEventConfig.FinalStandingsRewards.GetRewardGroupIndex(primeEvent.MostRecentRank), arFinalStandingsRewardsData);
				}
				else
				{
					OnPrimeEventFinalStandingsRewardCollected(true);
				}
			}
			else
			{
				OnPrimeEventFinalStandingsRewardCollected(true);
			}
			
		}
	}
	
	void OnPrimeEventFinalStandingsRewardCollected( bool success ) 
	{
		if(success){
			NetworkPopupsManager.Instance.HideNetworkProgress();
			AppManager.Instance.StorageManager.UserData.PrimeEventData.State = PrimeEventState.RewardCollected;
			AppManager.Instance.StorageManager.UserData.PrimeEventData.UpdateActiveEvent(RefreshUpdateActiveEventMenuAfterUserPrimeEventDataSaves);
			UpdateMenusWhenPrimeEventUpdates();
			RefreshMenusAfterRewardAwarded();
		}
		else
		{
			AppManager.Instance.StorageManager.AwardListOfRewards( _rewardDataToDisplay, OnPrimeEventFinalStandingsRewardCollected );
		}
	}

	void RefreshUpdateActiveEventMenuAfterUserPrimeEventDataSaves ( bool success ){
		if(success)
		{
			UpdateMenusWhenPrimeEventUpdates();
		}
		else
		{
			AppManager.Instance.StorageManager.UserData.PrimeEventData.UpdateActiveEvent(RefreshUpdateActiveEventMenuAfterUserPrimeEventDataSaves);
		}

		if(_rewardDataToDisplay != null && _rewardDataToDisplay.Length > 0)
		{
			AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
		}
		
		ShowPrimeEventCompleteDialog(_iUserFinalPrimeEventRank, _rewardDataToDisplay);
	}
	
	public bool CollectPrimeEventThresholdRewardIfEarned(UserPrimeEventData primeEvent)
	{
		_rewardDataToDisplay = null;
		
		if(primeEvent != null)
		{
			if(primeEvent.State == PrimeEventState.Started || primeEvent.State == PrimeEventState.Finished)
			{
				PrimeEventConfig primeEventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(primeEvent.PrimeEventID);
				if(primeEventConfig != null)
				{
					int iNextThresholdIndexToCollect = primeEvent.LastCollectedPointThresholdRewardIndex + 1;
					if(primeEventConfig.PointThresholdsAndRewards != null)
					{
						PrimeEventThreshold threshold = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(iNextThresholdIndexToCollect);
						if(threshold != null)
						{
							if(primeEvent.Score >= threshold.Points)
							{
								RewardData[] arThresholdRewards = threshold.Items;
								_rewardDataToDisplay = arThresholdRewards;
								if(arThresholdRewards != null)
								{
									NetworkPopupsManager.Instance.ShowNetworkProgress();
									AppManager.Instance.StorageManager.AwardListOfRewards( arThresholdRewards, OnThresholdRewardsCollected );
									GameAnalytics.ReportPrimeEventRewardCollectedForPointThreshold(iNextThresholdIndexToCollect, arThresholdRewards);
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
	}
	
	public void OnThresholdRewardsCollected( bool bSuccess )
	{
		if(bSuccess)
		{
			AppManager.Instance.StorageManager.UserData.PrimeEventData.LastCollectedPointThresholdRewardIndex++;
			AppManager.Instance.StorageManager.SaveUserAttribute<UserPrimeEventData>(AppManager.Instance.StorageManager.UserData.PrimeEventData, DisplayThresholdRewards);
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}
	
	public void DisplayThresholdRewards ( bool bSuccess ){
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(_rewardDataToDisplay != null)
		{
			ShowDialogGeneralRewardsAcquired( _rewardDataToDisplay);
		}

		UpdateMenusWhenPrimeEventUpdates();
		RefreshMenusAfterRewardAwarded();
	}

	public void WelcomeCodePressed(){

		System.Action networkRequest = null;
		UserData user = AppManager.Instance.StorageManager.UserData;

		string userid = user.ID;
		long fanrewards = user.IAPAmountSpentInCents;
		int rank = user.UserProgressionData.DivisionRank;
		string data = string.Format("{0}:{1}", fanrewards, rank);
		int retryCount = 0;

		networkRequest = () => {
			NetworkPopupsManager.Instance.ShowNetworkProgress();

			GameServer.GameServerManager.Instance.GenerateWelcomePack(userid, data, (GameServer.WelcomePackResponse response)=>{
				NetworkPopupsManager.Instance.HideNetworkProgress();
				switch(response.ResponseStatus){
					case GameServer.ResponseStatus.NO_ERROR:
					case GameServer.ResponseStatus.WELCOME_PACK_ALREADY_CLAIMED:
						WelcomeCodeRequestCallback(response.ResponseStatus, response.WelcomePack);
						break;
					default:
						Debug.LogError("WelcomeCodeRequestCallback: " + response.ResponseStatus);
						retryCount++;
						if(retryCount <= RETRY_COUNT){
							
							NetworkPopupsManager.Instance.ShowNetworkRetry(networkRequest);
						}
						break;

				}
			});
		};
		networkRequest();

	}

	public void WelcomeCodeRequestCallback(GameServer.ResponseStatus response, GameServer.WelcomePack welcomePack){


		bool isClaimed = welcomePack != null ? welcomePack.Claimed : true;
		string code = welcomePack != null ? welcomePack.Code : string.Empty;
		GameObject dlgObj = (GameObject)Instantiate(dialogWelcomeCodePrefab);
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogWelcomeCode dlg = dlgObj.GetComponent<DialogWelcomeCode>();
		if( dlg != null )
		{
			dlg.Setup(code, isClaimed);
			dlg.Show();
		}

		if(welcomePack != null)
		{
			GameAnalytics.ReportWelcomeCodeRequested(code);
		}

	}	

	//This class is used by the free agents store (special teams pitchers) and the team 
	//	 or pitchers page (which sorts by the user's team rating)
	public class SortByStarRankingPlayerIdComparer : IComparer<string> {
	    
		public int Compare(string x, string y) {
	    	
			PlayerData x1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(x);
			PlayerData y1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(y);
			
			if (x1.OverallRating == y1.OverallRating) return 0;
			else if (x1.OverallRating > y1.OverallRating) return -1;
			else return 1;
	    }
	}

}
