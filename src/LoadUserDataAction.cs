/*
 * Loads every attribute stored for the logged-in player from the Telbeto backend and copies each
 * known one into the shared UserData. Start checks the login and sends a single GetAllAttributes
 * request. OnLoadUserData walks the returned attributes and matches each name against the
 * ETelbeToPlayerAttributeKey enum names. Most values are XML deserialized into their data types,
 * and a few are stored as raw strings or longs. On success the action finishes before the callback
 * gets true. On failure, or with no login, it terminates and the callback gets false.
 */
using UnityEngine;
using System;

using zenmetor.Telbeto;

public class LoadUserDataAction : GameAction
{
	private System.Action<bool> _callback;

	public LoadUserDataAction(System.Action<bool> callback)
	{
		_callback = callback;
	}

	public override void Start()
	{
		base.Start();
		
		// No request is made on this path, so the callback is invoked directly; otherwise the
		// caller would never hear back.
		if (Telbeto.Instance.loginType == LoginType.NONE)
		{
			Terminate();

			if (_callback != null) {
				_callback(false);
			}
			return;
		}

		// The reply is handled asynchronously in OnLoadUserData, and the callback is not called
		// until it arrives.
		Telbeto.Instance.GetAllAttributes (
			Telbeto.Instance.playerInfo.playerId,
			OnLoadUserData,
			20);
	}

