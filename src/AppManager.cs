using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using UnityEngine;
using Zenmetor;
using Zenmetor.AsyncOperations;
using Zenmetor.AsyncOperations.Coroutines;
using Zenmetor.IAP;
using Zenmetor.Localization;
using Zenmetor.SoundManager;
using zenmetor.Telbeto;
using Zenmetor.AssetBundles;
using zenmetor.Analytics;
using Zenmetor.ZenmetorAnalytic;
using Zenmetor.MoPub;
using Debug = UnityEngine.Debug;
public class AppManager : MonoBehaviour, ICoroutineStarter
{
    private const float BACKGROUND_DURATION_TO_RESTART = 30 * 60;

    [NonSerialized]
    public GameData ActiveGame;
    [NonSerialized]
    public GameStatus GameStatus;
    public BaseStorageManager StorageManager;
    private Locator _locator;
    private bool zenmetorAnalyticsInitialized;
    private IZenmetorAnalytic _analytics;
    private bool kontagentInitialized;
    private bool helpshiftInitialized;
    private bool mopubInitialized;
    private float lastInterstitialTime = -20000f;
    private List<IAPTransaction> currentTransactions = new List<IAPTransaction>();
    private class IAPTransaction
    {
        public string productID;
        public int quantity;
        public string transactionID;
        public string receipt;

        public IAPTransaction(string productID, int quantity, string transactionID, string receipt)
        {
            this.productID = productID;
            this.quantity = quantity;
            this.transactionID = transactionID;
            this.receipt = receipt;
        }
    }

    public IMoPub MoPub = null;
    public PlayerOutfitManager OutfitManager = null;
    public GameSoundManager GameSoundManager = null;
    private bool soundManagerInitialized = false;
    private float startTime;
    private float backgroundTime = 0.0f;
    private DateTime backgroundDateTime;
    private bool sdkInitialized = false;
    private bool videoAdsInitialized = false;
    private bool IAPProcessing = false;
    static IIAP _iap = null;
    private int HCReceivedOffline = 0;
    private int SCReceivedOffline = 0;
    public UIFont RegularFont;
    public UIFont BoldFont;
    private IndexInfo configsBundleInfo = null;
    private bool _didWeEncounterADownloadError = false;
    private static string PHVGPProductID = null;
    IAPTransaction completingTransaction = null;
    private RewardData[] mAppInviteRewardData = null;
    private int awardedCount = 0;
    private VideoRewardType currentPlayingVideoType = VideoRewardType.None;
    private Action<bool> currentPlayingVideoCallback = null;

    public static AppManager Instance = null;

    public GameManager GameManager { get; set; }

    public StoreManager StoreManager { get; set; }

    public RewardsManager RewardsManager { get; set; }

    public bool AllowRestart { get; set; }

    public IZenmetorAnalytic Analytics
    {
        get
        {
            return _analytics;
        }
    }

    public TelbetoStatus TelbetoStatus { get; set; }

    public string AssetBundlesTag
    {
        get
        {
            if (configsBundleInfo != null)
            {
                return configsBundleInfo.BuildTag;
            }
            return "null";
        }
    }

    void Awake()
    {
        Debug.Log("AppManager Awake");
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            startTime = Time.realtimeSinceStartup;
            if (Application.loadedLevelName != "Boot")
            {
                throw new Exception("Start the game from Boot sceene while in Telbeto mode");
            }
            Instance = this;
            AllowRestart = true;
            Input.multiTouchEnabled = false;
            GameManager = new GameManager();
            StoreManager = new StoreManager();
            RewardsManager = new RewardsManager();
            StorageManager = new TelbetoStorageManager();
            _iap = new IAPAndroid();
            AIAP_Wrapper.Instance.OnPurchaseCompleted += IAPTransactionCompleted;
            AIAP_Wrapper.Instance.OnPurchaseFailed += IAPTransactionFailed;
            Application.targetFrameRate = 60;
            DotZLib.NativeInterface.Current = new DotZLib.ZlibNativeIos();
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return null;
        InvokeRepeating("ComputeAndSetNotifications", 15, 5);
        yield break;
    }

