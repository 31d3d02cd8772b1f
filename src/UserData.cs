/*
 * UserData is the profile the game keeps for one player and stores as XML. It holds currencies,
 * rosters, owned items, progression, stats, game and league lists, and tournament and prime event
 * state. It also works out several results from that data: division bump-ups from wins and team
 * strength, tournament and prime event rounds ordered weakest opponent first, whether a new game
 * may start under the active-game caps, and which tutorial hint to show through a chain of
 * DoesUserNeed*Help checks. It builds matchmaking scores and prunes old player and head-to-head
 * stats, saving through AppManager.Instance.StorageManager. Several methods read the app-wide
 * UserData and configuration from that manager rather than this instance, and InitPrimeEventData
 * must run before InitUserPrimeEventRoundsData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Zenmetor.Localization;
using System.Linq;
using UnityEngine;

[Serializable]
public class UserData
{
	// The match score is sort of misnamed, but it's actually a measure of how hardcore an opponent they're able to face off against.
	public const int KOREA_MATCH_SCORE_OFFSET					= 500;
	public const int JAPAN_MATCH_SCORE_OFFSET					= 600;
	public const int CHEATER_MATCH_SCORE_OFFSET					= 750;
	/// <summary>
	/// The AllowedToStart* methods compare counts of active games against these caps, and a start
	/// is allowed only while the count is strictly below the cap. So up to 20 random-opponent games
	/// run at once, and one sim or one playoff game.
	/// </summary>
	public const int MAX_SIMULTANEOUS_ACTIVE_RANDOM_OPPONENT_GAMES	= 20;
	private const int MAX_SIMULTANEOUS_ACTIVE_SIM_GAMES				= 1;
	private const int MAX_SIMULTANEOUS_ACTIVE_PLAYOFF_GAMES			= 1;
	/// <summary>
	/// When true, DoesUserNeedDraftPickHelp returns false whatever else holds. That also takes
	/// draft pick help out of the bonus game and mystery box checks, which require it to be false.
	/// </summary>
	public bool bTemporarilyDisableDraftPickHelp = false;

	/// <summary>
	/// Keyed by string with a DateTime value. XmlIgnore keeps it out of the saved XML, so an object
	/// rebuilt from XML starts with the empty dictionary from this initializer.
	/// </summary>
	[XmlIgnore]
	public Dictionary<string, DateTime> GameOpponentNudges = new Dictionary<string, DateTime>();

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor. This one creates every owned
    /// sub-object so a new profile has no null sections. RosterData, PitchingRotationData,
    /// FreeAgentData, BracketTournamentData and UserDailyChallengeData are not created here and
    /// stay null until assigned.
    /// </summary>
    public UserData ()
	{
        InactivePlayers = new InactivePlayers();
        UpgradesOwned = new UpgradesOwned();
        Gameplan = new Gameplan();
        ConsumablesOwned = new ConsumablesOwned();
        UserStatData = new UserStatData();
        UserProgressionData = new UserProgressionData();
		UserAchievementData = new UserAchievementData();
        UniformsOwned = new UniformsOwned();
        DraftPicksOwned = new DraftPicksOwned();
        MysteryBoxesOwned = new MysteryBoxesOwned();
		SoftCurrency = 0;
		HardCurrency = 0;
		UserABTestGroups = new UserABTestGroups();
        MiscUserData = new MiscUserData();
        LeaderboardRewardsClaimed = new LeaderboardRewardsClaimed();
        UserTieredSpendingData = new UserTieredSpendingData();
		FranchiseRosterData = new FranchiseRosterData();
		EnergyData = new UserEnergyData();
		PrimeEventData = new UserPrimeEventData();
		PrimeEventData.PrimeEventID = "1"; // This is updated whenever we re-init the PrimeEventState.

		// Add stuff here if the default for a value was anything other than 0 or false or null (so that it matches old saves).
		MiscUserData.AwardedFirstFranchiseCoin = false;
		MiscUserData.HasGottenFranchisePlayer = false;
		MiscUserData.StarterPackPurchased = false;
		MiscUserData.SemiProPackPurchased = false;
		MiscUserData.ProPackPurchased = false;
		MiscUserData.WhalePackPurchased = false;
		MiscUserData.MVPPackPurchased = false;
		MiscUserData.iHOFPackPurchased = 0;
		MiscUserData.iOverallWinsWhenHOFPackPurchased = 0;
		MiscUserData.iOverallWinsWhenLegendPackPurchased = 0;
		MiscUserData.MiniPackPurchased = false;
		MiscUserData.MultiDraftPickPackPurchased = false;
		// This -1, and the -1 for StoreFranchisePlayersFirstIndex below, are the values in this
		// block that differ from their type defaults. The other lines restate defaults explicitly.
		MiscUserData.UserDivisionRankWhenMultiDraftPickPackPurchased = -1;
		MiscUserData.BoostPackPurchased = false;
		MiscUserData.BullpenPackPurchased = false;
		MiscUserData.StartingRotationPackPurchased = false;
		MiscUserData.PennantRacePackPurchased = false;
		MiscUserData.MountainOfGoldPurchased = false;
		MiscUserData.TonOfGoldPurchased = false;
		MiscUserData.PileOfGoldPurchased = false;
		MiscUserData.HeapOfGoldPurchased = false;
		MiscUserData.StackOfGoldPurchased = false;
		MiscUserData.LoginBonusDaysSoFar = 0;
		MiscUserData.StoreFranchisePlayersFirstIndex = -1;
		MiscUserData.PersonalTieredSpenderEventID = null;
		MiscUserData.FirstFewDraftPickCounter = 0;
		MiscUserData.FirstFewHardCurrencyDraftPickCounter = 0;
		MiscUserData.WelcomeRewardCollected = false;
    }

    /// <summary>
    /// Sets only ID and Name. Sub-objects that the other constructor creates stay null here, apart
    /// from the fields with initializers (the stats, GameList, LeagueList and the nudge
    /// dictionary). Assigning ID runs the wallet setup in the ID setter.
    /// </summary>
    public UserData(zenmetor.Telbeto.PlayerInfo playerInfo)
    {
        this.ID = playerInfo.playerId;
        this.Name = playerInfo.nickName;
    }

    [XmlAttribute("ID")]
    public string RealID { get; set; }

    /// <summary>
    /// RealID holds the stored value and carries the XML attribute. This wrapper adds side effects
    /// when the value changes.
    /// </summary>
    public string ID
    {
        get { return RealID; }
        set
        {
			// Assigning the same value does nothing, so the wallet is not reset again.
			if (value != RealID) {
				// On Amazon builds the wallet steps are skipped, but RealID is still updated
				// below.
				if (!AJavaTools.Properties.IsBuildAmazon ()) {
					// Setup the GWallet callback
					ADebug.Log ("DBG --> initting gwallet with --> " + AJavaTools.GameInfo.GetPackageName () + "_" + value);
					// The files are deleted before the folder because Directory.Delete without the
					// recursive flag requires an empty directory. A subfolder inside would still
					// make it throw.
					if (Directory.Exists (AJavaTools.GameInfo.GetExternalFilesPath () + ".gwallet")) {
						string[] wFileNames = Directory.GetFiles (AJavaTools.GameInfo.GetExternalFilesPath () + ".gwallet");
						foreach (string wFile in wFileNames) {
							File.Delete (wFile);
						}
						Directory.Delete (AJavaTools.GameInfo.GetExternalFilesPath () + ".gwallet");
					}
					
					// The old wallet is torn down only after the first launch. FirstLaunch is then
					// cleared, so every later ID change destroys and re-inits.
					if (!CustomAndroidUtils.Instance.FirstLaunch) {
						GWalletHelper.DestroyGWallet (true);
					}
					
					GWalletHelper.Init (AppManager.Instance.gameObject, true, value);					
					CustomAndroidUtils.Instance.FirstLaunch = false;
					
					// The package name and the ID joined by "_" are added to the support wrapper's
					// user data, only when that wrapper instance exists.
					if (ACS_Wrapper.Instance != null) {
						ADebug.Log ("DBG --> adding gwallet id to helpshift data --> " + AJavaTools.GameInfo.GetPackageName () + "_" + value);
						ACS_Wrapper.Instance.AddToUserData ("GWalletID", AJavaTools.GameInfo.GetPackageName () + "_" + value);
					}					
				}
				RealID = value;
			}
        }
    }

    [XmlAttribute("FBBusinessToken")]
    public string FBBusinessToken { get; set; }

    [XmlAttribute("SoftCurrency")]
    public long SoftCurrency { get; set; }

    [XmlAttribute("HardCurrency")]
    public long HardCurrency { get; set; }

    [XmlAttribute("HasMonetizedCount")]
    public long HasMonetizedCount { get; set; }

	[XmlAttribute("IAPAmountSpentInCents")]
	public long IAPAmountSpentInCents { get; set; }

    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlElement("RosterData")]
    public RosterData RosterData { get; set; }
	
	[XmlElement("FranchiseRosterData")]
	public FranchiseRosterData FranchiseRosterData { get; set; }

    [XmlElement("UpgradesOwned")]
    public UpgradesOwned UpgradesOwned { get; set; }

    [XmlElement("DraftPicksOwned")]
    public DraftPicksOwned DraftPicksOwned { get; set; }

    [XmlElement("MysteryBoxesOwned")]
    public MysteryBoxesOwned MysteryBoxesOwned { get; set; }

    [XmlElement("Gameplan")]
    public Gameplan Gameplan { get; set; }

    [XmlElement("UserStatData")]
    public UserStatData UserStatData { get; set; }

    [XmlElement("UserProgressionData")]
    public UserProgressionData UserProgressionData { get; set; }
	
	[XmlElement("UserAchievementData")]
	public UserAchievementData UserAchievementData { get; set; }

    [XmlElement("BracketTournamentData")]
    public BracketTournamentData BracketTournamentData { get; set; }

    /// <summary>
    /// Replaces any earlier bracket state with a fresh, incomplete tournament at round 0. It then
    /// creates one round per opponent, ordered from weakest to strongest, so the first round is the
    /// easiest.
    /// </summary>
    public void InitBracketTournamentData(string id, List<UserDataForTournament> userDataForTournament)
    {
        BracketTournamentData = new BracketTournamentData();
        BracketTournamentData.BracketTournamentId = id;
        BracketTournamentData.Rounds = new List<BracketTournamentRoundData>();
        BracketTournamentData.Complete = false;
        BracketTournamentData.RoundIndex = 0;
        BracketTournamentData.CanCollectRewardNow = false;
        BracketTournamentData.PostTourneyMenuDismissed = false;

        int i, j;
        int iTemp = userDataForTournament.Count;
        // Both arrays are sized for four opponents, and the same index in each refers to the same
        // opponent.
        float[] aStrengths = new float[4];
        UserDataForTournament[] opponents = new UserDataForTournament[4];
        UserDataForTournament data;
        for (i=0; i<iTemp; i++)
        {
            opponents[i] = userDataForTournament[i];
            // Strength is batting stars plus pitching stars plus a third of upgrade ratings. For
            // example, batting 10, pitching 8 and upgrades 6 give 10 + 8 + 1.98 = 19.98.
            aStrengths[i] = opponents[i].RosterData.GetBattingOverallStarRatings() + opponents[i].RosterData.GetPitchingOverallStarRatings() + (opponents[i].UpgradesOwned.GetUpgradesOverallRatings() * 0.33f);
        }
        // Exchange sort into ascending strength. Each swap moves the opponent and its strength
        // together so they stay paired. For strengths 15, 9, 12 the order becomes 9, 12, 15.
        for (i=0; i<(iTemp-1); i++)
        {
            for (j=(i+1); j<iTemp; j++)
            {
                if (aStrengths[i] > aStrengths[j])
                {
                    data = opponents[i];
                    opponents[i] = opponents[j];
                    opponents[j] = data;
                    float tempStrength = aStrengths[i];
                    aStrengths[i] = aStrengths[j];
                    aStrengths[j] = tempStrength;
                }
            }
        }
        // A round's index equals its position after sorting. Win and loss counts start at zero,
        // and the opponent's roster, upgrades, gameplan and progression are copied by reference
        // from the input entries.
        for (i=0; i<iTemp; i++)
        {
            BracketTournamentRoundData roundData = new BracketTournamentRoundData();
            roundData.Wins = 0;
            roundData.Losses = 0;
            roundData.OpponentId = opponents[i].ID;
            roundData.OpponentName = opponents[i].Name;
            roundData.RosterData = opponents[i].RosterData;
			roundData.OpponentUniform = AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID (opponents[i].ActiveUniformID);
            roundData.OpponentUpgradesOwned = opponents[i].UpgradesOwned;
            roundData.OpponentGameplan = opponents[i].Gameplan;
            roundData.OpponentUserProgressionData = opponents[i].UserProgressionData;
            roundData.RoundIndex = i;
            // "-1" marks a round with no game created yet.
            roundData.GameID = "-1";
            BracketTournamentData.Rounds.Add(roundData);
        }
    }

    /// <summary>
    /// True only when the target division is strictly higher than the current rank. Equal means no
    /// bump.
    /// </summary>
    public bool UserQualifiesForProgressionBumpUp()
    {
		bool bUserQualifiesForProgressionBumpUp = false;
		int iUserDivisionRank = UserProgressionData.DivisionRank;
		int iUserDivisionToBumpUpTo = GetUserDivisionToBumpUpTo ();
		if (iUserDivisionToBumpUpTo > iUserDivisionRank) {
			bUserQualifiesForProgressionBumpUp = true;
		}

		return bUserQualifiesForProgressionBumpUp;
    }

	/// <summary>
	/// Takes the lower of the two suggestions, from wins and from team strength, and only raises
	/// the rank, never lowers it. For example, current 1, wins suggest 4 and strength suggests 2
	/// gives 2. If either check suggests the current rank, the user stays put.
	/// </summary>
	public int GetUserDivisionToBumpUpTo ()
	{
		int iUserDivisionToBumpUpTo = UserProgressionData.DivisionRank;
		int iDivisionBasedOnOverallWins = GetDivisionBasedOnOverallWins ();
		int iDivisionBasedOnTeamStrength = GetDivisionBasedOnTeamStrength ();

		int iNewDivisionMin = Mathf.Min (iDivisionBasedOnOverallWins, iDivisionBasedOnTeamStrength);
		if (iNewDivisionMin > iUserDivisionToBumpUpTo) {
			iUserDivisionToBumpUpTo = iNewDivisionMin;
		}

		return iUserDivisionToBumpUpTo;
	}

	/// <summary>
	/// Returns the current rank when the configuration is missing or no division was exceeded.
	/// Otherwise it returns one past the last division whose win limit was passed, capped at the
	/// maximum rank.
	/// </summary>
	private int GetDivisionBasedOnOverallWins ()
	{
		int iUserDivisionToBumpUpTo = this.UserProgressionData.DivisionRank;
		// The win count comes from the app-wide stored UserData, while the starting and comparison
		// rank come from this instance.
		int iOverallWins = AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins;
		ProgressionDivisions progressionDivisions = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions;
		ProgressionDivision curDivision = null;
		int iBestSkippedDivision = 0;
		if (progressionDivisions != null && progressionDivisions.Items != null) {
			// Later ranks overwrite earlier ones. For example, with limits 50, 100 and 200 and 120
			// wins, rank 0 sets 1, rank 1 sets 2, rank 2 does not match, so the result is 2.
			for (int i=0; i<progressionDivisions.Items.Length; i++) {
				curDivision = progressionDivisions.getByRank (i);

				// The last division has a max wins set to 0.
				// The Progression tuning doesn't have a division config for the max division we actually show to users, so everything above there is equal.
				if (curDivision != null && curDivision.MaxWinsToStayInThisDivision > 0 && iOverallWins > curDivision.MaxWinsToStayInThisDivision) {
					iBestSkippedDivision = curDivision.RankID + 1;
				}
			}
			// A skipped division at or below the current rank never lowers the user.
			if (iBestSkippedDivision <= UserProgressionData.DivisionRank) {
				iUserDivisionToBumpUpTo = UserProgressionData.DivisionRank;
			} else {
				if (iBestSkippedDivision > progressionDivisions.getMaxDivisionRank ()) {
					iBestSkippedDivision = progressionDivisions.getMaxDivisionRank ();
				}
				iUserDivisionToBumpUpTo = iBestSkippedDivision;
			}
		}
		return iUserDivisionToBumpUpTo;
	}

	/// <summary>
	/// Same scan as the wins version, but compares the average starting-lineup star rating, taken
	/// from the app-wide roster, against each division's star limit.
	/// </summary>
	private int GetDivisionBasedOnTeamStrength ()
	{
		int iUserDivisionToBumpUpTo = this.UserProgressionData.DivisionRank;
		float fAverageStarRatingForStartingLineup = AppManager.Instance.StorageManager.UserData.RosterData.GetAverageStarRatingForStartingLineup();
		ProgressionDivisions progressionDivisions = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions;
		ProgressionDivision curDivision = null;
		int iBestSkippedDivision = 0;
		if (progressionDivisions != null && progressionDivisions.Items != null) {
			for (int i=0; i<progressionDivisions.Items.Length; i++) {
				curDivision = progressionDivisions.getByRank (i);

				// The last division has a max star rating set to 0.0f.
				// The Progression tuning doesn't have a division config for the max division we actually show to users, so everything above there is equal.
				if (curDivision != null && curDivision.MaxAvgStarRatingToStayInDivision > 0.0f && fAverageStarRatingForStartingLineup > curDivision.MaxAvgStarRatingToStayInDivision) {
					iBestSkippedDivision = curDivision.RankID + 1;
				}
			}
			if (iBestSkippedDivision <= UserProgressionData.DivisionRank) {
				iUserDivisionToBumpUpTo = UserProgressionData.DivisionRank;
			} else {
				if (iBestSkippedDivision > progressionDivisions.getMaxDivisionRank ()) {
					iBestSkippedDivision = progressionDivisions.getMaxDivisionRank ();
				}
				iUserDivisionToBumpUpTo = iBestSkippedDivision;
			}
		}
		return iUserDivisionToBumpUpTo;
	}

    /// <summary>
    /// True while bracket data exists and is not marked complete. A null BracketTournamentData
    /// counts as not in a tournament.
    /// </summary>
    public bool IsUserCurrentlyInTournament()
    {
        bool bCurrentlyInTournament = false;
        if ((BracketTournamentData != null) && (!BracketTournamentData.Complete)) { bCurrentlyInTournament = true; }
        return bCurrentlyInTournament;
    }

    /// <summary>
    /// Stops at the first league whose IsLeagueComplete returns false. An empty or null list gives
    /// false.
    /// </summary>
    public bool IsUserCurrentlyInLeagueThatIsntCompleteYet()
    {
        bool bCurrentlyInLeagueThatIsntCompleteYet = false;
        if ((LeagueList != null) && (LeagueList.ToList().Count > 0))
        {
            List<LeagueData> allLeagues = LeagueList.ToList();
            foreach (LeagueData leagueData in allLeagues)
            {
                if (!leagueData.IsLeagueComplete())
                {
                    bCurrentlyInLeagueThatIsntCompleteYet = true;
                    break;
                }
            }
        }
        return bCurrentlyInLeagueThatIsntCompleteYet;
    }

	public bool ShouldUserHaveOptionToJoinPrimeEventFromMainMenu()
	{
		bool bShouldGiveUserOptionToJoinPrimeEvent = false;
        if (UserProgressionData != null)
        {
			// We also check PrimeEventData != null && PrimeEventData.Score > 0 because if you already had a Prime Event score and dropped back down below the unlock division it'd be wrong to hide your score.
			if (UserProgressionData.DivisionRank > 0 || (PrimeEventData != null && PrimeEventData.Score > 0)) {
	            bShouldGiveUserOptionToJoinPrimeEvent = true;
			}
        }
        return bShouldGiveUserOptionToJoinPrimeEvent;
    }

	/// <summary>
	/// The compete button needs a division above 0, and a null progression hides it.
	/// </summary>
	public bool ShouldUserHaveOptionToCompeteFromMainMenu()
	{
		bool bShouldShowCompeteButton = false;
		if (UserProgressionData != null) {
			if (UserProgressionData.DivisionRank > 0) {
				bShouldShowCompeteButton = true;
			}
		}
		return bShouldShowCompeteButton;
	}

    [XmlElement("AgainstTeamStats")]
    public Stats AgainstTeamStats
    {
        get { return _AgainstTeamStats; }
        set { _AgainstTeamStats = value; }
    }
    /// <summary>
    /// Each of these stat and list fields starts as an empty object, so the getters do not return
    /// null on a new profile unless something assigns null.
    /// </summary>
    private Stats _AgainstTeamStats = new Stats();

    [XmlElement("ForTeamStats")]
    public Stats ForTeamStats
    {
        get { return _ForTeamStats; }
        set { _ForTeamStats = value; }
    }
    private Stats _ForTeamStats = new Stats();

    [XmlElement("PlayerStats")]
    public DictionaryOfStats PlayerStats
    {
        get { return _PlayerStats; }
        set { _PlayerStats = value; }
    }
    private DictionaryOfStats _PlayerStats = new DictionaryOfStats();

    [XmlElement("GameList")]
    public GameList GameList
    {
        get { return _GameList; }
        set { _GameList = value; }
    }
    private GameList _GameList = new GameList();

    [XmlElement("LeagueList")]
    public LeagueList LeagueList
    {
        get { return _LeagueList; }
        set { _LeagueList = value; }
    }
    private LeagueList _LeagueList = new LeagueList();

    [XmlElement("PitchingRotationData")]
    public PitchingRotationData PitchingRotationData { get; set; }

    [XmlElement("InactivePlayers")]
    public InactivePlayers InactivePlayers { get; set; }

    [XmlElement("FreeAgentData")]
    public FreeAgentData FreeAgentData { get; set; }

    [XmlElement("ConsumablesOwned")]
    public ConsumablesOwned ConsumablesOwned { get; set; }

    [XmlElement("UniformsOwned")]
    public UniformsOwned UniformsOwned { get; set; }

    [XmlElement("ActiveUniformID")]
    public string ActiveUniformID { get; set; }

	[XmlElement("UserABTestGroups")]
    public UserABTestGroups UserABTestGroups { get; set; }

    [XmlElement("LeaderboardRewardsClaimed")]
    public LeaderboardRewardsClaimed LeaderboardRewardsClaimed { get; set; }
    
    [XmlElement("MiscUserData")]
    public MiscUserData MiscUserData { get; set; }

    [XmlElement("UserTieredSpendingData")]
    public UserTieredSpendingData UserTieredSpendingData { get; set; }
    
	[XmlElement("EnergyData")]
	public UserEnergyData EnergyData { get; set; }

	[XmlElement("PrimeEventData")]
	public UserPrimeEventData PrimeEventData { get; set; }

	/// <summary>
	/// Resets the prime event for the given config and state. Rounds stay null, and
	/// RoundIndexForNextGame stays -1, until InitUserPrimeEventRoundsData builds them.
	/// </summary>
	public void InitPrimeEventData(PrimeEventConfig pec, PrimeEventState peState)
	{
		PrimeEventData = new UserPrimeEventData();
		PrimeEventData.PrimeEventID = pec.ID;
		PrimeEventData.Rounds = null; // We have to generate these per opponent matchup when hitting Take a Crack the first time, so we can see what round the user is currently in.
		PrimeEventData.RoundsOpponentDivisionRank = pec.GetStartingOpponentDivisionRank(); // Once you beat a certain number of rounds, we move you on to play against different opponents.
		PrimeEventData.RoundIndexForNextGame = -1; // This gets init'ed once the rounds are created.
		PrimeEventData.OverallWinStreakIndex = 0;
		PrimeEventData.Score = 0;
		PrimeEventData.MostRecentRank = 1000; // Prior to ever competing there is no rank, but I set it high so users don't get confused when they see a rank change when they first compete.
		PrimeEventData.LastCollectedPointThresholdRewardIndex = -1;
		PrimeEventData.State = peState;
		// DateTime.MinValue is earlier than any real time, so no win streak is running.
		PrimeEventData.TimeWinStreakExpires = DateTime.MinValue;
	}

	/// <summary>
	/// Uses the same four-slot strength sort as the bracket setup, then makes PrimeEventData.Rounds
	/// weakest first. PrimeEventData must already exist, for example from InitPrimeEventData,
	/// because it is written without a null check.
	/// </summary>
	public void InitUserPrimeEventRoundsData(List<UserDataForTournament> userDataForTournament)
	{
		int i, j;
		int iTemp = userDataForTournament.Count;
		float[] aStrengths = new float[4];
		UserDataForTournament[] opponents = new UserDataForTournament[4];
		UserDataForTournament data;
		for (i = 0; i < iTemp; i++) {
			opponents [i] = userDataForTournament [i];
			aStrengths [i] = opponents [i].RosterData.GetBattingOverallStarRatings () + opponents [i].RosterData.GetPitchingOverallStarRatings () + (opponents [i].UpgradesOwned.GetUpgradesOverallRatings () * 0.33f);
		}
		for (i = 0; i < (iTemp - 1); i++) {
			for (j = (i + 1); j < iTemp; j++) {
				if (aStrengths [i] > aStrengths [j]) {
					data = opponents [i];
					opponents [i] = opponents [j];
					opponents [j] = data;
					float tempStrength = aStrengths [i];
					aStrengths [i] = aStrengths [j];
					aStrengths [j] = tempStrength;
				}
			}
		}
		PrimeEventData.Rounds = new List<UserPrimeEventRoundData>();
		// Points the next game at round 0, the weakest opponent, now that the rounds exist.
		PrimeEventData.RoundIndexForNextGame = 0;
		for (i = 0; i < iTemp; i++) {
			UserPrimeEventRoundData roundData = new UserPrimeEventRoundData ();
			roundData.OpponentId = opponents [i].ID;
			roundData.OpponentName = opponents [i].Name;
			roundData.RoundIndex = i;
			roundData.RosterData = opponents [i].RosterData;
			roundData.OpponentUniform = AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID (opponents[i].ActiveUniformID);
			roundData.OpponentUpgradesOwned = opponents [i].UpgradesOwned;
			roundData.OpponentGameplan = opponents [i].Gameplan;
			roundData.OpponentUserProgressionData = opponents [i].UserProgressionData;
			// "-1" marks a round whose game has not been created.
			roundData.GameID = "-1";
			PrimeEventData.Rounds.Add (roundData);
		}
	}

    [XmlElement("UserDailyChallengeData")]
    public UserDailyChallengeData UserDailyChallengeData { get; set; }

    /// <summary>
    /// Only the uniform ID is stored. The getter looks the uniform up in configuration on each
    /// call, so an ID missing from the configuration gives whatever GetByID returns for it.
    /// </summary>
    public Uniform ActiveUniform
    {
        get { return AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(ActiveUniformID); }
        set { ActiveUniformID = value.ID; }
    }

    public bool WantsToPlay { get; set; }

    public bool TelbetoInitialized { get; set; }

    /// <summary>
    /// Requires the tutorial to be tried, and counts the games in the app-wide GameList that report
    /// ActiveRandomOpponentGame. For example, 19 active games allow a start and 20 do not.
    /// </summary>
    public bool AllowedToStartRandomOpponentGame()
    {
        bool bAllowedToStartRandomOpponentGame = false;
        if (UserStatData.HasTriedTutorial)
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            List<GameMetaData> foundGames = allGames.FindAll(delegate(GameMetaData x) { return x.ActiveRandomOpponentGame(); });
            if (foundGames.Count < MAX_SIMULTANEOUS_ACTIVE_RANDOM_OPPONENT_GAMES) { bAllowedToStartRandomOpponentGame = true; }
        }
        return bAllowedToStartRandomOpponentGame;
    }

    public bool AllowedToStartSimGame()
    {
        bool bAllowedToStartSimGame = false;
        // Sim games are refused while the user is in playoffs, which keeps them apart from playoff
        // games.
        if (UserStatData.HasTriedTutorial && !UserProgressionData.CurrentlyInPlayoffs)
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            List<GameMetaData> foundGames = allGames.FindAll(delegate(GameMetaData x) { return x.ActiveSimGame(); });
            if (foundGames.Count < MAX_SIMULTANEOUS_ACTIVE_SIM_GAMES) { bAllowedToStartSimGame = true; }
        }
        return bAllowedToStartSimGame;
    }

    public bool AllowedToStartPlayoffGame()
    {
        bool bAllowedToStartPlayoffGame = false;
        // The reverse of the sim check: a playoff game needs CurrentlyInPlayoffs, and no other
        // active playoff game.
        if (UserStatData.HasTriedTutorial && UserProgressionData.CurrentlyInPlayoffs)
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            List<GameMetaData> foundGames = allGames.FindAll(delegate(GameMetaData x) { return x.ActivePlayoffGame(); });
            if (foundGames.Count < MAX_SIMULTANEOUS_ACTIVE_PLAYOFF_GAMES) { bAllowedToStartPlayoffGame = true; }
        }
        return bAllowedToStartPlayoffGame;
    }

	public bool AllowedToStartDailyChallenge()
	{
		bool bAllowedToStartDailyChallenge = false;
		// Needs at least three finished games in total. Two wins and no losses is not enough, but
		// two wins and one loss is.
		if (UserStatData.HasTriedTutorial && (UserStatData.OverallWins + UserStatData.OverallLosses) > 2) {
			bAllowedToStartDailyChallenge = true;
		}
		return bAllowedToStartDailyChallenge;
	}

    /// <summary>
    /// The help checks form a priority chain. Change-name help blocks franchise player help, and
    /// both block draft pick help. Draft pick help is also limited to division 0, to users who own
    /// a pick, and to when it is not temporarily disabled.
    /// </summary>
    public bool DoesUserNeedDraftPickHelp()
    {
        bool bUserNeedsDraftPickHelp = false;
	    if (UserStatData.InningsPlayed > 0 && !DoesUserNeedFranchisePlayerHelp() && !DoesUserNeedChangeNameHelp() && UserProgressionData.DivisionRank == 0 && DoesUserOwnAnyDraftPicks() && !bTemporarilyDisableDraftPickHelp) { bUserNeedsDraftPickHelp = true; }
        return bUserNeedsDraftPickHelp;
    }

    /// <summary>
    /// Scans the configured draft picks by sort index, starting at 1 and going up to the item
    /// count. It returns true at the first one the app-wide profile owns. Missing indices are
    /// skipped.
    /// </summary>
    public bool DoesUserOwnAnyDraftPicks()
    {
        bool bOwnsAnyDraftPicks = false;
        DraftPicks dps = AppManager.Instance.StorageManager.Configuration.DraftPicks;
        DraftPick dp;
        int iDraftPicksCount = dps.Items.Length;
        for (int i = 1; i <= iDraftPicksCount; i++)
        {
            dp = dps.GetBySortIndex(i);
            if (dp != null && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp) > 0) { bOwnsAnyDraftPicks = true; break; }
        }
        return bOwnsAnyDraftPicks;
    }

    /// <summary>
    /// Same 1-based sort-index scan as the draft pick check, applied to the configured mystery
    /// boxes.
    /// </summary>
    public bool DoesUserOwnAnyMysteryBoxes()
    {
        bool bOwnsAnyMysteryBoxes = false;
        MysteryBoxes mbs = AppManager.Instance.StorageManager.Configuration.MysteryBoxes;
        MysteryBox mb;
        int iMysteryBoxesCount = mbs.Items.Length;
        for (int i = 1; i <= iMysteryBoxesCount; i++)
        {
            mb = mbs.GetBySortIndex(i);
            if (mb != null && AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Ownes(mb) > 0) { bOwnsAnyMysteryBoxes = true; break; }
        }
        return bOwnsAnyMysteryBoxes;
    }

    /// <summary>
    /// Shown once innings have been played, while the user holds a "Franchise Player Coin" but has
    /// never gotten a franchise player, and only when change-name help is not pending.
    /// </summary>
    public bool DoesUserNeedFranchisePlayerHelp()
    {
        bool bUserNeedsFranchisePlayerHelp = false;
        if (UserStatData.InningsPlayed > 0 && !DoesUserNeedChangeNameHelp() && !MiscUserData.HasGottenFranchisePlayer && ConsumablesOwned.HowManyOwned("Franchise Player Coin") > 0) { bUserNeedsFranchisePlayerHelp = true; }
        return bUserNeedsFranchisePlayerHelp;
    }

    /// <summary>
    /// Needs a "Bonus Game" consumable, a played inning and none of the higher-priority help
    /// pending. It then fires either for a user who never tried a bonus game, or for a division 0
    /// user waiting on opponents. A sim game slot must be free in both cases.
    /// </summary>
    public bool DoesUserNeedBonusGameHelp()
    {
        bool bUserNeedsBonusGameHelp = false;
        if (UserStatData.InningsPlayed > 0 && !DoesUserNeedDraftPickHelp() && !DoesUserNeedFranchisePlayerHelp() && !DoesUserNeedChangeNameHelp() && ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
        {
            if (!UserStatData.HasTriedABonusGame && AllowedToStartSimGame()) { bUserNeedsBonusGameHelp = true; }
            else if (UserProgressionData.DivisionRank == 0 && AllowedToStartSimGame())
            {
                // The waiting case: no games on the user's turn and three or more on the
                // opponents' turn.
                List<GameMetaData> allGames = GameList.ToList();
                List<GameMetaData> yourTurnGames = allGames.FindAll(delegate (GameMetaData x) { return x.YourTurnGame(); });
                List<GameMetaData> theirTurnGames = allGames.FindAll(delegate (GameMetaData x) { return x.TheirTurnGame(); });
                if (yourTurnGames.Count == 0 && theirTurnGames.Count > 2) { bUserNeedsBonusGameHelp = true; }
            }
        }
        return bUserNeedsBonusGameHelp;
    }

    /// <summary>
    /// For a user who finished the tutorial but has no innings and no games at all in the app-wide
    /// list.
    /// </summary>
    public bool DoesUserNeedMatchMeHelp()
    {
        bool bUserNeedsMatchMeHelp = false;
        if (UserStatData.InningsPlayed == 0 && UserStatData.HasTriedTutorial)
        {
            List<GameMetaData> allGames = AppManager.Instance.StorageManager.UserData.GameList.ToList();
            if (allGames.Count == 0) { bUserNeedsMatchMeHelp = true; }
        }
        return bUserNeedsMatchMeHelp;
    }

    public bool DoesUserNeedChangeNameHelp()
    {
        bool bUserNeedsChangeNameHelp = false;
        // Never shown before two innings have been played.
        if (UserStatData.InningsPlayed >= 2)
        {
            // At division 0, an unchanged name is enough. Otherwise the name must start with
            // "GUEST" in any letter case. The Length check ensures the 5-character Substring has
            // enough characters.
            if (UserProgressionData.DivisionRank == 0 && !UserStatData.HasChangedHisName) { bUserNeedsChangeNameHelp = true; }
            else if (AppManager.Instance.StorageManager.UserData.Name.Length > 4 && AppManager.Instance.StorageManager.UserData.Name.Substring(0, 5).ToUpper().Equals("GUEST")) { bUserNeedsChangeNameHelp = true; }
        }
        return bUserNeedsChangeNameHelp;
    }

    /// <summary>
    /// Considered only after every other help check is false.
    /// </summary>
    public bool DoesUserNeedCollectAchievementsHelp()
    {
        bool bUserNeedsCollectAchievementsHelp = false;
        if (!DoesUserNeedDraftPickHelp() && !DoesUserNeedBonusGameHelp() && !DoesUserNeedMatchMeHelp() && !DoesUserNeedChangeNameHelp() && !DoesUserNeedFranchisePlayerHelp())
        {
			int iNumAchievementsNotCollectedYet = Achievements.HowManyDoesUserHaveUncollected();
			// At division 0, two uncollected achievements trigger it. At higher divisions five are
			// needed.
			if ((AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0 && iNumAchievementsNotCollectedYet > 1) || (iNumAchievementsNotCollectedYet > 4)) { bUserNeedsCollectAchievementsHelp = true; }
        }
        return bUserNeedsCollectAchievementsHelp;
    }

    /// <summary>
    /// Starts from the division rank and adds one locale offset, "ja" before "ko", plus the cheater
    /// offset. For example, rank 3 in "ja" gives 603, and 1353 if also flagged.
    /// </summary>
    public int GetRandomMatchScore()
    {
        int iMatchScore = UserProgressionData.DivisionRank;
        if (Strings.Locale.Equals("ja")) { iMatchScore += JAPAN_MATCH_SCORE_OFFSET; }
        else if (Strings.Locale.Equals("ko")) { iMatchScore += KOREA_MATCH_SCORE_OFFSET; }
        if (MiscUserData.FlaggedAsCheater) { iMatchScore += CHEATER_MATCH_SCORE_OFFSET; }
        return iMatchScore;
    }

	/// <summary>
	/// The default -1 means no override, so the division rank is used. Any other value replaces the
	/// rank before the same offsets are added.
	/// </summary>
	public int GetBonusGameMatchScore(int iOverrideMatchScore = -1)
    {
		int iMatchScore = UserProgressionData.DivisionRank;
		if (iOverrideMatchScore != -1) {
			iMatchScore = iOverrideMatchScore;
		}
        if (Strings.Locale.Equals("ja")) { iMatchScore += JAPAN_MATCH_SCORE_OFFSET; }
        else if (Strings.Locale.Equals("ko")) { iMatchScore += KOREA_MATCH_SCORE_OFFSET; }
        if (MiscUserData.FlaggedAsCheater) { iMatchScore += CHEATER_MATCH_SCORE_OFFSET; }
        return iMatchScore;
    }

    /// <summary>
    /// Franchise players are checked only on request and only when franchise data exists. The base
    /// roster and the inactive list are always checked.
    /// </summary>
    public bool IsPlayerOwned(string ID, bool CheckFranchisePlayersToo = false)
    {
		if (CheckFranchisePlayersToo && FranchiseRosterData != null) {
			foreach (FranchiseRosterPlayer frp in FranchiseRosterData.Players) {
                if (frp.ID == ID) { return true; }
            }
        }
        return RosterData.Contains(ID) || InactivePlayers.PlayerIds.Contains(ID);
    }

    public bool IsPlayerInactive(string ID)
    {
        return InactivePlayers.PlayerIds.Contains(ID);
    }

    /// <summary>
    /// Removes stat entries for players the user no longer has, or has made inactive, unless their
    /// share of team games is large enough to keep. It saves only if something was removed.
    /// </summary>
    public void UpdateStatsToRemoveOldPlayers()
    {
        DictionaryOfStats DOS = PlayerStats;
        bool bNeedToSave = false;
        if (DOS != null && DOS.Items != null)
        {
            int i;
            // Team games played is the reference that each player's games are compared against.
            int iNumGames = ForTeamStats.Get(EStats.GamesPlayed), iNumBattingGames, iNumGameStarts;
            PlayerData pd;

	        // Walks indices from the end because entries may be removed during the loop.
	        for (i = PlayerStats.Items.Count-1; i >= 0; i--)
            {
                string ID = PlayerStats.Items.ElementAt(i).Key;
                if (!IsPlayerOwned(ID, true) || IsPlayerInactive(ID))
                {
					// Entries whose player data is not found are kept untouched.
					pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(ID);
					if (pd != null)
					{
						bool bMissing = false;
		                iNumBattingGames = PlayerStats.Get(ID, EStats.GamesPlayed);
		                if (pd.IsBatter())
		                {
		                    // A batter's stats are kept when he played at least half the team's
		                    // games. With 40 team games, 20 games keeps him and 19 removes him.
		                    if (iNumBattingGames + iNumBattingGames >= iNumGames) { bMissing = true; }
		                }
		                else
		                {
		                    iNumGameStarts = PlayerStats.Get(ID, EStats.GamesStarted);
		                    // A pitcher's stats are kept with at least a quarter of the games
		                    // played, or with starts times 12 reaching team games. With 40 team
		                    // games, 10 appearances or 4 starts (48) keep him.
		                    if ((iNumBattingGames * 4) >= iNumGames) { bMissing = true; }
		                    else if ((iNumGameStarts * 12) >= iNumGames) { bMissing = true; }
		                }
		                if (!bMissing)
		                {
							PlayerStats.Items.Remove(ID);
		                    bNeedToSave = true;
						}
                    }
                }
            }
        }
        if (bNeedToSave) { AppManager.Instance.StorageManager.SaveUserStatsData(); }
    }

    /// <summary>
    /// Runs only when there are more than 200 head-to-head entries. It folds the least-played
    /// opponents into one shared "others" entry and then saves.
    /// </summary>
    public void UpdateHeadToHeadStatsToRemoveOldOpponents()
    {
        int iNumGamesPlayed = this.UserStatData.OverallWins + this.UserStatData.OverallLosses;

        if (null == this.UserStatData || null == this.UserStatData.HeadToHeadStats)
            return;

        int iCount = this.UserStatData.HeadToHeadStats.Count;

        if(iCount > 200)
        {
            // Finds the fewest games against any single opponent. The scan stops early once that
            // minimum drops to 1 or less, because no real entry has fewer.
            HeadToHeadStat tmpStat = this.UserStatData.HeadToHeadStats[0];
            int lowestNumGameByAnOpponnent = tmpStat.Wins + tmpStat.Losses;
            for(int i = 1; i < iCount; ++i)
            {
                tmpStat = this.UserStatData.HeadToHeadStats[i];
                int iNumGames = tmpStat.Wins + tmpStat.Losses;
                if( iNumGames < lowestNumGameByAnOpponnent)
                {
                    lowestNumGameByAnOpponnent = iNumGames;
                }
                if (lowestNumGameByAnOpponnent <= 1)
                    break;
            }
            int totalHiddenStatWins = 0;
            int totalHiddenStatLoss = 0;
            // The threshold is one above that minimum. For example, a minimum of 1 removes every
            // opponent with 1 or 2 games.
            ++lowestNumGameByAnOpponnent;
            // Iterates backwards so Remove does not shift entries that have not been visited yet.
            for( int i = iCount -1; i >= 0; --i)
            {
                tmpStat = this.UserStatData.HeadToHeadStats[i];
                // The existing "others" entry is never removed itself, even when its totals are
                // low.
                if(false == tmpStat.OpponentID.Equals(HeadToHeadStat.strOppIdOthers))
                {
                    int iNumGames = tmpStat.Wins + tmpStat.Losses;
                    if (iNumGames <= lowestNumGameByAnOpponnent)
                    {
                        // build up stats
                        totalHiddenStatWins += tmpStat.Wins;
                        totalHiddenStatLoss += tmpStat.Losses;
                        // remove the entry
                        this.UserStatData.HeadToHeadStats.Remove(tmpStat);
                    }                        
                }
            }
            // If anything was removed, its wins and losses are added to the "others" entry, or a
            // new one is created under the localized "Others" name.
            if ( (totalHiddenStatWins + totalHiddenStatLoss) > 0)
            {
                bool bFind = false;
                for(int i =0; i < this.UserStatData.HeadToHeadStats.Count; ++i)
                {
                    if(this.UserStatData.HeadToHeadStats[i].OpponentID.Equals(HeadToHeadStat.strOppIdOthers))
                    {
                        this.UserStatData.HeadToHeadStats[i].Wins += totalHiddenStatWins;
                        this.UserStatData.HeadToHeadStats[i].Losses += totalHiddenStatLoss;
                        // The streak is reset because merged totals no longer describe a run
                        // against one opponent.
                        this.UserStatData.HeadToHeadStats[i].Streak = 0;
                        bFind = true;
                        break;
                    }
                }
                if(false == bFind)
                {
                    HeadToHeadStat tmpNewStat = new HeadToHeadStat();
                    tmpNewStat.OpponentID = HeadToHeadStat.strOppIdOthers;
                    tmpNewStat.Wins = totalHiddenStatWins;
                    tmpNewStat.Losses = totalHiddenStatLoss;
                    tmpNewStat.Streak = 0;
                    tmpNewStat.OpponentName = Strings.GetString("Others");
                    this.UserStatData.HeadToHeadStats.Add(tmpNewStat);
                }
            }
            // data has changed update save
            AppManager.Instance.StorageManager.SaveUserStatsData();
        }
    }

	/// <summary>
	/// True when any franchise player still has games left. A null franchise roster gives false.
	/// </summary>
	public bool DoesUserHaveActiveFranchisePlayers()
	{
		bool bDoesUserHaveActiveFranchisePlayers = false;
        if (FranchiseRosterData != null) {
            foreach (FranchiseRosterPlayer frp in FranchiseRosterData.Players)
            {
                if (frp.GamesLeft > 0)
                {
                    bDoesUserHaveActiveFranchisePlayers = true;
                    break;
                }
            }
        }
		return bDoesUserHaveActiveFranchisePlayers;
	}

	/// <summary>
	/// Steps run in a set order: place the player on the roster, take him off the franchise list,
	/// then rebalance inactives. The return value reports only the first two changes.
	/// </summary>
	public bool AddNewlyAcquiredPlayerToTeam (string strID, out ERosterPositionType newRosterPos)
	{
		// Add the new guy to their roster.
		bool bModifiedRoster = RosterData.ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense (strID, out newRosterPos);
		// Remove the guy from the Franchise Data now that he's part of the base roster, so he won't accidentally time out later.
		bool bModifiedFranchiseRoster = FranchiseRosterData.RemovePlayerFromFranchiseRoster (strID);
		// If the user has too many inactive players, let's flip one of the bench guys to be inactive. Otherwise the user will automatically dump the guy instead of being able to decide what to do.
		RosterData.EnsureNotTooManyInactives (strID);

		return bModifiedRoster || bModifiedFranchiseRoster;
    }

    /// <summary>
    /// True when either the standard or the personal qualification holds.
    /// </summary>
    public bool IsQualifiedForTieredSpenderEvents()
    {
        return IsQualifiedForStandardTieredSpenderEvents() || IsQualifiedForPersonalTieredSpenderEvents();
    }

    public bool IsQualifiedForStandardTieredSpenderEvents()
    {
        // Any division above 0 qualifies.
        if (UserProgressionData.DivisionRank > 0) { return true; }
        return false;
    }

    /// <summary>
    /// Division above 0, or an active A/B test named "AndroidPersonalTieredSpenderEvents" in
    /// configuration.
    /// </summary>
    public bool IsQualifiedForPersonalTieredSpenderEvents()
    {
        if (UserProgressionData.DivisionRank > 0) { return true; }
        
		// The user can also get put in this group if we turn on the Personal Tiered Spender Event A/B test via tuning.
		ABTest abTest = AppManager.Instance.StorageManager.Configuration.ABTests.FindByName("AndroidPersonalTieredSpenderEvents");
		if (abTest != null && abTest.Active) { return true; }
		return false;
    }

	/// <summary>
	/// Returns the user's own division unless they are far stronger than nearby playoff teams. In
	/// that case it returns a division exactly three below the first team that is still a match.
	/// </summary>
	public int GetEffectiveProgressionDivisionForCompetitions ()
	{
		// To improve the stability of the random PP rolls, and possibly progression bump ups, we are going to find the highest division AI team that we don't already beat 90% of the time, and use that as the basis for PP ranges on the play off game.
		// That means if the team is on average 85% stronger than us (i.e. we win 90%), they will get 3.5 PP instead of 4.5.
		// We will also theoretically bump them up to a higher division (presumably slightly easier to win) if we've already hit the max PP or close to it.
		float fUserRosterStrength = BaseballSim.GetTeamStrengthForGivenTeam (AppManager.Instance.StorageManager.UserData.RosterData, AppManager.Instance.StorageManager.UserData.UpgradesOwned);

		int iNumDivisions = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank ();
		int iOriginalDivision = UserProgressionData.DivisionRank;
		int iCurrentDivision = UserProgressionData.DivisionRank;
		// Climbs from the current rank toward the max rank. It stops at the first playoff roster
		// whose strength times 1.1 exceeds the user's strength, and reaches the max rank if none
		// does.
		for (; iCurrentDivision < iNumDivisions; iCurrentDivision++) {
			// Get the user data for the rank. If the data is invalid, the underlying DXT process will auto-generate.
			UserData opponentUserData = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank (iCurrentDivision);
			float fOpponentRosterStrength = BaseballSim.GetTeamStrengthForGivenTeam (opponentUserData.RosterData, opponentUserData.UpgradesOwned);
			if (fUserRosterStrength < (fOpponentRosterStrength * 1.1f)) {
				// This opponent division would have a 10% or better chance of beating the user, which is pretty even odds, or favorable odds. Stop here, we found our bumped up division we want to use for the given competition.
				break;
			}
		}
		// This clamp only takes effect when the starting rank is already above the max rank. The
		// loop then never runs and the rank is pulled down to the max.
		if (iCurrentDivision > iNumDivisions) {
			iCurrentDivision = iNumDivisions;
		}

		int iMaxNumOfDivisionsAllowedToLevel = 3;
		int iMaxBumpedDivision = iCurrentDivision - iOriginalDivision;
		int iNewDivisionBumpUp = 0;
		// For example, original 2 and a match found at 7: 7 - 2 = 5 > 3, so the result is 4. A
		// match found at 5 gives a climb of 3, which is not more than 3, so 2 is returned.
		if (iMaxBumpedDivision > iMaxNumOfDivisionsAllowedToLevel) {
			iNewDivisionBumpUp = iCurrentDivision - iMaxNumOfDivisionsAllowedToLevel;
		} else {
			iNewDivisionBumpUp = iOriginalDivision;
		}
		return iNewDivisionBumpUp;
	}

	/// <summary>
	/// The lowest-priority hint. It needs innings played, a mystery box never opened and at least
	/// one box item owned, and every other help check must be false.
	/// </summary>
	public bool DoesUserNeedMysteryBoxHelp()
	{
        bool bDoesUserNeedMysteryBoxHelp = false;
		if (UserStatData.InningsPlayed > 0 && !MiscUserData.HasOpenedAMysteryBox && !DoesUserNeedDraftPickHelp() && !DoesUserNeedFranchisePlayerHelp() && !DoesUserNeedChangeNameHelp() && !DoesUserNeedBonusGameHelp() && !DoesUserNeedMatchMeHelp() && !DoesUserNeedCollectAchievementsHelp() && MysteryBoxesOwned != null && MysteryBoxesOwned.Items != null && MysteryBoxesOwned.Items.Count > 0) { bDoesUserNeedMysteryBoxHelp = true; }
        return bDoesUserNeedMysteryBoxHelp;
	}
}
