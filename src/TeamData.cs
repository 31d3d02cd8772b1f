using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One side of a match as saved in GameData: the roster copied at game creation, the lineup and
/// pitcher in use, the substitutions made, the decisions pending for the pitchers and the stats
/// of this game. "-1" marks an empty entry in the player-id fields and arrays.
/// </summary>
[Serializable]
[XmlTypeAttribute("TeamData")]
public class TeamData
{
	/// <summary>
	/// A comparison's checkmarks run from -40 (the other team is far better) to +40 (this team is
	/// far better): 40 times the difference of the two teams' shares of the best possible score.
	/// </summary>
	private const float CheckmarksForFullLead = 40f;

	public TeamData() {
		TeamStats = new Stats();
		PlayerStats = new DictionaryOfStats();
	}

	[XmlAttributeAttribute("UserID")]
	public string UserID { get; set; }

	[XmlAttributeAttribute("Name")]
	public string Name { get; set; }

	[XmlElementAttribute("RosterData")]
	public RosterData RosterData { get; set; }

	[XmlElementAttribute("UpgradesOwned")]
	public UpgradesOwned UpgradesOwned { get; set; }

	[XmlElementAttribute("Gameplan")]
	public Gameplan Gameplan { get; set; }

	/// <summary>
	/// Franchise players that took a roster slot for this game.
	/// </summary>
	[XmlArrayAttribute("FranchisePlayersInGame")]
	public List<string> FranchisePlayersInGame { get; set; }

	/// <summary>
	/// Null or empty when the team bats without a boost.
	/// </summary>
	[XmlAttributeAttribute("BattingBoostID")]
	public string BattingBoostID { get; set; }

	/// <summary>
	/// The nine batters in batting order; NextBatterSlot indexes it.
	/// </summary>
	[XmlArrayAttribute("BattingOrder")]
	public string[] BattingOrder { get; set; }

	[XmlAttributeAttribute("NextBatterSlot")]
	public int NextBatterSlot { get; set; }

	[XmlAttributeAttribute("Pitcher")]
	public string Pitcher { get; set; }

	[XmlAttributeAttribute("CurrentPitcherInningsPitched")]
	public int CurrentPitcherInningsPitched { get; set; }

	[XmlAttributeAttribute("CurrentPitcherRunsAllowed")]
	public int CurrentPitcherRunsAllowed { get; set; }

	/// <summary>
	/// Box-score order: twelve batter entries (the starters, then the subs as they come in) and
	/// six pitcher entries, the starter first.
	/// </summary>
	[XmlArrayAttribute("BoxScoreOrderBatters")]
	public string[] BoxScoreOrderBatters { get; set; }

	[XmlArrayAttribute("BoxScoreOrderPitchers")]
	public string[] BoxScoreOrderPitchers { get; set; }

	/// <summary>
	/// Null until the first substitution or pitching change of the game.
	/// </summary>
	[XmlArrayAttribute("UsedSubs")]
	public string[] UsedSubs { get; set; }

	[XmlArrayAttribute("UsedPitchers")]
	public string[] UsedPitchers { get; set; }

	[XmlAttributeAttribute("PotentialWinningPitcher")]
	public string PotentialWinningPitcher { get; set; }

	[XmlAttributeAttribute("PotentialLosingPitcher")]
	public string PotentialLosingPitcher { get; set; }

	[XmlAttributeAttribute("PotentialSavePitcher")]
	public string PotentialSavePitcher { get; set; }

	/// <summary>
	/// Credits the simulation hands out to keep the team's walk and strikeout rates near their
	/// expected values.
	/// </summary>
	[XmlAttributeAttribute("BattingWalkCredits")]
	public int BattingWalkCredits { get; set; }

	[XmlAttributeAttribute("BattingStrikeoutCredits")]
	public int BattingStrikeoutCredits { get; set; }

