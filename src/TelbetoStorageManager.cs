/*
 * Keeps the player's account and game data in step with the Telbeto client. It also routes
 * purchases, rewards, matches, leagues and leaderboards through that client and through custom
 * game server messages. Startup is a state machine. Init sets the first request state, and each
 * Update call advances State one step: configuration, Telbeto init, login, data load, OK, then
 * Ready. Most other public methods either set a request state for Update to handle or start a
 * GameAction or ActionSequence. Results come back through callbacks. Many of those callbacks are
 * held in per-operation fields, so a second call of the same kind replaces the first caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenmetor.Localization;
using zenmetor.Telbeto;
using UnityEngine;
using Facebook;

/// <summary>
/// Each StorageManagerState value is set by one method and consumed by a later Update call.
/// Callbacks from the Telbeto client and from GameActions write State directly rather than
/// returning values.
/// </summary>
public class TelbetoStorageManager : BaseStorageManager
{
  public const float STANDARD_TIMEOUT = 20.0f; 

  private GameData currentNewGame;

  /// <summary>
  /// Nothing happens until Init moves State to ConfigurationLoadRequest. Update does no work for
  /// the NotInitialized state because the switch has no case for it.
  /// </summary>
  public TelbetoStorageManager() : base()
  {
    State = StorageManagerState.NotInitialized;
  }


  /// <summary>
  /// Init does no loading itself. It only sets the first request state and yields once per frame,
  /// while Update moves State along. Update must therefore keep running every frame while this
  /// coroutine waits, or the loop never ends.
  /// </summary>
  public override System.Collections.IEnumerator Init()
  {
    Debug.Log("Initializing Telbeto Storage Manager...");

    State = StorageManagerState.ConfigurationLoadRequest;

    // Problem and NetworkProblem also end the wait, so reaching "Storage Manager Initialized" does
    // not mean success. Callers have to check State after the coroutine finishes.
    while (State != StorageManagerState.Ready && State != StorageManagerState.Problem && State != StorageManagerState.NetworkProblem)
    {
      yield return null;
    }
    Debug.Log("Storage Manager Initialized");
  }

  #region TelbeTo Init

  /// <summary>
  /// Passes the game ID, the Facebook wrapper, the three handlers of this class, and the endpoint
  /// and instance number from AppManager's TelbetoStatus to InitTelbeto. The platform string is
  /// fixed to GOOGLE_PLAY.
  /// </summary>
  private void InitializeTelbeto(Action callback)
  {
    string telbetoPlatform = "GOOGLE_PLAY";
    Debug.Log("Initializing " + telbetoPlatform + " telbeto account...");
    // This is an explicit cast, so if ASocial_Wrapper.Instance.Facebook is a non-null object of an
    // incompatible type, this line throws InvalidCastException before InitTelbeto runs.
    zenmetor.Telbeto.Telbeto.Instance.InitTelbeto(Config.GameID,
      (zenmetor.Telbeto.FacebookWrapper) ASocial_Wrapper.Instance.Facebook,
      OnLogMessage,
      OnTelbetoDisconnected,
      OnTelbetoException,
      AppManager.Instance.TelbetoStatus.Endpoint,
      AppManager.Instance.TelbetoStatus.InstanceNumber,
      telbetoPlatform,
      true,
      true
    );
    
    // The callback runs right after InitTelbeto returns and does not wait for any completion signal.
    // Init failures arrive separately through OnTelbetoException.
    callback();

  }

  /// <summary>
  /// Passed as the callback of InitializeTelbeto, so it runs within the same Update call that
  /// handled TelbetoInitializeRequest. The next Update turns TelbetoInitializeCompleted into
  /// TelbetoLogin.
  /// </summary>
  private void OnInitializeTelbeto()
  {
    Debug.Log("Telbeto Initialized.");
    State = StorageManagerState.TelbetoInitializeCompleted;
  }

  /// <summary>
  /// Registered as the exception handler in InitTelbeto, so every exception the client reports sets
  /// TelbetoInitializeProblem, whatever State was before. Update maps that state to NetworkProblem.
  /// The stack frames are not used.
  /// </summary>
  public void OnTelbetoException(Exception e, List<System.Diagnostics.StackFrame> stack)
  {
    Debug.LogError("TelbeToHandler::Exception(): " + e);
    State = StorageManagerState.TelbetoInitializeProblem;
    StateDescription = "Telbeto Exception";
  }

  /// <summary>
  /// A disconnect only changes State when the manager is Ready. During startup, login or a task the
  /// current state is kept and the event is only logged. From Disconnected, the next Update moves
  /// to NetworkProblem.
  /// </summary>
  public void OnTelbetoDisconnected(zenmetor.Telbeto.DisconnectReason reason, string description)
  {
    Debug.Log("TelbeToHandler::OnDisconnected(): " + description);
    if (State == StorageManagerState.Ready)
    {
      StateDescription = "Telbeto Disconnected";
      State = StorageManagerState.Disconnected;
    }
    else
    {
      Debug.Log("Telbeto disconnected while storage manager is not in 'Ready' state");
    }
  }
  #endregion

	#region Facebook Init

  private void InitializeFBPlugin()
  {
		// FB.Init receives the completion delegate and the hide-Unity delegate. The third argument
		// is passed as null.
		FB.Init( new InitDelegate(OnInitializeFBPlugin), new HideUnityDelegate(OnHideUnity), null );
  }

  /// <summary>
  /// Runs when the Facebook SDK finishes initialising. The PlayerPrefs key is written before
  /// FB.ActivateApp is called, so ActivateApp runs at most once for as long as that key stays in
  /// PlayerPrefs.
  /// </summary>
  private void OnInitializeFBPlugin()
  {
			// Log events regarding FB installs
			if (!PlayerPrefs.HasKey("FBInstallReported"))
			{
				PlayerPrefs.SetInt("FBInstallReported", 1);
				FB.ActivateApp();
			}

			Debug.Log("Facebook Init Is Complete");
      // Update has no case for FacebookPluginInitializeCompleted, so State stays here until
      // another method assigns a new value.
      State = StorageManagerState.FacebookPluginInitializeCompleted;
  }

  /// <summary>
  /// Receives whether the game is shown. The value is only logged.
  /// </summary>
  private void OnHideUnity(bool isGameShown)
  {
		Debug.Log("OnHideUnity: " + isGameShown);
  }
  #endregion

  // This serializes the user data object.
  private List<PlayerAttribute> SetupUserAttributes(UserData _userData)
  {
    // Builds exactly two attributes in a fixed order: the roster attribute built by
    // TelbeToAttribute.RosterAttribute, then the TelbetoInitialized flag.
    List<PlayerAttribute> serializedUserData = new List<PlayerAttribute>();
    serializedUserData.Add(TelbeToAttribute.RosterAttribute(_userData));

    PlayerAttribute attrib = new PlayerAttribute();
    // The stored key is the enum member's name as a string, so renaming that enum member changes
    // the key under which this flag is written.
    attrib.name = ETelbeToPlayerAttributeKey.TelbetoInitialized.ToString();
    attrib.value = _userData.TelbetoInitialized;
    serializedUserData.Add(attrib);

    return serializedUserData;
  }


  /// <summary>
  /// The result is always the negation of UserData.TelbetoInitialized.
  /// </summary>
  private bool IsNewUser()
  {
    // A user counts as new until TelbetoInitialized is true.
    if (UserData.TelbetoInitialized == true) {
      return false;	
    }
    else {
      return true;
    }
  }


  /// <summary>
  /// Must be called every frame. Telbeto.Instance.Think runs first on every call, whatever the
  /// state. Each "Request" case moves State to a waiting value before it starts work, so the same
  /// request is not started twice on later frames; callbacks then set completion values that later
  /// frames translate. For example, a clean start goes ConfigurationLoadRequest, InProgress,
  /// Complete, TelbetoInitializeRequest, TelbetoInitializeCompleted, TelbetoLogin, LoadData,
  /// LoadingData, LoadDataCompleted, OK, then Ready.
  /// </summary>
  public override void Update()
  {
    Telbeto.Instance.Think();

    switch (State)
    {
    case StorageManagerState.ConfigurationLoadRequest:
      // The assignment must come before StartCoroutine. Unity runs a coroutine up to its first
      // yield inside StartCoroutine, and LoadConfiguration sets ConfigurationLoadComplete before
      // it yields. Assigning InProgress afterwards would overwrite that result and leave the
      // machine waiting forever.
      State = StorageManagerState.ConfigurationLoadInProgress;
      AppManager.Instance.StartCoroutine(LoadConfiguration());
      break;
    case StorageManagerState.ConfigurationLoadInProgress:
      // Waiting
      break;
    // Maps the configuration problem onto the general Problem state, which ends Init's wait.
    case StorageManagerState.ConfigurationLoadProblem:
      State = StorageManagerState.Problem;
      break;
    case StorageManagerState.ConfigurationLoadComplete:
      Debug.Log("Loading configuration is complete.");

      // Telbeto init starts on the next Update, one frame after the configuration finished.
      State = StorageManagerState.TelbetoInitializeRequest;
      break;

    case StorageManagerState.TelbetoInitializeRequest:
      // InProgress has to be set first for the same reason as the configuration step.
      // InitializeTelbeto calls OnInitializeTelbeto before it returns, and that callback sets
      // TelbetoInitializeCompleted; setting InProgress after the call would replace it.
      State = StorageManagerState.TelbetoInitializeInProgress;
      InitializeTelbeto(OnInitializeTelbeto);
      break;

    case StorageManagerState.TelbetoInitializeCompleted:
      // The login flow is: Telbeto init, then login, then LoadData, then OK, then Ready.
      State = StorageManagerState.TelbetoLogin;
      break;

    case StorageManagerState.TelbetoInitializeProblem:
      // NetworkProblem is one of the three states that end Init's wait.
      State = StorageManagerState.NetworkProblem;
      break;

    case StorageManagerState.TelbetoInitializeInProgress:
      // Waiting
      break;

    // Login returns its LoginState at once. PENDING waits for OnTelbetoLogin, ALREADY_LOGGED_IN
    // goes to TelbetoLoginRequestCompleted and then LoadData, and any other value ends in Problem.
    case StorageManagerState.TelbetoLogin:
      LoginState result =
        Telbeto.Instance.Login(OnTelbetoLogin);
      if (result == LoginState.PENDING)
      {
        // OnTelbetoLogin later sets LoadData or NetworkProblem directly, so the pending path skips
        // TelbetoLoginRequestCompleted.
        State = StorageManagerState.TelbetoLoginRequestPending;
      }
      else if (result == LoginState.ALREADY_LOGGED_IN)
      {
        State = StorageManagerState.TelbetoLoginRequestCompleted;
      }
      else
      {
        State = StorageManagerState.TelbetoLoginRequestFailed;
      }
      break;

      // TelbetoLoginOnly refreshes the game list instead of reloading all user data. On success it
      // reaches OK directly.
      case StorageManagerState.TelbetoLoginOnly:
          // Reuses the local result declared in the TelbetoLogin case. C# scopes locals declared
          // in a switch section over the whole switch block, and this assignment definitely
          // assigns it before use.
          result =
              Telbeto.Instance.Login(OnTelbetoLoginOnly);
          if (result == LoginState.PENDING)
          {
              // Shares the pending state with the full login. Only the callback differs:
              // OnTelbetoLoginOnly refreshes the game list and then sets OK, skipping the full
              // data reload.
              State = StorageManagerState.TelbetoLoginRequestPending;
          }
          else if (result == LoginState.ALREADY_LOGGED_IN)
          {
              // If the player is already logged in, this path goes straight to OK and does not
              // refresh the game list at all.
              State = StorageManagerState.OK;
          }
          else
          {
              State = StorageManagerState.TelbetoLoginRequestFailed;
          }

          break;

      case StorageManagerState.TelbetoLoginRequestPending:
        // Waiting
        break;

      case StorageManagerState.TelbetoLoginRequestCompleted:
        // A completed login always reloads all user data through LoadData.
        State = StorageManagerState.LoadData;
        break;

      case StorageManagerState.TelbetoLoginRequestFailed:
        // A login that could not even start is treated as a general Problem, not a NetworkProblem.
        State = StorageManagerState.Problem;
        break;

      case StorageManagerState.LoadData:
        // LoadingData is set before LoadData runs, so that any state written by the sequence's
        // callbacks during the call is not overwritten afterwards.
        State = StorageManagerState.LoadingData;
        LoadData();
        break;

      case StorageManagerState.LoadingData:
        // Waiting..
        break;

      // TaskInProgress is the waiting value used by the Facebook pre-register, Facebook register
      // and logout paths. Their callbacks set the next state.
      case StorageManagerState.TaskInProgress:
        break;

      case StorageManagerState.LoadDataCompleted:
        // After a data load, OK performs the post-login work once and then moves to Ready.
        State = StorageManagerState.OK;
        break;

      // Set by FacebookConnect. The nested lambdas there decide the next state, so Update only
      // waits here.
      case StorageManagerState.FacebookLoginInProgress:
        break;

      // Reached when the Facebook login found no credential. A normal Login runs first, and
      // OnFacebookLoginPreRegisterRequest then requests the Facebook registration whatever the
      // login result was. The LoginState returned here is not inspected.
      case StorageManagerState.FacebookLoginPreRegisterRequest:
        State = StorageManagerState.TaskInProgress;
        Telbeto.Instance.Login(OnFacebookLoginPreRegisterRequest);
        break;
      
      case StorageManagerState.FacebookRegisterRequest:
        // TaskInProgress is only a placeholder for the duration of the RegisterFacebook call; the
        // result mapping below replaces it within this same frame.
        State = StorageManagerState.TaskInProgress;
        Debug.Log("Register with Facbeook requested...");
        LoginState loginState =
          Telbeto.Instance.RegisterFacebook(OnRegisterFacebook);
        Debug.Log("Login state = " + loginState);
        // PENDING waits in FacebookRegisterInProgress for OnRegisterFacebook. ALREADY_LOGGED_IN
        // counts as a completed registration, and any other value counts as a failure.
        if (loginState == LoginState.PENDING)
        {
          State = StorageManagerState.FacebookRegisterInProgress;
        }
        else if (loginState == LoginState.ALREADY_LOGGED_IN)
        {
          State = StorageManagerState.FacebookRegisterCompleted;
        }
        else
        {
          State = StorageManagerState.FacebookRegisterFailed;
        }

        break;
      
      case StorageManagerState.FacebookLoginFailed:
        Debug.Log("Facebook Login Error!");
        // The dialog text is looked up through Strings.GetString, so the key must exist in the
        // localisation tables.
        ShellManager.Instance.ShowErrorMessageDialog(Strings.GetString("Login to facebook failed"), null);
        // A failed Facebook login falls back to a normal Telbeto login, so the player keeps a
        // session.
        State = StorageManagerState.TelbetoLogin;
      break;
      
      case StorageManagerState.FacebookRegisterFailed:
        Debug.Log("Facebook Register Error!");
        // Unlike a failed Facebook login, a failed Facebook registration does not fall back to a
        // normal login. It ends in Problem.
        State = StorageManagerState.Problem;
        break;
      
      case StorageManagerState.FacebookLoginCompleted:
        Debug.Log("Successfully logged into facebook account.");
        // A successful Facebook login or registration reloads all user data with the new identity.
        State = StorageManagerState.LoadData; 
        break;
      
      case StorageManagerState.FacebookRegisterCompleted:
        Debug.Log("Successfully registered facebook account.");
        State = StorageManagerState.LoadData;
        break;
      case StorageManagerState.FacebookLogoutRequest:
        // The logout only runs when the current login type is FACEBOOK. The progress popup shown
        // here is not hidden in this class, because OnFacebookLogout reloads the Boot scene.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == LoginType.FACEBOOK)
        {
          Debug.Log("FacebookLogout: LoginType = " + zenmetor.Telbeto.Telbeto.Instance.loginType);
          NetworkPopupsManager.Instance.ShowNetworkProgress();
          State = StorageManagerState.TaskInProgress;
          // State stays TaskInProgress. The logout callback leaves the scene instead of setting a
          // new state.
          Telbeto.Instance.Logout(OnFacebookLogout);
        }
        else
        {
          Debug.Log("FacebookLogout called but LoginType = " + zenmetor.Telbeto.Telbeto.Instance.loginType);
        }

        break;
      case StorageManagerState.EmailLogoutRequest: 
        // Same as the Facebook logout case, but checks for an EMAIL login and finishes in
        // OnEmailLogout.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == LoginType.EMAIL) 
        {
          Debug.Log("EmailLogout: LoginType = " + zenmetor.Telbeto.Telbeto.Instance.loginType);
          NetworkPopupsManager.Instance.ShowNetworkProgress();
          State = StorageManagerState.TaskInProgress;
          Telbeto.Instance.Logout(OnEmailLogout);
        }
        else
        {
          Debug.Log("EmailLogout called but LoginType = " + zenmetor.Telbeto.Telbeto.Instance.loginType);
        }
        
        break;

      case StorageManagerState.EmailLoginInProgress:
        // Waiting
        break;

      case StorageManagerState.EmailRegisterRequest:
        // Uses the email and password that RegisterEmailPlayer stored. The email is lowercased
        // here, at the time of the call. InProgress is assigned first and then replaced by the
        // mapping of the returned LoginState.
        State = StorageManagerState.EmailRegisterInProgress;
        Debug.Log("Register with Email requested...");
        LoginState loginState2 =
          Telbeto.Instance.RegisterEmail(savedRegisterEmail.ToLower(), savedRegisterPassword, RegisterEmailPlayerCallback);
        Debug.Log("Login state = " + loginState2);
        if (loginState2 == LoginState.PENDING)
        {
          State = StorageManagerState.EmailRegisterInProgress;
        }
        else if (loginState2 == LoginState.ALREADY_LOGGED_IN)
        {
          State = StorageManagerState.EmailRegisterCompleted;
        }
        else
        {
          State = StorageManagerState.EmailRegisterFailed;
        }

        break;
      case StorageManagerState.EmailRegisterInProgress:
        // Waiting
        break;
      case StorageManagerState.EmailRegisterCompleted:
        // A successful email registration reloads all data, as the Facebook paths do.
        State = StorageManagerState.LoadData;
        break;
      case StorageManagerState.EmailRegisterFailed:
        // A failed registration falls back to a normal Telbeto login, so the player is left with a
        // session.
        State = StorageManagerState.TelbetoLogin;
        break;

      case StorageManagerState.Reboot:
        // After AppManager.Reboot returns, the machine restarts from the configuration load, so
        // configuration, Telbeto init and login all run again.
        AppManager.Instance.Reboot();
        State = StorageManagerState.ConfigurationLoadRequest;
        break;
      // Problem is never left from Update. It clears SavedAction on every frame, so a pending
      // post-connect action can no longer run after a failure.
      case StorageManagerState.Problem:
        StateDescription = "Network connection issue!";
        SavedAction = null;
        break;
      case StorageManagerState.Stop:
        // Stop also discards SavedAction and never advances by itself.
        SavedAction = null;
        break;
      case StorageManagerState.NetworkProblem:
        StateDescription = "Network connection issue!";
        break;

      case StorageManagerState.Disconnected:
        Debug.Log("Storage manager state changed to Disconnected");
        // Disconnected is only a one-frame step into NetworkProblem, which is the state the rest
        // of the flow checks.
        State = StorageManagerState.NetworkProblem;
        break;

      case StorageManagerState.Reconnecting:
        // Logs only on frames whose frameCount is a multiple of 100, which is about once every 100
        // frames. Nothing in Update leaves Reconnecting; OnLoginDuringReconnect sets OK or
        // Disconnected.
        if (Time.frameCount % 100 == 0)
        {
          Debug.Log("Reconnecting...");
        }
        break;

      // OK runs once per successful login or reload and always ends in Ready. In order, it hides
      // the progress popup, refreshes the shell menus if the shell is not loading, runs and clears
      // SavedAction, registers for push notifications, and fetches the current leaderboard values.
      case StorageManagerState.OK:
      {
        if (NetworkPopupsManager.Instance != null)
        {
          NetworkPopupsManager.Instance.HideNetworkProgress();
        }

        if (ShellManager.Instance != null &&
            !ShellManager.Instance.IsLoading())
        {
          ShellManager.Instance.SetActiveEvents();
          ShellManager.Instance.StartCoroutine(ShellManager.Instance.RefreshAllNoStats(0.5f));
        }

        // SavedAction is cleared right after it is invoked, so it runs at most once, even when OK
        // is reached again later.
        if (SavedAction != null)
        {
          SavedAction();
          SavedAction = null;
        }

        // Push registration uses a fixed one-tag list and is repeated each time OK is reached.
        List<string> tags = new List<string>() {"baseball"};
        PushNotification.Register(tags, true);
        ASocial_Wrapper.Instance.AndroidGameServices.GetCurrentLeaderboardValues();

        State = StorageManagerState.Ready;

        break;
      }
      // RefreshGameData runs on every Update in Ready for which RefreshRequested reads true.
      case StorageManagerState.Ready:
        // Waiting..
        if (RefreshRequested)
        {
          RefreshGameData();
        }
        break;
    }
	}

  /// <summary>
  /// Success restores OK, which re-runs the post-login work and returns to Ready. Failure goes back
  /// to Disconnected, and from there to NetworkProblem.
  /// </summary>
  private void OnLoginDuringReconnect(bool success)
  {
    if (success)
    {
      State = StorageManagerState.OK;
    }
    else
    {
      State = StorageManagerState.Disconnected;
    }
  }

  /// <summary>
  /// Refreshes the game list without a callback, then fetches received invites of group type "Game"
  /// and accepts them in GameInvitationCallback.
  /// </summary>
  private void RefreshGameData()
  {
    // GetUtcTime returns a nullable value, so .Value throws InvalidOperationException if the
    // client has no time yet.
    Debug.Log("Refresh Game Data called at " + Telbeto.Instance.GetUtcTime().Value.ToString());
    RefreshGameList(null);
    Telbeto.Instance.GetMyReceivedGroupInvites("Game", GameInvitationCallback, 0f);
  }

  /// <summary>
  /// Fetches and accepts pending game invites without refreshing the game list first.
  /// </summary>
  public override void AcceptGameInvites()
  {
    Debug.Log("Accepting game invites at " + Telbeto.Instance.GetUtcTime().Value.ToString());
    Telbeto.Instance.GetMyReceivedGroupInvites("Game", GameInvitationCallback, 0f);
  }

  /// <summary>
  /// Error responses are ignored. On success, every invite is accepted unless the sender is the
  /// current user or the client reports no login.
  /// </summary>
  private void GameInvitationCallback(GetMyReceivedGroupInvitesMessage message)
  {
    if (message.response.status == ResponseStatus.SUCCESS)
    {
      foreach (ReceivedGroupInvite invite in message.response.receivedGroupInvites)
      {
        Debug.Log("Received game invite from " + invite.senderPlayerInfo.playerId);
        if (invite.senderPlayerInfo.playerId != UserData.ID && Telbeto.Instance.loginType != LoginType.NONE)
        {
          Telbeto.Instance.AcceptJoinGroupInvite(invite.invitationId, 2, AcceptJoinGroupInviteCallback, 0f);
        }
      }
    }
  }

  private void AcceptJoinGroupInviteCallback(AcceptJoinGroupInviteMessage message)
  {
    // WantsToPlay is cleared as soon as an accept response arrives, whether it succeeded or
    // failed.
    UserData.WantsToPlay = false;
    if (message.response.status == ResponseStatus.SUCCESS)
    {
      Debug.Log("Accepted game invitation: " + message.response.invitationId);
    }
    else
    {
      Debug.Log("Could not accept game invitation: " + message.response.description);
    }
  }

  /// <summary>
  /// Success sets LoadData directly. Failure maps to NetworkProblem, whereas a login that could not
  /// start at all maps to Problem.
  /// </summary>
  private void OnTelbetoLogin(bool success)
  {
    if (success)
    {
      Debug.Log("Logged in successfully.");
      State = StorageManagerState.LoadData;
    }
    else
    {
      Debug.Log("Could not login user: " + Telbeto.Instance.playerInfo.playerId);
      State = StorageManagerState.NetworkProblem;
    }
  }

  /// <summary>
  /// On success, OK is reached only after the game list refresh reports back through
  /// OnRefreshGameListAfterLogin.
  /// </summary>
  private void OnTelbetoLoginOnly(bool success)
  {
    if (success)
    {
      Debug.Log("Logged in successfully.");
      RefreshGameList(OnRefreshGameListAfterLogin);
    }
    else
    {
      Debug.Log("Could not login user: " + Telbeto.Instance.playerInfo.playerId);
      State = StorageManagerState.NetworkProblem;
    }
  }

  private void OnRefreshGameList(bool success)
  {
  }

  /// <summary>
  /// The refresh result is ignored, so a failed refresh still moves the manager to OK.
  /// </summary>
  private void OnRefreshGameListAfterLogin(bool success)
  {
    State = StorageManagerState.OK;
  }

  /// <summary>
  /// Logging out restarts the app flow: the wallet helper is destroyed, then the "Boot" scene is
  /// loaded. OnFacebookLogout below does the same.
  /// </summary>
  private void OnEmailLogout()
  {
    GWalletHelper.DestroyGWallet(false);
    Application.LoadLevel("Boot");
  }

  private void OnFacebookLogout()
  {
    GWalletHelper.DestroyGWallet(false);
    Application.LoadLevel("Boot");
  }

	// Reloads all data
	private void LoadData()
	{
		// The flags are cleared and UserData is replaced with a new empty object before any step
		// runs. Code that still holds the previous UserData reference keeps reading the old
		// object.
		RefreshInProgress = false;
		NudgeInProgress = false;
  
		UserData = new UserData();
  
		// The three new-user initialisers are grouped into their own sequence, which is then added
		// as a single step after LoadUserDataAction.
		ActionSequence sequence = new ActionSequence();

    sequence.Add(new InitializeNewUserNicknameAction(OnLoadDataStepComplete));
    sequence.Add(new InitializeNewUserCurrenciesAction(OnLoadDataStepComplete));
    sequence.Add(new InitializeNewUserAttributesAction(OnLoadDataStepComplete));
  
  
    ActionSequence sequence2 = new ActionSequence();
    
    sequence2.Add(new LoadUserDataAction(OnLoadDataStepComplete));
    
    // Full order: load user data; then nickname, currencies and attributes for a new user; then
    // the division rank for bonus-game matchmaking, currencies and the waiting-for-match check;
    // and finally OnDataLoadComplete.
    sequence2.Add(sequence);
    
    sequence2.Add(new SetDivisionRankForBonusGameMatchmakingAction(OnLoadDataStepComplete));
    
    sequence2.Add(new GetCurrenciesAction(OnLoadDataStepComplete));
    
    sequence2.Add(new CheckIfUserIsWaitingForAMatchAction(OnLoadDataStepComplete));
    
    // OnDataLoadComplete is the step that sets LoadDataCompleted, which Update turns into OK.
    sequence2.Add(new ActionTrigger(OnDataLoadComplete));
    
    sequence2.Start();
  }
	
	/// <summary>
	/// Shared by every LoadData step. Success changes nothing; any failure sets NetworkProblem.
	/// </summary>
	private void OnLoadDataStepComplete(bool success)
	{
		if (!success)
		{
			State = StorageManagerState.NetworkProblem;
		}
	}

	/// <summary>
	/// Do Once Only This is called once during the startup sequence
	/// </summary>
	/// <returns>Enumerator</returns>
	private System.Collections.IEnumerator LoadConfiguration()
	{
		// Each file is loaded from the asset bundle as a TextAsset and deserialised with
		// XmlSerializer. If an asset is missing, only a log line is written and the target
		// property keeps its previous value.
		TextAsset textAsset = Zenmetor.AssetBundles.AssetBundles.Load("Assets/Configs/XML/Configuration.xml") as TextAsset;
		if (textAsset != null)
		{
			// A read-only MemoryStream over the asset bytes. It is closed after Deserialize
			// returns.
			MemoryStream stream = new MemoryStream(textAsset.bytes, false);
      
			System.Xml.Serialization.XmlSerializer serializer =
				new System.Xml.Serialization.XmlSerializer(typeof(Configuration));
      
			Configuration = serializer.Deserialize(stream) as Configuration;
			stream.Close();
		}
		else
		{
			Debug.Log("Assets/Configs/XML/Configuration.xml TextAsset is NULL");
		}
    
    
    
		textAsset = Zenmetor.AssetBundles.AssetBundles.Load("Assets/Configs/XML/PlayerDataList.xml") as TextAsset;
		if (textAsset != null)
		{
			MemoryStream stream = new MemoryStream(textAsset.bytes, false);
      
			System.Xml.Serialization.XmlSerializer serializer =
				new System.Xml.Serialization.XmlSerializer(typeof(PlayerDataList));
      
			// Assigned through AppManager.Instance.StorageManager rather than this. The value
			// lands on this instance only if AppManager's StorageManager is this object.
			AppManager.Instance.StorageManager.PlayerDataList = serializer.Deserialize(stream) as PlayerDataList;
			stream.Close();
		}
		else
		{
			Debug.Log("Assets/Configs/XML/PlayerDataList.xml TextAsset is NULL");
		}
    
    
		textAsset = Zenmetor.AssetBundles.AssetBundles.Load("Assets/Configs/XML/DailyChallengeList.xml") as TextAsset;
		if (textAsset != null)
		{
			MemoryStream stream = new MemoryStream(textAsset.bytes, false);
      
			System.Xml.Serialization.XmlSerializer serializer =
				new System.Xml.Serialization.XmlSerializer(typeof(DailyChallengeList));
      
			DailyChallengeList = serializer.Deserialize(stream) as DailyChallengeList;
			stream.Close();
		}
		else
		{
			Debug.Log("Assets/Configs/XML/DailyChallengeList.xml TextAsset is NULL");
		}
    
    
		textAsset = Zenmetor.AssetBundles.AssetBundles.Load("Assets/Configs/BadWordsList.txt") as TextAsset;
		if (textAsset != null)
		{
			// Split uses the comma separator defined at the end of the class. Entries are not
			// trimmed, so spaces or line breaks next to a comma stay in the words.
			BadWords = textAsset.text.Split(separator);
		}
		else
		{
			Debug.Log("Assets/Configs/BadWordsList.txt TextAsset is NULL");
		}

		// Completion is set even when some files were missing, so this coroutine never produces
		// ConfigurationLoadProblem.
		State = StorageManagerState.ConfigurationLoadComplete;

		// The only yield comes after all the work, so the whole load finishes within the
		// StartCoroutine call in Update.
		yield return null;
	}

  public bool OnDataLoadComplete()
  {
    // Hides the progress popup if one exists, then marks the load complete. Update turns that into
    // OK on the next frame.
    Debug.Log("LoadData completed!");

    if (NetworkPopupsManager.Instance != null)
    {
      NetworkPopupsManager.Instance.HideNetworkProgress();
    }

		State = StorageManagerState.LoadDataCompleted;
		return true;
	}
  
  /// <summary>
  /// Stores postConnectAction for the OK state, then logs out and calls LoginFacebookPlayer.
  /// Success reloads the Boot scene. PLAYER_EXISTS_ON_SEPARATE_STORE logs in normally and
  /// associates Facebook with that player, then reloads data. CREDENTIAL_NOT_FOUND hands over to
  /// the pre-register path in Update. Any other error sets FacebookLoginFailed.
  /// </summary>
  public override void FacebookConnect(Action postConnectAction)
  {
    SavedAction = postConnectAction;
    State = StorageManagerState.FacebookLoginInProgress;
    Debug.Log("FacebookConnect called, logging out...");
    
      // The logout callback takes no result, so the Facebook login is attempted whatever the
      // logout outcome.
      Telbeto.Instance.Logout(() =>
    {
      Debug.Log("Logged out, now calling LoginFacebookPlayer...");
      Telbeto.Instance.LoginFacebookPlayer((loginFacebookPlayerResult) =>
      {
        if (loginFacebookPlayerResult) 
        {
          GWalletHelper.DestroyGWallet(false);
          Application.LoadLevel("Boot");
        }
        else
        {
          Debug.Log("Login facebook player not successfull, Telbeto.Instance.loginError = " + Telbeto.Instance.loginError);
          // This is the only failure branch that keeps the current player. After a normal login,
          // AssociateFacebookToAdditionalPlayer links Facebook to it, and LoadData leads through
          // OK, where SavedAction runs.
          if (Telbeto.Instance.loginError == ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE)
          {
            Telbeto.Instance.Login((loginSuccess) =>
            {
              if (loginSuccess)
              {
                Telbeto.Instance.AssociateFacebookToAdditionalPlayer((res) =>
                {
                  if (res)
                  {
                    Debug.Log("AssociateFacebookToAdditionalPlayer completed, calling load data...");
                    State = StorageManagerState.LoadData;
                  }
                  else
                  {
                    Debug.LogError("AssociateFacebookToAdditionalPlayer call failed: " + Telbeto.Instance.loginError);
                    State = StorageManagerState.FacebookLoginFailed;
                  }
                });
              }
              else
              {
                Debug.LogError("Login call failed: " + Telbeto.Instance.loginError);
                State = StorageManagerState.FacebookLoginFailed;
              }
            });
          }
          else if (Telbeto.Instance.loginError == ErrorType.CREDENTIAL_NOT_FOUND)
          {
            // Update then performs a normal login, followed by RegisterFacebook, before the data
            // reload.
            State = StorageManagerState.FacebookLoginPreRegisterRequest;
          }
          else
          {
            Debug.LogError("LoginFacebookPlayer: Failed");
            State = StorageManagerState.FacebookLoginFailed;
          }
        }
      }); 
    });     
  }
  
  /// <summary>
  /// Only requests the logout. Update performs it on the next frame, provided the login type is
  /// FACEBOOK.
  /// </summary>
  public override void FacebookLogout()
  {
    State = StorageManagerState.FacebookLogoutRequest;
  }
  /// <summary>
  /// Only requests the logout. Update performs it on the next frame, provided the login type is
  /// EMAIL.
  /// </summary>
  public override void EmailLogout()
  {
    State = StorageManagerState.EmailLogoutRequest;
  }

  private void OnFacebookLoginPreRegisterRequest(bool success)
  {
    // The login result is ignored; the registration is requested either way.
    State = StorageManagerState.FacebookRegisterRequest;
  }

  /// <summary>
  /// Update turns Completed into LoadData, and Failed into Problem.
  /// </summary>
  private void OnRegisterFacebook(bool success)
  {
    if (success)
    {
      State = StorageManagerState.FacebookRegisterCompleted;
    }
    else
    {
      State = StorageManagerState.FacebookRegisterFailed;
    }
  }
  


  public override void ChangeNickname( string newNickname, Action<bool, List<string>> callback )
  {
    // This method and the wrappers below it each start one new action and give it the caller's
    // callback, so results arrive only through that callback.
    new ChangeNameAction(newNickname, callback).Start();
  }

  public override void SaveRosterData( Action<bool> callback )
  {
    new SaveRosterAction(callback).Start();
  }

  public override void SaveInactivePlayersData(Action<bool> callback)
  {
    new SaveInactivePlayersAction(callback).Start();
  }

  public override void SaveUserStatsData(Action<bool> callback)
  {
    // The single save action is wrapped in an ActionSequence, while most other save wrappers here
    // start their action directly.
    ActionSequence seq = new ActionSequence();
    seq.Add(new SaveUserStatsAction(callback));
    seq.Start();
  }

  public override void SaveIAPAmountSpent(Action<bool> callback)
  {
    ActionSequence seq = new ActionSequence();
    seq.Add(new SaveUserIAPAmountSpentAction(callback));
    seq.Start();
  }

  public override void SaveUserProgressionData(Action<bool> callback)
  {
    ActionSequence seq = new ActionSequence();
    // The division rank is recomputed and saved before progression, with a null callback, so only
    // the progression save result reaches the caller.
    seq.Add(new SetDivisionRankForBonusGameMatchmakingAction(null));
    seq.Add(new SaveUserProgressionAction(callback));
    seq.Start();
  }

  public override void SaveUserAchievementData(Action<bool> callback)
  {
    ActionSequence seq = new ActionSequence();
    seq.Add(new SaveUserAchievementsAction(callback));
    seq.Start();
  }
  
  public override void SaveUserAttribute<T>( Serializable<T> attribute, Action<bool> callback )
  {
    // Without a login, the callback gets false at once and nothing is sent.
    if ( Telbeto.Instance.loginType == LoginType.NONE )
    {
      if ( callback != null )
      {
        callback(false);
      }

      return;
    }

    var playeratt = new PlayerAttribute();
    // The key is the runtime type name of the attribute object, so a derived type is saved under
    // its own name; for a generic type the name carries the backtick arity suffix.
    playeratt.name = attribute.GetType().Name;
    playeratt.value = attribute.ToXML();

    var attributes = new List<PlayerAttribute>();
    attributes.Add( playeratt );
    // Sends one attribute for the current player ID. The callback maps SUCCESS to true and every
    // other status to false.
    Telbeto.Instance.SetAttributes(
                       Telbeto.Instance.playerInfo.playerId,
                       attributes,
                       delegate( SetAttributesMessage message )
                       {
                         if ( message.response.status == ResponseStatus.SUCCESS )
                         {
                           if ( callback != null )
                           {
                             callback( true );
                           }
                         }
                         else
                         {
                           if ( callback != null )
                           {
                             callback( false );
                           }
                         }
                       },
                       0f);
  }

  /// <summary>
  /// Same flow as SaveUserAttribute, but the caller supplies the key and the raw string value, with
  /// no XML conversion.
  /// </summary>
  public override void SaveUserStringAttribute(string attributeName, string attributeValue, Action<bool> callback)
  {
    if (Telbeto.Instance.loginType == LoginType.NONE)
    {
      if (callback != null)
      {
        callback(false);
      }

      return;
    }

    var playeratt = new PlayerAttribute();
    playeratt.name = attributeName;
    playeratt.value = attributeValue; 

    var attributes = new List<PlayerAttribute>();
    attributes.Add(playeratt);
    Telbeto.Instance.SetAttributes(
      Telbeto.Instance.playerInfo.playerId,
      attributes,
      delegate(SetAttributesMessage message)
      {
        if (message.response.status == ResponseStatus.SUCCESS)
        {
          if (callback != null)
          {
            callback(true);
          }
        }
        else
        {
          if (callback != null)
          {
            callback(false);
          }
        }
      },
      0f);
  }
  
  public override void FindRandomMatch(Action<GameData> callback)
  {
    // The progress popup is shown here, and this method does not hide it.
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    new FindRandomMatchAction(callback).Start();
  }

  /// <summary>
  /// The callback and the list of games to expire are held in fields, so overlapping ExpireGame
  /// calls share and overwrite them. The steps load the game into the list, mark it expired for the
  /// opponent, save it, and then report true.
  /// </summary>
  public override void ExpireGame(GameMetaData gameMetaData, Action<bool> callback)
  {
    Debug.Log("Calling ExpireGame");
    ExpireGameCallback = callback;
    gamesToExpire = new List<GameData>();
    ActionSequence seq = new ActionSequence();
    // Load expire game
    seq.Add(new LoadGameDataAction(gameMetaData, gamesToExpire, null));
    // Set the result to be Lost/Expire
    seq.Add(new ActionTrigger(SetGameExpirationFields));
    // save the game
    seq.Add(new SaveGameDataAction(gamesToExpire, null));
    // clear the call back
    seq.Add(new ActionTrigger(CallExpireGameCallback));
    seq.Start();
  }

  private System.Action SavedAction = null;
  private List<GameData> gamesToExpire;

  /// <summary>
  /// Only the first loaded game is expired. An empty list skips the expiry, and both branches
  /// return true.
  /// </summary>
  public bool SetGameExpirationFields()
  {
    Debug.Log("Games to expire: " + gamesToExpire.Count);
    if (gamesToExpire.Count > 0)
    {
      AppManager.Instance.GameManager.ExpireGameForOpponent(gamesToExpire[0]);
    }
    return true;
  }

  private System.Action<bool> ExpireGameCallback = null;

  /// <summary>
  /// Always reports true, and the field is not cleared afterwards.
  /// </summary>
  public bool CallExpireGameCallback()
  {
    if (ExpireGameCallback != null)
    {
      ExpireGameCallback(true);
    }

    return true;
  }

  private System.Action<StartGameParams> SavedSimGameMatchCallback = null;
  private StartGameParams simGameStartParams = null;

  // Simulate a random game
  public override void StartSimGame(bool full, System.Action<StartGameParams> callback)
  {
    // The params object is filled in step by step: a random opponent, then that opponent's
    // attributes, then the created game. SimGameReadyCallback then hands the same object to the
    // stored callback.
    SavedSimGameMatchCallback = callback;
    simGameStartParams = new StartGameParams();
    simGameStartParams.MatchType = MatchType.Simulation;
    simGameStartParams.FullSimulation = full;

    ActionSequence seq = new ActionSequence();
    seq.Add(new FindRandomOpponentAction(simGameStartParams, null));
    seq.Add(new GetOpponentAttributesAction(simGameStartParams, null));
    seq.Add(new CreateGameFromAttributesAction(simGameStartParams, null));
    seq.Add(new ActionTrigger(SimGameReadyCallback));
    seq.Start();
  }

  private bool SimGameReadyCallback()
  {
    Debug.Log("Finished creating sim game");
    if (SavedSimGameMatchCallback != null)
    {
      SavedSimGameMatchCallback(simGameStartParams);
    }
    return true;
  }



  // Start a pre-generated playoff game
  private System.Action<GameData> SavedPlayoffGameCallback = null;
  private GameData gameDataPlayoff;

  /// <summary>
  /// The pre-built game is created from its attributes, and the callback then receives the same
  /// GameData instance that was passed in.
  /// </summary>
  public override void StartPlayoffGame(GameData newGame, System.Action<GameData> callback)
  {
    SavedPlayoffGameCallback = callback;
    gameDataPlayoff = newGame;

    ActionSequence seq = new ActionSequence();
    seq.Add(new CreatePlayoffGameFromAttributesAction(newGame, null));
    seq.Add(new ActionTrigger(PlayoffGameReadyCallback));
    seq.Start();
  }

  private bool PlayoffGameReadyCallback()
  {
    Debug.Log("Finished creating sim game");
    if (SavedPlayoffGameCallback != null)
    {
      SavedPlayoffGameCallback(gameDataPlayoff);
    }
    return true;
  }


  // Start a pre-generated tournament game
  private System.Action<GameData> SavedTournamentGameCallback = null;
  private GameData gameDataTournament;

  /// <summary>
  /// After the game is created, TournamentGameReadyCallback saves the bracket tournament data, and
  /// only then is the caller's callback invoked with the game.
  /// </summary>
  public override void StartTournamentGame(GameData newGame, System.Action<GameData> callback)
  {
    SavedTournamentGameCallback = callback;
    gameDataTournament = newGame;

    ActionSequence seq = new ActionSequence();
    seq.Add(new CreateTournamentGameFromAttributesAction(newGame, null));
    seq.Add(new ActionTrigger(TournamentGameReadyCallback));
    seq.Start();
  }

  private bool TournamentGameReadyCallback()
  {
    Debug.Log("Finished creating tournament game");
    SaveUserAttribute(this.UserData.BracketTournamentData, BracketTourneyInfoUpdateReadyCallback);
    return true;
  }

  /// <summary>
  /// The save result is ignored, so the caller receives the game even if the bracket data was not
  /// saved.
  /// </summary>
  private void BracketTourneyInfoUpdateReadyCallback(bool success)
  {    
    Debug.Log("Finished saving Bracket Tourney Info on update");
    if (SavedTournamentGameCallback != null)
    {
      SavedTournamentGameCallback(gameDataTournament);
    }
  }




  // Start a pre-generated Prime Event game
  private System.Action<GameData> SavedPrimeEventGameCallback = null;
  private GameData gameDataPrimeEvent;

  /// <summary>
  /// Same flow as the tournament game, but the data saved before the callback is PrimeEventData.
  /// </summary>
  public override void StartPrimeEventGame(GameData newGame, System.Action<GameData> callback)
  {
    SavedPrimeEventGameCallback = callback;
    gameDataPrimeEvent = newGame;

    ActionSequence seq = new ActionSequence();
    seq.Add(new CreatePrimeEventGameFromAttributesAction(newGame, null));
    seq.Add(new ActionTrigger(PrimeEventGameReadyCallback));
    seq.Start();
  }

  private bool PrimeEventGameReadyCallback()
  {
    Debug.Log("Finished creating prime event game");
    SaveUserAttribute(this.UserData.PrimeEventData, PrimeEventInfoUpdateReadyCallback);
    return true;
  }

  /// <summary>
  /// The save result is ignored here as well.
  /// </summary>
  private void PrimeEventInfoUpdateReadyCallback(bool success)
  {    
    Debug.Log("Finished saving Prime Event Info on update");
    if (SavedPrimeEventGameCallback != null)
    {
      SavedPrimeEventGameCallback(gameDataPrimeEvent);
    }
  }



  public override void SavePitchingRotationData(Action<bool> callback)
  {
    new SavePitchingRotationAction(callback).Start();
  }

  public override void CancelRandomMatching(Action<bool> callback)
  {
    // Marks the user as not wanting to play, which ends random matching. The caller's callback
    // receives the action's result.
    new MarkUserAsWantsToPlayAction(false, false, callback).Start();
  }

  /// <summary>
  /// The caller's callback goes to RefreshGameListAction. OnGamesRefreshed then runs as the next
  /// step and updates the menus while the shell is not loading.
  /// </summary>
  public override void RefreshGameList(Action<bool> callback)
  {
    ActionSequence seq = new ActionSequence();
    seq.Add(new RefreshGameListAction(callback));
    seq.Add(new ActionCall(OnGamesRefreshed));
    seq.Start();
  }

  private void OnGamesRefreshed()
  {
    if (ShellManager.Instance != null && !ShellManager.Instance.IsLoading())
    {
      ShellManager.Instance.UpdateMenusAfterGamesListChange();
    }
  }

  public override void LoadActiveGame(GameMetaData gameMetaData, Action<bool> callback)
  {
    new LoadActiveGameAction(gameMetaData, callback).Start();
  }

  public override void SaveActiveGame(Action<bool> callback)
  {
    new SaveActiveGameAction(callback).Start();
  }

  public override void SaveActiveGameHitResult(Action<bool> callback)
  {
    new SaveHitResultAction(callback).Start();
  }
  
  public override void SaveConsumablesOwned(Action<bool> callback)
  {
    new SaveConsumablesAction(callback).Start();
  }

  /// <summary>
  /// Records the current app version as the rated version and the current overall wins, then saves
  /// the misc user data.
  /// </summary>
  public override void MarkUserAsCannotRate( Action<bool> callback )
  {
    UserData.MiscUserData.RatedAppVersion = Config.VersionNumber;

    UserData.MiscUserData.WinsWhenRateDialogLastShown = UserData.UserStatData.OverallWins;
    new SaveMiscUserDataAction( callback ).Start();
  }

  /// <summary>
  /// Unlike MarkUserAsCannotRate, only the win count is recorded, so the rating prompt can come
  /// back later.
  /// </summary>
  public override void MarkUserAsCanRateLater( Action<bool> callback )
  {
    UserData.MiscUserData.WinsWhenRateDialogLastShown = UserData.UserStatData.OverallWins;
    new SaveMiscUserDataAction( callback ).Start();
  }

  public override void SaveABTestGroupInfo( Action<bool> callback )
  {
    new SaveABTestGroupAction(callback).Start();
  }

  public override void SaveMiscUserData( Action<bool> callback )
  {
    new SaveMiscUserDataAction( callback ).Start();
  }

  public override void SaveUserTieredSpendingData(Action<bool> callback)
  {
    new SaveUserTieredSpendingDataAction(callback).Start();
  }

  public override void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData( bool bSaveUserTieredSpendingData, Action<bool> callback )
  {
    new SaveRosterInactivePlayersAndUserTieredSpendingDataAction(bSaveUserTieredSpendingData, callback).Start();
  }

  public override void SaveLeaderboardRewardsClaimed(Action<bool> callback)
  {
    new SaveLeaderboardRewardsClaimedAction(callback).Start();
  }

  /// <summary>
  /// Hold the registration request between RegisterEmailPlayer and the Update frame that uses it.
  /// RegisterEmailPlayerCallback clears them.
  /// </summary>
  private Action<bool> SavedRegisterEmailPlayerCallback = null;
  private string savedRegisterEmail;
  private string savedRegisterPassword;

  /// <summary>
  /// Makes no network call itself. Update sends RegisterEmail on the next frame, from
  /// EmailRegisterRequest.
  /// </summary>
  public override void RegisterEmailPlayer(string email, string password, Action<bool> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedRegisterEmailPlayerCallback = callback;
    savedRegisterEmail = email;
    savedRegisterPassword = password;
    State = StorageManagerState.EmailRegisterRequest;
  }


  /// <summary>
  /// Hides the popup, sets Completed or Failed for Update to continue, forwards the result, and
  /// then clears the stored credentials and callback.
  /// </summary>
  private void RegisterEmailPlayerCallback(bool success)
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();

    if (success)
    {
      State = StorageManagerState.EmailRegisterCompleted;
    }
    else
    {
      State = StorageManagerState.EmailRegisterFailed;
    }
    
    // Invoked without a null check, so RegisterEmailPlayer needs a non-null callback.
    SavedRegisterEmailPlayerCallback(success);
    savedRegisterEmail = null;
    savedRegisterPassword = null;
    SavedRegisterEmailPlayerCallback = null;
  }

  private Action<bool, string> SavedLoginEmailPlayerCallback = null;
  private string savedEmail;
  private string savedPassword;

  /// <summary>
  /// The email is lowercased and stored, then the client logs out and logs in by email. Success
  /// reloads the Boot scene and does not call the callback. PLAYER_EXISTS_ON_SEPARATE_STORE logs in
  /// normally and associates the email with that player before rebooting. Every other failure calls
  /// the callback with false and a localised message.
  /// </summary>
  public override void LoginEmailPlayer(string email, string password, Action<bool, string> callback)
  {
    State = StorageManagerState.EmailLoginInProgress;
    SavedLoginEmailPlayerCallback = callback;
    savedEmail = email.ToLower();
    savedPassword = password;

    Debug.Log("************* LoginEmailPlayer called...");
    Debug.Log("************* Calling logout *****************");

    Telbeto.Instance.Logout(() =>
    {
      Debug.Log("************* Logged out, now calling LoginEmailPlayer...");
      // The lambda reads the fields savedEmail and savedPassword when it runs, not values captured
      // at call time.
      Telbeto.Instance.LoginEmailPlayer(savedEmail, savedPassword, (loginEmailPlayerResult) =>
      {
        if (loginEmailPlayerResult)
        {
          Debug.Log("LoginEmailPlayer: Logged in successfully");
          GWalletHelper.DestroyGWallet(false);
          Application.LoadLevel("Boot");
        }
        else
        {
          if (Telbeto.Instance.loginError == ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE)
          {
            Telbeto.Instance.Login((loginSuccess) =>
            {
              if (loginSuccess)
              {
                Telbeto.Instance.AssociateEmailToAdditionalPlayer(savedEmail, savedPassword, (res) =>
                {
                  if (res)
                  {
                    Debug.Log("AssociateEmailToAdditionalPlayer completed, calling boot...");
                    GWalletHelper.DestroyGWallet(false);
                    Application.LoadLevel("Boot");
                  }
                  else
                  {
                    Debug.LogError("AssociateEmailToAdditionalPlayer call failed: " + Telbeto.Instance.loginError);
                    SavedLoginEmailPlayerCallback(false, Strings.GetString("Login Failed!"));
                  }
                });
              }
              else
              {
                Debug.LogError("Login call failed: " + Telbeto.Instance.loginError);
                SavedLoginEmailPlayerCallback(false, Strings.GetString("Login Failed!"));
              }
            });
          }
          else
          {
            Debug.LogError("LoginEmailPlayer: Failed");
            SavedLoginEmailPlayerCallback(false, Strings.GetString("Login failed"));
          }
        }
      });
    });
  }

  
  /// <summary>
  /// Each of these wrappers starts one action and passes the caller's callback to it unchanged.
  /// </summary>
  public override void SaveFreeAgentData(Action<bool> callback)
  {
    new SaveFreeAgentDataAction(callback).Start();
  }

  public override void SaveActiveUniform(Action<bool> callback)
  {
    new SaveActiveUniformAction(callback).Start();
  }

  public override void SaveDraftPicksOwned(Action<bool> callback)
  {
    new SaveDraftPicksOwnedAction(callback).Start();
  }

  public override void SaveMysteryBoxesOwned(Action<bool> callback)
  {
    new SaveMysteryBoxesOwnedAction(callback).Start();
  }

  public override void LoadFreeAgentData(Action<bool> callback)
  {
    new LoadFreeAgentDataAction(callback).Start();
  }
  
  public override void SaveUpgradesData(Action<bool> callback)
  {
    new SaveUpgradesAction(callback).Start();
  }
  
  
  public override void SaveGameplanData(System.Action<bool> callback)
  {
    new SaveGameplanAction(callback).Start();
  }
  
  // ------ IAP / Store Transaction Calls Below -------

  public override void BuyConsumablePack(ConsumablePack consumablePack, System.Action<bool> callback, bool bSupressInsufficientFundsPopup = false, bool bUseInFlowAlternatePrice = false)
  {
    // Both price objects start at the standard price, but only one is added. If the in-flow
    // alternative price is requested and above zero, its currency type decides and it replaces
    // that cost. Otherwise PriceCurrencyType decides. Example: in-flow requested, alternative 50
    // SOFT gives a soft cost of 50; not requested, a HARD price of 200 gives a hard cost of 200.
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    hardCost.Cost = consumablePack.GetPriceForUser();
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = consumablePack.GetPriceForUser();
    softCost.Type = ECurrencyType.SOFT;
    
    bool usesHardCurrency = false;
   
    // An alternative price of zero or less falls back to the standard price, even when
    // bUseInFlowAlternatePrice is true.
    if (bUseInFlowAlternatePrice && consumablePack.GetInFlowAlternativePriceForUser() > 0)
    {
      
      if (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD)
      {
        usesHardCurrency = true;
        hardCost.Cost = consumablePack.GetInFlowAlternativePriceForUser();
      }
      else
      {
        softCost.Cost = consumablePack.GetInFlowAlternativePriceForUser();
      }
      
    }
    else if (consumablePack.PriceCurrencyType == ECurrencyType.HARD)
    {
      usesHardCurrency = true;
      hardCost.Cost = consumablePack.GetPriceForUser();
    }
    else
    {
      softCost.Cost = consumablePack.GetPriceForUser();
    }
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (usesHardCurrency)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);
    
    // Provisioning adds the pack items to the inventory and then saves consumables. DoPurchaseFlow
    // places these steps between the affordability check and the currency deduction.
    List<GameAction> provisionUserActions = new List<GameAction>();
    provisionUserActions.Add(new ActionTriggerGeneric<ConsumablePack>(GiveUserConsumablePack, consumablePack));
    provisionUserActions.Add(new SaveConsumablesAction(null));
    
    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess, bSupressInsufficientFundsPopup);
  }

  /// <summary>
  /// No provisioning actions are passed, so the flow only checks and deducts the price in the
  /// boost's currency.
  /// </summary>
  public override void BuyBattingBoost(BattingBoost batBoost, System.Action<bool> callback, bool bSupressInsufficientFundsPopup = false)
  {
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    hardCost.Cost = batBoost.Price;
    hardCost.Type = ECurrencyType.HARD;

    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = batBoost.Price;
    softCost.Type = ECurrencyType.SOFT;

    bool usesHardCurrency = batBoost.CurrencyType == ECurrencyType.HARD ? true : false;

    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (usesHardCurrency)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);

    DoPurchaseFlow(transaction, null, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess, bSupressInsufficientFundsPopup);
  }

  /// <summary>
  /// Adds the same Consumable reference Quantity times. A quantity of zero or less adds nothing. It
  /// always returns true.
  /// </summary>
  public bool GiveUserConsumablePack(ConsumablePack consumablePack)
  {
    int amount = consumablePack.Quantity;
    
    Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(consumablePack.Category);

    for (int i = 0; i < amount; i++)
    {
      this.UserData.ConsumablesOwned.Items.Add(con);
    }
    
    return true;
  }

  /// <summary>
  /// The currency is chosen by the flag, with no provisioning. The insufficient-funds dialog is not
  /// suppressed.
  /// </summary>
  public override void BuyTournamentGameRestart(int iPrice, bool bHardCurrency, System.Action<bool> callback)
  {
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    hardCost.Cost = iPrice;
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = iPrice;
    softCost.Type = ECurrencyType.SOFT;
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (bHardCurrency)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);

    DoPurchaseFlow(transaction, null, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }

  /// <summary>
  /// The pack's HardCost is made non-negative and then deducted, so 10 and -10 both remove 10 hard
  /// currency. SoftAmount is then added. The terminate handlers pass a null callback to
  /// OnCannotAffordCallback, so SavedConvertCurrencyCallback is only ever invoked with true.
  /// </summary>
  public override void ConvertHardCurrency(HardToSoftConversionPack pack, System.Action<bool> callback)
  {
    SavedConvertCurrencyCallback = callback;
    ActionSequence ap = new ActionSequence();
    int hardCost = 0;

    hardCost = pack.HardCost;
    if (hardCost < 0)
    {
      hardCost *= -1;
    }

    GameAction removeHardCurr = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, -1 * hardCost, null);
    removeHardCurr.OnTerminate += OnApplyHardCurrencyTerminate;
    ap.Add(removeHardCurr);

    // SoftAmount is not sign-normalised, so a negative value would be deducted instead of added.
    GameAction addSoftCurr = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, pack.SoftAmount, null);
    addSoftCurr.OnTerminate += OnApplySoftCurrencyTerminate;
    ap.Add(addSoftCurr);
    
    ap.Add(new ActionTrigger(ConvertCurrencyCallback));
    
    ap.Start();
  }

  private Action<bool> SavedConvertCurrencyCallback = null;

  /// <summary>
  /// Clears the stored callback after calling it, so a later conversion starts with no leftover
  /// callback.
  /// </summary>
  public bool ConvertCurrencyCallback()
  {
    if (SavedConvertCurrencyCallback != null)
    {
      SavedConvertCurrencyCallback(true);
    }
    SavedConvertCurrencyCallback = null;
    return true;
  }

  /// <summary>
  /// The price comes from MiscGameConfig. useHardCurrency is fixed to true, so the refill is always
  /// charged in hard currency. Provisioning refills all energy and then saves it.
  /// </summary>
  public override void BuyEnergyRefill(Action<bool> callback)
  {
    int price = this.Configuration.MiscGameConfig.EnergyRefillPrice;
    
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    hardCost.Cost = price;
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = price;
    softCost.Type = ECurrencyType.SOFT;
    
    bool useHardCurrency = true;
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (useHardCurrency)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);

    List<GameAction> provisionUserActions = new List<GameAction>();
    provisionUserActions.Add(new ActionTrigger(RefillEnergy));
    provisionUserActions.Add(new SaveUserEnergyAction(null));

    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }

  public bool RefillEnergy()
  {
    this.UserData.EnergyData.RefillAll();
    return true;
  }
  
  // ------ IAP / Store Uniform Buy -------
  public override void BuyUniform(Uniform uniform, System.Action<bool> callback)
  {
    // The cost entry is looked up by the uniform's type, and its PriceCurrencyType picks the
    // currency. Provisioning adds the uniform ID and saves the owned list.
    UniformCost cost = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(uniform.Type);
    
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    hardCost.Cost = cost.GetPriceForUser();
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = cost.GetPriceForUser();
    softCost.Type = ECurrencyType.SOFT;
    
    bool useHardCurrency = cost.PriceCurrencyType == ECurrencyType.HARD ? true : false;
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (useHardCurrency)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);

    List<GameAction> provisionUserActions = new List<GameAction>();
    provisionUserActions.Add(new ActionTriggerGeneric<Uniform>(GiveUserUniform, uniform));
    provisionUserActions.Add(new SaveUniformsOwnedAction(null));
	
    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }

  public bool GiveUserUniform ( Uniform uniform )
  {
    this.UserData.UniformsOwned.Items.Add( uniform.ID );
    
    return true;
  }

  /// <summary>
  /// Attached to OnTerminate of every purchase sequence, so the progress popup is hidden when a
  /// flow ends early.
  /// </summary>
  private void OnActionTerminate(GameAction action)
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();
    
  }
  
  /// <summary>
  /// Each pack becomes Quantity separate add actions. For example, packs A×2 and B×1 give three
  /// actions: A, A, B. If any pack's DraftPickID is not in the configuration, the method returns at
  /// once: nothing is charged and the callback is not called.
  /// </summary>
  public override void BuyMultiDraft( MultiDraft multiDraft, Action<bool> generalCompleteCallback )
  {
    List<GameAction> provisionUserActions = new List<GameAction>();
    DraftPick dp = null;
	for ( int i = 0; i < multiDraft.DraftPickPacks.Items.Length; i++ )
	{
		dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(multiDraft.DraftPickPacks.Items[i].DraftPickID);
		if ( dp != null )
		{
			for ( int j = 0; j < multiDraft.DraftPickPacks.Items[i].Quantity; j++ )
			{
				AddDraftPickToOwnedAction addDPAction = new AddDraftPickToOwnedAction(dp, null);
				provisionUserActions.Add(addDPAction);
			}
		}
		else
		{
			return;
		}
	}
    
    DoPurchaseFlow(multiDraft.GetTransactionDefinition(), provisionUserActions, generalCompleteCallback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }
  
  /// <summary>
  /// One add action for the box. BuyMysteryBoxSuccessCallback replaces OnPurchaseFlowSuccess as the
  /// final step.
  /// </summary>
  public override void BuyMysteryBox( MysteryBox mysteryBox, Action<bool> generalCompleteCallback )
  {
    List<GameAction> provisionUserActions = new List<GameAction>();
            AddMysteryBoxToOwnedAction addDPAction = new AddMysteryBoxToOwnedAction(mysteryBox, null);
            provisionUserActions.Add(addDPAction);
    
    DoPurchaseFlow(mysteryBox.GetTransactionDefinition(), provisionUserActions, generalCompleteCallback, OnCannotAffordCallback, BuyMysteryBoxSuccessCallback);
  }
  /// <summary>
  /// Same shape as BuyMysteryBox, ending in BuyDraftPickSuccessCallback.
  /// </summary>
  public override void BuyDraftPick( DraftPick draftPick, Action<bool> generalCompleteCallback )
  {
    List<GameAction> provisionUserActions = new List<GameAction>();
            AddDraftPickToOwnedAction addDPAction = new AddDraftPickToOwnedAction(draftPick, null);
            provisionUserActions.Add(addDPAction);
    
    DoPurchaseFlow(draftPick.GetTransactionDefinition(), provisionUserActions, generalCompleteCallback, OnCannotAffordCallback, BuyDraftPickSuccessCallback);
  }


  // This is the main purchase call.  It check if you have enough and performs 
  // any provisioning related actions.
  protected override void DoPurchaseFlow(TransactionDefinition transaction, List<GameAction> provisionUserGameActions, Action<bool> generalCompleteCallback, Action<Action<bool>, bool, int[], TransactionType> cannotAffordCallback, Func<Action<bool>, bool> transactionSuccessCallback, bool suppressNotEnoughSpentDialog = false)
  {
    // The transaction type decides the check and the deduction steps. ERROR returns before any
    // popup or callback, so the caller is never told. Otherwise the steps run in order: the
    // affordability check, the caller's provisioning actions, the deductions, a tiered-spender
    // update for hard spending, and finally transactionSuccessCallback with the caller's callback.
    TransactionType transactionType = transaction.GetTransactionType();
    
    PriceObjectConsumable[] allConsumablePriceObjects = transaction.ConsumablePriceObjects.ToArray();
    PriceObjectCurrency[] allCurrencyPriceObjects = transaction.CurrencyPriceObjects.ToArray();
    
    if (transactionType == TransactionType.ERROR)
    {
      Debug.LogError("DoPurchaseFlow | Trying to make a purchase with a TransactionType that is of type: ERROR.");
      return;
    }
    
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    
    ActionSequence sequence = new ActionSequence();
    // Hides the progress popup if the sequence terminates before the success step.
    sequence.OnTerminate += OnActionTerminate;
    
    // (1) Add Check Currency Action
    GameAction checkHaveEnoughMoney = null;
    // Both check actions receive cannotAffordCallback, the caller's callback and the suppression
    // flag, so they can report false and show the dialog.
    if (transactionType == TransactionType.CONSUMABLE)
    {
      PriceObjectConsumable[] tempConsumablePrices = allConsumablePriceObjects;
      checkHaveEnoughMoney = new CheckIfUserHasEnoughConsumableAction(tempConsumablePrices, cannotAffordCallback, generalCompleteCallback, suppressNotEnoughSpentDialog);
    }
    else if (transactionType == TransactionType.CURRENCY)
    {
      PriceObjectCurrency[] tempCurrencyPrices = allCurrencyPriceObjects;
      checkHaveEnoughMoney = new CheckIfUserHasEnoughCurrencyAction(tempCurrencyPrices, cannotAffordCallback, generalCompleteCallback, suppressNotEnoughSpentDialog);
    }
    sequence.Add(checkHaveEnoughMoney);
    
    
    // (2) Add Provision User Actions - These take place before the currency modifier action, if the currency modifier action fails then these are rolled back!
    if (provisionUserGameActions != null)
    {
      sequence.Add(provisionUserGameActions);
    }
    
    // (3) Add Apply Currency Action
    List<GameAction> actionList = null;
    // Each price entry gets a delta of minus the total for its type, so the stored sign does not
    // matter. For example, one HARD entry of 25 (or -25) gives GetTotalCost 25 and a delta of -25.
    // The consumable path then saves consumables; the currency path has no separate save.
    if (transactionType == TransactionType.CONSUMABLE)
    {
      PriceObjectConsumable[] allPrices = allConsumablePriceObjects;
      actionList = new List<GameAction>(allPrices.Length);
      int price = 0;
      foreach (PriceObjectConsumable priceObject in allPrices)
      {
        price = PriceObjectConsumable.GetTotalCost(allPrices, priceObject.Type);
        if (price < 0)
        {
          price *= -1;
        }
        actionList.Add( new ApplyConsumableDeltaAction(priceObject.Type, -1 * price, null));
      }
      actionList.Add(new SaveConsumablesAction(null));
    }
    else if (transactionType == TransactionType.CURRENCY)
    {
      PriceObjectCurrency[] allPrices = allCurrencyPriceObjects;
      actionList = new List<GameAction>(allPrices.Length);
      int price = 0;
      foreach (PriceObjectCurrency priceObject in allPrices)
      {
        price = PriceObjectCurrency.GetTotalCost(allPrices, priceObject.Type);
        if (price < 0)
        {
          price *= -1;
        }
        actionList.Add(new ApplyCurrencyDeltaAction(priceObject.Type, -1 * price, null));
      }
    }
    sequence.Add(actionList);

    if (transactionType == TransactionType.CURRENCY)
    {

      // Only hard spending feeds the tiered-spender event. For example, a hard total of 40 adds
      // UpdateUserTieredSpenderEventAction(40), while a soft-only purchase adds nothing.
      int hardCost = PriceObjectCurrency.GetTotalCost(allCurrencyPriceObjects, ECurrencyType.HARD);

      if (hardCost > 0)
      {

        GameAction udateTieredSpender = new UpdateUserTieredSpenderEventAction(hardCost, null);

        sequence.Add(udateTieredSpender);
      }

    }
    
    // (4) Add Transaction Success Callback - this is the final opportunity to cancel the flow if anything went wrong!
    sequence.Add(new ActionTriggerGeneric<Action<bool>>(transactionSuccessCallback, generalCompleteCallback));
    
    sequence.Start();
  }
  
  // called when the entire flow is successful. 
  private bool OnPurchaseFlowSuccess(Action<bool> callback)
  {
    // The popup is hidden before the caller's callback runs, so a callback that starts another
    // purchase can show its own popup.
    NetworkPopupsManager.Instance.HideNetworkProgress();
    
    // if everything is successful then invoke the call back with true and return true so that the sequence continues!
    if (callback != null)
    {
      callback(true);
    }
    
    return true; // allow the rest of the sequence to continue if there is any
  }
  
  /// <summary>
  /// Hook for a failed hard-currency delta. It reports HARD as the failed type with a null callback
  /// and without suppression, so only the dialog appears. The soft version below mirrors it.
  /// </summary>
  private void OnApplyHardCurrencyTerminate(GameAction action)
  {
    OnCannotAffordCallback(null, false, new ECurrencyType[] { ECurrencyType.HARD }.Cast<int>().ToArray(), TransactionType.CURRENCY);
  }

  private void OnApplySoftCurrencyTerminate(GameAction action)
  {
    OnCannotAffordCallback(null, false, new ECurrencyType[] { ECurrencyType.SOFT }.Cast<int>().ToArray(), TransactionType.CURRENCY);
  }
  
  // called when the user cannot buy whatever they are spending either because they don't have enough consumable or they don't have enough hard or soft currency!
  private void OnCannotAffordCallback(Action<bool> callback, bool suppressNotEnoughCurrencyDialog, int[] failedSpendingTypes, TransactionType transactionType)
  {
    // The caller's callback gets false first, then the popup is hidden, then the dialog is shown
    // unless suppressed. For a missing HARD amount, when the user has never paid or the build is a
    // debug build, a content request for "insufficient_funds_hc" is made before the dialog.
    if (callback != null)
    {
      callback(false);
    }
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (!suppressNotEnoughCurrencyDialog)
    {
      if (transactionType == TransactionType.CONSUMABLE)
      {
        // The ints are cast back to the enum they were built from by the caller that detected the
        // shortfall.
        ConsumableType[] failedConsumableTypes = failedSpendingTypes.Cast<ConsumableType>().ToArray();
        ShellManager.Instance.ShowNotEnoughConsumableDialog(failedConsumableTypes);
      }
      else if (transactionType == TransactionType.CURRENCY)
      {
        ECurrencyType[] failedCurrencyTypes = failedSpendingTypes.Cast<ECurrencyType>().ToArray();
        if (failedCurrencyTypes.Contains(ECurrencyType.HARD))
        {
          if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
          {
            Zenmetor.PlayHavenInterface.ContentRequest("insufficient_funds_hc");
            }
        }
        
        
        ShellManager.Instance.ShowNotEnoughCurrencyDialog(failedCurrencyTypes);
      }
      else
      {
        Debug.LogError("OnCannotAffordCallback | Error! transactionType is not CONSUMABLE nor CURRENCY!");
      }
    }
  }
  
  private void OnApplyCurrencyActionFailWithoutInsufficientFunds()
  {
    // Only hides the progress popup; it does not call any callback.
    NetworkPopupsManager.Instance.HideNetworkProgress();
  }

  
  /// <summary>
  /// Unlike OnPurchaseFlowSuccess, this returns false when no callback was given. It also calls the
  /// callback before hiding the popup. BuyDraftPickSuccessCallback below is the same.
  /// </summary>
  public bool BuyMysteryBoxSuccessCallback(Action<bool> callback)
  {
    bool isSuccess = false;
    if (callback != null)
    {
      callback(true);
      isSuccess = true;
    }
    NetworkPopupsManager.Instance.HideNetworkProgress();
    return isSuccess;
  }
  
  public bool BuyDraftPickSuccessCallback(Action<bool> callback)
  {
    bool isSuccess = false;
    if (callback != null)
    {
      callback(true);
      isSuccess = true;
    }
    NetworkPopupsManager.Instance.HideNetworkProgress();
    return isSuccess;
  }
  
  
  
  
  public override void AddDraftPickToOwned( DraftPick dp, Action<bool> callback )
  {
    // Adds the pick without charging, outside the purchase flow.
    new AddDraftPickToOwnedAction( dp, callback ).Start();
  }
  
  public override void AddMysteryBoxToOwned( MysteryBox mb, Action<bool> callback )
  {
    // Adds the box without charging, outside the purchase flow.
    new AddMysteryBoxToOwnedAction( mb, callback ).Start();
  }
  
  
  
  #region Consumables

  public override void UseConsumable( string category, Action<bool> callback )
  {
    // ConsumablesOwned.Use reports whether one item of the category was removed. Only then are
    // consumables saved; otherwise the callback gets false and nothing is written.
    if ( this.UserData.ConsumablesOwned.Use( category ) )
    {
      new SaveConsumablesAction( callback ).Start();
    }
    else if ( callback != null )
    {
      callback( false );
    }
  }
  #endregion Consumables
  /// <summary>
  /// Hard currency is used only when priceHC is above 0; otherwise priceSC is charged in soft
  /// currency. For example, priceHC 0 and priceSC 0 give a free soft transaction, which AwardReward
  /// uses to grant free agents. Provisioning adds the players and adds and removes draft picks in
  /// one action.
  /// </summary>
  public override void PurchasePlayerPack(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, int priceSC, int priceHC, Action<bool> callback)
  {
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    hardCost.Cost = priceHC;
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = priceSC;
    softCost.Type = ECurrencyType.SOFT;
    
    bool useHardCost = priceHC > 0 ? true : false; // if the price of the hard is > 0 then we need to spend hard else spend soft
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (useHardCost)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);
  
    List<GameAction> provisionUserActions = new List<GameAction>();
    provisionUserActions.Add(new ApplyPlayersAndDraftPicksAction(playersToAdd, draftPicksToAdd, draftPicksToRemove, null));

    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }
  
  /// <summary>
  /// Returns without calling the callback when the category is at or above the maximum level, or
  /// has no configured upgrade. Otherwise it buys level current+1. For example, level 2 with a
  /// maximum of 5 buys level 3 at the cost for level 3.
  /// </summary>
  public override void PurchaseUpgrade(EUpgradeCategory category, ECurrencyType currencyType, Action<bool> callback)
  {
    UpgradesOwned myUpgrades = this.UserData.UpgradesOwned;
    int currentLevel = myUpgrades.GetUpgradeLevel(category);
    
    int maxLevel = this.Configuration.UpgradeCosts.GetMaxLevel();
    if (currentLevel >= maxLevel)
    {
      return;
    }
    
    int nextLevel = myUpgrades.GetUpgradeLevel(category) + 1;
    
    Upgrade upgrade = this.Configuration.Upgrades.GetByCategory(category);
    UpgradeCost upgradeCost = this.Configuration.UpgradeCosts.GetByLevel(nextLevel);
    
    if (upgrade == null)
    {
      return;
    }
    
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    // The hard price goes through GetHardCurrencyPriceForUser, while the soft price is read
    // straight from SoftCurrencyPrice.
    hardCost.Cost = upgradeCost.GetHardCurrencyPriceForUser();
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = upgradeCost.SoftCurrencyPrice;
    softCost.Type = ECurrencyType.SOFT;
    
    bool useHardCurrency = currencyType == ECurrencyType.HARD ? true : false;
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (useHardCurrency)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);
    
    List<GameAction> provisionUserActions = new List<GameAction>();
    // Both costs are passed to the upgrade action, whichever currency was charged.
    provisionUserActions.Add(new ApplyUpgradeLevelAction(category, nextLevel, null, hardCost.Cost, softCost.Cost));
    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }

  /// <summary>
  /// += builds a multicast delegate: the caller's callback runs first, then
  /// ApplyFacebookRewardFinish hides the popup. If callback is null, the result is
  /// ApplyFacebookRewardFinish alone.
  /// </summary>
  public override void ApplyFacebookReward(DraftPick dp, Action<bool> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
  
    callback += ApplyFacebookRewardFinish;
    new ApplyFacebookRewardAction(dp, callback).Start();
  }

  private void ApplyFacebookRewardFinish(bool success)
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();
  }

  private Action<StartGameParams> SavedNicknameMatchCallback = null;
  private StartGameParams nicknameMatchStartParams = null;

  /// <summary>
  /// A Friend match. The steps find the opponent by nickname, load their attributes, create the
  /// game, invite them, and then hand back the params. The callback and the params are held in
  /// fields shared by later NicknameMatch calls.
  /// </summary>
  public override void NicknameMatch(string nickname, System.Action<StartGameParams> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedNicknameMatchCallback = callback;
    nicknameMatchStartParams = new StartGameParams();
    nicknameMatchStartParams.MatchType = MatchType.Friend;


    ActionSequence seq = new ActionSequence();
    seq.Add(new FindOpponentByNicknameAction(nickname, nicknameMatchStartParams, NicknameFailureCallback));
    seq.Add(new GetOpponentAttributesAction(nicknameMatchStartParams, null));
    seq.Add(new CreateGameFromAttributesAction(nicknameMatchStartParams, null));
    seq.Add(new InviteOpponentToGameAction(nicknameMatchStartParams, null));
    seq.Add(new ActionTrigger(NicknameMatchCallback));
    seq.Start();
  }

  /// <summary>
  /// On failure, the callback receives the same params object, filled only as far as the search
  /// got.
  /// </summary>
  private void NicknameFailureCallback(bool success)
  {
    if (!success)
    {
      if (SavedNicknameMatchCallback != null)
      {
        SavedNicknameMatchCallback(nicknameMatchStartParams);
      }
    }
  }

  private bool NicknameMatchCallback()
  {
    Debug.Log("Finished matching by nickname");
    if (SavedNicknameMatchCallback != null)
    {
      SavedNicknameMatchCallback(nicknameMatchStartParams);
    }
    return true;
  }

  // Start a pre-generated league game
  private Action<StartGameParams> SavedCreateLeagueGameCallback = null;
  private StartGameParams leagueGameStartParams = null;

  /// <summary>
  /// The opponent ID is already known, so no search step runs. The opponent name is only overridden
  /// when one is given. OnTerminate reports Error=true. Either path clears the callback, so only
  /// the first report reaches it.
  /// </summary>
  public override void CreateLeagueGameWithOpponentIDForGivenLeagueID(string strOpponentID, string strLeagueID, string strOpponentLeagueName, DateTime dateTimeLeagueExpires, System.Action<StartGameParams> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedCreateLeagueGameCallback = callback;
    leagueGameStartParams = new StartGameParams();
    leagueGameStartParams.OpponentID = strOpponentID;
    leagueGameStartParams.MatchType = MatchType.LeagueSimulation;
    leagueGameStartParams.LeagueID = strLeagueID;
    if ( strOpponentLeagueName != null )
    {
      leagueGameStartParams.OverrideOpponentName = strOpponentLeagueName;
    }
    
    leagueGameStartParams.DateTimeAutoExpire = dateTimeLeagueExpires;

    ActionSequence seq = new ActionSequence();
    seq.OnTerminate += LeagueGameMatchFailureCallback;
    seq.Add(new GetOpponentAttributesAction(leagueGameStartParams, null));
    seq.Add(new CreateGameFromAttributesAction(leagueGameStartParams, null));
    seq.Add(new ActionTrigger(LeagueGameMatchCallback));
    seq.Start();
  }

  private bool LeagueGameMatchCallback()
  {
    Debug.Log("Finished matching a league game");
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedCreateLeagueGameCallback != null)
    {
      leagueGameStartParams.Error = false;
      SavedCreateLeagueGameCallback(leagueGameStartParams);
      SavedCreateLeagueGameCallback = null;
    }
    return true;
  }

  private void LeagueGameMatchFailureCallback(GameAction action)
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedCreateLeagueGameCallback != null)
    {
      leagueGameStartParams.Error = true;
      SavedCreateLeagueGameCallback(leagueGameStartParams);
      SavedCreateLeagueGameCallback = null;
    }
  }

  /// <summary>
  /// Shared by Rematch and FacebookRematch, so a later call replaces the earlier caller's callback.
  /// </summary>
  private Action<bool, string> SavedRematchCallback = null;

  // Rematch
  public override void Rematch(string opponentId, Action<bool, string> callback)
  {
    // The opponent ID is set on the params and also passed as the trigger parameter, so
    // RematchCallback can return it as a string.
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedRematchCallback = callback;
    StartGameParams matchParams = new StartGameParams();
    matchParams.MatchType = MatchType.Rematch;

    ActionSequence seq = new ActionSequence();
    matchParams.OpponentID = opponentId;
    seq.Add(new GetOpponentAttributesAction(matchParams, null));
    seq.Add(new CreateGameFromAttributesAction(matchParams, null));
    seq.Add(new InviteOpponentToGameAction(matchParams, null));
    seq.Add(new ActionTriggerWithParam(RematchCallback, opponentId));
    seq.Start();
  }

   // Rematch + Facebook
  public override void FacebookRematch(string opponentId, string myName, string facebookName, Action<bool, string> callback)
  {
    // The same steps as Rematch, plus both Facebook display names stored on the params for the
    // later steps.
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedRematchCallback = callback;
    StartGameParams matchParams = new StartGameParams();
    matchParams.MatchType = MatchType.Rematch;
    matchParams.OpponentFacebookName = facebookName;
    matchParams.UserFacebookName = myName;
    ActionSequence seq = new ActionSequence();
    matchParams.OpponentID = opponentId;
    seq.Add(new GetOpponentAttributesAction(matchParams, null));
    seq.Add(new CreateGameFromAttributesAction(matchParams, null));
    seq.Add(new InviteOpponentToGameAction(matchParams, null));
    seq.Add(new ActionTriggerWithParam(RematchCallback, opponentId));
    seq.Start();
  }

  /// <summary>
  /// The parameter arrives as object and is cast back to the string ID passed in by the rematch
  /// methods.
  /// </summary>
  private bool RematchCallback(object opponentID)
  {
    Debug.Log("Rematched");
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedRematchCallback != null)
    {
      SavedRematchCallback(true, (string)opponentID);
    }
    return true;
  }

  /// <summary>
  /// OnApplyCurrencyDeltaTerminate is always attached, so a failed delta reports false. The
  /// not-enough dialog hook is attached only when not suppressed. A negative hard delta also
  /// updates the tiered spender with the positive amount: -30 gives
  /// UpdateUserTieredSpenderEventAction(30). A successful run ends in ApplyCurrencyDeltaCallback
  /// with true.
  /// </summary>
  public override void ApplyCurrencyDelta(ECurrencyType type, int delta, Action<bool> callback, bool suppressCannotAffordDialog = false)
  {
    if (NetworkPopupsManager.Instance != null)
    {
      NetworkPopupsManager.Instance.ShowNetworkProgress();
    }
    SavedApplyCurrencyDeltaCallback = callback;
    ActionSequence seq = new ActionSequence();
    GameAction action = new ApplyCurrencyDeltaAction(type, delta, null);

    // When suppressed, a failed delta shows no dialog. The saved callback receives false either
    // way.
    action.OnTerminate += OnApplyCurrencyDeltaTerminate;
    if (!suppressCannotAffordDialog)
    {
      if (type == ECurrencyType.HARD)
      {
        action.OnTerminate += OnApplyHardCurrencyTerminate;
      }
      else
      {
        action.OnTerminate += OnApplySoftCurrencyTerminate;
      }
    }

    bool updateTieredSpender = false;
    
    if ((type == ECurrencyType.HARD) && (delta < 0))
    {
      updateTieredSpender = true;
    }
      
    seq.Add(action);
    if (updateTieredSpender)
    {
      GameAction udateTieredSpender = new UpdateUserTieredSpenderEventAction(-delta, null);
      
      seq.Add(udateTieredSpender);
    }
     
    seq.Add(new ActionTrigger(ApplyCurrencyDeltaCallback));
    seq.Start();
  }
  private Action<bool> SavedApplyCurrencyDeltaCallback = null;

  /// <summary>
  /// The field is copied and cleared before the callback is invoked. A callback that starts another
  /// ApplyCurrencyDelta can then store its own callback without it being wiped afterwards.
  /// </summary>
  private void OnApplyCurrencyDeltaTerminate(GameAction action)
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedApplyCurrencyDeltaCallback != null)
    {
      Action<bool> savedCallback = SavedApplyCurrencyDeltaCallback;
      SavedApplyCurrencyDeltaCallback = null;
      savedCallback(false);
    }
  }

  /// <summary>
  /// Same copy-then-clear order as the terminate handler, here reporting true.
  /// </summary>
  private bool ApplyCurrencyDeltaCallback()
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();
    Debug.Log("Applied currency delta");
    if (SavedApplyCurrencyDeltaCallback != null)
    {
      Action<bool> savedCallback = SavedApplyCurrencyDeltaCallback;
      SavedApplyCurrencyDeltaCallback = null;
      savedCallback(true);
    }
    return true;
  }

  public override void ApplyConsumableDelta(ConsumableType type, int delta, Action<bool> callback, bool suppressCannotAffordDialog = false)
  {
    // The caller's callback goes to the action. The terminate hook only shows the not-enough
    // dialog for this one type, with a null callback, unless suppressed. No progress popup is
    // involved.
    GameAction action = new ApplyConsumableDeltaAction(type, delta, callback);
    action.OnTerminate += (GameAction a) => OnCannotAffordCallback(null, suppressCannotAffordDialog, new int[] { (int)type }, TransactionType.CONSUMABLE);
    action.Start();
  }

  /// <summary>
  /// Buying with coins makes a consumable transaction in franchise player coins. Otherwise hard
  /// currency PriceHC is charged when above 0, or a soft cost of 0 when not. The resulting price
  /// goes to the save action. Provisioning updates the roster, saves the roster and consumables,
  /// and saves the misc data.
  /// </summary>
  public override void PurchaseFranchisePlayer(bool purchaseWithCoins, FranchisePlayer player, Action<bool> callback)
  {
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    int price;
    if (purchaseWithCoins)
    {
      PriceObjectConsumable coinCost = new PriceObjectConsumable();
      coinCost.Cost = player.PriceCoins;
      coinCost.Type = ConsumableType.FRANCHISE_PLAYER_COIN;
      consumableCosts.Add(coinCost);
      
      price = coinCost.Cost;
    }
    else
    {
      PriceObjectCurrency hardCost = new PriceObjectCurrency();
      hardCost.Cost = player.PriceHC;
      hardCost.Type = ECurrencyType.HARD;
      
      PriceObjectCurrency softCost = new PriceObjectCurrency();
      softCost.Cost = 0;
      softCost.Type = ECurrencyType.SOFT;
      
      bool useHardCost = hardCost.Cost > 0 ? true : false;
      
      if (useHardCost)
      {
        currencyCosts.Add(hardCost);
  
        price = hardCost.Cost;
      }
      else
      {
        currencyCosts.Add(softCost);
        
        price = softCost.Cost;
      }
    }

    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);
    
    List<GameAction> provisionUserActions = new List<GameAction>();


    // Wraps the void DoPurchasePlayer in a Func that returns true, as ActionTrigger requires.
    provisionUserActions.Add( new ActionTrigger( () => {

        DoPurchasePlayer( player );

        return true;
      }
    ) );

    provisionUserActions.Add(new SaveFranchiseRosterAndConsumablesAction(player, purchaseWithCoins, price, null));

    provisionUserActions.Add(new SaveMiscUserDataAction(null));

    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }

  /// <summary>
  /// Adds a new roster entry, or extends an existing one. For example, an existing GamesLeft of 3
  /// plus player.Games 5 gives 8.
  /// </summary>
  private void DoPurchasePlayer(FranchisePlayer player)
  {
    FranchiseRosterPlayer existing = this.UserData.FranchiseRosterData.GetByID(player.ID);

    if (existing == null)
    {   // Add new player
      this.UserData.FranchiseRosterData.Players.Add(new FranchiseRosterPlayer(player.ID, player.Games));
    }
    else
    {   // Update Games
      existing.GamesLeft += player.Games;
    }
  }
  public override void PurchaseFranchiseSlot(Action<bool> callback)
  {
    PriceObjectCurrency hardCost = new PriceObjectCurrency();
    // The price is indexed by the current UnlockedSlots, so the third slot purchase uses entry 2.
    // An index past the end of the array throws IndexOutOfRangeException.
    hardCost.Cost = this.Configuration.FranchisePlayers.HardCurrencyCost[this.UserData.FranchiseRosterData.UnlockedSlots];
    hardCost.Type = ECurrencyType.HARD;
    
    PriceObjectCurrency softCost = new PriceObjectCurrency();
    softCost.Cost = 0;                                                
    softCost.Type = ECurrencyType.SOFT;
    
    // A configured cost of 0 or less turns into a free soft-currency transaction.
    bool useHardCost = hardCost.Cost > 0 ? true : false;
    
    List<PriceObjectCurrency> currencyCosts = new List<PriceObjectCurrency>();
    if (useHardCost)
    {
      currencyCosts.Add(hardCost);
    }
    else
    {
      currencyCosts.Add(softCost);
    }
    List<PriceObjectConsumable> consumableCosts = new List<PriceObjectConsumable>();
    TransactionDefinition transaction = new TransactionDefinition(consumableCosts, currencyCosts);
    
    List<GameAction> provisionUserActions = new List<GameAction>();

    provisionUserActions.Add( new IncrementFranchiseSlotsAction() );

    DoPurchaseFlow(transaction, provisionUserActions, callback, OnCannotAffordCallback, OnPurchaseFlowSuccess);
  }
  private Action<StartGameParams> SavedEmailMatchCallback = null;
  private StartGameParams emailMatchStartParams = null;

  /// <summary>
  /// Same steps as NicknameMatch, but searching by email. EmailFailureCallback receives its params
  /// directly from the search action.
  /// </summary>
  public override void EmailMatch(string email, System.Action<StartGameParams> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedEmailMatchCallback = callback;
    emailMatchStartParams = new StartGameParams();
    emailMatchStartParams.MatchType = MatchType.Friend;

    ActionSequence seq = new ActionSequence();
    seq.Add(new FindOpponentByEmailAction(email, emailMatchStartParams, EmailFailureCallback));
    seq.Add(new GetOpponentAttributesAction(emailMatchStartParams, null));
    seq.Add(new CreateGameFromAttributesAction(emailMatchStartParams, null));
    seq.Add(new InviteOpponentToGameAction(emailMatchStartParams, null));
    seq.Add(new ActionTrigger(EmailMatchCallback));
    seq.Start();
  }

  private bool EmailMatchCallback()
  {
    Debug.Log("Finished matching by email");
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedEmailMatchCallback != null)
    {
      SavedEmailMatchCallback(emailMatchStartParams);
    }
    return true;
  }

  // Failure
  private void EmailFailureCallback(StartGameParams pars)
  {
    // Hides the popup and returns the params the search action supplied.
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedEmailMatchCallback != null)
    {
      SavedEmailMatchCallback(pars);
    }
  }

  private Action<StartGameParams> SavedFacebookMatchCallback = null;
  private Action<StartGameParams> SavedGoogleMatchCallback = null;

  // Facebook calls here
  public override void FacebookMatch(string facebookId, string facebookName, string myName, System.Action<StartGameParams> callback)
  {
    // Unlike the nickname and email matches, no MatchType is set. The params are passed to the
    // trigger as an object and cast back in FacebookMatchCallback.
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedFacebookMatchCallback = callback;
    StartGameParams matchParams = new StartGameParams();
    matchParams.OpponentFacebookName = facebookName;
    matchParams.UserFacebookName = myName;

    ActionSequence seq = new ActionSequence();
    seq.Add(new FindOpponentByFacebookAction(facebookId, matchParams, FacebookFailureCallback));
    seq.Add(new GetOpponentAttributesAction(matchParams, null));
    seq.Add(new CreateGameFromAttributesAction(matchParams, null));
    seq.Add(new InviteOpponentToGameAction(matchParams, null));
    seq.Add(new ActionTriggerWithParam(FacebookMatchCallback, matchParams));
    seq.Start();
  }
  
  public override void GoogleMatch(string googleID, Action<StartGameParams> callback)
  {
    // Same steps as FacebookMatch, but by Google ID and with no names or MatchType set on the
    // params.
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    SavedGoogleMatchCallback = callback;
    StartGameParams matchParams = new StartGameParams();
    ActionSequence seq = new ActionSequence();
    
    seq.Add(new FindOpponentByGoogleAction(googleID, matchParams, GoogleFailureCallback));
    seq.Add(new GetOpponentAttributesAction(matchParams, null));
    seq.Add(new CreateGameFromAttributesAction(matchParams, null));
    seq.Add(new InviteOpponentToGameAction(matchParams, null));
    seq.Add(new ActionTriggerWithParam(GoogleMatchCallback, matchParams));
    seq.Start();
  }
  
  /// <summary>
  /// Only a false result acts: the popup is hidden and the callback receives null instead of
  /// params.
  /// </summary>
  private void GoogleFailureCallback(bool success)
  {
    if (!success)
    {
      NetworkPopupsManager.Instance.HideNetworkProgress();
      if (SavedGoogleMatchCallback != null)
      {
        SavedGoogleMatchCallback(null);
      }
    }
  }

  /// <summary>
  /// Casts the trigger parameter back to StartGameParams, hides the popup and forwards the params.
  /// </summary>
  private bool GoogleMatchCallback(object param)
  {
    StartGameParams start = (StartGameParams)param;
    Debug.Log("Finished matching by google+");
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedGoogleMatchCallback != null)
    {
      SavedGoogleMatchCallback(start);
    }
    return true;
  }
  
  public override void NudgeOpponent(GameMetaData gameMetaData, Action<bool> callback)
  {
    new NudgeOpponentAction(gameMetaData, callback).Start();
  }
  
  public override StorageManagerLoginType GetLoginType()
  {
    // NONE and any value not listed here both map to Local.
    switch (zenmetor.Telbeto.Telbeto.Instance.loginType)
    {
    case LoginType.DEVICE:
      return StorageManagerLoginType.Device;
    case LoginType.EMAIL:
      return StorageManagerLoginType.Email;
    case LoginType.FACEBOOK:
      return StorageManagerLoginType.Facebook;
    case LoginType.NONE:
      return StorageManagerLoginType.Local;
    default:
      return StorageManagerLoginType.Local;
    }
  }

  public override string GetLoggedInEmailAddress()
  {
    // Returns an empty string for every login type other than EMAIL.
    if (zenmetor.Telbeto.Telbeto.Instance.loginType == LoginType.EMAIL) 
    {
      return zenmetor.Telbeto.Telbeto.Instance.emailAddress;
    }
    return string.Empty;
  }

  public override void SetCurrencies(int hard, int soft, Action<bool> callback)
  {
    // Passes both currency amounts to SetCurrenciesAction.
    new SetCurrenciesAction(hard, soft, callback).Start();
  }

  public override void GetCurrencies(Action<bool> callback)
  {
    // Starts a currency fetch and reports through the callback.
    new GetCurrenciesAction(callback).Start();
  }

  /// <summary>
  /// Casts the parameter back to StartGameParams, hides the popup and forwards it to the Facebook
  /// match callback.
  /// </summary>
  private bool FacebookMatchCallback(object param)
  {
    StartGameParams start = (StartGameParams)param;
    Debug.Log("Finished matching by email");
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedFacebookMatchCallback != null)
    {
      SavedFacebookMatchCallback(start);
    }
    return true;
  }

  /// <summary>
  /// Only a false result acts: the popup is hidden and the callback receives null.
  /// </summary>
  private void FacebookFailureCallback(bool success)
  {
    if (!success)
    {
      NetworkPopupsManager.Instance.HideNetworkProgress();
      if (SavedFacebookMatchCallback != null)
      {
        SavedFacebookMatchCallback(null);
      }
    }
  }


  /// <summary>
  /// Supplies a label for the current login status
  /// </summary>
  /// <returns>The status.</returns>
  public override string LoginStatus()
  {
    // The labels are fixed English strings that are not passed through Strings.GetString.
    var thistype = zenmetor.Telbeto.Telbeto.Instance.loginType;
    if (thistype == LoginType.EMAIL)
      return "Email Login";
    else if (thistype == LoginType.DEVICE)
      return "Device Login.";
    else if (thistype == LoginType.FACEBOOK)
      return "Facebook Login.";
    else
    {
      return "Not Logged In";
    }
  }

  public UserDataList UserDataList()
  {
    // Always returns null.
    return null;
  }



  /// <summary>
  /// Attempts to save whether the user is new or not
  /// </summary>
  /// <param name="message"></param>
  public void OnSaveNewUserData(SetAttributesMessage message)
  {
    if (message.response.status == ResponseStatus.SUCCESS)
    {
    }
  }

  /// <summary>
  /// Searches for a player by nickname.
  /// </summary>
  /// <param name="name"></param>
  public void FindUser(string name)
  {
    // Sends a nickname search only while logged in. Results arrive in OnFindUser.
    List<string> nametest = new List<string>();
    nametest.Add(name);
    if (zenmetor.Telbeto.Telbeto.Instance.loginType != LoginType.NONE)
    {
      zenmetor.Telbeto.Telbeto.Instance.SearchForPlayers(PlayerCredentialType.NICKNAME, nametest, 1, OnFindUser, 0f);
    }
  }

  /// <summary>
  /// Callback function of FindUser
  /// </summary>
  /// <param name="message"></param>
  public void OnFindUser(SearchForPlayersMessage message)
  {
    // Indexes the first result without checking the count, so it expects at least one player in
    // the response.
    Debug.Log(message.response.players[0]);
  }

  /// <summary>
  /// Callback function for TelbeTo logging
  /// </summary>
  /// <param name="message"></param>
  public void OnLogMessage(string message, zenmetor.Telbeto.LogLevel level, int systemId)
  {
  }

  /// <summary>
  /// Uses the client's UTC time unless it is null or default(DateTime). Otherwise it returns
  /// DateTime.MinValue, which lets callers tell that no server time is known. CurrentDateTime below
  /// falls back to the device's DateTime.UtcNow instead.
  /// </summary>
  public override DateTime CurrentDateTimeWithMinValue()
  {
    if (!(Telbeto.Instance.GetUtcTime() == null || Telbeto.Instance.GetUtcTime() == default(DateTime))) 
    {
      return Telbeto.Instance.GetUtcTime().Value;
    }
    return DateTime.MinValue;
  }

  public override DateTime CurrentDateTime()
  {
    if (!(Telbeto.Instance.GetUtcTime() == null || Telbeto.Instance.GetUtcTime() == default(DateTime))) 
    {
      return Telbeto.Instance.GetUtcTime().Value;
    }
    return DateTime.UtcNow;
  }
  /// <summary>
  /// Returns the start of the current day, where a day begins at 07:00 UTC. Server time 10:30 on
  /// day D gives D at 07:00. Server time 03:00 on day D is before 07:00, so D.Date minus 17 hours
  /// gives D-1 at 07:00. Without a server time, the device's UTC date at 07:00 is returned, even
  /// before 07:00.
  /// </summary>
  public override DateTime CurrentStartDateTimePT()
  {
    DateTime time;
    if (!(Telbeto.Instance.GetUtcTime() == null || Telbeto.Instance.GetUtcTime() == default(DateTime)))
      time = Telbeto.Instance.GetUtcTime().Value;
    else
    {
      time = DateTime.UtcNow;
      return time.Date.AddHours(7);        
    }
    if (time < time.Date.AddHours(7))
    {
      return time.Date.AddHours(-17);
    }
    return time.Date.AddHours(7);
  }
  #region Rewards

  /// <summary>
  /// Shared state for reward awarding. The index is -1 when no list is being processed.
  /// </summary>
  private Action<bool> _callbackAwardReward = null;
  private RewardData[] _listRewardsData = null;
  private Action<bool> _callbackAwardListOfRewardsComplete = null;
  private int _iRewardMostRecentlyAwardedFromListOfRewards = -1;

  /// <summary>
  /// Handles one kind of reward per call, tried in order: free agent, consumable, draft pick,
  /// mystery box, soft currency, then hard currency. Items are added to UserData locally first, and
  /// the save or currency action then reports to AwardRewardComplete. The same reward object is
  /// returned, with FreeAgentIDAwardedToLocalUser filled in for free agents.
  /// </summary>
  public override RewardData AwardReward(RewardData reward, Action<bool> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    _callbackAwardReward = callback;

    ActionSequence sequence = new ActionSequence();

    // check if this is a FreeAgentReward
    if (!String.IsNullOrEmpty(reward.FreeAgentID))
    {
      // if this id is not on the users roster then give the player to the user for free
      reward.FreeAgentIDAwardedToLocalUser = reward.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster(); 

      // The free agent is granted through a zero-price PurchasePlayerPack, so the local sequence
      // stays empty. If the ID is not found, no purchase runs and AwardRewardComplete is not
      // reached from this branch.
      PlayerData award = this.PlayerDataList.getByID(reward.FreeAgentIDAwardedToLocalUser);
      if (award != null)
      {
        this.PurchasePlayerPack(new List<PlayerData> { award }, null, null, 0, 0, AwardRewardComplete);
      }
    }
    else if (!String.IsNullOrEmpty(reward.ConsumableID))
    {
      Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(reward.ConsumableID);

      for (int i = 0; i < reward.ConsumableCount; i++)
      {
        UserData.ConsumablesOwned.Items.Add(consumable);
      } 

      sequence.Add(new SaveConsumablesAction(AwardRewardComplete));
    }
    else if (!String.IsNullOrEmpty(reward.DraftPickID))
    {

      DraftPick draftpick = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID(reward.DraftPickID);

      for (int i = 0; i < reward.DraftPickCount; i++)
      {
        UserData.DraftPicksOwned.Items.Add(draftpick);
      } 

      sequence.Add(new SaveDraftPicksOwnedAction(AwardRewardComplete));

    }
    else if (!String.IsNullOrEmpty(reward.MysteryBoxID))
    {

      MysteryBox mysteryBox = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID(reward.MysteryBoxID);

      for (int i = 0; i < reward.MysteryBoxCount; i++)
      {
        UserData.MysteryBoxesOwned.Items.Add(mysteryBox);
      } 

      sequence.Add(new SaveMysteryBoxesOwnedAction(AwardRewardComplete));

    }
    else if ( reward.SoftCurrency > 0 )
    {

      // Because these are else-if branches, a reward with SoftCurrency 100 and HardCurrency 5 only
      // grants the 100 soft.
      GameAction softCurrencyReward = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, reward.SoftCurrency, AwardRewardComplete);
      
      sequence.Add(softCurrencyReward);
      
    }
    else if ( reward.HardCurrency > 0 )
    {

      GameAction hardCurrencyReward = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, reward.HardCurrency, AwardRewardComplete);
      
      sequence.Add(hardCurrencyReward);
      
    }
    
    // If no branch matched, the sequence is empty and AwardRewardComplete is passed to no action.
    sequence.Start();
    return reward;
  }

  public void AwardRewardComplete(bool bSuccess)
  {
    // Hides the popup and forwards the result to the callback of the current AwardReward call.
    NetworkPopupsManager.Instance.HideNetworkProgress();

    if (_callbackAwardReward != null)
    {
      _callbackAwardReward(bSuccess);
    }
  }
  public override void AwardListOfRewards(RewardData[] listRewardsData, Action<bool> callback)
  {
    // Clears the list state from any earlier run before starting at index 0.
    _listRewardsData = null;
    _callbackAwardListOfRewardsComplete = null;
    _iRewardMostRecentlyAwardedFromListOfRewards = -1;

    AwardSingleRewardFromList(listRewardsData, callback, 0);
  }
  /// <summary>
  /// Stores the list, the callback and the index in fields, so the chain continues from
  /// OnRewardFromRewardListAwarded. A null list, or an index past the end, completes at once.
  /// </summary>
  public void AwardSingleRewardFromList(RewardData[] listRewardsData, Action<bool> callback, int iIndex)
  { 
    _listRewardsData = listRewardsData;
    _callbackAwardListOfRewardsComplete = callback;
    _iRewardMostRecentlyAwardedFromListOfRewards = iIndex;    
    if (listRewardsData != null)
    {
      if (listRewardsData.Length > iIndex)
      {
        // AwardReward returns the same reward object, now possibly carrying the awarded free agent
        // ID, and it is written back into the array.
        _listRewardsData[iIndex] = AwardReward(listRewardsData[iIndex], OnRewardFromRewardListAwarded);
      }
      else
      {
        OnAwardListOfRewardsComplete();
      }
    }
    else
    {
      OnAwardListOfRewardsComplete();
    }
  }
  /// <summary>
  /// Success moves to the next index. A list of 3 awards indexes 0, 1 and 2, then index 3 equals
  /// the length and the chain completes. Failure calls AwardSingleRewardFromList with the same
  /// index, so that reward is awarded again; the list only advances on success.
  /// </summary>
  public void OnRewardFromRewardListAwarded(bool bSuccess)
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();

    if (bSuccess)
    {
      if (_listRewardsData != null)
      {
        _iRewardMostRecentlyAwardedFromListOfRewards++;
        if (_listRewardsData.Length > _iRewardMostRecentlyAwardedFromListOfRewards)
        {
          AwardSingleRewardFromList(_listRewardsData, _callbackAwardListOfRewardsComplete, _iRewardMostRecentlyAwardedFromListOfRewards);
        }
        else
        {
          OnAwardListOfRewardsComplete();
        }
      }
      else
      {
        OnAwardListOfRewardsComplete();
      }
    }
    else
    {
      AwardSingleRewardFromList(_listRewardsData, _callbackAwardListOfRewardsComplete, _iRewardMostRecentlyAwardedFromListOfRewards);
    }
  }
  public void OnAwardListOfRewardsComplete()
  {
    if (_callbackAwardListOfRewardsComplete != null)
    {
      // Always reports true. The individual award results are not passed on.
      _callbackAwardListOfRewardsComplete(true);
    }
  }


  /// <summary>
  /// Consumable items are added to the inventory during the loop. Only one SaveConsumablesAction is
  /// added to the sequence, at the first consumable item; because the loop finishes before Start,
  /// that one save covers every consumable in the pack. Picks and boxes use their quantity
  /// overloads, and currency items become deltas.
  /// </summary>
  public override void AwardSpecialtyPack(SpecialtyPack pack, Action<bool> callback)
  {
    SavedAwardSpecialtyPackCallback = callback;
    ActionSequence sequence = new ActionSequence();
    bool savedConsumables = false;
    foreach(SpecialtyPackItem specPackItem in pack.Items)
    {
      // Determine which items are being added and add them to the user's inventory accordingly.
      if(specPackItem.Type == "BonusGame")
      {
        // The item type strings are mapped to configuration category names with spaces, such as
        // "Bonus Game", so the two must match the configuration data.
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Bonus Game");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      } 
      else if(specPackItem.Type == "EnergyBar")
      {
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Energy Bar");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      }
      else if(specPackItem.Type == "IceWrap")
      {
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Ice Wrap");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      }
      else if(specPackItem.Type == "FranchisePlayerCoin")
      {
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Franchise Player Coin");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      }
      else if (specPackItem.Type == "GreenRing")
      {
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Green Ring");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      }
      else if (specPackItem.Type == "BlueRing")
      {
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Blue Ring");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      }
      else if (specPackItem.Type == "PurpleRing")
      {
        Consumable con = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Purple Ring");
        for(int i=0;i<specPackItem.Quantity;i++)
        {
          this.UserData.ConsumablesOwned.Items.Add(con);
        }
        if(!savedConsumables)
        {
          sequence.Add(new SaveConsumablesAction(null));
          savedConsumables = true;
        }
      }
      else if (specPackItem.Type == "DraftPick")
      {
        // The pick is looked up by the item's ID, and the quantity is passed to the action instead
        // of looping.
        DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(specPackItem.ID);
        sequence.Add(new AddDraftPickToOwnedAction(dp, specPackItem.Quantity, null));
      }
      else if (specPackItem.Type == "MysteryBox")
      {
        MysteryBox mb = AppManager.Instance.StorageManager.Configuration.GetMysteryBox(specPackItem.ID);
        sequence.Add(new AddMysteryBoxToOwnedAction(mb, specPackItem.Quantity, null));
      }
      else if(specPackItem.Type == "HardCurrency")
      {
        GameAction hardCurrencyReward = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, specPackItem.Quantity, null);
        sequence.Add(hardCurrencyReward);
      }
      else if(specPackItem.Type == "SoftCurrency")
      {
        GameAction softCurrencyReward = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, specPackItem.Quantity, null);
        sequence.Add(softCurrencyReward);
      }
      else
      {
        // Unknown types are logged and skipped; the rest of the pack is still awarded.
        Debug.LogError("Unknown item type in a specialty pack.  Skipping: " + specPackItem.Type);
      }
    }
    
    sequence.Add(new ActionTrigger(AwardSpecialtyPackCallback));
    sequence.Start();
  }

  private Action<bool> SavedAwardSpecialtyPackCallback = null;

  /// <summary>
  /// Always reports true and does not clear the stored callback.
  /// </summary>
  public bool AwardSpecialtyPackCallback()
  {

    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (SavedAwardSpecialtyPackCallback != null)
    {
      SavedAwardSpecialtyPackCallback(true);
    }
    return true;
  }
  #endregion

  // CGS methods for leaderboards

  public override void AddToLeaderboardEntry(int hits, int runs, int wins, Action<bool> callback)
  {
    // Sends the stat increments as a JSON request to the custom game server identified by CGS_ID.
    // The Android game services leaderboards are incremented right away, without waiting for that
    // server's response.
    UpdateLeaderboardEntriesRequest request = new UpdateLeaderboardEntriesRequest();
    request.Hits = hits;
    request.Runs = runs;
    request.Wins = wins;
    zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage message) =>
                                                     {
                                                       if (message.response.status == ResponseStatus.SUCCESS)
                                                       {
                                                         if (callback != null)
                                                         {
                                                             callback(true);
                                                         }
                                                       }
                                                       else
                                                       {
                                                         Debug.Log("Error updating leaderboards: " + message.response.errorType + " " + message.response.description);
                                                         if (callback != null)
                                                         {
                                                           callback(false);
                                                        }
                                                       }
                                                     });
    
    ASocial_Wrapper.Instance.AndroidGameServices.IncrementLeaderboardScore(ELeaderboardType.Hits, hits);
    ASocial_Wrapper.Instance.AndroidGameServices.IncrementLeaderboardScore(ELeaderboardType.Runs, runs);
    ASocial_Wrapper.Instance.AndroidGameServices.IncrementLeaderboardScore(ELeaderboardType.Wins, wins);
    
  }

  public override void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope scope, ELeaderboardRecency leaderboardRecency, Action<LeaderboardData> callback)
  {
    // The payload is parsed into GetLeaderboardEntriesResponse. The callback receives its
    // LeaderboardData on success, or null on any error status.
    GetLeaderboardEntriesRequest request = new GetLeaderboardEntriesRequest();
    request.LeaderboardType = leaderboardType;
    request.LeaderboardScope = scope;
    request.LeaderboardRecency = leaderboardRecency;

    zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage message) =>
                                                     {
                                                       if (message.response.status == ResponseStatus.SUCCESS)
                                                       {
                                                         GetLeaderboardEntriesResponse response = BaseResponse<GetLeaderboardEntriesResponse>.FromJSON(message.response.payload.ToString());
                                                         LeaderboardData data = response.LeaderboardData;
                                                         if (callback != null)
                                                         {
                                                           callback(data);
                                                         }
                                                       }
                                                       else
                                                       {
                                                         Debug.Log(message.response.errorType + " " + message.response.description);
                                                         if (callback != null)
                                                         {
                                                           callback(null);
                                                         }
                                                       }
                                                     });
  }

  public override void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, Action<bool> callback)
  {
    // Removal runs in its own action and reports through the callback.
    new RemoveLeaderboardEntryAction(leaderboardType, callback).Start();
  }
  
  public override void GetOpponentsForTournament(BracketTournament bracketTournament, Action<List<UserDataForTournament>> callback)
  {
    // The callback receives the opponent list from the action.
    new GetOpponentsForTournamentAction(bracketTournament, callback).Start();
  }
  
  public override void ForgotEmailPassword(string email, Action<bool, string, string> callback)
  {
    // The callback receives success, the same email, and the server's description on failure or
    // null on success.
    zenmetor.Telbeto.Telbeto.Instance.ForgotEmailPassword(email, Config.GameID, (ForgotEmailPasswordMessage forgotEmailPasswordMessage) =>
    {
      if (forgotEmailPasswordMessage.response.status == ResponseStatus.SUCCESS)
      {
        if (callback != null)
        {
          callback(true, email, null);
        }
      }
      else
      {
        if (callback != null)
        {
          callback(false, email, forgotEmailPasswordMessage.response.description);
        }
      }
    }, 
    0f);
  }
  
  public override void UpdateEmailPassword(string email, string oldPassword, string newPassword, Action<bool, string> callback)
  {
    // The callback receives success and the server's description on failure or null on success.
    zenmetor.Telbeto.Telbeto.Instance.UpdateEmailPassword(email, oldPassword, newPassword, Config.GameID, (UpdateEmailPasswordMessage updateEmailPasswordMessage) =>
    {
      if (updateEmailPasswordMessage.response.status == ResponseStatus.SUCCESS)
      {
        if (callback != null)
        {
          callback(true, null);
        }
      }
      else
      {
        if (callback != null)
        {
          callback(false, updateEmailPasswordMessage.response.description);
        }
      }
    }, 
    0f);
  }
  
  public override void SendTurnPushNotification(string recepientId, string message, bool forNewGame, Action<bool> callback)
  {
    // When CGS is disabled, nothing is sent and the callback is never called.
    if (AppManager.Instance.TelbetoStatus.CGSEnabled)
    {
      SendTurnPushNotificationRequest request = new SendTurnPushNotificationRequest();
      request.recepientId = recepientId;
      request.message = message;
      request.forNewGame = forNewGame;
      zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage customGameServerMessageMessage
        ) =>
        {
          if (customGameServerMessageMessage.response.status == ResponseStatus.SUCCESS)
          {
            if (callback != null)
            {              
              callback(true);
            }
          }
          else
          {
            if (callback != null)
            {              
              callback(false);
            }
          }
        });
    }
  }
  
  /// <summary>
  /// The three delegates run in the reverse of their declaration order: fetch opponents, charge the
  /// entry fee, initialise the bracket data, save it, then report. savedUserDataForTournamentList
  /// is a captured local shared by the closures, which carries the opponents into the later step.
  /// </summary>
  public override void StartSinglePlayerTournament(BracketTournament bracketTournament, Action<bool> callback)
  {
    List<UserDataForTournament> savedUserDataForTournamentList = null;
    Action<bool> saveUserAttributeDelegate = delegate(bool success)
    {
      if (callback != null)
      {
        callback(success);
      }
    };    
    
    Action<bool> applyCurrencyDeltaDelegate = delegate(bool success)
    {
      if (success)
      {
        this.UserData.InitBracketTournamentData(bracketTournament.ID, savedUserDataForTournamentList);
        SaveUserAttribute(this.UserData.BracketTournamentData, saveUserAttributeDelegate);
      }
      else
      {
        if (callback != null)
        {
          callback(false);
        }
      }
    };

    Action<List<UserDataForTournament>> getOpponentsForTournamentDelegate = delegate(List<UserDataForTournament> userDataForTournamentList)
    {
      if (userDataForTournamentList == null)
      {
        // failure!
        callback(false);
      }
      else
      {
        savedUserDataForTournamentList = userDataForTournamentList;

        // Enum.Parse throws ArgumentException if the configured currency name is not an
        // ECurrencyType member.
        ECurrencyType currencyType = (ECurrencyType)Enum.Parse(typeof(ECurrencyType), bracketTournament.EntryFeeCurrencyType);

        // The fee is made non-negative and then deducted, so 100 and -100 both charge 100.
        int entryFee = bracketTournament.EntryFeeAmount;
        
        if (entryFee < 0)
        {
          entryFee *= -1;
        }

        this.ApplyCurrencyDelta(currencyType, -1 * entryFee, applyCurrencyDeltaDelegate); 
      }
    };
    
    GetOpponentsForTournament(bracketTournament, getOpponentsForTournamentDelegate);
  }




  /// <summary>
  /// Fetches prime-event opponents for the rank, builds the round data from them, saves
  /// PrimeEventData and reports the save result. No fee is charged.
  /// </summary>
  public override void GetOpponentsForPrimeEventForDivisionRank(int iDivisionRank, Action<bool> callback)
  {
    List<UserDataForTournament> savedUserDataForTournamentPrimeEventList = null;
    Action<bool> saveUserAttributeDelegate = delegate(bool success)
    {
      if (callback != null)
      {
        callback(success);
      }
    };    
    

    
    Action<List<UserDataForTournament>> getOpponentsForTournamentDelegate = delegate(List<UserDataForTournament> userDataForTournamentList)
    {
      if (userDataForTournamentList == null)
      {
        // failure!
        if (callback != null)
        {
          callback(false);
        }
      }
      else
      {
        savedUserDataForTournamentPrimeEventList = userDataForTournamentList;

        this.UserData.InitUserPrimeEventRoundsData(savedUserDataForTournamentPrimeEventList);
        SaveUserAttribute(this.UserData.PrimeEventData, saveUserAttributeDelegate);
      }
    };
    
    GetOpponentsForPrimeEventRank(iDivisionRank, getOpponentsForTournamentDelegate);
  }




  public override void GetOpponentsForPrimeEventRank(int iDivisionRank, Action<List<UserDataForTournament>> callback)
  {
    // The callback receives the opponent list from the action.
    new GetOpponentsForPrimeEventAction(iDivisionRank, callback).Start();
  }

  // League Methods
  #region League Methods
  private Action<bool> leagueCallback;

  /// <summary>
  /// Builds the user's league entry and the join request, then runs these steps: the server
  /// message, the entry fee (with a tiered-spender update for hard currency), a league refresh, and
  /// success. leagueCallback is shared with RemoveFromLeague. For example, HARD with a configured
  /// fee of 50 stores EntryFeeAmount 50, deducts 50 and reports 50 as spent. SOFT with a soft fee
  /// of 0 stores 0 and deducts nothing.
  /// </summary>
  public override void JoinLeague(string LeagueTypeId, ECurrencyType currencyType, string strBucket, Action<bool> callback)
  {
    NetworkPopupsManager.Instance.ShowNetworkProgress();
    leagueCallback = callback;
    JoinLeagueRequest request = new JoinLeagueRequest();
    request.LeagueTypeId = LeagueTypeId;

    request.UserId = AppManager.Instance.StorageManager.UserData.ID;
    request.UserBucket = strBucket;
    
    
    LeagueUserData leagueUserData = new LeagueUserData();
    leagueUserData.ID = AppManager.Instance.StorageManager.UserData.ID;
    leagueUserData.Name = AppManager.Instance.StorageManager.UserData.Name;
    leagueUserData.RewardCollected = false;
    leagueUserData.PrimaryDarkColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryDarkColor;
    leagueUserData.PrimaryLightColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryLightColor;
    leagueUserData.JoinedLeagueTime = CurrentDateTime();
    leagueUserData.LastUpdateTime = CurrentDateTime();
    leagueUserData.CurrencyTypeEntry = currencyType;
      
    // The fee amount stored in the entry is later used by RemoveFromLeague as the refund.
    LeagueConfig config = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
    if (config != null)
    {
      if (currencyType == ECurrencyType.HARD && config.EntryFeeHardCurrency > 0)
      {
        leagueUserData.EntryFeeAmount = config.EntryFeeHardCurrency;
      } 
      else if (currencyType == ECurrencyType.SOFT && config.EntryFeeSoftCurrency > 0)       
      {
        leagueUserData.EntryFeeAmount = config.EntryFeeSoftCurrency;
        
      } 
      else 
      {
        leagueUserData.EntryFeeAmount = 0;
      }
    } 
    else
    {
      leagueUserData.EntryFeeAmount = 0;
    }
    
    request.LeagueUserDataXML = leagueUserData.ToXML();

    if (config != null)
    {
      request.TimeLimitInDays = config.TimeLimitInDays;
      request.TimeLimitInHours = config.TimeLimitInHours;
      request.TotalUsers = config.TotalUsers;
    }
    else
    {
      // Fallback values used when no LeagueConfig matches the ID.
      request.TimeLimitInDays = 2;
      request.TimeLimitInHours = 0;
      request.TotalUsers = 8;
    }
    
    // The cheater flag is sent as 1 or 0.
    if (AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater)
    {
      request.Cheater = 1;
    }
    else
    {
      request.Cheater = 0;
    }
    
    ActionSequence seq = new ActionSequence();
    // add server side code
    seq.Add(
        new CGSMessageAction(
          JSON.Encode(request),
          CGS_ID,
          OnLeagueRequestUpdate
        )
      );
    
    if (config != null && currencyType == ECurrencyType.HARD && config.EntryFeeHardCurrency > 0)
    {
      // Take away the user's entry fee if any, as needed
      seq.Add(new ApplyCurrencyDeltaAction(currencyType, -1 * config.EntryFeeHardCurrency, OnLeagueRequestUpdate));

      seq.Add(new UpdateUserTieredSpenderEventAction(config.EntryFeeHardCurrency, OnLeagueRequestUpdate));
        
      }
      else if (config != null && currencyType == ECurrencyType.SOFT && config.EntryFeeSoftCurrency > 0)
      {
        // Take away the player's entry fee if any, as needed
        seq.Add(new ApplyCurrencyDeltaAction(currencyType, -1 * config.EntryFeeSoftCurrency, OnLeagueRequestUpdate));
      }
      
      // Refresh our Leagues
      seq.Add(new RefreshLeagueListAction(OnLeagueRequestUpdate));

      //set async system to run with Close network popup at the end
      seq.Add(
       new ActionCall(OnLeagueRequestSuccess)
      );

      
   
    seq.Start();
  }

  /// <summary>
  /// Only failures act: the popup is hidden, leagueCallback gets false once and is cleared, and
  /// RefreshLeagues(null) resyncs the league list. Successful step results are ignored, because the
  /// final ActionCall reports success.
  /// </summary>
  private void OnLeagueRequestUpdate( bool success)
  {
    if (!success)
    {
      NetworkPopupsManager.Instance.HideNetworkProgress();
      if (leagueCallback != null)
      {
        leagueCallback(false);
        leagueCallback = null;
      }
      
      // When league does not succeed, kick off a sync with the cloud
      RefreshLeagues(null);



    }
  }

  /// <summary>
  /// Reports true once and clears leagueCallback, so a later failure report cannot reach the same
  /// caller.
  /// </summary>
  private void OnLeagueRequestSuccess()
  {
    NetworkPopupsManager.Instance.HideNetworkProgress();
    if (leagueCallback != null)
    {
      leagueCallback(true);
      leagueCallback = null;
    }

  }

    

  public override void RemoveFromLeague(LeagueData leagueData, Action<bool> callback)
   {
     // If an entry is found, the sequence sends the removal, refunds EntryFeeAmount in the
     // currency stored at join time, refreshes the leagues, then reports. For example, an entry of
     // 50 HARD returns 50 hard currency. If no entry is found, the error is logged and the
     // callback gets false.
     LeagueUserData leagueUserData = leagueData.GetLeagueUserDataForID(null);
     if (leagueUserData != null)
     {
       NetworkPopupsManager.Instance.ShowNetworkProgress();
       leagueCallback = callback;
       RemoveFromLeagueRequest request = new RemoveFromLeagueRequest();
       request.LeagueId = leagueData.LeagueId;

       ActionSequence seq = new ActionSequence();
       // add server side code
       seq.Add(
         new CGSMessageAction(
           JSON.Encode(request),
           CGS_ID,
           OnLeagueRequestUpdate
         )
       );
       
       // give the player their currency back, if any
       if (leagueUserData.EntryFeeAmount > 0)
       {
         seq.Add(new ApplyCurrencyDeltaAction(leagueUserData.CurrencyTypeEntry, leagueUserData.EntryFeeAmount, OnLeagueRequestUpdate));
       }      
       
       // Refresh our Leagues
       seq.Add(new RefreshLeagueListAction(OnLeagueRequestUpdate));

       //set async system to run with Close network popup at the end
       seq.Add(
        new ActionCall(OnLeagueRequestSuccess)
       );
       
       seq.Start();
     }
     else
     {
       Debug.LogError("RemoveFromLeague: the current user was not found in this league! LeagueId:" + leagueData.LeagueId);
       if (callback != null)
       {
         callback(false);
       }
     }
   }
  
  /// <summary>
  /// Finds this user's entry by UserData.ID, updates its LastUpdateTime, and sends it as XML. If
  /// the entry is missing, the callback gets false without a null check.
  /// </summary>
  public override void UpdateLeagueUserData(LeagueData LeagueData, Action<bool> callback)
  {
    UpdateLeagueUserDataRequest request = new UpdateLeagueUserDataRequest();
    request.LeagueId = LeagueData.LeagueId;
    LeagueUserData leagueUserData;
    
    bool bLeagueUserDataFound = LeagueData.LeagueUserDataDictionary.TryGetValue(this.UserData.ID, out leagueUserData);
    if(bLeagueUserDataFound)
    {   
      NetworkPopupsManager.Instance.ShowNetworkProgress();
      
      leagueUserData.LastUpdateTime = CurrentDateTime();

      request.LeagueUserDataXML = leagueUserData.ToXML();

        zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage customGameServerMessageMessage
          ) =>
          {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (customGameServerMessageMessage.response.status == ResponseStatus.SUCCESS)
            {
              if (callback != null)
              {
                callback(true);
              }
            }
            else
            {
              if (callback != null)
              {
                callback(false);
              }
            }
          }, 0f);

    }
    else
    {
      callback(false);
    }
  }
  
  /// <summary>
  /// This is called when all the leagues have refreshed
  /// </summary>
  private void OnLeaguesRefreshed()
  {
    // Menus are only updated while the shell exists and is not loading.
    if (ShellManager.Instance != null && !ShellManager.Instance.IsLoading())
    {
      ShellManager.Instance.UpdateMenusAfterLeaguesListChange();
    }
  }
  
  /// <summary>
  /// Forces a Leagues refresh
  /// </summary>
  public override void RefreshLeagues(System.Action<bool> callback)
  {

    // The caller's callback goes to the refresh action, and OnLeaguesRefreshed runs as the next
    // step.
    ActionSequence seq = new ActionSequence();
    seq.Add(new RefreshLeagueListAction(callback));
    seq.Add(new ActionCall(OnLeaguesRefreshed));
    seq.Start();

  }
   
  #endregion League Methods

  #region PrimeEvent Methods


  // ---- Leaderboard Requests ----

  public override void SetEventLeaderboardEntry(string eventId, int points, Action<bool> callback)
  {
    // Create a SetLeaderboardEntry Request
    UpdateEventLeaderboardEntriesRequest request = new UpdateEventLeaderboardEntriesRequest();
    // Sends the event ID and points as one update request.
    request.EventId = eventId;
    request.Points = points;

    // The message is sent even without a callback; the response is then ignored.
    zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage message) =>
    {
      if (callback == null)
      {
        return;
      }
      else if (message.response.status == ResponseStatus.SUCCESS)
      {
        callback(true);
      }
      else
      {
        Debug.Log("Error updating event leaderboard: " + message.response.errorType + " " + message.response.description);
        callback(false);
      }
    });
  }


  public override void GetEventLeaderboardEntries(UserPrimeEventData primeEvent, Action<UserPrimeEventData,LeaderboardData> callback)
  {
    GetEventLeaderboardEntriesRequest request = new GetEventLeaderboardEntriesRequest();
    // During SpringTraining, if a previous event ID exists, the previous event's board is fetched;
    // otherwise the current event's board is used.
    if (primeEvent.State == PrimeEventState.SpringTraining && !string.IsNullOrEmpty(primeEvent.GetPreviousEventID()))
    {
      request.EventId = primeEvent.GetPreviousEventID();
    }
    else
    {
      request.EventId = primeEvent.PrimeEventID;
    }
    
    zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage message) =>
                                                     {
                                                       if (message.response.status == ResponseStatus.SUCCESS)
                                                       {
                                                         GetEventLeaderboardEntriesResponse response = BaseResponse<GetEventLeaderboardEntriesResponse>.FromJSON(message.response.payload.ToString());
                                                         LeaderboardData data = response.LeaderboardData;
                                                         
                                                         // The local rank is updated from data.me.rank for
                                                         // the current PrimeEventID, but only when the user
                                                         // data, the board and the user's own entry are all
                                                         // present.
                                                         if (this.UserData.PrimeEventData != null && data != null && data.me != null)
                                                         {
                                                           this.UserData.PrimeEventData.UpdateRankIfPrimeEventInProgress(data.me.rank, primeEvent.PrimeEventID);
                                                         }
                                                         
                                                         if (callback != null)
                                                         {
                                                           callback(primeEvent, data);
                                                         }
                                                       }
                                                       else
                                                       {
                                                         Debug.Log("Error getting event leaderboard: " + message.response.errorType + " " + message.response.description);
                                                         if (callback != null)
                                                         {
                                                           callback(primeEvent, null);
                                                         }
                                                       }
                                                     });
  }

  #endregion PrimeEvent

  /// <summary>
  /// new method to collapse welcome pack functionality into one network request.
  /// </summary>
  /// <param name="callback"></param>
  public override void GetWelcomePackAttributes(Action<int, int> callback)
  {
    // Requests the welcome pack values by login ID.
    GetWelcomePackAttributesRequest request = new GetWelcomePackAttributesRequest();
    // we are checking only based on the gluons login id
    request.LoginId = zenmetor.Telbeto.Telbeto.Instance.loginId;
      
    // The callback receives the amount spent in cents and the division rank from the payload, or 0
    // and 0 on any error. With no callback, the response is ignored.
    zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, (CustomGameServerMessageMessage message) =>
    {
      if (callback == null)
      {
        return;
      }
      else if (message.response.status == ResponseStatus.SUCCESS)
      {
        GetWelcomePackAttributesResponse response = BaseResponse<GetWelcomePackAttributesResponse>.FromJSON(message.response.payload.ToString());
        callback(response.iAmountSpentInOldBaseballGameInCents, response.iDivisionRankInOldBaseballGame);
      }
      else
      {
        Debug.LogError("Error getting welcome pack attributes: " + message.response.errorType + " " + message.response.description);
        callback(0, 0);
      }
    });
  }

  #region Static Util Methods
  /// <summary>
  /// Used by LoadConfiguration to split the bad-word list on commas.
  /// </summary>
  private static char[] separator = new char[] { ',' };
  /// <summary>
  /// Names the target for every custom game server message in this class. It is a public static
  /// field that is not readonly, so any code can change it at runtime.
  /// </summary>
  public static string CGS_ID = "DEMOBASEBALL_CGS";

  #endregion
}
