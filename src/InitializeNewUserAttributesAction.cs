/*
 * Gives a new user their starting data and writes it to the server as player attributes in one
 * SetAttributes call. Start checks the local TelbetoInitialized flag. If it is false, Start picks
 * a random starting roster and default uniform, zeroes the spending counters, adds the configured
 * default consumables, draft pick and mystery box, and assigns A/B test groups, building
 * attributes from the local user data after those fields are set. SetAttributesCallback sets the
 * flag only when the server reports success. The callback receives true on success or for an
 * already-initialized user and false otherwise. The currency and nickname actions check the same
 * flag and do their setup only while it is false.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenmetor.Telbeto;

public class InitializeNewUserAttributesAction : GameAction
{
	/// <summary>
	/// May be null; each call site checks before invoking it.
	/// </summary>
	private System.Action<bool> callback;

	public InitializeNewUserAttributesAction(System.Action<bool> callback) : base()
	{
		this.callback = callback;
	}

	public override void Start()
	{
		base.Start();

		if (Telbeto.Instance.loginType == LoginType.NONE)
    {
			// Callback runs before Terminate, reporting failure when login is off.
			if (callback != null)
      {
				callback(false);
			}

      Terminate();
      return;
		}

		// The flag is set to true only by SetAttributesCallback after a successful save, so after
		// a failed save a later Start enters this branch again.
		if (AppManager.Instance.StorageManager.UserData.TelbetoInitialized == false)
		{
			Debug.Log("Setting up new user attributes......");

			// Select a random starting roster
			System.Random rnd = new System.Random();
			// Next's upper bound is exclusive, so this picks any of the default rosters.
			int randomIndex = rnd.Next(0, AppManager.Instance.StorageManager.Configuration.DefaultRosters.Rosters.Length);
			AppManager.Instance.StorageManager.UserData.RosterData = AppManager.Instance.StorageManager.Configuration.DefaultRosters.Rosters[randomIndex];
			
			// The uniform becomes both the active one and the only owned item, by ID, in a fresh
			// owned-uniforms list that replaces the old one.
			Uniform startingUniform = AppManager.Instance.StorageManager.Configuration.Uniforms.PickRandomDefault();
      UniformsOwned newUniformsOwned = new UniformsOwned();
      newUniformsOwned.Items.Add(startingUniform.ID);
			AppManager.Instance.StorageManager.UserData.ActiveUniform = startingUniform;
      AppManager.Instance.StorageManager.UserData.UniformsOwned = newUniformsOwned;

      // Both spending counters start at zero before their attributes are built below.
      AppManager.Instance.StorageManager.UserData.HasMonetizedCount = 0;
      AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents = 0;

			// Attributes are created after the local fields they cover are set, so the order of
			// the blocks below matters: consumables, draft picks, mystery boxes and A/B test
			// groups are filled in before their attributes are built.
			List<PlayerAttribute> attributes = new List<PlayerAttribute>();

			PlayerAttribute rosterAttribute = TelbeToAttribute.RosterAttribute(AppManager.Instance.StorageManager.UserData);
			attributes.Add(rosterAttribute);

      PlayerAttribute userHasMonetizedAttribute = TelbeToAttribute.UserHasMonetizedAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(userHasMonetizedAttribute);

      PlayerAttribute iapAmountSpentInCentsAttribute = TelbeToAttribute.AmountUserHasSpentInIAPInCents(AppManager.Instance.StorageManager.UserData);
      attributes.Add(iapAmountSpentInCentsAttribute);

		  PlayerAttribute upgradesAttribute = TelbeToAttribute.UpgradesAttribute(AppManager.Instance.StorageManager.UserData);
			attributes.Add(upgradesAttribute);

			PlayerAttribute gameplanAttribute = TelbeToAttribute.GameplanAttribute(AppManager.Instance.StorageManager.UserData);
			attributes.Add(gameplanAttribute);

			PlayerAttribute userProgressionDataAttribute = TelbeToAttribute.UserProgressionDataAttribute(AppManager.Instance.StorageManager.UserData);
			attributes.Add(userProgressionDataAttribute);

      PlayerAttribute userAchievementDataAttribute = TelbeToAttribute.UserAchievementDataAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(userAchievementDataAttribute);

      PlayerAttribute uniformsOwnedAttribute = TelbeToAttribute.UniformsOwnedAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(uniformsOwnedAttribute);

      PlayerAttribute activeUniformAttribute = TelbeToAttribute.ActiveUniformAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(activeUniformAttribute);
      
      // Each consumable block below looks up one item by category and adds that same item count
      // times; with DefaultEnergyBars at 3 the owned list gains three Energy Bar entries. A count
      // of 0 or less adds nothing and skips the lookup.
      int count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultBonusGames;
      Consumable currentItem;
      int i;
			if (count > 0)
			{
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Bonus Game");
				for (i = 0; i < count; i++)
				{
					AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
				}
			}

			count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultEnergyBars;
			if (count > 0)
      {
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Energy Bar");
      	for (i = 0; i < count; i++)
      	{
      		AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
      	}
			}

			count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultIceWraps;
			if (count > 0)
      {
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Ice Wrap");
      	for (i = 0; i < count; i++)
      	{
      		AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
      	}
			}

			count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultFranchisePlayerCoins;
			if (count > 0)
      {
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Franchise Player Coin");
      	for (i = 0; i < count; i++)
      	{
      		AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
      	}
			}

			count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultGreenRings;
			if (count > 0)
      {
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Green Ring");
      	for (i = 0; i < count; i++)
      	{
      		AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
      	}
			}

			count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultBlueRings;
			if (count > 0)
			{
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Blue Ring");
				for (i = 0; i < count; i++)
				{
					AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
				}
			}

			count = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultPurpleRings;
			if (count > 0)
			{
				currentItem = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Purple Ring");
				for (i = 0; i < count; i++)
				{
					AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add(currentItem);
				}
			}
			// Built once, after all seven consumable blocks, so it includes every default item.
			PlayerAttribute consumablesAttribute = TelbeToAttribute.ConsumablesAttribute(AppManager.Instance.StorageManager.UserData);
			attributes.Add(consumablesAttribute);

      // The draft pick and its attribute are added only when the configured ID is found; otherwise
      // no draft-pick attribute is sent.
      DraftPick defaultDraftPick = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID(AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultOneDraftPickOfID);
      if (defaultDraftPick != null)
      {
        AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add(defaultDraftPick);
        PlayerAttribute draftPicksOwned = TelbeToAttribute.DraftPicksOwnedAttribute(AppManager.Instance.StorageManager.UserData);
        attributes.Add(draftPicksOwned);
      }

      // Same rule for the mystery box: no match means neither the item nor its attribute is added.
      MysteryBox defaultMysteryBox = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID(AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultOneMysteryBoxOfID);
      if (defaultMysteryBox != null)
      {
        AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add(defaultMysteryBox);
        PlayerAttribute mysteryBoxesOwned = TelbeToAttribute.MysteryBoxesOwnedAttribute(AppManager.Instance.StorageManager.UserData);
        attributes.Add(mysteryBoxesOwned);
      }

      // A null test list or null items skips group assignment, and inactive tests get no group.
      if (AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
      {
        for (i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; i++)
        {
          ABTest abTest = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
          if (abTest.Active)
          {
            // Test 1000 takes its group from GetABTestGroupForPseAndroid; every other active test
            // uses GetABTestGroupForUser.
            if (abTest.TestID == 1000)
            { 
              AppManager.Instance.StorageManager.UserData.UserABTestGroups.Set(abTest.TestID, abTest.GetABTestGroupForPseAndroid());
            }
            else
            {
              AppManager.Instance.StorageManager.UserData.UserABTestGroups.Set(abTest.TestID, abTest.GetABTestGroupForUser());
            }
          }
        }
      }

      PlayerAttribute miscUserDataAttribute = TelbeToAttribute.MiscUserDataAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(miscUserDataAttribute);


      PlayerAttribute saveUserTieredSpendingData = TelbeToAttribute.SaveUserTieredSpendingDataAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(saveUserTieredSpendingData);

      // Built after the loop so the groups just assigned are included.
      PlayerAttribute abTestGroupsAttribute = TelbeToAttribute.ABTestGroupsAttribute(AppManager.Instance.StorageManager.UserData);
      attributes.Add(abTestGroupsAttribute);

			// Added last; it takes no user data.
			PlayerAttribute initialized = TelbeToAttribute.InitializedAttribute();
      attributes.Add(initialized);

			// Completion comes through SetAttributesCallback; Start does not finish the action on
			// this path.
			Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributes, new SetAttributesMessage.OnResponse(SetAttributesCallback), 20f);
		}
		else
		{
			// An already-initialized user only gets a fallback active uniform, the configured item
			// keyed "1", when none is set, and no server call is made.
			if (AppManager.Instance.StorageManager.UserData.ActiveUniform == null)
			{
				AppManager.Instance.StorageManager.UserData.ActiveUniform = AppManager.Instance.StorageManager.Configuration.Uniforms.Items["1"];
			}
			
			if (callback != null)
			{
				callback(true);
			}
			
			Finish ();
		}
	}
	
	void SetAttributesCallback(SetAttributesMessage message)
	{
		if (message.response.status == Status.SUCCESS)
		{
			// The local flag flips only after the server confirms, which makes Start skip the
			// setup branch on later runs.
			AppManager.Instance.StorageManager.UserData.TelbetoInitialized = true;
			
			if (callback != null)
			{
				callback(true);
			}
			
			Finish();
		}
		else
		{
			// Failure reports false and ends with Terminate; the local changes made in Start stay
			// in place.
			if (callback != null)
			{
				callback(false);
			}
			
			Terminate ();
		}
	}
}
