/*
 * Static factories that turn sections of UserData into named PlayerAttribute entries for
 * Telbeto.SetAttributes. Each name is the ToString of an ETelbeToPlayerAttributeKey member, and
 * most values are the section's ToXML output. The value is captured at call time, so callers must
 * finish changing UserData before building the attribute. Actions gather several of these into one
 * list and send them in a single request.
 */
using UnityEngine;

using zenmetor.Telbeto;

public class TelbeToAttribute
{
	/// <summary>
	/// Instances hold nothing; every member is static.
	/// </summary>
	public TelbeToAttribute ()
	{

	}

	public static PlayerAttribute LeaderboardRewardsClaimedAttribute( UserData _userData )
	{
		// Renaming a key enum member changes the stored attribute name, so data saved under the
		// old name is no longer addressed by this method.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.LeaderboardRewardsClaimed.ToString(), value = _userData.LeaderboardRewardsClaimed.ToXML() };
	}

	public static PlayerAttribute UniformsOwnedAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UniformsOwned.ToString(), value = _userData.UniformsOwned.ToXML() };
	}

	public static PlayerAttribute DraftPicksOwnedAttribute( UserData _userData )
	{
		// Serializes the whole owned list, not only the recent changes.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.DraftPicksOwned.ToString(), value = _userData.DraftPicksOwned.ToXML() };
	}

	public static PlayerAttribute MysteryBoxesOwnedAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.MysteryBoxesOwned.ToString(), value = _userData.MysteryBoxesOwned.ToXML() };
	}

	public static PlayerAttribute ActiveUniformAttribute( UserData _userData )
	{
		// The uniform ID is stored as it is, without XML serialization.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.ActiveUniformID.ToString(), value = _userData.ActiveUniformID };
	}

	public static PlayerAttribute RosterAttribute(UserData _userData)
	{
		// The value comes from RosterData and the key is Roster.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.Roster.ToString(), value = _userData.RosterData.ToXML() };
	}

	public static PlayerAttribute FreeAgentAttribute(UserData _userData)
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.FreeAgentData.ToString(), value = _userData.FreeAgentData.ToXML() };
	}

	public static PlayerAttribute InactivePlayersAttribute(UserData _userData)
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.InactivePlayers.ToString(), value = _userData.InactivePlayers.ToXML() };
	}

	public static PlayerAttribute FranchiseRosterDataAttribute(UserData _userData)
	{
		// Produces the same name and value as FranchiseRosterAttribute below.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString(), value = _userData.FranchiseRosterData.ToXML() };
	}

	public static PlayerAttribute BracketTournamentDataAttribute(UserData _userData)
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.BracketTournamentData.ToString(), value = _userData.BracketTournamentData.ToXML() };
	}

	public static PlayerAttribute InitializedAttribute()
	{
		// Takes no user data; the value is the constant true.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.TelbetoInitialized.ToString(), value = true };
	}

	public static PlayerAttribute UserStatDataAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserStatData.ToString(), value = _userData.UserStatData.ToXML() };
	}

	public static PlayerAttribute UserHasMonetizedAttribute( UserData _userData )
	{
		// Stores the HasMonetizedCount number directly.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserHasMonetized.ToString(), value = _userData.HasMonetizedCount};
	}

	public static PlayerAttribute AmountUserHasSpentInIAPInCents( UserData _userData )
	{
		// The key is AmountUserHasSpentInIAP and the value is the raw cents amount.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.AmountUserHasSpentInIAP.ToString(), value = _userData.IAPAmountSpentInCents};
	}

	public static PlayerAttribute UserProgressionDataAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserProgressionData.ToString(), value = _userData.UserProgressionData.ToXML() };
	}

	public static PlayerAttribute UserAchievementDataAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserAchievementData.ToString(), value = _userData.UserAchievementData.ToXML() };
	}

	public static PlayerAttribute AgainstTeamStatsAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.AgainstTeamStats.ToString(), value = _userData.AgainstTeamStats.ToXML() };
	}

	public static PlayerAttribute ForTeamStatsAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.ForTeamStats.ToString(), value = _userData.ForTeamStats.ToXML() };
	}

	public static PlayerAttribute PlayerStatsAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.PlayerStats.ToString(), value = _userData.PlayerStats.ToXML() };
	}

	public static PlayerAttribute PitcherRotationAttribute( UserData _userData )
	{
		// The method and key names differ: the key is PitchingRotationData.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.PitchingRotationData.ToString(), value = _userData.PitchingRotationData.ToXML() };
	}

	public static PlayerAttribute UpgradesAttribute( UserData _userData )
	{
		// The upgrade action builds this after SetUpgradeLevel, so it carries the new level.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UpgradesOwned.ToString (), value = _userData.UpgradesOwned.ToXML() };
	}

	public static PlayerAttribute GameplanAttribute( UserData _userData )
	{
		// Reads UserData.Gameplan and stores it under GameplanData.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.GameplanData.ToString (), value = _userData.Gameplan.ToXML() };
	}

	public static PlayerAttribute ConsumablesAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.ConsumablesOwned.ToString (), value = _userData.ConsumablesOwned.ToXML() };
	}

	public static PlayerAttribute ABTestGroupsAttribute( UserData _userData )
	{
		// The value comes from UserABTestGroups.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.ABTestGroups.ToString (), value = _userData.UserABTestGroups.ToXML() };
	}

	public static PlayerAttribute MiscUserDataAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.MiscUserData.ToString (), value = _userData.MiscUserData.ToXML() };
	}

	public static PlayerAttribute SaveUserTieredSpendingDataAttribute( UserData _userData )
	{
		// The key name itself starts with Save.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.SaveUserTieredSpendingData.ToString (), value = _userData.UserTieredSpendingData.ToXML() };
	}

	public static PlayerAttribute FranchiseRosterAttribute( UserData _userData )
	{
		// Uses the same key as FranchiseRosterDataAttribute, so either one saves the franchise
		// roster.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString (), value = _userData.FranchiseRosterData.ToXML() };
	}

	public static PlayerAttribute EnergyDataAttribute( UserData _userData )
	{
		// The key is UserEnergyData and the value is EnergyData.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserEnergyData.ToString (), value = _userData.EnergyData.ToXML() };
	}

	public static PlayerAttribute PrimeEventDataAttribute( UserData _userData )
	{
		// The key is UserPrimeEventData and the value is PrimeEventData.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserPrimeEventData.ToString (), value = _userData.PrimeEventData.ToXML() };
	}

	public static PlayerAttribute UserDailyChallengeDataAttribute( UserData _userData )
	{
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.UserDailyChallengeData.ToString (), value = _userData.UserDailyChallengeData.ToXML() };
	}

	public static PlayerAttribute FBBusinessTokenAttribute( UserData _userData )
	{
		// The token string is stored as it is, without XML serialization.
		return new PlayerAttribute(){ name = ETelbeToPlayerAttributeKey.FBBusinessToken.ToString (), value = _userData.FBBusinessToken };
	}
}
