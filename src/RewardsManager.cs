using UnityEngine;

/// <summary>
/// Rolls end-of-game and championship prizes from the Configuration's reward tables. An
/// EndOfGameRewardPayoffMapping names, for a match type and division, the RewardPayoffTable used
/// for a win, for a loss and for each of the three division championship prizes; the table's
/// chances then pick the prize. RewardType.Nothing means no prize, and the out ID is the draft pick
/// ID, the consumable category or the mystery box ID that RewardData expects.
/// </summary>
public class RewardsManager
{
	public const string DRAFT_PICK_ID_NUMBER_ONE = "NumberOneDraftPick";
	public const string DRAFT_PICK_ID_FIRST_ROUND = "FirstRoundDraftPick";
	public const string DRAFT_PICK_ID_SECOND_ROUND = "SecondRoundDraftPick";
	public const string DRAFT_PICK_ID_LATE_ROUND = "LateRoundDraftPick";

	public RewardsManager()
	{
	}

	/// <summary>
	/// Every match type with a mapping in the configuration pays out; league, tournament and prime
	/// event games also pay from their own configs.
	/// </summary>
	public bool DoesGameTypeHaveRewards(MatchType matchType)
	{
		if (matchType == MatchType.LeagueSimulation || matchType == MatchType.TournamentSimulation || matchType == MatchType.PrimeEventSimulation)
		{
			return true;
		}
		return FindMapping(matchType, -1) != null;
	}

	/// <summary>
	/// The local user's division picks the mapping: the visiting rank when the user is the
	/// visitor, the home rank otherwise.
	/// </summary>
	public RewardType GetRewardForEndOfGame(bool bUserWon, MatchType matchType, int iVisitingTeamDivisionRank, int iHomeTeamDivisionRank, out int iQuantity, out string strID)
	{
		int iDivisionRank = iHomeTeamDivisionRank;
		if (AppManager.Instance.ActiveGame != null && AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam())
		{
			iDivisionRank = iVisitingTeamDivisionRank;
		}
		EndOfGameRewardPayoffMapping mapping = FindMapping(matchType, iDivisionRank);
		if (mapping == null)
		{
			iQuantity = 0;
			strID = string.Empty;
			return RewardType.Nothing;
		}
		return RollTable(bUserWon ? mapping.WinMapping : mapping.LossMapping, out iQuantity, out strID);
	}

	/// <summary>
	/// None when the table is missing or the roll gives nothing, so the caller can fall back to the
	/// generic end-of-game prize.
	/// </summary>
	public RewardType GetRewardForEndOfLeagueTourneyOrPrimeEventGame(bool bUserWon, int iWinMapping, int iLossMapping, out int iQuantity, out string strID)
	{
		return RollTable(bUserWon ? iWinMapping : iLossMapping, out iQuantity, out strID);
	}

	/// <summary>
	/// Rolls prize slot 1 to 3 of the championship of the user's current division.
	/// </summary>
	public RewardType GetRewardForProgressionChampionshipWin(int iSlot, out int iQuantity, out string strID)
	{
		int iDivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
		return RollTable(GetChampionshipMapping(iDivisionRank, iSlot), out iQuantity, out strID);
	}

	/// <summary>
	/// The prize to display for a division's championship slot: the table's most likely prize, so
	/// screens show the same thing every time.
	/// </summary>
	public RewardType GetRewardToShowForProgressionDivisionChampionshipWin(int iDivisionRank, int iSlot, out int iQuantity, out string strID)
	{
		RewardPayoffTable table = GetTable(GetChampionshipMapping(iDivisionRank, iSlot));
		float[] chances = GetChances(table);
		int iBest = -1;
		for (int i = 0; i < chances.Length; i++)
		{
			if (chances[i] > 0f && (iBest == -1 || chances[i] > chances[iBest]))
			{
				iBest = i;
			}
		}
		return MakeReward(table, iBest, out iQuantity, out strID);
	}