	/// <summary>
	/// This game's stats only; they are added to the user's all-time stats after the game.
	/// </summary>
	[XmlElementAttribute("TeamStats")]
	public Stats TeamStats { get; set; }

	[XmlElementAttribute("PlayerStats")]
	public DictionaryOfStats PlayerStats { get; set; }

	// Comparisons with the opposing team, for the match-up bars.

	public int HowManyBattingCheckmarksInComparison(TeamData otherTeam) {
		return Checkmarks(RosterData.GetHittingRatingCheckmarksPctOfMaxScore() - otherTeam.RosterData.GetHittingRatingCheckmarksPctOfMaxScore());
	}

	public int HowManyPowerCheckmarksInComparison(TeamData otherTeam) {
		return Checkmarks(RosterData.GetPowerRatingCheckmarksPctOfMaxScore() - otherTeam.RosterData.GetPowerRatingCheckmarksPctOfMaxScore());
	}

	/// <summary>
	/// Compares this team's pitcher with the one the other side of the game has on the mound.
	/// </summary>
	public int HowManyStartingPitcherCheckmarksInComparison(GameData gameData, bool bThisIsVisitingTeam) {
		TeamData otherTeam = bThisIsVisitingTeam ? gameData.HomeTeam : gameData.VisitingTeam;
		return Checkmarks(GetStartingPitcherShare(otherTeam));
	}

	public int HowManyBullpenCheckmarksInComparion(TeamData otherTeam) {
		return Checkmarks(RosterData.GetBullpenRatingCheckmarksPctOfMaxScore() - otherTeam.RosterData.GetBullpenRatingCheckmarksPctOfMaxScore());
	}

	public int HowManyUpgradeCheckmarksInComparion(TeamData otherTeam) {
		return Checkmarks(GetUpgradeShare() - otherTeam.GetUpgradeShare());
	}

	/// <summary>
	/// The average of the hitting, power, starting pitcher, bullpen and upgrade comparisons, on the
	/// same -40 to +40 scale.
	/// </summary>
	public int HowManyOverallCheckmarksInComparison(TeamData otherTeam) {
		float fShareDifference = RosterData.GetHittingRatingCheckmarksPctOfMaxScore() - otherTeam.RosterData.GetHittingRatingCheckmarksPctOfMaxScore();
		fShareDifference += RosterData.GetPowerRatingCheckmarksPctOfMaxScore() - otherTeam.RosterData.GetPowerRatingCheckmarksPctOfMaxScore();
		fShareDifference += GetStartingPitcherShare(otherTeam);
		fShareDifference += RosterData.GetBullpenRatingCheckmarksPctOfMaxScore() - otherTeam.RosterData.GetBullpenRatingCheckmarksPctOfMaxScore();
		fShareDifference += GetUpgradeShare() - otherTeam.GetUpgradeShare();
		return Checkmarks(fShareDifference / 5f);
	}

	private float GetStartingPitcherShare(TeamData otherTeam) {
		return RosterData.GetStartingPitcherCheckmarkPctOfMaxScore(Pitcher) - otherTeam.RosterData.GetStartingPitcherCheckmarkPctOfMaxScore(otherTeam.Pitcher);
	}

	/// <summary>
	/// Levels of all upgrade categories as a share of every category at the maximum level.
	/// </summary>
	private float GetUpgradeShare() {
		int iMaxLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel();
		Array categories = Enum.GetValues(typeof(EUpgradeCategory));
		if (UpgradesOwned == null || iMaxLevel <= 0) {
			return 0f;
		}

		int iTotalLevels = 0;
		foreach (EUpgradeCategory category in categories) {
			iTotalLevels += UpgradesOwned.GetUpgradeLevel(category);
		}
		return (float)iTotalLevels / (iMaxLevel * categories.Length);
	}

	private static int Checkmarks(float fShareDifference) {
		return (int)Math.Round(fShareDifference * CheckmarksForFullLead);
	}
}