    // Update is called once per frame
    void Update()
    {
        backgroundTime = Time.realtimeSinceStartup;
        if (StorageManager != null)
        {
            StorageManager.Update();
        }
        if (GameSoundManager != null)
        {
            GameSoundManager.Update();
        }
        if (!IAPProcessing)
        {
            if (ShellManager.Instance != null && StorageManager.State == StorageManagerState.Ready)
            {
                StartIAPProcessing();
            }
        }
        
        if (ShellManager.Instance != null && StorageManager.State == StorageManagerState.Ready && HCReceivedOffline > 0)
        {
            StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, HCReceivedOffline, AwardSaved, false);
            HCReceivedOffline = 0;
        }
        else if (ShellManager.Instance != null && StorageManager.State == StorageManagerState.Ready && SCReceivedOffline > 0)
        {
            StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, SCReceivedOffline, AwardSaved, false);
            SCReceivedOffline = 0;
        }
        if (CustomAndroidUtils.Instance != null)
            CustomAndroidUtils.Instance.HandleUpdates();
    }

    public IEnumerator CheckTelbetoStatus()
    {
        Debug.Log("Checking Telbeto Status");
        string url = Config.TelbetoStatusURL;
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            MemoryStream wwwStream = new MemoryStream(www.bytes, false);
            XmlSerializer wwwSerializer = new XmlSerializer(typeof(TelbetoStatus));
            try
            {
                TelbetoStatus = wwwSerializer.Deserialize(wwwStream) as TelbetoStatus;
            }
            catch (Exception e)
            {
                Debug.Log(e.StackTrace);
                TelbetoStatus = new TelbetoStatus();
            }
        }
        else
        {
            Debug.Log(www.error);
            Debug.Log(www.text);
            TelbetoStatus = new TelbetoStatus();
            TelbetoStatus.Retry = true;
        }
    }

    public IEnumerator CheckGameStatus(Action callback)
    {
        string url = Config.GameStatusURL;

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            MemoryStream wwwStream = new MemoryStream(www.bytes, false);
            XmlSerializer wwwSerializer = new XmlSerializer(typeof(GameStatus));
            try
            {
                GameStatus = wwwSerializer.Deserialize(wwwStream) as GameStatus;
                GameServer.GameServerManager.Instance.Initialize(GameStatus.EndpointUrl);
            }
            catch (Exception e)
            {
                Debug.Log(e.StackTrace);
                GameStatus = new GameStatus();
                GameStatus.ErrorCode = 2;
                GameStatus.ErrorDescription = "An error occured while trying to read Game Status.";
            }
            finally
            {
                if (wwwStream != null)
                {
                    wwwStream.Close();
                }
            }
        }
        else
        {
            Debug.LogError("Failed to load game status from " + url + " : " + www.error);
            GameStatus = new GameStatus();
            GameStatus.ErrorCode = 2;
            GameStatus.ErrorDescription = www.error;
        }

        if (callback != null)
        {
            callback();
        }
        yield return null;
    }

    public void Reboot()
    {
        CleanupBeforeReboot();
        Application.LoadLevel("Boot");
    }

    public void CleanupBeforeReboot()
    {
        StopIAPProcessing();
        if (StorageManager != null)
        {
            StorageManager.Stop();
        }
        if (GameplayManager.Instance != null)
        {
            GameplayManager.Instance.Stop();
        }
    }

    public void StartIAPProcessing()
    {
        if (!IAPProcessing)
        {
            _iap.StartProcessing();
            IAPProcessing = true;
        }
    }

    public void StopIAPProcessing()
    {
        if (IAPProcessing)
        {
            _iap.StopProcessing();
            IAPProcessing = false;
        }
    }

    public IEnumerator InitializeIAP()
    {
        if (StorageManager.Configuration == null)
        {
            Debug.LogError("StorageManager.Configuration NULL");
            yield break;
        }
        List<string> productList = new List<string>();
        if(StorageManager.Configuration.HardCurrencyPacks != null && StorageManager.Configuration.HardCurrencyPacks.Items != null && StorageManager.Configuration.HardCurrencyPacks.Items.Length > 0)
            productList.AddRange(StorageManager.Configuration.HardCurrencyPacks.Items.Select(d => d.AppleIAPProductID).ToList());
        if (StorageManager.Configuration.SoftCurrencyPacks != null && StorageManager.Configuration.SoftCurrencyPacks.Items != null && StorageManager.Configuration.SoftCurrencyPacks.Items.Length > 0)
            productList.AddRange(StorageManager.Configuration.SoftCurrencyPacks.Items.Select(e => e.AppleIAPProductID).ToList());
        if (StorageManager.Configuration.SpecialtyPacks != null && StorageManager.Configuration.SpecialtyPacks.Items != null && StorageManager.Configuration.SpecialtyPacks.Items.Length > 0)
            productList.AddRange(StorageManager.Configuration.SpecialtyPacks.Items.Select(f => f.AppleIAPProductID).ToList());

		for (int i = 0; i < productList.Count; ++i) 
		{
			productList[i] = productList[i].ToLower();
			if(productList[i].Contains(".sub."))
			{
				productList[i] += ".1";
			}
		}

		AIAP_Wrapper.Instance.QueryStoreItems(productList);
        
        yield return null;
    }

    public void ComputeAndSetNotifications()
    {
        UpdateNotificationStatus();

        if (Instance.StorageManager.State == StorageManagerState.Ready && Instance.StorageManager.UserData != null
            && Instance.StorageManager.UserData.GameList != null && Instance.StorageManager.UserData.GameList.ToList().Count > 0)
        {
            int turnsCount = Instance.StorageManager.UserData.GameList.ToList().FindAll(x => (!x.Complete && (x.UserNextTurnID == Instance.StorageManager.UserData.ID))).Count;
            Debug.Log("Updating notifications: " + turnsCount.ToString());
            if (turnsCount > 0)
            {
                Zenmetor.PushNotifications.PushNotifications.GetInstance().SetBadgeNumber(turnsCount);
            }
            else
            {
                Zenmetor.PushNotifications.PushNotifications.GetInstance().SetBadgeNumber(-1);
            }
        }
        else
        {
            Zenmetor.PushNotifications.PushNotifications.GetInstance().SetBadgeNumber(-1);
        }
    }

    public IEnumerator InitOutfitManager()
    {
        yield return StartCoroutine(OutfitManager.Init());
    }

    public IEnumerator InitStorageManager()
    {
        // Init() is an iterator: it must run as a coroutine to start the state machine. It is not
        // waited on, since it only ends at Ready, after the one-frame OK state this loop waits for.
        StartCoroutine(StorageManager.Init());
        StartCoroutine(VerifyWelcomeReward());
        while (StorageManager.State != StorageManagerState.OK)
        {
            yield return null;
        }
        Debug.Log("Storage manager state is " + StorageManager.State);
    }


    public IEnumerator InitSoundManager()
    {
        Debug.Log("Initializing Sound Manager...");
        // Initialize the quality manager
        QualityManager.SetupQualityCategoryForCurrentDevice();
        Debug.Log(QualityManager.DebugString());

        if (soundManagerInitialized == false)
        {
            SoundManager.Init();
            GameSoundManager = new GameSoundManager();
            GameSoundManager.Init();
            soundManagerInitialized = true;
        }

        UpdateSoundStatus();
        yield return null;
    }

    public IEnumerator InitSDKs()
    {
        yield return null;
    }

    public void SetupDeepLinking()
    {
        FB.GetDeepLink(delegate(FBResult result)
        {
            if (result != null)
            {
                // Extract the raw deep link in the form fb[APP_ID]://[Link path]?[query string]
                string[] urlSplit = result.Text.Split(new string[] {"://"}, StringSplitOptions.None);
                if (urlSplit != null && StorageManager.Configuration != null && urlSplit[0] == "fbFACEBOOK_APP_ID") 
                {
                    string linkPath = urlSplit[1];

                    if (linkPath == StorageManager.Configuration.DeepLinkingData.DraftPicks)
                    {
                        ShellManager.Instance.DraftPicksPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.EliteDraftPicks)
                    {
                        ShellManager.Instance.EliteDraftPicksPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.FreeAgents)
                    {
                        ShellManager.Instance.FreeAgentsPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.FranchisePlayers)
                    {
                        ShellManager.Instance.FranchisePressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.StoreUpgrades)
                    {
                        ShellManager.Instance.StoreUpgradesPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.StoreUniforms)
                    {
                        ShellManager.Instance.StoreUniformsPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.Boosts)
                    {
                        ShellManager.Instance.ConsumablesPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.ThreePlayerPacks)
                    {
                        ShellManager.Instance.CloseOpenedDialog(true);
                        ShellManager.Instance.ShowThreePlayerPacksDialog();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.Events)
                    {
                        ShellManager.Instance.CompetePressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.Leagues)
                    {
                        ShellManager.Instance.CompeteLeaguesPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.Tournaments)
                    {
                        ShellManager.Instance.CompeteTournamentsPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.Settings)
                    {
                        ShellManager.Instance.SettingsPressed();
                    }
                    else if (linkPath == StorageManager.Configuration.DeepLinkingData.Gameplan)
                    {
                        ShellManager.Instance.TeamCustomizePressed();
                    }
                }
            }
        });
    }

    public void InitVideoAds()
    {
    }

    private void InitChartBoost()
    {
    }

    public IEnumerator InitConfigBundle(SimpleClass<bool> didWeEncounterADownloadError)
    {
        configsBundleInfo = AssetBundles.GetOrCreateIndex(Config.AssetBundlesURLs);
        configsBundleInfo.onDownloadingFailed += OnAssetBundlesDownloadingFailed;
        _didWeEncounterADownloadError = false;
        configsBundleInfo.LoadFromCacheOrDownload();
        while (configsBundleInfo.state != IndexInfo.State.Succeeded)
        {
            if (_didWeEncounterADownloadError)
            {
                didWeEncounterADownloadError.Value = true;
                yield break;
            }
            yield return null;
        }
        Debug.Log("Config bundle info initialized");
    }

    void OnAssetBundlesDownloadingFailed(IndexInfo.Resolver resolver)
    {
        _didWeEncounterADownloadError = true;
        resolver.Fail();
        configsBundleInfo.onDownloadingFailed -= OnAssetBundlesDownloadingFailed;
    }

    public void TryAgainLaterAction()
    {
        Debug.Log("Try Again Pressed");
    }

    public void UpdateSoundStatus()
    {
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
        }

        if (PlayerPrefs.GetInt("sound") == 1)
        {
            SoundManager.Instance.VolumeSounds = 1f;
            SoundManager.Instance.VolumeMusic = 1f;
        }
        else
        {
            SoundManager.Instance.VolumeSounds = 0f;
            SoundManager.Instance.VolumeMusic = 0f;
        }
    }

    public void UpdateNotificationStatus()
    {
        if (!PlayerPrefs.HasKey("notifications"))
        {
            PlayerPrefs.SetInt("notifications", 1);
        }
        if (PlayerPrefs.GetInt("notifications") == 1)
        {
            ANM_Wrapper.Instance.Enable = true;
        }
        else
        {
            ANM_Wrapper.Instance.Enable = false;
        }
    }

    void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        ADebug.Log("QTX - OnApplicationPause  " + pauseStatus);
        if (ANM_Wrapper.Instance != null)
        {
            ANM_Wrapper.Instance.Enable = pauseStatus;
            if (pauseStatus)
            {
                // In the background, only as the user's setting allows.
                UpdateNotificationStatus();
            }
        }
        if (pauseStatus == false)
        {
            // We are activating
            float countedSeconds = (float)DateTime.UtcNow.Subtract(backgroundDateTime).TotalSeconds;
            float backgroundSeconds = Time.realtimeSinceStartup - backgroundTime;
            if (AllowRestart)
            {
                if (backgroundSeconds > BACKGROUND_DURATION_TO_RESTART || countedSeconds > BACKGROUND_DURATION_TO_RESTART || Mathf.Abs(backgroundSeconds - countedSeconds) > 120)
                {
                    Reboot();
                    return;
                }
            }
            InitChartBoost();
            Debug.Log("StorageManager.State = " + StorageManager.State);
            Instance.StorageManager.RefreshRequested = true;

            if (AllowRestart && StorageManager.State != StorageManagerState.FacebookLoginInProgress)
            {
                if (StorageManager.State != StorageManagerState.Ready)
                {
                    Debug.Log("StorageManager wasn't initialized fully.  Rebooting");
                    Reboot();
                }
            }
            
            if (CustomAndroidUtils.Instance != null)
                CustomAndroidUtils.Instance.SendQueries();
            
            if (ANM_Wrapper.Instance != null)
            {
                ANM_Wrapper.Instance.ClearActive();
                ANM_Wrapper.Instance.ClearScheduled();
            }
        }
        else
        {
            // We are going into the background
            backgroundTime = Time.realtimeSinceStartup;
            backgroundDateTime = DateTime.UtcNow;
            Debug.Log("PAUSE BACKGROUND TIME " + backgroundTime + " ALLOW RESTART " + AllowRestart);
        }
    }

    public void IAPStartTransaction(string productID)
    {
        AIAP_Wrapper.Instance.RequestPurchase(productID.ToLower(),Zenmetor.Plugins.AInAppPurchase.ItemType.InAppProduct,null);
    }

    private void PlayHavenPurchaseInitiated(string productId)
    {
        if (NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Strings.GetString("Purchase In Progress"));
        }
        PHVGPProductID = productId;
        IAPStartTransaction(productId);
    }

    private void OnProductsValidated(bool success)
    {
        Debug.Log("IAP Products validated: " + success);
    }

    private void OnProductsValidationFailed(string errorMessage, int errorCode)
    {
        Debug.Log("IAP Products FAILED validation: Error Message: " + errorMessage+ " | ErrorCode: " + errorCode);
    }

    public static void IAPTransactionCancelled(string productID)
    {
        Debug.Log("Transaction Cancelled for: " + productID);
        if (!AJavaTools.Properties.IsBuildAmazon() && NetworkPopupsManager.Instance != null) 
		{
			NetworkPopupsManager.Instance.HideIAPInProgressPopup();
		}
        CurrencyPack hcPack = Array.Find(Instance.StorageManager.Configuration.HardCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == productID);
        CurrencyPack scPack = Array.Find(Instance.StorageManager.Configuration.SoftCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == productID);
        SpecialtyPack spPack = Array.Find(Instance.StorageManager.Configuration.SpecialtyPacks.Items, i => i.AppleIAPProductID.ToLower() == productID);
        if (hcPack != null)
        {
            GameAnalytics.ReportIAPPurchaseCancelled(hcPack);
        }
        else if (scPack != null)
        {
            GameAnalytics.ReportIAPPurchaseCancelled(scPack);
        }
        else if (spPack != null)
        {
            GameAnalytics.ReportSpecialtyPackIAPPurchaseCancelled(spPack);
        }
        else
        {
            Debug.LogError("Could not find product: " + productID);
        }


        if (Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
            Zenmetor.PlayHavenInterface.ContentRequest("iap_cancelled_in_store");
    }

    public void IAPTransactionCompleted(string productID, int quantity, string transactionID, string receipt)
    {
        Debug.Log("QTX - Transaction Completed for: " + productID);
        currentTransactions.Add(new IAPTransaction(productID, quantity, transactionID, receipt));
        ValidateTransaction(productID, receipt);
		if (!AJavaTools.Properties.IsBuildAmazon() && NetworkPopupsManager.Instance != null) 
		{
			NetworkPopupsManager.Instance.HideIAPInProgressPopup();
		}
    }

    private void IAPTransactionRestored(string productID, int quantity, string transactionID, string receipt)
    {
        Debug.Log("QTX - Transaction Restored for: " + productID);
        currentTransactions.Add(new IAPTransaction(productID, quantity, transactionID, receipt));
        ValidateTransaction(productID, receipt);
    }

    private void ValidateTransaction(string productID, string receipt)
    {
        if(AJavaTools.Properties.IsBuildAmazon())
        {
            ADebug.Log("QTX - no validation trying to complete Trancation " + receipt);
            var transaction = currentTransactions.Find(t => t.receipt.Equals(receipt));
            if (transaction != null)
            {
                CompleteTransaction(transaction);
            }
        }
        else 
        {
            Debug.Log("QTX - 33 validation ");
            Telbeto.Instance.ValidateInAppPurchase(receipt, OnValidateInAppPurchase);
        }
    }

    private void OnValidateInAppPurchase(ValidateInAppPurchaseMessage message)
    {
        if (message.response.status == ResponseStatus.OK)
        {
            var transaction = currentTransactions.Find(t => t.receipt.Equals(message.request.receipt));
            if (transaction != null)
            {
                CompleteTransaction(transaction);
            }
        }
        else
        {
            Debug.Log("Validation of IAP failed!!!");
        }
    }

    void CompleteTransaction(IAPTransaction transaction)
    {
        completingTransaction = transaction;
        SpecialtyPack specialtyPack = Array.Find(StorageManager.Configuration.SpecialtyPacks.Items, i => i.AppleIAPProductID.ToLower() == transaction.productID);
        CurrencyPack hcPack = Array.Find(StorageManager.Configuration.HardCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == transaction.productID);
        CurrencyPack scPack = Array.Find(StorageManager.Configuration.SoftCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == transaction.productID);
        if (specialtyPack != null)
        {
            StorageManager.AwardSpecialtyPack(specialtyPack, FinalizeTransaction);
            GameAnalytics.ReportSpecialtyPackIAPComplete(specialtyPack, _iap.GetValidatedProduct(transaction.productID));
        }
        else if (hcPack != null)
        {
            StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, hcPack.Amount, FinalizeTransaction, true);
            GameAnalytics.ReportIAPComplete(hcPack, _iap.GetValidatedProduct(transaction.productID));
            ShellManager.Instance.UpdateMetaDailyChallengeBuyHardCurrency(hcPack);
        }
        else if (scPack != null)
        {
            StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, scPack.Amount, FinalizeTransaction, true);
            GameAnalytics.ReportIAPComplete(scPack, _iap.GetValidatedProduct(transaction.productID));
        }
        else
        {
            Debug.Log("Unknown product: " + transaction.productID);
            Debug.Log("*** This is bad: user bought something and we can't assign this to him ***");
        }
    }

    private void FinalizeTransaction(bool success)
    {
        if (success && completingTransaction != null)
        {
            Instance.StorageManager.UserData.HasMonetizedCount++;
            CurrencyPack hcPack = Array.Find(StorageManager.Configuration.HardCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == completingTransaction.productID);
            CurrencyPack scPack = Array.Find(StorageManager.Configuration.SoftCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == completingTransaction.productID);
            SpecialtyPack specialtyPack = Array.Find(StorageManager.Configuration.SpecialtyPacks.Items, i => i.AppleIAPProductID.ToLower() == completingTransaction.productID);
            if (hcPack != null)
            {
                Instance.StorageManager.UserData.IAPAmountSpentInCents += hcPack.PriceInCents;
                GameAnalytics.ReportCurrencyPurchased(true, hcPack.PriceInCents);
                Instance.StorageManager.UserData.MiscUserData.UpdateFlagsAfterHardCurrencyPackPurchase(hcPack);
                if (ShellManager.Instance != null)
                {
                    ShellManager.Instance.UpdateMenusAfterSpecialtyPackPurchase();
                }
            }
            else if (scPack != null)
            {
                Instance.StorageManager.UserData.IAPAmountSpentInCents += scPack.PriceInCents;
                GameAnalytics.ReportCurrencyPurchased(false, scPack.PriceInCents);
            }
            else if (specialtyPack != null)
            {
                Instance.StorageManager.UserData.IAPAmountSpentInCents += specialtyPack.PriceInCents;
                GameAnalytics.ReportSpecialtyPackPurchased(specialtyPack);
                Instance.StorageManager.UserData.MiscUserData.UpdateFlagsAfterSpecialtyPackPurchase(specialtyPack);
                if (ShellManager.Instance != null)
                {
                    ShellManager.Instance.UpdateMenusAfterSpecialtyPackPurchase();
                }
            }
            else
            {
                Debug.LogError("Could not find product: " + completingTransaction.productID);
            }
            Instance.StorageManager.SaveIAPAmountSpent(null);

            if (!AJavaTools.Properties.IsBuildAmazon())
            {
                Telbeto.Instance.ConsumeInAppPurchase(completingTransaction.receipt, null);
            }
            AIAP_Wrapper.Instance.ConfirmCurrentIapRecipt(completingTransaction.productID);
            
            currentTransactions.Remove(completingTransaction);
			if (!AJavaTools.Properties.IsBuildAmazon() && ShellManager.Instance != null)
            {
                if (specialtyPack != null)
                {
                    ShellManager.Instance.ShowNotificationDialog(Strings.GetString("Pack Purchased!"), null);
                }
                else
                {
                    ShellManager.Instance.ShowNotificationDialog(Strings.GetString("Purchase successful"), null);
                }
            }
        }

		if (NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.HideIAPInProgressPopup();
        }

    }

    public static void IAPTransactionFailed(string productID, string arg2, int failCode)
    {
        Debug.Log("Transaction Failed for: " + productID);
		if (!AJavaTools.Properties.IsBuildAmazon() && NetworkPopupsManager.Instance != null) 
		{
            NetworkPopupsManager.Instance.HideIAPInProgressPopup();
		}

        CurrencyPack hcPack = Array.Find(Instance.StorageManager.Configuration.HardCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == productID);
        if (hcPack != null)
        {
            GameAnalytics.ReportIAPTransactionFailed(hcPack, failCode);
        }
        else
        {
            CurrencyPack scPack = Array.Find(Instance.StorageManager.Configuration.SoftCurrencyPacks.Items, i => i.AppleIAPProductID.ToLower() == productID);
            if (scPack != null)
            {
                GameAnalytics.ReportIAPTransactionFailed(scPack, failCode);
            }
            else
            {
                SpecialtyPack specialtyPack = Array.Find(Instance.StorageManager.Configuration.SpecialtyPacks.Items, i => i.AppleIAPProductID.ToLower() == productID);
                if (specialtyPack != null)
                {
                    GameAnalytics.ReportSpecialtyPackIAPTransactionFailed(specialtyPack, failCode);
                }
            }
        }

		 if (!AJavaTools.Properties.IsBuildAmazon() && ShellManager.Instance != null)
		{
            ShellManager.Instance.ShowNotificationDialog(Strings.GetString("Purchase failed"), null);
		}
    }

    public IEnumerable<IIAPProduct> GetIAPValidatedProducts()
    {
        return _iap.GetValidatedProducts();
    }

    public IIAPProduct GetIAPProduct(CurrencyPack pack)
    {
        if (_iap.GetValidatedProducts() == null)
        {
            return null;
        }
        return _iap.GetValidatedProduct(pack.AppleIAPProductID);
    }

    public IIAPProduct GetIAPProduct(SpecialtyPack pack)
    {
        if (_iap.GetValidatedProducts() == null)
        {
            return null;
        }
        return _iap.GetValidatedProduct(pack.AppleIAPProductID);
    }

    public void OpenOfferwall()
    {
        Instance.AllowRestart = false;

        SoundManager.Instance.VolumeSounds = 0;
        SoundManager.Instance.VolumeMusic = 0;

        TrialPay.OpenOfferwall();
        Zenmetor.Fyber.ShowOfferwall();
    }

    private void OnOfferwallClosed()
    {
        AllowRestart = true;
        UpdateSoundStatus();
        if (StorageManager.UserData.HasMonetizedCount == 0)
            Zenmetor.PlayHavenInterface.ContentRequest("offerwall_closed");
    }

    public void OnVideoReward(uint amount)
    {
        if (currentPlayingVideoCallback != null || currentPlayingVideoType != VideoRewardType.None)
        {
            return;
        }

        awardedCount = (int) amount;
        if (awardedCount > 20) //do not give more, it is cheater
        {
            awardedCount = 20;
            StorageManager.UserData.MiscUserData.FlaggedAsCheater = true;
            StorageManager.SaveMiscUserData(null);
        }
		if (Instance.StorageManager.State == StorageManagerState.Ready)
		{
            StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, awardedCount, AwardSaved, false);
		}
		else
		{
			HCReceivedOffline += awardedCount;
		}

        GameAnalytics.ReportVideoAdEvent(VideoAdEvent.EVENT_REWARD);
        GameAnalytics.ReportVideoAdRewardEarned(true, awardedCount);
    }

    public void GrantGenericReward(int amount, ECurrencyType type)
    {
        awardedCount = amount;
        if (Instance.StorageManager.State == StorageManagerState.Ready)
        {
            StorageManager.ApplyCurrencyDelta(type, amount, AwardSaved, false);
        }
        else if (type == ECurrencyType.SOFT)
        {
            SCReceivedOffline += amount;
        }
        else
        {
            HCReceivedOffline += amount;
        }
    }

    public void GrantAppInviteReceiverReward()
    {
        StartCoroutine(VerifyAppInviteReward());
    }

    IEnumerator VerifyAppInviteReward()
    {
        while (Instance.StorageManager.State != StorageManagerState.Ready || ShellManager.Instance == null)
        {
            ADebug.Log("ZPL - AppManager::VerifyAppInviteReward() - Waiting for StorageManager and ShellManager to be ready.");
            yield return new WaitForSeconds(1.00f);
        }

        if (Instance.StorageManager.UserData.UserStatData.HasReceivedAppInviteReceiverReward)
        {
            ADebug.LogError("ZPL - AppManager::VerifyAppInviteReward() - User has already received a reward. Disregarding reward.");
            yield break;
        }
        WelcomePackInfo welcomePack = Instance.StorageManager.Configuration.WelcomePackages.GetWelcomePackById(AJavaTools.Properties.GetPropertyInt("APPINVITE_RECEIVER_REWARD", 10));
        if (welcomePack != null) 
        {
            RewardData[] rewards = welcomePack.Items;
            mAppInviteRewardData = rewards;
            if (rewards != null) 
            {
                Instance.StorageManager.AwardListOfRewards(rewards, AppInviteReceiverAwardSaved);
            }
        }

        yield return null;
    }

    private void AppInviteReceiverAwardSaved(bool success)
    {
        ADebug.Log("ZPL - AppManager::AppInviteReceiverAwardSaved() - success: " + success);
        if (success)
        {
            StorageManager.UserData.UserStatData.HasReceivedAppInviteReceiverReward = true;
            StorageManager.SaveUserStatsData(null);
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (mAppInviteRewardData != null) 
            {
                ShellManager.Instance.ShowDialogGeneralRewardsAcquired(mAppInviteRewardData);
                ShellManager.Instance.RefreshMenusAfterRewardAwarded();
            }
            AStats_Wrapper.Instance.LogEvent("APPINVITE_REWARD_RECEIVED", "ECO", "APPINVITE_REWARD_RECEIVED", null, 0, 0, new Dictionary<string, string>());
        }
    }

    /// <summary>
    /// Once the user of this boot is loaded and the shell is up, gives him the welcome pack his
    /// spending and rank in the older game earn, once: the flag is claimed at the check, so a check
    /// left waiting from an earlier boot gives nothing more, and is kept only when the pack is saved.
    /// </summary>
    IEnumerator VerifyWelcomeReward()
    {
        while (Instance.StorageManager.State != StorageManagerState.Ready || ShellManager.Instance == null)
        {
            yield return new WaitForSeconds(1.00f);
        }

        MiscUserData misc = Instance.StorageManager.UserData.MiscUserData;
        if (misc.WelcomeRewardCollected)
        {
            yield break;
        }
        misc.WelcomeRewardCollected = true;
        Instance.StorageManager.GetWelcomePackAttributes(delegate(int iCentsSpentInOldGame, int iDivisionRankInOldGame)
        {
            WelcomePackInfo welcomePack = Instance.StorageManager.Configuration.WelcomePackages.GetWelcomePackForGivenUserData(iCentsSpentInOldGame, iDivisionRankInOldGame);
            if (welcomePack != null && welcomePack.Items != null)
            {
                RewardData[] rewards = welcomePack.Items;
                Instance.StorageManager.AwardListOfRewards(rewards, delegate(bool success)
                {
                    misc.WelcomeRewardCollected = success;
                    if (success)
                    {
                        StorageManager.SaveMiscUserData(null);
                        ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards);
                        ShellManager.Instance.RefreshMenusAfterRewardAwarded();
                    }
                });
            }
        });
    }

    private void OnClientSideFyberReward(uint amount)
    { 
        RewardData rewardData = new RewardData();
        rewardData.HardCurrency = (int) amount ;
        // approve the transaction and award if necessary :
        if (Instance.StorageManager.State == StorageManagerState.Ready)
        {
            StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, (int)amount, delegate(bool success)
            {
                GameAnalytics.ReportVideoAdEvent(VideoAdEvent.EVENT_REWARD);
                GameAnalytics.ReportVideoAdRewardEarned(true, (int)amount);
                if (ShellManager.Instance != null)
                {
                    ShellManager.Instance.ShowDialogFreeStuffAwarded((int)amount);
                }
            }, false);
        }
        else
        {
            HCReceivedOffline += (int)amount;
        }
    }

    public void OnVideoAdStarted()
    {
        AllowRestart = false;

        SoundManager.Instance.VolumeSounds = 0;
        SoundManager.Instance.VolumeMusic = 0;
        GameAnalytics.ReportVideoAdEvent(VideoAdEvent.EVENT_LAUNCHED);
    }

    private void OnVideoAdFinished(bool unused)
    {
        AllowRestart = true;
        UpdateSoundStatus();
    }

    private void OnAdColonyAdFinished(bool ad_shown)
    {
        AllowRestart = true;
        UpdateSoundStatus();
    }

    private void OnV4VCAdFinished(bool success, string name, int amount)
    {
        AllowRestart = true;

        if (currentPlayingVideoCallback != null)
        {
            currentPlayingVideoCallback(success);
        }
        currentPlayingVideoCallback = null;

    }

    public void OnVideoAdFinished()
    {
        AllowRestart = true;
        UpdateSoundStatus();
    }

    private void PlayHavenContentDidDismiss(string placement)
    {

    }

    private void PlayHavenRequestFailedWithError(string placement, string error)
    {
        Debug.Log("PlayHavenRequestFailedWithError " + placement + " " + error);
    }

    private void OnTrialPayClosed()
    {
        if (StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
            Zenmetor.PlayHavenInterface.ContentRequest("tj_closed");
        AllowRestart = true;
    }

    private void OnTrialPayReward(uint amount)
    {
        awardedCount = (int) amount;
		if (Instance.StorageManager.State == StorageManagerState.Ready)
		{
            StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, (int) amount, AwardSaved, false);
		}
		else
		{
			HCReceivedOffline += (int) amount;
		}
    }

    private void AwardSaved(bool success)
    {
        if (success && ShellManager.Instance != null)
        {
            ShellManager.Instance.ShowDialogFreeStuffAwarded(awardedCount);
        }
    }

    public IEnumerator InitLocalization()
    {
        //Default font, no change needed
        if (Strings.Locale.Equals("en"))
        {
            yield break;
        }

        if (QualityManager.UseDynamicFont && !Strings.Locale.Equals("en") && !Strings.Locale.Equals("th"))
        {
            SetupDynamicFont(RegularFont);
            yield return null;
            SetupDynamicFont(BoldFont);
        }
        else
        {
            bool success = false;
            success = SetupBitmapFont(RegularFont);
            yield return null;
            if (success)
            {
                success = SetupBitmapFont(BoldFont);
            }
            if (!success)
            {
                Strings.Locale = "en";
            }
        }
        yield return null;
    }

    private bool SetupBitmapFont(UIFont font)
    {
        GameObject fontGameObject = Resources.Load("Fonts/" + Strings.Locale + "/" + font.name) as GameObject;
        UIFont targetFont = (fontGameObject != null) ? fontGameObject.GetComponent<UIFont>() : null;
        if (targetFont != null)
        {
            font.replacement = targetFont;
            return true;
        }

        return false;
    }

    private void SetupDynamicFont(UIFont font)
    {
        //Setup dynamic font
        string resourcePath = "Fonts/";
        if (QualityManager.UseHiResFont)
        {
            resourcePath += "Dynamic/";
        }
        else
        {
            resourcePath += "DynamicLow/";
        }
        resourcePath += font.name;

        GameObject fontGameObject = Resources.Load(resourcePath) as GameObject;
        UIFont targetFont = (fontGameObject != null) ? fontGameObject.GetComponent<UIFont>() : null;
        if (targetFont != null)
        {
            font.replacement = targetFont;
        }
    }

    public static float OSVersion()
    {
        return -1f;
    }

    private string GetAdColonyZoneId(VideoRewardType videoType)
    {
        switch (videoType)
        {
            case VideoRewardType.Tournament:
                return "boost_tournament";
            case VideoRewardType.Prime:
                return "boost_prime";
            case VideoRewardType.Energy:
                return "boost_energy";
            default:
                Debug.LogError("GetAdColonyZoneId: the function does not cover all the video types!");
                return null;
        }
    }

    public bool IsVideoForItemAvailable(VideoRewardType videoType)
    {
        if (AJavaTools.Properties.IsBuildAmazon())
        {
            return false;
        }
        long lastClaimedSec = StorageManager.UserData.MiscUserData.GetLastCVAClaimedTimeSec(videoType);
        long curUnixTimestamp = DateUtils.ToUnixTimestamp(Instance.StorageManager.CurrentDateTime());
        long deltaSec = curUnixTimestamp - lastClaimedSec;

        long intervalMilliSec = StorageManager.Configuration.MiscAppConfig.GetCVAIntervalTimeMilliSeconds(videoType);
        bool hasMonetized = StorageManager.UserData.HasMonetizedCount > 0;
        if ( deltaSec * 1000 >= intervalMilliSec  && !hasMonetized)
        {
            return true;
        }

        return false;
    }

    public VideoRewardType CurrentPlayingVideoType
    {
        get
        {
            return currentPlayingVideoType;
        }
        set
        {
            currentPlayingVideoType = value;
        }
    }

    public Action<bool> CurrentPlayingVideoCallback
    {
        get
        {
            return currentPlayingVideoCallback;
        }
        set
        {
            currentPlayingVideoCallback = value;
        }
    }

    public void PlayVideoForItem(VideoRewardType videoType, Action<bool> callback)
    {
        string zoneId = GetAdColonyZoneId(videoType);
        long curUnixTimestamp = DateUtils.ToUnixTimestamp(Instance.StorageManager.CurrentDateTime());
        StorageManager.UserData.MiscUserData.SetLastCVAClaimedTimeSec(videoType, curUnixTimestamp);
        currentPlayingVideoType = videoType;
        currentPlayingVideoCallback = callback;
        AAds_Wrapper.Instance.LaunchVideo(zoneId);
    }

    public bool PlayVideoForGold()
    {
        currentPlayingVideoType = VideoRewardType.Gold;
        AAds_Wrapper.Instance.LaunchVideo("");
        return true;
    }

    public new System.Object StartCoroutine(IEnumerator enumerator)
    {
        return base.StartCoroutine(enumerator);
    }

    public bool IsInterstitialsEnabled()
    {
        if (ADebug.IsBuildDebug())
        {
            return true;
        }
        if (StorageManager == null)
        {
            return false;
        }
        if (MoPub == null)
        {
            return false;
        }
        MiscAppConfig miscAppConfig = StorageManager.Configuration.MiscAppConfig;
        if (miscAppConfig == null)
        {
            return false;
        }
        if (StorageManager.UserData == null)
        {
            return false;
        }
        if (StorageManager.UserData.MiscUserData == null)
        {
            return false;
        }
        if (StorageManager.UserData.HasMonetizedCount > 0)
        {
            return false;
        }
        if (StorageManager.UserData.MiscUserData.FlaggedAsCheater)
        {
            return true;
        }
        if (Time.realtimeSinceStartup - lastInterstitialTime < miscAppConfig.AdBetweenTimeSec)
        {
            return false;
        }
        if (Time.realtimeSinceStartup - startTime < miscAppConfig.AdStartupTimeSec)
        {
            return false;
        }
        if (StorageManager.UserData.UserStatData == null)
        {
            return false;
        }
        if (StorageManager.UserData.MiscUserData.OverallLogins < miscAppConfig.AdOverallLogins)
        {
            return false;
        }
        if (StorageManager.UserData.UserStatData.InningsPlayed < miscAppConfig.AdInningsPlayed)
        {
            return false;
        }
        return true;
    }

    public void ShowInterstitial(string placement)
    {
        if (IsInterstitialsEnabled())
        {
            AAds_Wrapper.Instance.ShowPlacementAd(placement);
        }
    }


    bool prefetchInProgress = false;
    Dictionary<string, IMoPubInterstitialPrefetch> mopubInterstitials = null;

    void PrefetchAll()
    {
        mopubInterstitials = new Dictionary<string, IMoPubInterstitialPrefetch>();
        mopubInterstitials.Add("After Inning", null);
        mopubInterstitials.Add("Store Close", null);
        PrefetchNext();
    }

    void PrefetchNext()
    {
        if (!prefetchInProgress)
        {
            List<string> keys = new List<string>(mopubInterstitials.Keys);
            foreach (string key in keys)
            {
                if (mopubInterstitials[key] == null)
                {
                    prefetchInProgress = true;
                    mopubInterstitials[key] = MoPub.RequestInterstitialAd(Config.MoPubZoneID, key, OnMoPubInterstitialPrefetched);
                    break;
                }
            }
        }
    }

    void OnMoPubInterstitialPrefetched(IMoPubInterstitialPrefetch prefetch)
    {
        prefetchInProgress = false;
        PrefetchNext();
    }

    void PlayIfPrefetched(string placement)
    {
        if (mopubInterstitials.ContainsKey(placement) && mopubInterstitials[placement] != null && mopubInterstitials[placement].isFinished && mopubInterstitials[placement].result != null)
        {
            Debug.Log("PlayIfPrefetched prefetched " + placement);
            AllowRestart = false;
            SoundManager.Instance.VolumeSounds = 0;
            SoundManager.Instance.VolumeMusic = 0;
            mopubInterstitials[placement].result.Show(OnMoPubInterstitialFinished);
            mopubInterstitials[placement] = null;
        }
    }

    void OnMoPubInterstitialFinished(IMoPubInterstitialShow showFinished)
    {
        UpdateSoundStatus();
        AllowRestart = true;
        lastInterstitialTime = Time.realtimeSinceStartup;

        if (!prefetchInProgress)
        {
            PrefetchNext();
        }
    }
    public IEnumerator CoQuit()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

#if UNITY_ANDROID && !UNITY_EDITOR
    public void	onGWalletBalanceChanged()
    {
        AIAP_Wrapper.Instance.onGWalletBalanceChanged();
    }

    public void	onGWalletSubscriptionRecommendationsChanged()
    {
        AIAP_Wrapper.Instance.onGWalletSubscriptionRecommendationsChanged();
    }
#endif

}
