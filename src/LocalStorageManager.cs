/*
 * Runs the storage manager entirely in memory, with no server. Configuration, the player list,
 * daily challenges, the bad-word list and a list of local user profiles are deserialized from
 * asset bundles, and most later calls read or change those objects directly. The active user is
 * one entry of UserDataList. Matchmaking methods pick opponents from the same list, build games
 * through the GameManager and keep them in LocalGameData, from which RefreshGameList rebuilds a
 * user's game list. Purchases grant items first and then deduct currency through
 * ApplyCurrencyDelta, and most Save methods only report success because the data already lives in
 * UserData. LoadConfigurationData must run before any method that looks up users, since
 * UserDataList is filled only there.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenmetor.AssetBundles;

/// <summary>
/// Keeps every user, game and purchase in memory. State starts as NotInitialized, and in the code
/// here only InitForEditor moves it on to Ready.
/// </summary>
public class LocalStorageManager: BaseStorageManager
{
	/// <summary>
	/// Holds every local profile deserialized from the debug user data asset. Lookups by ID or name
	/// for matchmaking, tournaments and game creation all go through it, so LoadConfigurationData
	/// must fill it before those calls run.
	/// </summary>
	public UserDataList UserDataList
	{ 
		get; set; 
	}

	/// <summary>
	/// Non-generic queue of user ID strings waiting for a random match; items come out as object
	/// and are cast back to string on dequeue. FindRandomMatch either dequeues one ID and enqueues
	/// one or only enqueues, so once anyone has asked for a match it never leaves the queue empty.
	/// </summary>
	private Queue MatchQueue = new Queue();
	
	public RosterDataList DefaultRosterDataList;
	
	public LocalStorageManager()
		: base()
	{
		// A new manager is unusable until configuration and a user are loaded; InitForEditor
		// advances this state.
		State = StorageManagerState.NotInitialized;
	}

	/// <summary>
	/// Shared comma delimiter for splitting the bad-word text asset. Only commas separate words, so
	/// spaces or line breaks next to a comma stay part of the neighbouring word.
	/// </summary>
	private static char[] separator = new char[]{','};

    /// <summary>
    /// Sets up a playable editor session. Configuration is loaded first because LoadLocalUserData
    /// reads UserDataList; then the profile with ID "ALSTAR" becomes the active user, and its
    /// currencies, consumables and uniforms are replaced with new-user defaults. State reads
    /// TaskInProgress while this runs and Ready afterwards.
    /// </summary>
    void InitForEditor()
    {
        Debug.Log("LocalStorageManager - Initialize");
        State = StorageManagerState.TaskInProgress;
        LoadConfigurationData();
        LoadLocalUserData("ALSTAR");

        // These overwrite whatever balances the profile's XML held, so an editor session set up
        // here starts with the configured default balances.
        UserData.HardCurrency = Configuration.NewUserDefaults.DefaultHardCurrency;
        UserData.SoftCurrency = Configuration.NewUserDefaults.DefaultSoftCurrency;

        // A fresh empty inventory replaces the profile's consumables.
        UserData.ConsumablesOwned = new ConsumablesOwned();

        // The randomly picked default uniform becomes both the only owned uniform and the active
        // one, so ActiveUniformID refers to an owned item after this setup.
        Uniform uniform = Configuration.Uniforms.PickRandomDefault();

        UniformsOwned uniforms = new UniformsOwned();
        uniforms.Items.Add(uniform.ID);
        UserData.ActiveUniformID = uniform.ID;
        UserData.UniformsOwned = uniforms;


        State = StorageManagerState.Ready;
    }

    /// <summary>
    /// Initialization coroutine for the base class: it yields one frame and returns without loading
    /// anything or changing State.
    /// </summary>
    public override IEnumerator Init()
	{
		yield return null;
		
	}
	
	/// <summary>
	/// Deserializes five assets from asset bundles in a fixed order: configuration, player list,
	/// daily challenges, bad words and the debug user list. Each asset is optional. When a load
	/// returns null, or the asset is not a TextAsset, the matching property keeps its previous
	/// value, which is null on a fresh manager.
	/// </summary>
	public void LoadConfigurationData()
	{
		string bundleIdentifier = string.Format("Assets/Configs/XML/Configuration.xml");
		
		TextAsset asset = AssetBundles.Load(bundleIdentifier) as TextAsset;

		if (asset != null)
		{
			// The stream wraps the asset's bytes read-only. The XmlSerializer is built for the
			// exact root type, so the XML's root element must match that type or Deserialize
			// throws.
			MemoryStream stream = new MemoryStream(asset.bytes, false);   
		    XmlSerializer deserializer = new XmlSerializer(typeof(Configuration));
		    Configuration = deserializer.Deserialize(stream) as Configuration;			      
			stream.Close();
		}

		bundleIdentifier = string.Format("Assets/Configs/XML/PlayerDataList.xml");
		
		asset = AssetBundles.Load(bundleIdentifier) as TextAsset;

		if (asset != null)
		{
			MemoryStream stream = new MemoryStream(asset.bytes, false);   
		    XmlSerializer deserializer = new XmlSerializer(typeof(PlayerDataList));
		   	// PlayerDataList is what AwardListOfRewards later uses to turn a free-agent ID into
		   	// PlayerData.
		   	PlayerDataList = deserializer.Deserialize(stream) as PlayerDataList;			      
			stream.Close();
		}

		bundleIdentifier = string.Format("Assets/Configs/XML/DailyChallengeList.xml");
		
		asset = AssetBundles.Load(bundleIdentifier) as TextAsset;

		if (asset != null)
		{
			MemoryStream stream = new MemoryStream(asset.bytes, false);   
		    XmlSerializer deserializer = new XmlSerializer(typeof(DailyChallengeList));
		   	DailyChallengeList = deserializer.Deserialize(stream) as DailyChallengeList;			      
			stream.Close();
		}

		//bad words
		bundleIdentifier = string.Format("Assets/Configs/BadWordsList.txt");
		asset = AssetBundles.Load(bundleIdentifier) as TextAsset;
		if (asset != null)
		{
			// Split keeps empty strings: "a,,b" yields three entries with an empty middle one, and
			// a trailing comma adds an empty last entry.
			BadWords = asset.text.Split(separator);
		}

		bundleIdentifier = string.Format("Assets/Configs/XML/DebugUserDataList.xml");
		
		asset = AssetBundles.Load(bundleIdentifier) as TextAsset;

		if (asset != null)
		{
			MemoryStream stream = new MemoryStream(asset.bytes, false);   
		    XmlSerializer deserializer = new XmlSerializer(typeof(UserDataList));
		   	// A new UserDataList replaces the old one wholesale, so profile changes made in memory
		   	// are lost if LoadConfigurationData runs a second time.
		   	UserDataList = deserializer.Deserialize(stream) as UserDataList;			      
			stream.Close();
		}
	}
	
	/// <summary>
	/// Nothing needs polling, because every request here completes within its call except the
	/// one-frame delay used by the roster save method.
	/// </summary>
	public override void Update()
	{
	}
	
	/// <summary>
	/// Switches the active user to another profile from UserDataList and clears its WantsToPlay
	/// flag, so a switched-to profile does not start out waiting for a random match. The ID must
	/// exist in the list, since the result is used without a null check.
	/// </summary>
	public void LoadUserData(string ID)
	{
		UserData = UserDataList.getByID(ID);
		UserData.WantsToPlay = false;
	}
	
	/// <summary>
	/// Stores the new name directly on the in-memory profile and reports success, passing null as
	/// the callback's list argument.
	/// </summary>
	public override void ChangeNickname(string newNickname, Action<bool, List<string>> callback)
    {
		UserData.Name = newNickname;
		
		if (callback != null)
		{
    		callback(true, null);		
		}
	}
	
	/// <summary>
	/// Pairs the caller with whoever is at the head of MatchQueue, or queues the caller when nobody
	/// is waiting. Example: the queue is empty and user A calls; A is enqueued and flagged
	/// WantsToPlay, and the callback gets null. User B then calls; A is dequeued, a RandomOpponent
	/// game between B and A is created and stored, and B's ID is enqueued, so the next caller is
	/// paired with B.
	/// </summary>
	public override void FindRandomMatch(Action<GameData> callback)
	{
		if (MatchQueue.Count > 0)
		{
			string currentUserID = (string) MatchQueue.Dequeue();
			
			// The current user is re-read from UserDataList by ID, so the game is built from the
			// list's profile data.
			UserData currentUser = UserDataList.getByID(UserData.ID);
			UserData opponent = UserDataList.getByID(currentUserID);

			// The argument order decides which profile fills each side of the game: here the
			// current user comes first and the dequeued user second.
			GameData game = AppManager.Instance.GameManager.CreateGame(
					MatchType.RandomOpponent, 
					currentUser.ID, currentUser.Name, currentUser.RosterData, currentUser.FranchiseRosterData, currentUser.UpgradesOwned, currentUser.Gameplan, currentUser.ActiveUniform, currentUser.UserProgressionData, 
					opponent.ID, opponent.Name, opponent.RosterData, opponent.FranchiseRosterData, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData);

			//insert the new game in both gamelists.
			currentUser.GameList.AddOrUpdate(game.ToMetaData());
			opponent.GameList.AddOrUpdate(game.ToMetaData());

			//add user ID's back to the queue.
			MatchQueue.Enqueue(UserData.ID);
			
			// LocalGameData is the only store of the full GameData. RefreshGameList and
			// LoadActiveGame read it back by user and by game ID.
			LocalGameData.Add(game);

			if (callback != null)
			{
				callback(game);
			}	
		}
		else
		{
			// Queueing happens before the null callback, so the caller is already waiting when it
			// is told that no game was found.
			MatchQueue.Enqueue(UserData.ID);
			UserData.WantsToPlay = true;
			
			if (callback != null)
			{
				callback(null);
			}
		}
	}
	
	/// <summary>
	/// Builds a partly simulated game against a random other profile that shares the current user's
	/// division rank. The opponent's franchise roster is passed as null, and only the current
	/// user's game list gets the metadata. When full is false, the game is marked as a quick bonus
	/// game and its scoreboard starts at inning 9.
	/// </summary>
	public override void StartSimGame(bool full, Action<StartGameParams> callback)
	{
		//Build a list of all the users with the same division rank.
        List<int> userIndices = new List<int>();
        for (int i = 0; i < this.UserDataList.Users.Length; ++i)
        {
			// Division rank and ID are read through AppManager's storage manager rather than this
			// instance. Both must describe the same active user for the filter to exclude the
			// caller.
			if (this.UserDataList.Users[i].UserProgressionData.DivisionRank == AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank)
            {
                if (this.UserDataList.Users[i].ID != AppManager.Instance.StorageManager.UserData.ID)
                {
                    userIndices.Add(i);
                }
			}	
		}

        int listCnt = userIndices.Count;
        // Random.Range(0, n) with ints returns 0..n-1. When no other user shares the division
        // rank, listCnt is 0 and the callback gets an error instead of a game.
        if (listCnt == 0)
        {
            if (callback != null)
            {
                StartGameParams errorParams = new StartGameParams();
                errorParams.Error = true;
                errorParams.ErrorDescription = "Cannot find an opponent with the same division rank";
                callback(errorParams);
            }
            return;
        }
        // Example: indices [2, 5, 7] give listCnt 3, Range(0, 3) returns 0, 1 or 2, and a result
        // of 1 selects Users[5].
        int randomIndicesIndex = UnityEngine.Random.Range(0, listCnt);
		
		UserData opponent = this.UserDataList.Users[userIndices[randomIndicesIndex]];
		
		// Here the opponent fills the first set of team arguments and the current user the second,
		// the reverse of FindRandomMatch.
		GameData game = AppManager.Instance.GameManager.CreateGame(
					MatchType.Simulation, 
					opponent.ID, opponent.Name, opponent.RosterData, null, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData, 
					this.UserData.ID, this.UserData.Name, this.UserData.RosterData, this.UserData.FranchiseRosterData, this.UserData.UpgradesOwned, this.UserData.Gameplan, this.UserData.ActiveUniform, this.UserData.UserProgressionData);

		// SimulatePartsOfGame also controls visibility: RefreshGameList hides such games from a
		// user who is the visiting team.
		game.SimulatePartsOfGame = true;
		
		if (!full)
		{
			game.QuickBonusGameLength = true;
			// A non-full game starts its scoreboard at the ninth inning.
			game.Scoreboard.Inning = 9;
		}
		
		this.UserData.GameList.AddOrUpdate(game.ToMetaData());
		
		LocalGameData.Add(game);	
		
		StartGameParams startGameParams = new StartGameParams();
		startGameParams.GameData = game;
		
		if (callback != null)
		{
			callback(startGameParams);	
		}
	}
	
	/// <summary>
	/// Registers a game the caller has already built. Its metadata goes into the current user's
	/// list and the full data into LocalGameData, and then the same object is handed back.
	/// </summary>
	public override void	StartPlayoffGame(GameData newGame, Action<GameData> callback)
	{
        this.UserData.GameList.AddOrUpdate(newGame.ToMetaData());
        LocalGameData.Add(newGame);
        if (callback != null)
        {
            callback(newGame);
        }
    }
	
	/// <summary>
	/// Same registration as StartPlayoffGame, used for tournament games.
	/// </summary>
	public override void StartTournamentGame(GameData newGame, Action<GameData> callback)
    {
        this.UserData.GameList.AddOrUpdate(newGame.ToMetaData());
		LocalGameData.Add(newGame);
		if (callback != null)
		{
			callback(newGame);
		}
	}
	
	/// <summary>
	/// Same registration as StartPlayoffGame, used for prime event games.
	/// </summary>
	public override void StartPrimeEventGame(GameData newGame, Action<GameData> callback)
	{
		this.UserData.GameList.AddOrUpdate(newGame.ToMetaData());
		LocalGameData.Add(newGame);
		if (callback != null)
		{
			callback(newGame);
		}		
	}
	

	/// <summary>
	/// Starts a Friend game against the profile whose name matches nickname; an unknown name
	/// produces an error result without touching any state. The opponent's WantsToPlay flag, which
	/// FindRandomMatch sets, is cleared.
	/// </summary>
	public override void NicknameMatch(string nickname, Action<StartGameParams> callback)
	{
		StartGameParams startGameParams = new StartGameParams();
		UserData currentUser = UserDataList.getByID(UserData.ID);
		UserData opponent = UserDataList.getByName(nickname);

		// When the nickname is unknown and callback is null, the method just returns.
		if (opponent == null)
		{
			if (callback != null)
			{
				startGameParams.Error = true;
				startGameParams.ErrorDescription = "Cannot find user with nickname " + nickname;
				callback (startGameParams);
			}
			
			return;
		}

		GameData game = AppManager.Instance.GameManager.CreateGame(
			MatchType.Friend, 
			currentUser.ID, currentUser.Name, currentUser.RosterData, currentUser.FranchiseRosterData, currentUser.UpgradesOwned, currentUser.Gameplan, currentUser.ActiveUniform, currentUser.UserProgressionData, 
			opponent.ID, opponent.Name, opponent.RosterData, opponent.FranchiseRosterData, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData);

		//insert the new game in both gamelists.
		currentUser.GameList.AddOrUpdate(game.ToMetaData());
		opponent.GameList.AddOrUpdate(game.ToMetaData());
		opponent.WantsToPlay = false;
		
		LocalGameData.Add(game);
		
		startGameParams.GameData = game;
	
		if (callback != null)
		{
			callback(startGameParams);
		}	
	}

	/// <summary>
	/// Creates a Friend game against the profile with strOpponentID and tags it with the league ID
	/// and expiry. Unlike NicknameMatch, only the current user's game list is updated here.
	/// </summary>
	public override void CreateLeagueGameWithOpponentIDForGivenLeagueID(string strOpponentID, string strLeagueID, string strOpponentLeagueName, DateTime dateTimeLeagueExpires, Action<StartGameParams> callback)
	{
		StartGameParams startGameParams = new StartGameParams();
		UserData currentUser = UserDataList.getByID(UserData.ID);
		UserData opponent = UserDataList.getByID(strOpponentID);

		if (opponent == null)
		{
			if (callback != null)
			{
				startGameParams.Error = true;
				startGameParams.ErrorDescription = "Cannot find user with id " + strOpponentID;
				callback (startGameParams);
			}
			
			return;
		}

		string opponentName;
		// A league-specific display name wins when given. Null falls back to the profile name,
		// while an empty string is still used as the name.
		if (strOpponentLeagueName != null)
			opponentName = strOpponentLeagueName;
		else
			opponentName = opponent.Name;

		GameData game = AppManager.Instance.GameManager.CreateGame(
			MatchType.Friend, 
			currentUser.ID, currentUser.Name, currentUser.RosterData, currentUser.FranchiseRosterData, currentUser.UpgradesOwned, currentUser.Gameplan, currentUser.ActiveUniform, currentUser.UserProgressionData, 
			opponent.ID, opponentName, opponent.RosterData, opponent.FranchiseRosterData, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData,
			strLeagueID, dateTimeLeagueExpires);

		currentUser.GameList.AddOrUpdate(game.ToMetaData());
		
		LocalGameData.Add(game);
		
		startGameParams.GameData = game;
	
		if (callback != null)
		{
			callback(startGameParams);
		}
	}
	
	/// <summary>
	/// No nudge is sent: only the in-progress flag is cleared, and callback is not invoked.
	/// </summary>
	public override void NudgeOpponent(GameMetaData gameMetaData, Action<bool> callback)
	{
		Debug.Log("Nudging opponent... not implemented in local environment");
		NudgeInProgress = false;
	}
	
	/// <summary>
	/// Builds a Rematch game against opponentId with the same steps as a random match, then reports
	/// success with the opponent's ID. The ID must exist in UserDataList, since opponent is used
	/// without a null check.
	/// </summary>
	public override void Rematch(string opponentId, Action<bool, string> callback)
	{
		UserData currentUser = UserDataList.getByID(UserData.ID);
		UserData opponent = UserDataList.getByID(opponentId);

		GameData game = AppManager.Instance.GameManager.CreateGame(
			MatchType.Rematch, 
			currentUser.ID, currentUser.Name, currentUser.RosterData, currentUser.FranchiseRosterData, currentUser.UpgradesOwned, currentUser.Gameplan, currentUser.ActiveUniform, currentUser.UserProgressionData, 
			opponent.ID, opponent.Name, opponent.RosterData, opponent.FranchiseRosterData, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData);

		//insert the new game in both gamelists.
		currentUser.GameList.AddOrUpdate(game.ToMetaData());
		opponent.GameList.AddOrUpdate(game.ToMetaData());
		
		//add to local game data list.
		LocalGameData.Add(game);
		
		if (callback != null)
		{
			callback(true, opponentId);
		}
	}
	
	/// <summary>
	/// Behaves like Rematch. myName and facebookName do not affect the game, which uses the names
	/// stored in the profiles.
	/// </summary>
	public override void FacebookRematch(string opponentId, string myName, string facebookName, Action<bool, string> callback)
	{
		UserData currentUser = UserDataList.getByID(UserData.ID);
		UserData opponent = UserDataList.getByID(opponentId);

		GameData game = AppManager.Instance.GameManager.CreateGame(
			MatchType.Rematch, 
			currentUser.ID, currentUser.Name, currentUser.RosterData, currentUser.FranchiseRosterData, currentUser.UpgradesOwned, currentUser.Gameplan, currentUser.ActiveUniform, currentUser.UserProgressionData, 
			opponent.ID, opponent.Name, opponent.RosterData, opponent.FranchiseRosterData, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData);

		//insert the new game in both gamelists.
		currentUser.GameList.AddOrUpdate(game.ToMetaData());
		opponent.GameList.AddOrUpdate(game.ToMetaData());
		
		//add to local game data list.
		LocalGameData.Add(game);
		
		if (callback != null)
		{
			callback(true, opponentId);
		}
	}
	
	/// <summary>
	/// Email, Facebook and Google matchmaking have no local equivalent, so these three methods
	/// return an error result and change nothing; with a null callback they do nothing at all.
	/// </summary>
	public override void EmailMatch(string email, Action<StartGameParams> callback)
	{
		StartGameParams startGameParams = new StartGameParams();

		if (callback != null)
		{
			startGameParams.Error = true;
			startGameParams.ErrorDescription = "Email match is not implemented in the local build";
			callback(startGameParams);
		}
	}
	
	public override void FacebookMatch(string facebookId, string facebookName, string myName, Action<StartGameParams> callback)
	{
		StartGameParams startGameParams = new StartGameParams();

		if (callback != null)
		{
			startGameParams.Error = true;
			startGameParams.ErrorDescription = "Facebook match is not implemented in the local build";
			callback(startGameParams);
		}
	}
	
	public override void GoogleMatch(string googleID, Action<StartGameParams> callback)
	{
		StartGameParams startGameParams = new StartGameParams();

		if (callback != null)
		{
			startGameParams.Error = true;
			startGameParams.ErrorDescription = "Facebook match is not implemented in the local build";
			callback(startGameParams);
		}
	}
	
	/// <summary>
	/// The Local login type lets callers tell this manager apart from one backed by a server.
	/// </summary>
	public override StorageManagerLoginType GetLoginType()
	{
		return StorageManagerLoginType.Local;
	}

    /// <summary>
    /// No account exists locally, so the address is the empty string.
    /// </summary>
    public override string GetLoggedInEmailAddress()
    {
        return string.Empty;
    }
	
	/// <summary>
	/// Save methods of this kind only report success: the data they would persist is already held
	/// in the in-memory UserData, and nothing is written.
	/// </summary>
	public override void SaveRosterData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	public override void SaveActiveUniform(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}


	public override void SaveInactivePlayersData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}

	public override void SaveUserStatsData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}

	public override void SaveIAPAmountSpent(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}


	public override void SaveUserProgressionData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void SaveUserAchievementData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	/// <summary>
	/// Every game created during the session, for all local profiles. Nothing in this class removes
	/// entries, so games created while an earlier user was active are still found after switching
	/// users.
	/// </summary>
	private List<GameData> LocalGameData = new List<GameData>();
	
	/// <summary>
	/// Rebuilds the active user's GameList from LocalGameData instead of merging into it, so
	/// metadata added earlier through AddOrUpdate is replaced by fresh ToMetaData copies.
	/// RefreshNeeded is set after the callback runs, so the callback sees its old value.
	/// </summary>
	public override void RefreshGameList(Action<bool> callback)
	{
		//get the games the current user takes part in.
		List<GameData> gameDatas = LocalGameData.FindAll( delegate (GameData item)
		{
			// With forNewGame true, the second test reads "not a partly simulated game". A user
			// who is the home team sees every game, while a visiting user sees only games without
			// SimulatePartsOfGame.
			bool forNewGame = true;
			return item.HomeTeam.UserID == UserData.ID ||
				(item.VisitingTeam.UserID == UserData.ID && item.SimulatePartsOfGame != forNewGame); //don't show sims to opponent.
		});
		
		//set the game list
		this.UserData.GameList = new GameList();
		foreach(GameData game in gameDatas)
		{
			this.UserData.GameList.Add(game.ToMetaData());
		}
			
		
		if (callback != null)
		{
			callback(true);
		}
		
		this.RefreshNeeded = true;
	}
	
	/// <summary>
	/// Redraws the pitcher and batter menus so they reflect the newly active profile;
	/// ShellManager.Instance must exist.
	/// </summary>
	public void RefreshDealsMenusForLocalStorageChangingUser()
	{		
		ShellManager.Instance.teamPitchersMenu.Refresh();
		ShellManager.Instance.teamBattersMenu.Refresh();
	}
	
	/// <summary>
	/// Only the flag is cleared. The user's ID stays in MatchQueue, so a later FindRandomMatch call
	/// can still pair another user with this one.
	/// </summary>
	public override void CancelRandomMatching(Action<bool> callback)
	{
		UserData.WantsToPlay = false;
		
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// List.Find returns null when no game has that ID, so ActiveGame can become null while the
	/// callback still reports true.
	/// </summary>
	public override void LoadActiveGame(GameMetaData gameMetaData, System.Action<bool> callback)
	{
		//get game data by matching game IDs.
		AppManager.Instance.ActiveGame = LocalGameData.Find( delegate (GameData item)
		{
			return item.ID == gameMetaData.ID;
		});
		
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	public override void SaveActiveGame(Action<bool> callback)
	{
		// Stamps the active game with the local clock. When ActiveGame was set by LoadActiveGame,
		// it is the same object held in LocalGameData, so the stored game changes too.
		AppManager.Instance.ActiveGame.LastUpdatedTime = CurrentDateTime();
		
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void SaveActiveGameHitResult(System.Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void SaveFreeAgentData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void LoadFreeAgentData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	/// <summary>
	/// Grants every pick in the multi-draft before charging. Each pack's DraftPickID is resolved
	/// through the configuration and added Quantity times. If any ID does not resolve, the network
	/// progress popup is hidden and the method returns without charging or calling back, while
	/// picks from earlier packs stay granted.
	/// </summary>
	public override void BuyMultiDraft(MultiDraft multiDraft, Action<bool> callback)
	{
		TransactionDefinition transaction = multiDraft.GetTransactionDefinition();
		TransactionType transactionType = transaction.GetTransactionType();
		
		// Both price arrays are read, but only the one that matches the transaction type is
		// charged; the other is ignored.
		PriceObjectConsumable[] priceObjectConsumable = transaction.ConsumablePriceObjects.ToArray();
		PriceObjectCurrency[] priceObjectCurrency = transaction.CurrencyPriceObjects.ToArray();
		
		DraftPick tempDraftPick = null;
		
		for (int x = 0; x < multiDraft.DraftPickPacks.Items.Length; x++)
		{
			tempDraftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick(multiDraft.DraftPickPacks.Items[x].DraftPickID);
			
			if (tempDraftPick != null)
			{
				for (int c = 0; c < multiDraft.DraftPickPacks.Items[x].Quantity; c++)
				{
					AddDraftPickToOwned(tempDraftPick, null);
				}
			}
			else
			{
				NetworkPopupsManager.Instance.HideNetworkProgress();
				return;
			}
		}
		
		if (transactionType == TransactionType.CONSUMABLE)
		{
			foreach (PriceObjectConsumable priceObj in priceObjectConsumable)
			{
				// The total cost for this price object's type is negated so that it is applied as
				// a deduction.
				new ApplyConsumableDeltaAction(priceObj.Type, -1 * PriceObjectConsumable.GetTotalCost(priceObjectConsumable, priceObj.Type), null).Start();	
			}
		}
		else if (transactionType == TransactionType.CURRENCY)
		{
			foreach (PriceObjectCurrency priceObj in priceObjectCurrency)
			{
				// Currency is charged with a null callback, so a refused deduction does not stop
				// the purchase, and the method still reports true.
				ApplyCurrencyDelta(priceObj.Type, -1 * PriceObjectCurrency.GetTotalCost(priceObjectCurrency, priceObj.Type), null);	
			}
		}
		
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// Same grant-then-charge order as BuyMultiDraft, for a single pick added once.
	/// </summary>
	public override void BuyDraftPick(DraftPick draftPick, Action<bool> callback)
	{
		TransactionDefinition transaction = draftPick.GetTransactionDefinition();
		TransactionType transactionType = transaction.GetTransactionType();
		
		PriceObjectConsumable[] priceObjectConsumable = transaction.ConsumablePriceObjects.ToArray();
		PriceObjectCurrency[] priceObjectCurrency = transaction.CurrencyPriceObjects.ToArray();
		
		AddDraftPickToOwned(draftPick, null);
		
		if (transactionType == TransactionType.CONSUMABLE)
		{
			foreach (PriceObjectConsumable priceObj in priceObjectConsumable)
			{
				new ApplyConsumableDeltaAction(priceObj.Type, -1 * PriceObjectConsumable.GetTotalCost(priceObjectConsumable, priceObj.Type), null).Start();	
			}
		}
		else if (transactionType == TransactionType.CURRENCY)
		{
			foreach (PriceObjectCurrency priceObj in priceObjectCurrency)
			{
				ApplyCurrencyDelta(priceObj.Type, -1 * PriceObjectCurrency.GetTotalCost(priceObjectCurrency, priceObj.Type), null);	
			}
		}		
		
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// Same grant-then-charge order as BuyDraftPick, for one mystery box.
	/// </summary>
	public override void BuyMysteryBox(MysteryBox mysteryBox, Action<bool> callback)
	{
		TransactionDefinition transaction = mysteryBox.GetTransactionDefinition();
		TransactionType transactionType = transaction.GetTransactionType();
		
		PriceObjectConsumable[] priceObjectConsumable = transaction.ConsumablePriceObjects.ToArray();
		PriceObjectCurrency[] priceObjectCurrency = transaction.CurrencyPriceObjects.ToArray();
		
		AddMysteryBoxToOwned(mysteryBox, null);
		
		if (transactionType == TransactionType.CONSUMABLE)
		{
			foreach (PriceObjectConsumable priceObj in priceObjectConsumable)
			{
				new ApplyConsumableDeltaAction(priceObj.Type, -1 * PriceObjectConsumable.GetTotalCost(priceObjectConsumable, priceObj.Type), null).Start();	
			}
		}
		else if (transactionType == TransactionType.CURRENCY)
		{
			foreach (PriceObjectCurrency priceObj in priceObjectCurrency)
			{
				ApplyCurrencyDelta(priceObj.Type, -1 * PriceObjectCurrency.GetTotalCost(priceObjectCurrency, priceObj.Type), null);	
			}
		}		
		
		if (callback != null)
		{
			callback(true);
		}
	}

    /// <summary>
    /// The base purchase flow is overridden to do nothing; the Buy methods here charge directly
    /// instead.
    /// </summary>
    protected override void DoPurchaseFlow(TransactionDefinition transaction, List<GameAction> provisionUserGameActions, Action<bool> generalCompleteCallback, Action<Action<bool>, bool, int[], TransactionType> cannotAffordCallback, Func<Action<bool>, bool> transactionSuccessCallback, bool suppressNotEnoughSpentDialog = false) {}


    /// <summary>
    /// Deducts the boost price in its own currency, then, when that currency is hard, reports the
    /// price to the active tiered-spending event. Success is reported whatever the deduction
    /// returned.
    /// </summary>
    public override void BuyBattingBoost(BattingBoost batBoost, Action<bool> callback, bool bSupressInsufficientFundsPopup = false)
	{		
		ApplyCurrencyDelta(batBoost.CurrencyType, -1 * batBoost.Price, null); 
        if (batBoost.CurrencyType == ECurrencyType.HARD)
            AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(batBoost.Price);

        if (callback != null)
        {
            callback(true);	
        }
    }

    public override void SaveDraftPicksOwned(System.Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void SaveMysteryBoxesOwned(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// Adds through AppManager's storage manager instead of this instance's UserData, so the pick
	/// goes to whichever user that manager holds.
	/// </summary>
	public override void AddDraftPickToOwned(DraftPick dp, Action<bool> callback)
	{
		AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(dp);
		
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// Mystery boxes follow the same path as AddDraftPickToOwned.
	/// </summary>
	public override void AddMysteryBoxToOwned(MysteryBox mb, Action<bool> callback)
	{
		AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add(mb);
		
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void SaveConsumablesOwned(Action<bool> callback)
	{
		//consumables are usually added to the list in the user data directly, so nothing needs saving here.
		
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	/// <summary>
	/// Local accounts need no registration, so success is reported at once. The callback is invoked
	/// without a null check and must not be null.
	/// </summary>
	public override void RegisterEmailPlayer(string email, string password, Action<bool> callback)
	{
		callback(true);
	}
	
	/// <summary>
	/// Login succeeds with no error message; the callback must not be null.
	/// </summary>
	public override void LoginEmailPlayer(string email, string password, Action<bool, string> callback)
	{
		callback(true, null);
	}
	
	public override void EmailLogout()
	{
		return;
	}

    public override void FacebookLogout()
    {
        return;
    }

    /// <summary>
    /// Reports a fixed status string, since there is no connection.
    /// </summary>
    public override string LoginStatus()
	{
		return "Offline";
	}
	
	public override void SavePitchingRotationData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	public override void SaveUpgradesData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	public override void SaveGameplanData(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// Balances are not changed: the arguments are ignored and success is reported.
	/// </summary>
	public override void SetCurrencies(int hard, int soft, Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void GetCurrencies(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	/// <summary>
	/// Adds the configured Consumable for the pack's category Quantity times, then charges either
	/// the in-flow alternate price or the regular price. The alternate price is used only when it
	/// is requested and above zero: with bUseInFlowAlternatePrice true and an alternate price of 0,
	/// the regular price is charged. The whole inventory is then logged entry by entry.
	/// </summary>
	public override void BuyConsumablePack(ConsumablePack consumablePack, Action<bool> callback, bool bSupressInsufficientFundsPopup = false, bool bUseInFlowAlternatePrice = false)
	{
		int quantity = consumablePack.Quantity;
		Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(consumablePack.Category);
		
		for (int i = 0; i < quantity; ++i)
		{
			UserData.ConsumablesOwned.Items.Add(consumable);
		}

		if (bUseInFlowAlternatePrice && consumablePack.GetInFlowAlternativePriceForUser() > 0)
			ApplyCurrencyDelta(consumablePack.InFlowAlternatePriceCurrencyType, -1 * consumablePack.GetInFlowAlternativePriceForUser(), null);
		else
			ApplyCurrencyDelta(consumablePack.PriceCurrencyType, -1 * consumablePack.GetPriceForUser(), null);
				
		Debug.Log("Current list of consumables in user inventory");
		foreach (Consumable currCon in UserData.ConsumablesOwned.Items)
		{
			Debug.Log(" - " + currCon.Category); 
		}
		
		if (callback != null)
		{
			callback(true);	
		}
	}
	
	/// <summary>
	/// The boolean picks the currency: true charges iPrice in hard currency, false charges it in
	/// soft. The deduction's result is not checked.
	/// </summary>
	public override void BuyTournamentGameRestart(int iPrice, bool bHardCurrency, Action<bool> callback)
	{
		ECurrencyType currencyTypeToUse;
		
		if (bHardCurrency)
			currencyTypeToUse = ECurrencyType.HARD;
		else
			currencyTypeToUse = ECurrencyType.SOFT;			
		
		ApplyCurrencyDelta(currencyTypeToUse, -1 * iPrice, null);
		
		if (callback != null)
		{
			callback(true);
		}	
	}
	
	
	/// <summary>
	/// Refills all energy without charging anything.
	/// </summary>
	public override void BuyEnergyRefill(Action<bool> callback)
	{
		UserData.EnergyData.RefillAll();	
		
		if (callback != null)
		{
			callback(true);	
		}
	}
	
	/// <summary>
	/// Adds the uniform ID first, then charges the price configured for the uniform's type, so the
	/// uniform stays owned even if the deduction is refused.
	/// </summary>
	public override void BuyUniform(Uniform u, Action<bool> callback)
	{
		UserData.UniformsOwned.Items.Add(u.ID);
		UniformCost cost = Configuration.UniformCosts.GetByType(u.Type);
		ECurrencyType currencyType = cost.PriceCurrencyType;
		ApplyCurrencyDelta(currencyType, -1 * cost.GetPriceForUser(), null);
		
		if (callback != null)
		{
			callback(true);	
		}
	}

	
	
	/// <summary>
	/// The callback receives whether ConsumablesOwned.Use found and consumed an item of that
	/// category.
	/// </summary>
	public override void UseConsumable(string category, Action<bool> callback)
	{
		bool used = UserData.ConsumablesOwned.Use(category);
		
		if (callback != null)
		{
			callback(used);	
		}
	}
	
	/// <summary>
	/// Grants a pack directly. Each player ID joins InactivePlayers and is placed on the team, and
	/// draft picks are added or popped by ID. Both prices are subtracted from the balances without
	/// going through ApplyCurrencyDelta, so a balance can go negative. Hard spending is always
	/// reported to the tiered-spending event, even when it is zero.
	/// </summary>
	public override void PurchasePlayerPack(List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, int priceSC, int priceHC, Action<bool> callback)
	{
		if (playersToAdd != null)
		{
			for (int i = 0; i < playersToAdd.Count; i++)
			{
                PlayerData newPlayer = playersToAdd[i];
				UserData.InactivePlayers.PlayerIds.Add(newPlayer.ID);
				ERosterPositionType unused;
				// The roster position chosen for the player comes back through the out parameter
				// and is discarded.
				UserData.AddNewlyAcquiredPlayerToTeam(newPlayer.ID, out unused);
			}
		}
		
		if (draftPicksToAdd != null)
		{
			for (int i = 0; i < draftPicksToAdd.Count; i++)
			{
				UserData.DraftPicksOwned.Items.Add(draftPicksToAdd[i]);
			}
		}
		
		if (draftPicksToRemove != null)
		{
			for (int i = 0; i < draftPicksToRemove.Count; i++)
			{
				this.UserData.DraftPicksOwned.Pop(draftPicksToRemove[i].ID);
			}
		}
		
		//remove the currency
		this.UserData.SoftCurrency -= priceSC;
		this.UserData.HardCurrency -= priceHC;
		AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(priceHC);
		
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Raises the category by one level and charges the cost configured for the new level. Example:
	/// level 2 becomes 3, and the price comes from UpgradeCosts.GetByLevel(3). Hard currency uses
	/// the user-specific hard price, soft the flat SoftCurrencyPrice. The level is set before the
	/// charge, and the charge result is not checked.
	/// </summary>
	public override void PurchaseUpgrade(EUpgradeCategory category, ECurrencyType currencyType, Action<bool> callback)
	{
		UpgradesOwned upgradesOwned = UserData.UpgradesOwned;
		int currentLevel = upgradesOwned.GetUpgradeLevel(category);
		
		int newLevel = currentLevel + 1;
		UpgradeCost upgradeCost = Configuration.UpgradeCosts.GetByLevel(newLevel);
		
		upgradesOwned.SetUpgradeLevel(category, newLevel);
		ApplyCurrencyDelta(currencyType, (currencyType == ECurrencyType.HARD) ? -1 * upgradeCost.GetHardCurrencyPriceForUser() : -1 * upgradeCost.SoftCurrencyPrice, null);
		
		if (callback != null)
		{
			callback (true);
		}
	}
	
	/// <summary>
	/// Unlocks the next franchise slot when the user's hard currency covers its cost, which is
	/// indexed by the current number of unlocked slots, and reports the spend to analytics.
	/// Example: with 2 slots unlocked, HardCurrencyCost[2] is checked, UnlockedSlots becomes 3,
	/// hcSpent is HardCurrencyCost[2] and the item name is "FP_SLOT_3". When every slot in the cost
	/// table is unlocked, the callback gets false.
	/// </summary>
	public override void PurchaseFranchiseSlot(Action<bool> callback)
	{
		FranchiseRosterData franchiseRosterData = UserData.FranchiseRosterData;
		FranchisePlayers franchisePlayerData = Configuration.FranchisePlayers;
		
		if (franchiseRosterData.UnlockedSlots < franchisePlayerData.HardCurrencyCost.Length)
		{
			if (UserData.HardCurrency >= franchisePlayerData.HardCurrencyCost[franchiseRosterData.UnlockedSlots])
			{
				++franchiseRosterData.UnlockedSlots;					

				// UnlockedSlots has already been incremented, so subtracting 1 reads the same cost
				// that was checked above.
				int hcSpent = franchisePlayerData.HardCurrencyCost[(franchiseRosterData.UnlockedSlots - 1)];
				string itemName = "FP_SLOT_" + franchiseRosterData.UnlockedSlots;
				string itemCategory = "FP_Slot";
				
				GameAnalytics.ReportCurrencySpentOnAnItem(true, hcSpent, itemName, itemCategory);
				
				if (callback != null)
				{
					callback(true);
				}
			}
		}
		else if (callback != null)
		{
			callback(false);
		}
	}
	
	/// <summary>
	/// Buys or extends a franchise player, paid either in Franchise Player Coin consumables or in
	/// hard currency. A player not yet on the franchise roster is added with player.Games games;
	/// one already present has player.Games added to GamesLeft. If the price can't be met, a
	/// not-enough dialog is shown when the shell exists, and the callback gets false.
	/// </summary>
	public override void PurchaseFranchisePlayer(bool purchaseWithCoins, FranchisePlayer player, Action<bool> callback)
	{
		if (purchaseWithCoins)
		{	
			ConsumablesOwned coins = UserData.ConsumablesOwned;
			
			int priceInCoins = player.PriceCoins;

			if (priceInCoins <= coins.HowManyOwned("Franchise Player Coin"))
			{
				// One coin is used per iteration, so a price of 3 calls Use three times; the count
				// check above makes sure each call finds a coin.
				for (int i = 0; i < priceInCoins; ++i)
				{
					coins.Use("Franchise Player Coin");
				}
			
				FranchiseRosterPlayer fPlayer = UserData.FranchiseRosterData.GetByID(player.ID);
				
				if (fPlayer == null)
				{
					UserData.FranchiseRosterData.Players.Add (new FranchiseRosterPlayer(player.ID, player.Games));
				}
				else
				{	
					fPlayer.GamesLeft += player.Games;
				}
				
				UserData.MiscUserData.HasGottenFranchisePlayer = true;
				
				GameAnalytics.ReportConsumableUsed(false, false, false, true);
				GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(player.ID);

				if (callback != null)
				{
					callback(true);
				}
			}
			else
			{
				Debug.Log("NOT ENOUGH COINS");
				
				if (ShellManager.Instance != null)
				{
					ShellManager.Instance.ShowNotEnoughFranchiseCoinsDialog();
				}

				if (callback != null)
				{
					callback(false);
				}
			}
		}
		else
		{
			int priceInHC = player.PriceHC;

			// A price equal to the balance is allowed and leaves hard currency at zero. The
			// balance is changed directly, not through ApplyCurrencyDelta.
			if (priceInHC <= UserData.HardCurrency)
			{
				UserData.HardCurrency -= priceInHC;
			
				FranchiseRosterPlayer fPlayer = UserData.FranchiseRosterData.GetByID(player.ID);
				
				if (fPlayer == null)
				{
					UserData.FranchiseRosterData.Players.Add (new FranchiseRosterPlayer(player.ID, player.Games));
				}
				else
				{	
					fPlayer.GamesLeft += player.Games;
				}

				GameAnalytics.ReportCurrencySpentOnAnItem(true, priceInHC, player.ID, "Franchise Player");
				GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(player.ID);
				
				if (callback != null)
				{
					callback(true);	
				}
			}
			else
			{
				Debug.Log("NOT ENOUGH HC");
				
				if (ShellManager.Instance != null)
				{
					ECurrencyType[] currencyTypes = { ECurrencyType.HARD };
					ShellManager.Instance.ShowNotEnoughCurrencyDialog(currencyTypes);
				}	
				
				if (callback != null)
				{
					callback(false);
				}
			}
		}
	}
    
    public override void ApplyFacebookReward(DraftPick dp, Action<bool> callback)
    {
        UserData.UserStatData.HasReceivedFacebookReward = true;

        if (callback != null)
        {
            callback(true);
        }
    }
	
	/// <summary>
	/// Records the current app version as rated, along with the current overall wins; the
	/// rate-later method below records only the wins.
	/// </summary>
	public override void MarkUserAsCannotRate(Action<bool> callback)
	{
		UserData.MiscUserData.RatedAppVersion = Config.VersionNumber;
	    UserData.MiscUserData.WinsWhenRateDialogLastShown = UserData.UserStatData.OverallWins;
		
		if (callback != null)
	    {		
			callback(true);	
		}
	}
	
	public override void MarkUserAsCanRateLater(Action<bool> callback)
	{
	    UserData.MiscUserData.WinsWhenRateDialogLastShown = UserData.UserStatData.OverallWins;
		
		if (callback != null)
	    {		
			callback(true);	
		}
	}
		
	public override void SaveABTestGroupInfo(Action<bool> callback)
	{
		if (callback != null)
	    {		
			callback(true);	
		}
	}
	
	public override void SaveMiscUserData(Action<bool> callback)
	{
		if (callback != null)
	    {		
			callback(true);	
		}
	}
	
	public override void SaveUserTieredSpendingData(Action<bool> callback)
	{
		if (callback != null)
	    {		
			callback(true);	
		}
	}
	
	/// <summary>
	/// Delays success by one frame through an ActionSequence instead of calling back at once,
	/// holding the callback in tieredSpendingCallback meanwhile. Nothing is saved, and with a null
	/// callback nothing is scheduled.
	/// </summary>
	public override void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(bool bSaveUserTieredSpendingData, Action<bool> callback)
	{
		if (callback != null)
	    {	
			tieredSpendingCallback = callback;
			ActionSequence asSaveEventsData = new ActionSequence();
			asSaveEventsData.Add(new ActionWait1Frame());
			asSaveEventsData.Add(new ActionCall(TieredSpendingSuccess));
			asSaveEventsData.Start();
		}
	}
	
	/// <summary>
	/// Only one pending callback is held. A second call before the frame passes replaces the first;
	/// the earlier sequence's TieredSpendingSuccess then delivers to the newer callback, and the
	/// later sequence finds null.
	/// </summary>
	private Action<bool> tieredSpendingCallback;
	
	private void TieredSpendingSuccess()
	{
		if (tieredSpendingCallback != null)
	    {	
			tieredSpendingCallback(true);	
			// Clearing the field after the call keeps a second sequence from reporting success
			// twice.
			tieredSpendingCallback = null;
		}
	}
	
	public override void SaveLeaderboardRewardsClaimed(Action<bool> callback)
	{
		if (callback != null)
	    {		
			callback(true);	
		}
	}	
	
	/// <summary>
	/// Trades pack.HardCost in hard currency for pack.SoftAmount in soft currency. The check allows
	/// spending the whole balance: with 50 hard currency and a cost of 50, the trade goes through
	/// and leaves 0, unlike ApplyCurrencyDelta, which refuses a result of zero.
	/// </summary>
	public override void ConvertHardCurrency(HardToSoftConversionPack pack, Action<bool> callback)
	{
		if (UserData.HardCurrency < pack.HardCost)
		{
			if (callback != null)
		    {		
				callback(false);
			}
		}
		else
		{
			this.UserData.HardCurrency -= pack.HardCost;
			this.UserData.SoftCurrency += pack.SoftAmount;
			
			if (callback != null)
		    {		
				callback(true);
			}
		}
	}

	/// <summary>
	/// Logs only; postConnectAction is not run.
	/// </summary>
	public override void FacebookConnect(Action postConnectAction)
	{
		Debug.Log("Facebook is not supported in local environment");	
	}

	/// <summary>
	/// The game is looked up by ID in LocalGameData; if none matches, null is passed to
	/// ExpireGameForOpponent.
	/// </summary>
	public override void ExpireGame(GameMetaData gameMetaData, Action<bool> callback)
	{
		GameData game = LocalGameData.Find( delegate (GameData item)
		{
			return item.ID == gameMetaData.ID;
		});
		
		AppManager.Instance.GameManager.ExpireGameForOpponent(game);
		
		if (callback != null)
		{
			callback(true);
		}
	}	
    
    /// <summary>
    /// Adds delta to the hard or soft balance only if the result stays strictly above zero;
    /// otherwise the balance is left alone and the callback gets false. Example: with 100 hard
    /// currency, delta -30 leaves 70 and reports 30 spent to the tiered-spending event, while delta
    /// -100 would leave 0 and is refused. A currency type other than hard or soft changes nothing
    /// and still reports true.
    /// </summary>
    public override void ApplyCurrencyDelta(ECurrencyType type, int delta, Action<bool> callback, bool suppressCannotAffordDialog = false)
	{
        bool hasIt = true;
        if (type == ECurrencyType.HARD)
		{
			if (this.UserData.HardCurrency + delta > 0)
			{
	            this.UserData.HardCurrency += delta;
				
				// Only spending counts toward the event; a positive delta, such as a reward, adds
				// currency without being reported.
				if (delta < 0)
				{
					AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(-1 * delta);
				}
			}
			else
			{
				hasIt = false;
			}
		}
        else
            if (type == ECurrencyType.SOFT)
            {
                // Soft currency follows the same strictly-positive rule but is not reported to any
                // spending event.
                if (this.UserData.SoftCurrency + delta > 0)
                    this.UserData.SoftCurrency += delta;
                else
                    hasIt = false;
            }

        if (callback != null)
        {
            callback(hasIt);
        }
    }
    public override void ApplyConsumableDelta(ConsumableType type, int delta, Action<bool> callback, bool suppressCannotAffordDialog = false)
    {
        throw new NotImplementedException("ApplyConsumableDelta needs implementation. See ApplyCurrencyDelta for similar implementation.");
    }

    /// <summary>
    /// Sets the active user without clearing WantsToPlay, unlike LoadUserData.
    /// </summary>
    private void LoadLocalUserData (string ID)
	{
		UserData = UserDataList.getByID(ID);
	}

	/// <summary>
	/// Both time getters read the local machine clock.
	/// </summary>
	public override System.DateTime CurrentDateTimeWithMinValue()
	{
		return CurrentDateTime();
	}

	public override System.DateTime CurrentDateTime()
	{
        return System.DateTime.Now;
	}

	/// <summary>
	/// Returns midnight of the machine's local date, with no time-zone conversion applied.
	/// </summary>
	public override System.DateTime CurrentStartDateTimePT()
	{
        return System.DateTime.Now.Date;
	}
    
	public override RewardData AwardReward(RewardData reward, Action<bool> callback)
	{
		return null;
	}

	/// <summary>
	/// Grants each reward by the first field that is set, in this order: free agent, consumable,
	/// draft pick, mystery box, soft currency, hard currency. A reward that carries both soft and
	/// hard currency therefore grants only the soft amount. A null array grants nothing but still
	/// reports success.
	/// </summary>
	public override void AwardListOfRewards(RewardData[] listRewardsData, Action<bool> callback)
	{
		if (listRewardsData != null)
		{
			RewardData rd;
			
			foreach(RewardData crd in listRewardsData)
			{
				rd = new RewardData();
				
				if (!string.IsNullOrEmpty(crd.FreeAgentID))
				{
					// The chosen free agent is written back onto the incoming reward so callers
					// can see which player was given. If PlayerDataList has no entry for that ID,
					// nothing is granted.
					rd.FreeAgentID = crd.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();
					crd.FreeAgentIDAwardedToLocalUser = rd.FreeAgentID;
					
					PlayerData pd = this.PlayerDataList.getByID(rd.FreeAgentID);
					if (pd != null)
					{
						// Reuses PurchasePlayerPack with zero prices, which adds the player to
						// InactivePlayers and the team without charging.
						PurchasePlayerPack(new List<PlayerData>(new PlayerData[]{pd}), null, null, 0, 0, null);
					}
					
				}
				else if (!string.IsNullOrEmpty(crd.ConsumableID))
				{
					rd.ConsumableID = crd.ConsumableID;
					rd.ConsumableCount = crd.ConsumableCount;
								
					
					Consumable ct = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(crd.ConsumableID);
					
					// A count of zero or less adds nothing.
					for (int i = 0; i < crd.ConsumableCount; ++i)
					{
						UserData.ConsumablesOwned.Items.Add(ct);
					}
				}
				else if (!string.IsNullOrEmpty(crd.DraftPickID))
				{
					rd.DraftPickID = crd.DraftPickID;
					rd.DraftPickCount = crd.DraftPickCount;
					
					DraftPick dp = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID(rd.DraftPickID);
					
					for (int i = 0; i < crd.DraftPickCount; ++i)
					{
						UserData.DraftPicksOwned.Items.Add(dp);
					}
				}
				else if (!string.IsNullOrEmpty(crd.MysteryBoxID))
				{
					rd.MysteryBoxID = crd.MysteryBoxID;
					rd.MysteryBoxCount = crd.MysteryBoxCount;
					
					MysteryBox mb = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID(rd.MysteryBoxID);
					
					for (int i = 0; i < crd.MysteryBoxCount; ++i)
					{
						UserData.MysteryBoxesOwned.Items.Add(mb);
					}
				}
		        else if (crd.SoftCurrency != 0)
		        {
					// This goes through ApplyCurrencyDelta, so a negative amount that would bring
					// the balance to zero or below is refused without notice.
					ApplyCurrencyDelta(ECurrencyType.SOFT, crd.SoftCurrency, null);
				}
				else if (crd.HardCurrency != 0)
		        {
					ApplyCurrencyDelta(ECurrencyType.HARD, crd.HardCurrency, null);
				}
			}
		}
		
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Grants each specialty pack item by its Type string. Consumable types map to configured
	/// categories, and draft picks and mystery boxes are looked up by item.ID. Currency types add
	/// Quantity straight to the balance without ApplyCurrencyDelta, and unknown types are logged
	/// and skipped. Afterwards the pack flags are updated and HasMonetizedCount rises by one; the
	/// callback is not invoked here.
	/// </summary>
	public override void AwardSpecialtyPack(SpecialtyPack pack, Action<bool> callback)
	{
		foreach (SpecialtyPackItem item in pack.Items)
		{
			// Type strings are matched exactly and case-sensitively; "BonusGame" maps to the
			// category "Bonus Game", which has a space.
			if (item.Type == "BonusGame")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Bonus Game");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}
			else if (item.Type == "EnergyBar")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Energy Bar");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}
			else if (item.Type == "IceWrap")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Ice Wrap");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}
			else if (item.Type == "FranchisePlayerCoin")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Franchise Player Coin");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}
			else if (item.Type == "GreenRing")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Green Ring");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}
			else if (item.Type == "BlueRing")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Blue Ring");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}
			else if (item.Type == "PurpleRing")
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Purple Ring");
				for (int i = 0; i < item.Quantity; ++i)
				{
					UserData.ConsumablesOwned.Items.Add(consumable);
				}
			}		
			else if (item.Type == "DraftPick")
			{
				DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(item.ID);							
				for (int i = 0; i < item.Quantity; ++i)
				{
					AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(dp);
				}
			}
			else if (item.Type == "MysteryBox")
			{
				MysteryBox mb = AppManager.Instance.StorageManager.Configuration.GetMysteryBox(item.ID);							
				for (int i = 0; i < item.Quantity; ++i)
				{
					AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add(mb);
				}
			}
			else if (item.Type == "HardCurrency")
			{
				// Currency items add Quantity directly, so no spending event is updated and no
				// balance check applies.
				this.UserData.HardCurrency += item.Quantity;
			}
			else if (item.Type == "SoftCurrency")
			{
				this.UserData.SoftCurrency += item.Quantity;
			}
			else
			{
				Debug.LogError("Unknown item type in a specialty pack.  Skipping: " + item.Type);
			}
		}
		
		// Runs once per pack after every item has been processed, whether or not any item types
		// were unknown.
		AppManager.Instance.StorageManager.UserData.MiscUserData.UpdateFlagsAfterSpecialtyPackPurchase(pack);
		AppManager.Instance.StorageManager.UserData.HasMonetizedCount++;
	}

	/// <summary>
	/// The three leaderboard methods here log only and never invoke their callbacks.
	/// </summary>
	public override void AddToLeaderboardEntry(int hits, int runs, int wins, Action<bool> callback)
	{
		Debug.Log("Leaderboards are not implemented");
	}

	public override void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency, Action<LeaderboardData> callback)
	{
		Debug.Log("GetLeaderboardEntries is not implemented");
	}

	public override void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, Action<bool> callback)
	{
		Debug.Log("GetLeaderboardEntries is not implemented");
	}
	
	/// <summary>
	/// Picks four bracket opponents: every profile except the current user is kept, then a random
	/// run of four consecutive entries is taken. Example: 10 other profiles give Range(0, 6), so
	/// index is 0 to 5 and the window reaches at most entries 5 to 8.
	/// </summary>
	public override void GetOpponentsForTournament(BracketTournament bracketTournament, Action<List<UserDataForTournament>> callback)
	{
   		List<UserData> usersList = new List<UserData>(UserDataList.Users);
		usersList = usersList.FindAll(delegate(UserData i)
                                     {
                                         return i.ID != UserData.ID;	//easiest way to exclude current user
                                     });
		int length = usersList.Count();
		int index = UnityEngine.Random.Range(0, (length - 4));
		
		List<UserData> ownerList = usersList.GetRange(index, 4);
		List<UserDataForTournament> listToFill = new List<UserDataForTournament>();
		
		foreach (UserData entry in ownerList)
		{
			UserDataForTournament newUserDataForTournament = new UserDataForTournament(entry.ID, entry.Name, entry.RosterData, entry.UpgradesOwned, entry.ActiveUniformID, entry.Gameplan, entry.UserProgressionData);
			listToFill.Add(newUserDataForTournament);
		}
		// The callback is invoked without a null check and must not be null.
		callback(listToFill);
	}
	
	/// <summary>
	/// These account and notification methods log only and do not invoke their callbacks.
	/// </summary>
	public override void ForgotEmailPassword(string email, Action<bool, string, string> callback)
	{
		Debug.Log("ForgotEmailPassword is not implemented in local storage manager");
	}	
	
	public override void UpdateEmailPassword(string email, string oldPassword, string newPassword, Action<bool, string> callback)
	{
		Debug.Log("UpdateEmailPassword is not implemented in local storage manager");
	}
	
	public override void SendTurnPushNotification(string recepientId, string message, bool forNewGame, Action<bool> callback)
	{
		Debug.Log("SendTurnPushNotification is not implemented in local storage manager");
	}

	/// <summary>
	/// Nothing is written, since the attribute's data already sits on UserData; success is reported
	/// immediately.
	/// </summary>
	public override void SaveUserAttribute<T>(Serializable<T> attribute, Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}
	
	public override void SaveUserStringAttribute(string attributeName, string attributeValue, Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}	
	
	/// <summary>
	/// Sets up a single-player bracket with four fixed profiles from UserDataList, charges the
	/// entry fee, then initializes the bracket data and saves it. The caller's callback runs last
	/// with the save result. Each fixed ID must exist in UserDataList.
	/// </summary>
	public override void StartSinglePlayerTournament(BracketTournament bracketTournament, Action<bool> callback)
	{
		List<UserDataForTournament> userDataForTournamentList = null;
				
		userDataForTournamentList = new List<UserDataForTournament>();
		
		UserData userData = UserDataList.getByID("Jax111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		userData = UserDataList.getByID("Birm111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		userData = UserDataList.getByID("NO111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		userData = UserDataList.getByID("Clem111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		
		Action<bool> saveUserAttributeDelegate = delegate( bool success )
		{
			if (callback != null)
			{
				callback(success);	//done here
			}			
		};
		
		Action<bool> takePaymentDelegate = delegate( bool success )
		{
			success = true;
			if (success)
			{
				this.UserData.InitBracketTournamentData( bracketTournament.ID, userDataForTournamentList );
				
				this.SaveUserAttribute<BracketTournamentData>( UserData.BracketTournamentData, saveUserAttributeDelegate );
			}
			else
			{
				if (callback != null)
				{
					callback(false);
				}
			}
		};

		// The fee currency is stored as a string and must exactly match an ECurrencyType name, or
		// Enum.Parse throws ArgumentException.
		ECurrencyType currencyType = (ECurrencyType) System.Enum.Parse(typeof(ECurrencyType), bracketTournament.EntryFeeCurrencyType);
		// The fee is charged synchronously, so takePaymentDelegate, and through it the bracket
		// setup and the final callback, run inside this call.
		ApplyCurrencyDelta( currencyType, -1 * bracketTournament.EntryFeeAmount, takePaymentDelegate );		//make the payment
	}
	
	
	/// <summary>
	/// Builds the prime event rounds from the same four fixed profiles used for brackets and saves
	/// the event data. The callback gets the save result, which is true with the local
	/// SaveUserAttribute.
	/// </summary>
	public override void GetOpponentsForPrimeEventForDivisionRank(int iDivisionRank, Action<bool> callback)
	{
		List<UserDataForTournament> userDataForTournamentList = null;
		
		//iDivisionRank is ignored for now.
		
		userDataForTournamentList = new List<UserDataForTournament>();
		
		UserData userData = UserDataList.getByID("Jax111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		userData = UserDataList.getByID("Birm111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		userData = UserDataList.getByID("NO111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		userData = UserDataList.getByID("Clem111");
		userDataForTournamentList.Add ( new UserDataForTournament(userData.ID, userData.Name, userData.RosterData, userData.UpgradesOwned, userData.ActiveUniformID, userData.Gameplan, userData.UserProgressionData) );
		
		this.UserData.InitUserPrimeEventRoundsData(userDataForTournamentList);

		Action<bool> saveUserAttributeDelegate = delegate( bool success )
		{
			if (callback != null)
			{
				callback(success);	//done here
			}			
		};		
		
		this.SaveUserAttribute<UserPrimeEventData>( UserData.PrimeEventData, saveUserAttributeDelegate );
	}
	
	public override void GetOpponentsForPrimeEventRank(int iDivisionRank, Action<List<UserDataForTournament>> callback)	//doesn't save on server.
	{		
	}
	
	/// <summary>
	/// Builds a league with ID "1" holding one member entry for the current user, whose colors come
	/// from the active uniform. The entry fee depends on the chosen currency: HARD with
	/// EntryFeeHardCurrency 200 gives 200, but HARD with a hard fee of 0 gives 0 even when a soft
	/// fee is set. A missing config also gives 0.
	/// </summary>
	public override void JoinLeague(string LeagueTypeId, ECurrencyType currencyType, string strBucket, Action<bool> callback)		//no payment for local storage
	{
		LeagueData _LeagueData;
		_LeagueData = new LeagueData();
		_LeagueData.LeagueId = "1";
		_LeagueData.LeagueTypeId = LeagueTypeId;
		_LeagueData.LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();	
		
		LeagueUserData leagueUserData;
		leagueUserData = new LeagueUserData();
		
		leagueUserData.ID = AppManager.Instance.StorageManager.UserData.ID;
		leagueUserData.Name = AppManager.Instance.StorageManager.UserData.Name;
		leagueUserData.PrimaryDarkColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryDarkColor;
		leagueUserData.PrimaryLightColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryLightColor;
		leagueUserData.RewardCollected = false;
		leagueUserData.JoinedLeagueTime = CurrentDateTime();
		leagueUserData.LastUpdateTime = CurrentDateTime();
		leagueUserData.CurrencyTypeEntry = currencyType;
		
		LeagueConfig config = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
		if (config != null)
		{
			if (currencyType == ECurrencyType.HARD && config.EntryFeeHardCurrency > 0)
				leagueUserData.EntryFeeAmount = config.EntryFeeHardCurrency;
			else if (currencyType == ECurrencyType.SOFT && config.EntryFeeSoftCurrency > 0)
				leagueUserData.EntryFeeAmount = config.EntryFeeSoftCurrency;
			else
				leagueUserData.EntryFeeAmount = 0;
		}
		else
		{
			leagueUserData.EntryFeeAmount = 0;
		}
		
		_LeagueData.LeagueUserDataDictionary.Add(AppManager.Instance.StorageManager.UserData.ID, leagueUserData);
		
		if (callback != null)
		{
			callback(true);	//done here
		}
				
	}
	
	
	public override void RemoveFromLeague(LeagueData leagueData, Action<bool> callback)
	{		
		if (callback != null)
		{
			callback(true);	//done here
		}
	}
	
	/// <summary>
	/// Touches LastUpdateTime only when the current user is in the league; success is reported
	/// either way.
	/// </summary>
	public override void UpdateLeagueUserData(LeagueData LeagueData, Action<bool> callback)
	{
		LeagueUserData leagueUserData;
		bool success = LeagueData.LeagueUserDataDictionary.TryGetValue(this.UserData.ID, out leagueUserData);
		if (success)
		{
			leagueUserData.LastUpdateTime = CurrentDateTime();
		}
		
		if (callback != null)
		{
			callback(true);	//done here
		}
		
	}
	
	
	public override void RefreshLeagues(Action<bool> callback)
	{	
		if (callback != null)
		{
			callback(true);	//done here
		}
	}
	
	public override void AcceptGameInvites()
	{
	}

	public override void SetEventLeaderboardEntry(string eventId, int points, Action<bool> callback)
	{
		Debug.Log("SetEventLeaderboardEntry is not implemented in LocalStorageManager");
		
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Returns fixed leaderboard data: the current user at rank 3 in me, ranks 1, 2 and 9 in top,
	/// and ranks 9, 3, 11 and 12 in entries. The rank-9 entry object is shared by top and entries,
	/// and the me object also appears in entries.
	/// </summary>
	public override void GetEventLeaderboardEntries(UserPrimeEventData primeEvent, Action<UserPrimeEventData, LeaderboardData> callback)
	{
		LeaderboardData testData = new LeaderboardData();
		testData.me = new LeaderboardDataEntry();
		testData.me.nickName = this.UserData.Name;
		testData.me.playerId = this.UserData.ID;
		testData.me.rank = 3;
		
		LeaderboardDataEntry entry1 = new LeaderboardDataEntry();
		entry1.nickName = "PRIME";
		entry1.playerId = "PRIME";
		entry1.rank = 1;
		
		testData.top = new List<LeaderboardDataEntry>();
		testData.top.Add(entry1);
		
		testData.entries = new List<LeaderboardDataEntry>();
		LeaderboardDataEntry entry2 = new LeaderboardDataEntry();
		entry2.nickName = "NLSTAR";
		entry2.playerId = "NLSTAR";
		entry2.rank = 2;
		// entry2 goes into top only, not into entries.
		testData.top.Add(entry2);
		LeaderboardDataEntry entry3 = new LeaderboardDataEntry();
		
		entry3.nickName = "LA";
		entry3.playerId = "DDD444";
		entry3.rank = 9;
		testData.top.Add(entry3);
		testData.entries.Add(entry3);
		testData.entries.Add(testData.me);
		LeaderboardDataEntry entry4 = new LeaderboardDataEntry();
		entry4.nickName = "Slugger";
		entry4.playerId = "FFF666";
		entry4.rank = 11;
		testData.entries.Add(entry4);
		LeaderboardDataEntry entry5 = new LeaderboardDataEntry();
		entry5.nickName = "Ace";
		entry5.playerId = "GGG777";
		entry5.rank = 12;
		testData.entries.Add(entry5);
		
		if (callback != null)
		{
			callback(primeEvent, testData);
		}
	}
	
	/// <summary>
	/// Reports zero for both welcome pack values.
	/// </summary>
	public override void GetWelcomePackAttributes(Action<int, int> callback)
	{
		if (callback != null)
		{
			callback(0, 0);
		}
	}

}