	/// <summary>
	/// The item ID a reward is stored under: the draft pick ID, the consumable category, or the
	/// type's name for currency and mystery boxes.
	/// </summary>
	public static string GetInternalNameForRewardType(RewardType rewardType)
	{
		switch (rewardType)
		{
		case RewardType.Number1DraftPick: return DRAFT_PICK_ID_NUMBER_ONE;
		case RewardType.FirstRoundDraftPick: return DRAFT_PICK_ID_FIRST_ROUND;
		case RewardType.SecondRoundDraftPick: return DRAFT_PICK_ID_SECOND_ROUND;
		case RewardType.LateRoundDraftPick: return DRAFT_PICK_ID_LATE_ROUND;
		case RewardType.EnergyBar: return "Energy Bar";
		case RewardType.BonusGame: return "Bonus Game";
		case RewardType.IceWrap: return "Ice Wrap";
		case RewardType.FranchisePlayerCoin: return "Franchise Player Coin";
		case RewardType.GreenRing: return Consumable.CONSUMABLE_CATEGORY_GREEN_RING;
		case RewardType.BlueRing: return Consumable.CONSUMABLE_CATEGORY_BLUE_RING;
		case RewardType.PurpleRing: return Consumable.CONSUMABLE_CATEGORY_PURPLE_RING;
		default: return rewardType.ToString();
		}
	}

	/// <summary>
	/// The kind of item a reward is, for analytics.
	/// </summary>
	public static string GetInternalCategoryNameForRewardType(RewardType rewardType)
	{
		switch (rewardType)
		{
		case RewardType.SoftCurrency:
		case RewardType.HardCurrency:
			return "Currency";
		case RewardType.Number1DraftPick:
		case RewardType.FirstRoundDraftPick:
		case RewardType.SecondRoundDraftPick:
		case RewardType.LateRoundDraftPick:
			return "Draft Pick";
		case RewardType.MysteryBox:
			return "Mystery Box";
		case RewardType.EnergyBar:
		case RewardType.BonusGame:
		case RewardType.IceWrap:
		case RewardType.FranchisePlayerCoin:
		case RewardType.GreenRing:
		case RewardType.BlueRing:
		case RewardType.PurpleRing:
			return "Consumable";
		default:
			return "Nothing";
		}
	}

	/// <summary>
	/// A mapping for the exact division wins over one for any division (rank 0). A rank of -1
	/// accepts any mapping of the match type.
	/// </summary>
	private EndOfGameRewardPayoffMapping FindMapping(MatchType matchType, int iDivisionRank)
	{
		Configuration config = AppManager.Instance.StorageManager.Configuration;
		if (config == null || config.EndOfGameRewardPayoffMappings == null || config.EndOfGameRewardPayoffMappings.Items == null)
		{
			return null;
		}
		EndOfGameRewardPayoffMapping anyDivision = null;
		foreach (EndOfGameRewardPayoffMapping mapping in config.EndOfGameRewardPayoffMappings.Items)
		{
			if (mapping.MatchType != matchType)
			{
				continue;
			}
			if (iDivisionRank == -1 || mapping.DivisionRank == iDivisionRank)
			{
				return mapping;
			}
			if (mapping.DivisionRank == 0)
			{
				anyDivision = mapping;
			}
		}
		return anyDivision;
	}

	/// <summary>
	/// Division championships are the playoffs, so their prizes sit on the playoff mappings.
	/// </summary>
	private int GetChampionshipMapping(int iDivisionRank, int iSlot)
	{
		EndOfGameRewardPayoffMapping mapping = FindMapping(MatchType.PlayoffSimulation, iDivisionRank);
		if (mapping == null)
		{
			return -1;
		}
		switch (iSlot)
		{
		case 1: return mapping.ChampionshipMapping1;
		case 2: return mapping.ChampionshipMapping2;
		case 3: return mapping.ChampionshipMapping3;
		default: return -1;
		}
	}

	private RewardPayoffTable GetTable(int iMapping)
	{
		Configuration config = AppManager.Instance.StorageManager.Configuration;
		if (config == null || config.RewardPayoffTables == null || config.RewardPayoffTables.Items == null)
		{
			return null;
		}
		return config.RewardPayoffTables.getByMapping(iMapping);
	}