	private void OnLoadUserData (GetAllAttributesMessage message)
	{
		if (message.response.status == ResponseCode.OK)
		{
			// ID and Name come from the current login, not from stored attributes. They are set
			// even when the attribute list is empty.
			AppManager.Instance.StorageManager.UserData.ID = Telbeto.Instance.playerInfo.playerId;
			AppManager.Instance.StorageManager.UserData.Name = Telbeto.Instance.playerInfo.nickName;

			// Attributes absent from the reply leave the matching UserData fields at their
			// previous values, and names that match no branch are ignored. If a name appears
			// twice, the later value wins.
			foreach(var attr in message.response.attributes) {
				Debug.Log ("Loading attribute: " + attr.name + " | pa.value: " + attr.value);

				// Each key is compared by its enum name as a string, so renaming an enum member
				// changes which stored attribute it reads.
				if (attr.name == ETelbeToPlayerAttributeKey.Roster.ToString()) {					
					AppManager.Instance.StorageManager.UserData.RosterData = Serializable<RosterData>.FromXML (attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UserHasMonetized.ToString()) {
					// This is an unboxing cast, so the value must already be a boxed long.
					// Anything else throws InvalidCastException and stops the loop.
					AppManager.Instance.StorageManager.UserData.HasMonetizedCount = (long)attr.value;					
				} else if (attr.name == ETelbeToPlayerAttributeKey.AmountUserHasSpentInIAP.ToString()) {
					AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents = (long)attr.value;
				} else if (attr.name == ETelbeToPlayerAttributeKey.InactivePlayers.ToString()) {
					AppManager.Instance.StorageManager.UserData.InactivePlayers = Serializable<InactivePlayers>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.DraftPicksOwned.ToString()) {
					AppManager.Instance.StorageManager.UserData.DraftPicksOwned = Serializable<DraftPicksOwned>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.MysteryBoxesOwned.ToString()) {
					AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned = Serializable<MysteryBoxesOwned>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UniformsOwned.ToString()) {
					AppManager.Instance.StorageManager.UserData.UniformsOwned = Serializable<UniformsOwned>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.ActiveUniformID.ToString()) {
					// Stored as the raw string rather than as parsed XML.
					AppManager.Instance.StorageManager.UserData.ActiveUniformID = attr.value.ToString();
				} else if (attr.name == ETelbeToPlayerAttributeKey.ConsumablesOwned.ToString()) {
					AppManager.Instance.StorageManager.UserData.ConsumablesOwned = Serializable<ConsumablesOwned>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UserStatData.ToString()) {
					AppManager.Instance.StorageManager.UserData.UserStatData = Serializable<UserStatData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.AgainstTeamStats.ToString()) {
					// AgainstTeamStats and ForTeamStats share the Stats type but fill separate
					// fields.
					AppManager.Instance.StorageManager.UserData.AgainstTeamStats = Serializable<Stats>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.FreeAgentData.ToString()) {
					AppManager.Instance.StorageManager.UserData.FreeAgentData = Serializable<FreeAgentData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.ForTeamStats.ToString()) {
					AppManager.Instance.StorageManager.UserData.ForTeamStats = Serializable<Stats>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UserProgressionData.ToString()) {
					AppManager.Instance.StorageManager.UserData.UserProgressionData = Serializable<UserProgressionData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UserAchievementData.ToString()) {
					AppManager.Instance.StorageManager.UserData.UserAchievementData = Serializable<UserAchievementData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.PlayerStats.ToString()) {
					AppManager.Instance.StorageManager.UserData.PlayerStats = Serializable<DictionaryOfStats>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.TelbetoInitialized.ToString()) {
					// True only when the value's text is exactly "True", the bool.ToString form.
					// Any other text, such as "true" or "1", gives false.
					AppManager.Instance.StorageManager.UserData.TelbetoInitialized = attr.value.ToString() == true.ToString ();
				} else if (attr.name == ETelbeToPlayerAttributeKey.PitchingRotationData.ToString()) {
					AppManager.Instance.StorageManager.UserData.PitchingRotationData = Serializable<PitchingRotationData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UpgradesOwned.ToString()) {
					AppManager.Instance.StorageManager.UserData.UpgradesOwned = Serializable<UpgradesOwned>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.GameplanData.ToString()) {
					// The GameplanData key fills the Gameplan field.
					AppManager.Instance.StorageManager.UserData.Gameplan = Serializable<Gameplan>.FromXML (
						attr.value.ToString());
				}  else if (attr.name == ETelbeToPlayerAttributeKey.ABTestGroups.ToString()) {
					// The ABTestGroups key fills UserABTestGroups.
					AppManager.Instance.StorageManager.UserData.UserABTestGroups = Serializable<UserABTestGroups>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.MiscUserData.ToString()) {
					AppManager.Instance.StorageManager.UserData.MiscUserData = Serializable<MiscUserData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.SaveUserTieredSpendingData.ToString()) {
					// The SaveUserTieredSpendingData key fills UserTieredSpendingData.
					AppManager.Instance.StorageManager.UserData.UserTieredSpendingData = Serializable<UserTieredSpendingData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.LeaderboardRewardsClaimed.ToString()) {
					AppManager.Instance.StorageManager.UserData.LeaderboardRewardsClaimed = Serializable<LeaderboardRewardsClaimed>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString()) {
					AppManager.Instance.StorageManager.UserData.FranchiseRosterData = Serializable<FranchiseRosterData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.BracketTournamentData.ToString()) {
					AppManager.Instance.StorageManager.UserData.BracketTournamentData = Serializable<BracketTournamentData>.FromXML (
						attr.value.ToString());
				} else if (attr.name == ETelbeToPlayerAttributeKey.UserEnergyData.ToString()) {
					// The UserEnergyData key fills the EnergyData field, and UserPrimeEventData
					// fills PrimeEventData.
					AppManager.Instance.StorageManager.UserData.EnergyData = Serializable<UserEnergyData>.FromXML (attr.value.ToString());
				} else if ( attr.name == ETelbeToPlayerAttributeKey.UserPrimeEventData.ToString() ) {
					AppManager.Instance.StorageManager.UserData.PrimeEventData = Serializable<UserPrimeEventData>.FromXML (attr.value.ToString());
				} else if ( attr.name == ETelbeToPlayerAttributeKey.UserDailyChallengeData.ToString() ) {
					AppManager.Instance.StorageManager.UserData.UserDailyChallengeData = Serializable<UserDailyChallengeData>.FromXML (attr.value.ToString());
				}  else if (attr.name == ETelbeToPlayerAttributeKey.FBBusinessToken.ToString()) {
					// Kept as the raw string.
					AppManager.Instance.StorageManager.UserData.FBBusinessToken = attr.value.ToString();
				}
			}
			// Finish runs before the callback, so the action is already complete when the caller
			// sees true.
			Finish();

			if (_callback != null) {
				_callback(true);
			}
		}
		else
		{
			// Nothing in UserData is changed on this path, including ID and Name.
			Debug.Log("Could not load user data: " + message.response.description);
			Terminate();

			if (_callback != null) {
				_callback(false);
			}
		}
	}
}
