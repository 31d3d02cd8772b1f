/*
 * Holds the saved state of one game between a visiting team and a home team, mapped to XML. From
 * that state it works out who pitches, who bats, whose turn it is, who won, and which pre-turn
 * choice screens may appear. Most accessors read Scoreboard.InningHalf: Start, Top and End count
 * as the visiting team batting, and Bottom as the home team batting. Scoreboard, both TeamData
 * objects and the storage manager reached through AppManager must therefore be set before anything
 * is read. ToMetaData condenses the game into a GameMetaData summary, and
 * UpdateEndOfGamePlayerStatsForGivenGame credits pitching stats once the game ends.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlTypeAttribute("GameData")]
public class GameData : Serializable<GameData>
{
	[XmlAttributeAttribute("ID")]
	public string ID { get; set; }

	[XmlAttributeAttribute("Complete")]
	public bool Complete { get; set; }

	[XmlAttributeAttribute("LastUpdatedTime")]
	public DateTime LastUpdatedTime { get; set; }

	[XmlAttributeAttribute("RestrictGameFromShowingUpInHistoryMenu")]
	public bool RestrictGameFromShowingUpInHistoryMenu { get; set; }

	/// <summary>
	/// The post-game update flags are read by IsYourTurn and DidCurrentUserClaimReward, and
	/// ToMetaData copies them into the summary.
	/// </summary>
	[XmlAttributeAttribute("VisitingTeamUserDataPostGameUpdate")]
	public bool VisitingTeamUserDataPostGameUpdate { get; set; }

	[XmlAttributeAttribute("HomeTeamUserDataPostGameUpdate")]
	public bool HomeTeamUserDataPostGameUpdate { get; set; }

	/// <summary>
	/// The first-turn flags gate the pre-turn choices further down. Pitcher swap, handicap,
	/// prime-event boost and auto-matchup checks only pass while the flag for the side in question
	/// is still false.
	/// </summary>
	[XmlElementAttribute("VisitingTeamUserDataFirstTurnUpdate")]
	public bool VisitingTeamUserDataFirstTurnUpdate = false;

	[XmlElementAttribute("HomeTeamUserDataFirstTurnUpdate")]
	public bool HomeTeamUserDataFirstTurnUpdate = false;

	[XmlElementAttribute("VisitingTeam")]
	public TeamData VisitingTeam;

	[XmlElementAttribute("HomeTeam")]
	public TeamData HomeTeam;

	/// <summary>
	/// Null means nobody resigned. ToMetaData and DidCurrentUserWon compare this value with each
	/// team's UserID and give the win to the other side.
	/// </summary>
	[XmlAttributeAttribute("ResignedBy")]
	public string ResignedBy { get; set; }

	[XmlAttributeAttribute("Matchup")]
	public MatchType Matchup { get; set; }

	[XmlAttributeAttribute("CompetitionID")]
	public string CompetitionID { get; set; }

	[XmlAttributeAttribute("DateTimeAutoExpire")]
	public DateTime DateTimeAutoExpire { get; set; }

	[XmlAttributeAttribute("NeedToExpireFor")]
	public string NeedToExpireFor { get; set; }

	[XmlAttributeAttribute("VisitingTeamPrimaryDarkColor")]
	public string VisitingTeamPrimaryDarkColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamPrimaryLightColor")]
	public string VisitingTeamPrimaryLightColor { get; set; }

	[XmlAttributeAttribute("HomeTeamPrimaryDarkColor")]
	public string HomeTeamPrimaryDarkColor { get; set; }

	[XmlAttributeAttribute("HomeTeamPrimaryLightColor")]
	public string HomeTeamPrimaryLightColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamDivisionRank")]
	public int VisitingTeamDivisionRank { get; set; }

	[XmlAttributeAttribute("HomeTeamDivisionRank")]
	public int HomeTeamDivisionRank { get; set; }

	[XmlAttributeAttribute("Compressed")]
	public bool Compressed { get; set; }

	[XmlElementAttribute("VisitingTeamFacebookName")]
	public string VisitingTeamFacebookName;
		
	[XmlElementAttribute("HomeTeamFacebookName")]
	public string HomeTeamFacebookName;

	[XmlElementAttribute("IsFacebookMatch")]
	public bool IsFacebookMatch;

	[XmlElementAttribute("Scoreboard")]
	public ScoreboardData Scoreboard;

	[XmlElementAttribute("LastInningLog")]
	public InningLogEntry LastInningLog;

	[XmlElementAttribute("CurrentInningLog")]
	public InningLogEntry CurrentInningLog;

	[XmlAttributeAttribute("UseHandicaps")]
	public bool UseHandicaps { get; set; }

	[XmlElementAttribute("HomeTeamUniform")]
	public UniformData HomeTeamUniform;
	
	[XmlElementAttribute("VisitingTeamUniform")]
	public UniformData VisitingTeamUniform;

	public bool IsTutorial { get; set; }
	public int TutorialStep { get; set; }

    public bool IsDirtyAndNeedsSave { get; set; }

    public bool DataSavedWhenHitResultDetermined { get; set; }
    public BaseballSim.EHitResult SavedHitResult { get; set; }
    
    /// <summary>
    /// When true, uniforms, the pitcher texture and the next turn ignore the inning half. The
    /// visiting uniform and pitcher go on the mound, the home uniform goes at bat, and the home
    /// user moves next.
    /// </summary>
    [XmlElementAttribute("SimulatePartsOfGame")]
	public bool SimulatePartsOfGame = false;
	
	/// <summary>
	/// Either length flag makes AwardCompleteGameQualityStartAndShutoutsStatsToTeamAndPlayer skip
	/// all complete-game, shutout and quality-start credit.
	/// </summary>
	[XmlElementAttribute("QuickBonusGameLength")]
	public bool QuickBonusGameLength = false;
	
	[XmlElementAttribute("ShortGameLength")]
	public bool ShortGameLength = false;
	
	/// <summary>
	/// The time comes from the storage manager's clock; ToMetaData later copies it into the
	/// summary.
	/// </summary>
	public void MarkComplete() {
		this.Complete = true;
		this.LastUpdatedTime = AppManager.Instance.StorageManager.CurrentDateTime();
	}
	
	// Accessors
	
	public TeamData PitchingTeam {
		get {
			// Start and End count with Top, so between halves the home team is still the pitching
			// side. Only Bottom gives the visiting team the mound.
			if((this.Scoreboard.InningHalf == EInningHalf.Top) || (EInningHalf.Start == this.Scoreboard.InningHalf) || (this.Scoreboard.InningHalf == EInningHalf.End)) {
				return this.HomeTeam;
			}
			else {
				return this.VisitingTeam;
			}
		}
	}
	
	/// <summary>
	/// Mirrors PitchingTeam, so for any inning half the two accessors return opposite teams.
	/// </summary>
	public TeamData BattingTeam {
		get {
			if((this.Scoreboard.InningHalf == EInningHalf.Top) || (EInningHalf.Start == this.Scoreboard.InningHalf) || (this.Scoreboard.InningHalf == EInningHalf.End)) {
				return this.VisitingTeam;
			}
			else {
				return this.HomeTeam;
			}
		}
	}

	public UniformData PitchingTeamUniform {
		get {
			// In simulated games the visiting uniform is on the mound whatever the half. Otherwise
			// it follows the same Top/Start/End rule as PitchingTeam.
			if(this.SimulatePartsOfGame) {
				return this.VisitingTeamUniform;
			}
			else if((this.Scoreboard.InningHalf == EInningHalf.Top) || (EInningHalf.Start == this.Scoreboard.InningHalf) || (this.Scoreboard.InningHalf == EInningHalf.End)) {
				return this.HomeTeamUniform;
			}
			else {
				return this.VisitingTeamUniform;
			}
		}
	}

	/// <summary>
	/// Picks the team that matches PitchingTeamUniform, so that team data and uniform agree in
	/// simulated games.
	/// </summary>
	public TeamData PitchingTeamForUniforms {
		get {
			if(this.SimulatePartsOfGame) {
				return this.VisitingTeam;
			}
			else {
				return this.PitchingTeam;
			}
		}
	}
	
	public PlayerData PitcherToUseForUniformTexture {
		get {
			string pitcher = string.Empty;
			
			// Chooses the pitcher ID the same way PitchingTeamUniform chooses the uniform, then
			// resolves it through the shared player list.
			if(this.SimulatePartsOfGame) {
				pitcher = this.VisitingTeam.Pitcher;
			}
			else if((this.Scoreboard.InningHalf == EInningHalf.Top) || (EInningHalf.Start == this.Scoreboard.InningHalf) || (this.Scoreboard.InningHalf == EInningHalf.End)) {
				pitcher = this.HomeTeam.Pitcher;
			}
			else {
				pitcher = this.VisitingTeam.Pitcher;
			}
			
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitcher);
			return playerData;
		}
	}
	
	public UniformData BattingTeamUniform {
		get {
			if(this.SimulatePartsOfGame) {
				return this.HomeTeamUniform;
			}
			if((this.Scoreboard.InningHalf == EInningHalf.Top) || (EInningHalf.Start == this.Scoreboard.InningHalf) || (this.Scoreboard.InningHalf == EInningHalf.End)) {
				return this.VisitingTeamUniform;
			}
			else {
				return this.HomeTeamUniform;
			}
		}
	}
	
	public PlayerData BatterData {
		get {
			// NextBatterSlot indexes BattingOrder directly, so it must lie inside the order's
			// bounds.
			return AppManager.Instance.StorageManager.PlayerDataList.getByID(this.BattingTeam.BattingOrder[this.BattingTeam.NextBatterSlot]);
		}
	}
	
	public PlayerData PlayerOnFirstData {
		get {
			// The scoreboard base IDs use "-1" for an empty base and are passed to getByID
			// unchanged.
			return AppManager.Instance.StorageManager.PlayerDataList.getByID(this.Scoreboard.PlayerOnFirst);
		}
	}
	
	public PlayerData PlayerOnSecondData {
		get {
			return AppManager.Instance.StorageManager.PlayerDataList.getByID(this.Scoreboard.PlayerOnSecond);
		}
	}
	
	public PlayerData PlayerOnThirdData {
		get {
			return AppManager.Instance.StorageManager.PlayerDataList.getByID(this.Scoreboard.PlayerOnThird);
		}
	}
	
	public PlayerData PitcherData {
		get {
			return AppManager.Instance.StorageManager.PlayerDataList.getByID(this.PitchingTeam.Pitcher);
		}
	}

	/// <summary>
	/// Copies identity, colour, timing, inning and flag fields one to one. Only WinnerID and
	/// UserNextTurnID are computed.
	/// </summary>
	public GameMetaData ToMetaData() {	
		GameMetaData metaData = new GameMetaData();
		metaData.ID = this.ID;
		metaData.IsFacebookMatch = this.IsFacebookMatch;
		metaData.HomeTeamFacebookName = this.HomeTeamFacebookName;
		metaData.VisitingTeamFacebookName = this.VisitingTeamFacebookName;
		metaData.VisitingTeamName = this.VisitingTeam.Name;
		metaData.HomeTeamName = this.HomeTeam.Name;

		metaData.VisitingTeamUserID = this.VisitingTeam.UserID;
		metaData.VisitingTeamPrimaryDarkColor = this.VisitingTeamPrimaryDarkColor;
		metaData.VisitingTeamPrimaryLightColor = this.VisitingTeamPrimaryLightColor;
		metaData.HomeTeamPrimaryDarkColor = this.HomeTeamPrimaryDarkColor;
		metaData.HomeTeamPrimaryLightColor = this.HomeTeamPrimaryLightColor;
		metaData.HomeTeamUserID = this.HomeTeam.UserID;

		metaData.Complete = this.Complete;
		metaData.LastUpdatedTime = this.LastUpdatedTime;
		metaData.RestrictGameFromShowingUpInHistoryMenu = this.RestrictGameFromShowingUpInHistoryMenu;
		metaData.ResignedBy = this.ResignedBy;
		metaData.NeedToExpireFor = this.NeedToExpireFor;
		metaData.Matchup = this.Matchup;
		metaData.CompetitionID = this.CompetitionID;
		metaData.DateTimeAutoExpire = this.DateTimeAutoExpire;

		metaData.InningHalf = this.Scoreboard.InningHalf;
		metaData.Inning = this.Scoreboard.Inning;
		
		metaData.VisitingTeamUserDataPostGameUpdate = this.VisitingTeamUserDataPostGameUpdate;
		metaData.HomeTeamUserDataPostGameUpdate = this.HomeTeamUserDataPostGameUpdate;

		metaData.VisitingTeamDivisionRank = this.VisitingTeamDivisionRank;
		metaData.HomeTeamDivisionRank = this.HomeTeamDivisionRank;
		// A resignation decides the winner before the score is checked. If the home user resigned
		// the visitor wins, and any other non-null value gives the win to home.
		if(this.ResignedBy != null) {
			if(this.ResignedBy == this.HomeTeam.UserID) {
				metaData.WinnerID = this.VisitingTeam.UserID;
			}
			else {
				metaData.WinnerID = this.HomeTeam.UserID;
			}
		}
		else {
			// A score only decides the winner once Complete is set. For example, home 5 and
			// visiting 3 with Complete gives the home UserID. A tie or an unfinished game gives an
			// empty string.
			if((this.Scoreboard.HomeTeamScore > this.Scoreboard.VisitingTeamScore) && this.Complete) {
				metaData.WinnerID = this.HomeTeam.UserID;
			}
			else if((this.Scoreboard.VisitingTeamScore > this.Scoreboard.HomeTeamScore) && this.Complete) {
				metaData.WinnerID = this.VisitingTeam.UserID;
			} 
			else {
				metaData.WinnerID = string.Empty;
			}
		}
		
		metaData.UserNextTurnID = this.CalculateUserNextTurnID();
		
		return metaData;
	}
	
	/// <summary>
	/// Any ID other than the home user's, including one that matches neither team, gets the home
	/// user back.
	/// </summary>
	public string OpponentID(string myID) {
		string retVal;
		if(myID == this.HomeTeam.UserID) {
			retVal = this.VisitingTeam.UserID;
		}
		else {
			retVal = this.HomeTeam.UserID;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Uses the same matching as OpponentID but returns the team name.
	/// </summary>
	public string OpponentTeamName(string myID) {
		string retVal;
		if(myID == this.HomeTeam.UserID) {
			retVal = this.VisitingTeam.Name;
		}
		else {
			retVal = this.HomeTeam.Name;
		}
		
		return retVal;
	}
	
	public string CalculateUserNextTurnID() {
		// Simulated games always hand the turn to the home user. Otherwise Start, Top and End give
		// the visitor's turn and Bottom gives the home user's.
		if(this.SimulatePartsOfGame) {
			return this.HomeTeam.UserID;
		}
		else if((EInningHalf.Start == this.Scoreboard.InningHalf) || (this.Scoreboard.InningHalf == EInningHalf.End) || (this.Scoreboard.InningHalf == EInningHalf.Top)) {
			return this.VisitingTeam.UserID;
		}
		else {
			return this.HomeTeam.UserID;
		}
	}

	public string MenOnBaseStringID(){
		string txt = string.Empty;
		// Checks the fullest combinations first so that each runner layout maps to exactly one
		// label. It returns an empty string when the bases are empty.
		if(this.ManOnBase(1) && this.ManOnBase(2) && this.ManOnBase(3)){
			txt = "Bases Loaded";
		}else if(this.ManOnBase(1) && this.ManOnBase(2)){
			txt = "1st and 2nd";
		}else if(this.ManOnBase(2) && this.ManOnBase(3)){
			txt = "2nd and 3rd";
		}else if(this.ManOnBase(1) && this.ManOnBase(3)){
			txt = "1st and 3rd";
		}else if(this.ManOnBase(1)){
			txt = "Man on 1st";
		}else if(this.ManOnBase(2)){
			txt = "Man on 2nd";
		}else if(this.ManOnBase(3)){
			txt = "Man on 3rd";
		}

		return txt;
	}

	/// <summary>
	/// A base counts as occupied when its scoreboard ID is not "-1". Any base number other than 1,
	/// 2 or 3 returns false.
	/// </summary>
	public bool ManOnBase(int ibase){
		if(ibase == 1){
			if(this.Scoreboard.PlayerOnFirst != "-1"){
				return true;
			}else{
				return false;
			}
		}else if(ibase == 2){
			if(this.Scoreboard.PlayerOnSecond != "-1"){
				return true;
			}else{
				return false;
			}
		}else if(ibase == 3){
			if(this.Scoreboard.PlayerOnThird != "-1"){
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	public bool IsYourTurn() {
		// In a finished game it is your turn until you make your post-game update. The exception
		// is when neither side has updated yet and you are the one who resigned.
		if(this.Complete) {
			if(this.HomeTeamUserDataPostGameUpdate && (this.HomeTeam.UserID == AppManager.Instance.StorageManager.UserData.ID)) {
				return false;
			}
			else if(this.VisitingTeamUserDataPostGameUpdate && (this.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID)) {
				return false;
			}
			else if(!this.HomeTeamUserDataPostGameUpdate && !this.VisitingTeamUserDataPostGameUpdate) {
				if((this.ResignedBy != null) && AppManager.Instance.StorageManager.UserData.ID.Equals(this.ResignedBy)) {
					return false;
				}
			}
			
			return true;
		}
		else if(this.CalculateUserNextTurnID().Equals(AppManager.Instance.StorageManager.UserData.ID)) {
			return true;
		}
		else {
			return false;
		}
	}
	
	public bool IsInningInProgress() {
		// Start and End are the gaps between halves, so only Top and Bottom count as in progress.
		if((this.Scoreboard.InningHalf == EInningHalf.Top) || (this.Scoreboard.InningHalf == EInningHalf.Bottom)) {
			return true;
		}
		else {
			return false;
		}
	}
	
	public bool IsGameNowOver() {
		if(this.Complete) {
			return true;
		}
		else if(this.Scoreboard.Inning < 9) {
			return false;
		}
		else {
			if(this.Scoreboard.HomeTeamScore > this.Scoreboard.VisitingTeamScore) {
				// If home leads from the ninth on, the game is over unless it is Top with fewer
				// than three outs. For example, inning 9, Top, 2 outs, 4-2 returns false, while 3
				// outs returns true.
				if((this.Scoreboard.InningHalf != EInningHalf.Top) || (this.Scoreboard.Outs >= 3)) {
					// Game could be over with the Home Team Winning.
					return true;
				}
			}
			else if(this.Scoreboard.VisitingTeamScore > this.Scoreboard.HomeTeamScore) {
				// A visitor lead ends the game at End, or at Bottom once three outs are recorded.
				// A tie never ends it here.
				if((this.Scoreboard.InningHalf == EInningHalf.End) || ((this.Scoreboard.InningHalf == EInningHalf.Bottom) && (this.Scoreboard.Outs >= 3))) {
					// Game could be over with the Visiting Team Winning
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool DidCurrentUserClaimReward() {
		// Any user who is not the home user gets the visiting team's flag.
		if(AppManager.Instance.StorageManager.UserData.ID.Equals(this.HomeTeam.UserID)) {
			return this.HomeTeamUserDataPostGameUpdate;
		}
		else {
			return this.VisitingTeamUserDataPostGameUpdate;
		}
	}
	
	public bool DidCurrentUserWon() {
		bool didUserWin = false;
		
		// Only a finished game can count as a win. If the opponent resigned the current user wins,
		// if the current user resigned they lose, and otherwise the higher score decides.
		if(this.IsGameNowOver()) {
			if(this.IsCurrentUserVisitingTeam()) {
				if(this.ResignedBy != this.VisitingTeam.UserID) {
					if(this.ResignedBy != this.HomeTeam.UserID) {
						if(this.Scoreboard.VisitingTeamScore > this.Scoreboard.HomeTeamScore) {
							didUserWin = true;
						}
					}
					else {
						didUserWin = true;
					}
				}
			}
			else {
				if(this.ResignedBy != this.HomeTeam.UserID) {
					if(this.ResignedBy != this.VisitingTeam.UserID) {
						if(this.Scoreboard.HomeTeamScore > this.Scoreboard.VisitingTeamScore) {
							didUserWin = true;
						}
					}
					else {
						didUserWin = true;
					}
				}
			}
		}

		return didUserWin;
	}
	
	public bool IsCurrentUserVisitingTeam() {
		// Any user who is not the visiting user is treated as home by DidCurrentUserWon.
		if(AppManager.Instance.StorageManager.UserData.ID.Equals(this.VisitingTeam.UserID)) {
			return true;
		}
		else {
			return false;
		}
	}

	public bool IsRematchAllowed() {
		// Unknown, RandomOpponent and Rematch return true; every other matchup type returns false.
		if((this.Matchup == MatchType.Unknown) || (this.Matchup == MatchType.RandomOpponent) || (this.Matchup == MatchType.Rematch)) {
			return true;
		}
		else {
			return false;
		}
	}

	public bool IsStartingPitcherSwapAllowed() {
		bool isAllowed = false;

		// Allowed only in the top half, before the visitor's first-turn update, and once the user
		// has played at least 27 innings. The team's current pitcher must also differ from the
		// user's SP1 roster slot.
		if((this.Scoreboard.InningHalf == EInningHalf.Top) && !this.VisitingTeamUserDataFirstTurnUpdate && (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed >= 27)) {
			if(!this.SimulatePartsOfGame) {
				if(this.VisitingTeam.Pitcher != AppManager.Instance.StorageManager.UserData.RosterData.GetID(ERosterPositionType.SP1)) {
					isAllowed = true;
				}
			}
			else if(this.HomeTeam.Pitcher != AppManager.Instance.StorageManager.UserData.RosterData.GetID(ERosterPositionType.SP1)) {
				isAllowed = true;
			}
		}

		return isAllowed;
	}

	public bool IsHandicapChoiceAllowed() {
		bool isAllowed = false;

		// Only Unknown and Rematch matchups qualify. The side with the larger division rank number
		// may choose, during its own half and before its first-turn update. Equal ranks never
		// allow it.
		if((this.Matchup == MatchType.Unknown) || (this.Matchup == MatchType.Rematch)) {
			if(this.VisitingTeamDivisionRank > this.HomeTeamDivisionRank) {
				if((this.Scoreboard.InningHalf == EInningHalf.Top) && !this.VisitingTeamUserDataFirstTurnUpdate) {
					int numBattingCheckmarks = this.VisitingTeam.HowManyBattingCheckmarksInComparison(this.HomeTeam);
					// The pitcher comparison runs against the active game and passes true here for
					// the visiting side, but false in the home branch.
					int numPitchingCheckmarks = this.VisitingTeam.HowManyStartingPitcherCheckmarksInComparison(AppManager.Instance.ActiveGame, true);
					int numBullpenCheckmarks = this.VisitingTeam.HowManyBullpenCheckmarksInComparion(this.HomeTeam);
					int numUpgradesCheckmarks = this.VisitingTeam.HowManyUpgradeCheckmarksInComparion(this.HomeTeam);
					int totalComparisons = numBattingCheckmarks + numPitchingCheckmarks + numBullpenCheckmarks + numUpgradesCheckmarks;
					// At least one checkmark from the batting, pitching, bullpen or upgrade
					// comparisons enables the choice.
					if(totalComparisons > 0) {
						isAllowed = true;
					}
				}
			}
			else if(this.HomeTeamDivisionRank > this.VisitingTeamDivisionRank) {
				if((this.Scoreboard.InningHalf == EInningHalf.Bottom) && !this.HomeTeamUserDataFirstTurnUpdate) {
					int numBattingCheckmarks = this.HomeTeam.HowManyBattingCheckmarksInComparison(this.VisitingTeam);
					int numPitchingCheckmarks = this.HomeTeam.HowManyStartingPitcherCheckmarksInComparison(AppManager.Instance.ActiveGame, false);
					int numBullpenCheckmarks = this.HomeTeam.HowManyBullpenCheckmarksInComparion(this.VisitingTeam);
					int numUpgradesCheckmarks = this.HomeTeam.HowManyUpgradeCheckmarksInComparion(this.VisitingTeam);
					int totalComparisons = numBattingCheckmarks + numPitchingCheckmarks + numBullpenCheckmarks + numUpgradesCheckmarks;
					if(totalComparisons > 0) {
						isAllowed = true;
					}
				}
			}
		}

		return isAllowed;
	}

	public bool IsPrimeEventBattingBoostChoiceAllowed() {
		bool isAllowed = false;
		
		// Only prime-event simulations qualify, and only until the home side's first-turn update.
		if(this.Matchup == MatchType.PrimeEventSimulation) {
			if(!this.HomeTeamUserDataFirstTurnUpdate) {
				isAllowed = true;
			}
		}
		
		return isAllowed;
	}

	public bool IsAutoMatchupScreenAppropriate() {
		bool isAppropriate = false;

		// The side that is batting must not have made its first-turn update yet, and the user must
		// have at least 27 innings played.
		if(    ((this.Scoreboard.InningHalf == EInningHalf.Top) && !this.VisitingTeamUserDataFirstTurnUpdate)
		    || ((this.Scoreboard.InningHalf == EInningHalf.Bottom) && !this.HomeTeamUserDataFirstTurnUpdate) ) {
			if(AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed >= 27) {
				isAppropriate = true;
			}
		}

		return isAppropriate;
	}

    public void UpdateEndOfGamePlayerStatsForGivenGame()
    { 
		TeamData curTeamData = this.VisitingTeam;
		DictionaryOfStats curPlayerStats = curTeamData.PlayerStats;

		// Wins, Losses, and Saves
		if (curTeamData.PotentialWinningPitcher != "-1") {
			curPlayerStats.AddTo(curTeamData.PotentialWinningPitcher, EStats.Wins, 1);
		}
		if (curTeamData.PotentialLosingPitcher != "-1") {
            curPlayerStats.AddTo(curTeamData.PotentialLosingPitcher, EStats.Losses, 1);
		}
		if (curTeamData.PotentialSavePitcher != "-1") {
			curPlayerStats.AddTo(curTeamData.PotentialSavePitcher, EStats.Saves, 1);
			curTeamData.TeamStats.AddTo(EStats.Saves, 1);
		}

		// Visiting team is processed with false and the home team below with true. That flag
		// decides which score counts as the opponent's for shutouts.
		this.AwardCompleteGameQualityStartAndShutoutsStatsToTeamAndPlayer (curTeamData, curPlayerStats, false);

		// Wins, Losses, and Saves
		curTeamData = this.HomeTeam;
		curPlayerStats = curTeamData.PlayerStats;
		if (curTeamData.PotentialWinningPitcher != "-1") {
			curPlayerStats.AddTo(curTeamData.PotentialWinningPitcher, EStats.Wins, 1);
		}
		if (curTeamData.PotentialLosingPitcher != "-1") {
            curPlayerStats.AddTo(curTeamData.PotentialLosingPitcher, EStats.Losses, 1);
		}
		if (curTeamData.PotentialSavePitcher != "-1") {
			curPlayerStats.AddTo(curTeamData.PotentialSavePitcher, EStats.Saves, 1);
			curTeamData.TeamStats.AddTo(EStats.Saves, 1);
		}

		this.AwardCompleteGameQualityStartAndShutoutsStatsToTeamAndPlayer (curTeamData, curPlayerStats, true);
    }

	private void AwardCompleteGameQualityStartAndShutoutsStatsToTeamAndPlayer(TeamData teamData, DictionaryOfStats playerStats, bool bHomeTeam) {
        if (this.ShortGameLength || this.QuickBonusGameLength)
            return;

		// Cycle through the team's players. Finding only the one that started.
		int nGamesStarted, nOutsPitched, nTeamOutsPitched, nEarnedRuns;

        // Handles only the first player found with a game started; the break below stops the loop
        // there.
        foreach(string curPlayerID in playerStats.Items.Keys) {
			nGamesStarted = playerStats.Get(curPlayerID, EStats.GamesStarted);
			if (nGamesStarted > 0) {
				// This pitcher started. See if they deserve a CompleteGame stat.
                nOutsPitched = playerStats.Get(curPlayerID, EStats.OutsPitched);
				nTeamOutsPitched = teamData.TeamStats.Get(EStats.OutsPitched);
				// A complete game needs the starter to have pitched every team out, with at least
				// 24 team outs. For example, 27 of 27 qualifies, but 27 of 23 does not.
				if (nOutsPitched >= nTeamOutsPitched && (nTeamOutsPitched >= 24)) {
					playerStats.AddTo(curPlayerID, EStats.CompleteGames, 1);
					teamData.TeamStats.AddTo(EStats.CompleteGames, 1);
				}

				// Can we add shutouts?
				bool bEarnedShutout = false;
				if (bHomeTeam) {
					if (this.Scoreboard.VisitingTeamScore == 0)
						bEarnedShutout = true;
				} else {
					if (this.Scoreboard.HomeTeamScore == 0)
						bEarnedShutout = true;
				}

				if (bEarnedShutout) {
					// The player shutout needs exactly one CompleteGames on record after the step
					// above. The team shutout only needs 24 or more team outs.
					if (playerStats.Get (curPlayerID, EStats.CompleteGames) == 1) {
						playerStats.AddTo(curPlayerID, EStats.Shutouts, 1);
					}

					if (nTeamOutsPitched >= 24) {
						teamData.TeamStats.AddTo(EStats.Shutouts, 1);
					}
				}

				// Add quality start?
				nEarnedRuns = playerStats.Get(curPlayerID, EStats.EarnedRuns);
				// A quality start needs at most 3 earned runs and at least 18 outs, which is six
				// innings.
				if ((nEarnedRuns <= 3) && (nOutsPitched >= 18)) {
					playerStats.AddTo(curPlayerID, EStats.QualityStarts, 1);
					teamData.TeamStats.AddTo(EStats.QualityStarts, 1);
				}

				break;
			}
		}
	}

}