	/// <summary>
	/// Chances in the order MakeReward reads them; index 0 is nothing.
	/// </summary>
	private static float[] GetChances(RewardPayoffTable table)
	{
		if (table == null)
		{
			return new float[0];
		}
		return new float[] {
			table.ChanceNothing,
			table.ChanceLowSoftCurrency, table.ChanceHighSoftCurrency,
			table.ChanceLowHardCurrency, table.ChanceHighHardCurrency,
			table.ChanceMysteryBox,
			table.ChanceLateRoundDraftPick, table.ChanceSecondRoundDraftPick, table.ChanceFirstRoundDraftPick, table.ChanceNumberOneDraftPick,
			table.ChanceEnergyBar, table.ChanceBonusGame, table.ChanceIceWrap, table.ChanceFranchisePlayerCoin,
			table.ChanceGreenRing, table.ChanceBlueRing, table.ChancePurpleRing,
		};
	}

	/// <summary>
	/// Picks one entry with probability in proportion to its chance; the chances need not add up
	/// to 1.
	/// </summary>
	private RewardType RollTable(int iMapping, out int iQuantity, out string strID)
	{
		RewardPayoffTable table = GetTable(iMapping);
		float[] chances = GetChances(table);
		float fTotal = 0f;
		for (int i = 0; i < chances.Length; i++)
		{
			fTotal += chances[i];
		}
		int iChosen = -1;
		if (fTotal > 0f)
		{
			float fRoll = Random.Range(0f, fTotal);
			for (int i = 0; i < chances.Length; i++)
			{
				if (chances[i] <= 0f)
				{
					continue;
				}
				iChosen = i;
				fRoll -= chances[i];
				if (fRoll <= 0f)
				{
					break;
				}
			}
		}
		return MakeReward(table, iChosen, out iQuantity, out strID);
	}

	private static RewardType MakeReward(RewardPayoffTable table, int iIndex, out int iQuantity, out string strID)
	{
		iQuantity = 1;
		strID = string.Empty;
		RewardType rewardType;
		switch (iIndex)
		{
		case 1: rewardType = RewardType.SoftCurrency; iQuantity = table.LowSoftCurrencyAmount; break;
		case 2: rewardType = RewardType.SoftCurrency; iQuantity = table.HighSoftCurrencyAmount; break;
		case 3: rewardType = RewardType.HardCurrency; iQuantity = table.LowHardCurrencyAmount; break;
		case 4: rewardType = RewardType.HardCurrency; iQuantity = table.HighHardCurrencyAmount; break;
		case 5: rewardType = RewardType.MysteryBox; strID = table.MysteryBoxID; break;
		case 6: rewardType = RewardType.LateRoundDraftPick; break;
		case 7: rewardType = RewardType.SecondRoundDraftPick; break;
		case 8: rewardType = RewardType.FirstRoundDraftPick; break;
		case 9: rewardType = RewardType.Number1DraftPick; break;
		case 10: rewardType = RewardType.EnergyBar; break;
		case 11: rewardType = RewardType.BonusGame; break;
		case 12: rewardType = RewardType.IceWrap; break;
		case 13: rewardType = RewardType.FranchisePlayerCoin; break;
		case 14: rewardType = RewardType.GreenRing; iQuantity = table.GreenRingAmount; break;
		case 15: rewardType = RewardType.BlueRing; iQuantity = table.BlueRingAmount; break;
		case 16: rewardType = RewardType.PurpleRing; iQuantity = table.PurpleRingAmount; break;
		default:
			iQuantity = 0;
			return RewardType.Nothing;
		}
		if (rewardType != RewardType.SoftCurrency && rewardType != RewardType.HardCurrency && rewardType != RewardType.MysteryBox)
		{
			strID = GetInternalNameForRewardType(rewardType);
		}
		// Rings always come at least one at a time.
		if (iQuantity < 1 && rewardType != RewardType.SoftCurrency && rewardType != RewardType.HardCurrency)
		{
			iQuantity = 1;
		}
		return rewardType;
	}
}
