/*
 * Tests store purchases end to end. Each test tops up the currency it needs through Have and
 * records baselines from the local user and from the copies saved on the server. It then makes one
 * purchase through a storage manager call or a store screen and compares both sides. Calls that
 * answer through a callback go through Answer, which runs frames until the reply or a frame limit.
 * Owned, Price and Chance turn roster, price and star-chance data into values the assertions can
 * compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

/// <summary>The store's purchases through the storage manager, the server stand-in and the store screens.</summary>
public class StoreTests
{
	/// <summary>
	/// Shorthands used by every helper and test. Each one reads the current object at the moment of
	/// access, so an object replaced by a reboot is picked up.
	/// </summary>
	static BaseStorageManager SM { get { return Game.SM; } }
	static UserData User { get { return Game.User; } }
	static Configuration Config { get { return Game.SM.Configuration; } }

	/// <summary>Makes the call, then runs frames until it answers (null: it did not answer).</summary>
	static bool? Answer(Action<Action<bool>> call, int frames = 20)
	{
		bool? answer = null;
		call(ok => answer = ok);
		// The callback may fire during the call itself, in which case no frame runs. Otherwise one
		// frame runs per pass until an answer arrives or the limit (20 by default) is reached. A
		// null result means the call never answered, which the refused conversion test relies on.
		for (int i = 0; i < frames && answer == null; i++)
		{
			EngineHost.RunFrame();
		}
		return answer;
	}

	/// <summary>Brings the player's balance up to at least the amount, through the game's own currency call.</summary>
	static void Have(ECurrencyType type, long amount)
	{
		// Any type other than HARD reads the soft balance.
		long balance = type == ECurrencyType.HARD ? User.HardCurrency : User.SoftCurrency;
		if (balance < amount)
		{
			// Adds only the shortfall, so a hard balance of 40 topped up to 100 applies +60. A
			// balance already at or above the amount is left as it is, and a refused delta fails
			// the test.
			Assert.True(Answer(cb => SM.ApplyCurrencyDelta(type, (int)(amount - balance), cb)));
		}
	}

	/// <summary>The players on the roster and the inactive list (the user's, or the ones given).</summary>
	static HashSet<string> Owned(RosterData roster = null, InactivePlayers inactive = null)
	{
		// Starts from the inactive list, then adds the roster ID of every position from Catcher up
		// to, but not including, Inactive, relying on that enum order. The set collapses any
		// repeated ID.
		HashSet<string> ids = new HashSet<string>((inactive ?? User.InactivePlayers).PlayerIds);
		for (ERosterPositionType slot = ERosterPositionType.Catcher; slot < ERosterPositionType.Inactive; slot++)
		{
			ids.Add((roster ?? User.RosterData).GetID(slot));
		}
		return ids;
	}

	static int Price(DraftPick pick, ECurrencyType type)
	{
		// Total cost in the given currency over the price objects of the pick's transaction
		// definition.
		return PriceObjectCurrency.GetTotalCost(pick.GetTransactionDefinition().CurrencyPriceObjects.ToArray(), type);
	}

	static float Chance(Chances c, float stars)
	{
		// Maps a star rating in half steps to its chance, using the index stars × 2 − 2. So 1 star
		// is index 0, 3.5 stars is 7 − 2 = 5 (Chance3AndAHalfStar) and 5 stars is 8. A rating of
		// 3.7 truncates to 7 and reads the 3.5 entry. A rating below 1, or of 5.5 and above, falls
		// outside the array and throws.
		return new[] { c.Chance1Star, c.Chance1AndAHalfStar, c.Chance2Star, c.Chance2AndAHalfStar, c.Chance3Star,
			c.Chance3AndAHalfStar, c.Chance4Star, c.Chance4AndAHalfStar, c.Chance5Star }[(int)(stars * 2) - 2];
	}

	[Fact]
	public void AHardCurrencyPurchaseIsCheckedProvisionedChargedOnTheServerAndCountedForTheTieredSpender()
	{
		Game.OpenMenu();
		DraftPick pick = Config.GetDraftPick("FirstRoundDraftPick");
		Have(ECurrencyType.HARD, 100);
		long hard = Game.ServerCurrency(ECurrencyType.HARD);
		int owned = User.DraftPicksOwned.Ownes(pick);
		// Baselines are the server hard balance, the owned count and the currency spent in the
		// tiered spending entry active now, taken as 0 when none is active.
		int spent = User.UserTieredSpendingData.GetActiveForRightNow()?.CurrencySpent ?? 0;

		Assert.True(Answer(cb => SM.BuyDraftPick(pick, cb)));

		// The charge shows on both the server balance and the local balance, by exactly the pick's
		// hard price.
		Assert.Equal(hard - Price(pick, ECurrencyType.HARD), Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(hard - Price(pick, ECurrencyType.HARD), User.HardCurrency);
		Assert.Equal(owned + 1, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pick));
		// The saved tiered spending copy must have an active entry, and that entry has grown by
		// the price.
		Assert.Equal(spent + Price(pick, ECurrencyType.HARD), Game.Saved<UserTieredSpendingData>(ETelbeToPlayerAttributeKey.SaveUserTieredSpendingData).GetActiveForRightNow().CurrencySpent);
	}

	/// <summary>Not enough hard currency (checked on the server) or rings (checked on the device): refused, nothing changes.</summary>
	[Theory]
	[InlineData("NumberOneDraftPick")]
	[InlineData("BlueEliteDraftPick")]
	public void APurchaseTheUserCannotAffordIsRefusedAndChangesNothing(string id)
	{
		Game.OpenMenu();
		// An ID that GetDraftPick does not resolve is looked up among the elite picks.
		DraftPick pick = Config.GetDraftPick(id) ?? Config.EliteDraftPicks.FindByID(id);
		Have(ECurrencyType.HARD, 1);
		// Sets the hard balance to exactly 1 by applying the difference; from 250, for example,
		// the delta is −249.
		Assert.True(Answer(cb => SM.ApplyCurrencyDelta(ECurrencyType.HARD, 1 - (int)User.HardCurrency, cb)));
		// Spends every blue ring on the local copy only. The saved ring count is read afterwards
		// and must not change, while the local count stays at zero.
		User.ConsumablesOwned.Use(ConsumableType.BLUE_RING, User.ConsumablesOwned.HowManyOwned(ConsumableType.BLUE_RING));
		long hard = Game.ServerCurrency(ECurrencyType.HARD), soft = Game.ServerCurrency(ECurrencyType.SOFT);
		int owned = Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pick);
		int rings = Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned(ConsumableType.BLUE_RING);
		// Either refusal dialog counts, since one pick is short of hard currency and the other is
		// short of rings; exactly one must appear.
		int dialogs = Game.Shown<DialogNotEnoughCurrency>() + Game.Shown<DialogNotEnoughRings>(), exceptions = Game.Exceptions.Count;

		Assert.False(Answer(cb => SM.BuyDraftPick(pick, cb)));

		Assert.Equal(hard, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(soft, Game.ServerCurrency(ECurrencyType.SOFT));
		Assert.Equal(hard, User.HardCurrency);
		Assert.Equal(owned, User.DraftPicksOwned.Ownes(pick));
		Assert.Equal(owned, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pick));
		Assert.Equal(0, User.ConsumablesOwned.HowManyOwned(ConsumableType.BLUE_RING));
		Assert.Equal(rings, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned(ConsumableType.BLUE_RING));
		Assert.Equal(dialogs + 1, Game.Shown<DialogNotEnoughCurrency>() + Game.Shown<DialogNotEnoughRings>());
		// No exception was logged during the refused purchase.
		Assert.Equal(exceptions, Game.Exceptions.Count);
	}

	/// <summary>
	/// A conversion spends the hard currency between the purchase's check and its charge, so the server refuses
	/// the charge: the flow ends there, and the progress popup it showed goes away.
	/// </summary>
	[Fact]
	public void AChargeTheServerRefusesEndsTheFlowAndTakesDownTheProgressPopup()
	{
		Game.OpenMenu();
		DraftPick pick = Config.GetDraftPick("FirstRoundDraftPick");
		HardToSoftConversionPack conversion = Config.HardToSoftConversionPacks.Items[0];
		Have(ECurrencyType.HARD, 1);
		// The balance is enough for both charges minus one. With a price of 50 and a conversion
		// cost of 10 the balance is 59, so after the conversion 49 remains and the pick's charge
		// is refused.
		int balance = Price(pick, ECurrencyType.HARD) + conversion.HardCost - 1;
		Assert.True(Answer(cb => SM.ApplyCurrencyDelta(ECurrencyType.HARD, balance - (int)User.HardCurrency, cb)));
		bool? converted = null;

		// Hides any progress popup first, so the count below is taken without one.
		NetworkPopupsManager.Instance.HideNetworkProgress();
		int popups = NetworkPopupsManager.Instance.GetComponentsInChildren<UIDialog>().Length;

		// The two calls are issued back to back with no frame in between, and the purchase's own
		// callback is not checked.
		SM.BuyDraftPick(pick, ok => { });
		SM.ConvertHardCurrency(conversion, ok => converted = ok);
		Game.RunFrames(10);

		Assert.True(converted);
		// The server balance fell by the conversion cost only, so the pick was never charged.
		Assert.Equal(balance - conversion.HardCost, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(popups, NetworkPopupsManager.Instance.GetComponentsInChildren<UIDialog>().Length);
	}

	/// <summary>The store's buy-and-open: the pick is bought, opened at once, and its player joins the team.</summary>
	[Fact]
	public void ADraftPickBoughtFromTheStoreIsOpenedAndItsPlayerJoinsTheTeam()
	{
		ShellManager shell = Game.OpenMenu();
		DraftPick pick = Config.GetDraftPick("SecondRoundDraftPick");
		// Pops every owned pick of this kind, so a saved count of 0 afterwards shows the bought
		// pick was opened rather than kept.
		while (User.DraftPicksOwned.Pop(pick.ID) != null) { }
		Have(ECurrencyType.SOFT, Price(pick, ECurrencyType.SOFT));
		long soft = Game.ServerCurrency(ECurrencyType.SOFT);
		HashSet<string> before = Owned();
		int acquired = Game.Shown<DialogPlayerAcquired>(), exceptions = Game.Exceptions.Count;

		shell.OnDraftPickBuy(pick);
		// Waits up to 30 frames for the acquired dialog, which marks the end of the draw.
		Game.RunUntil(() => Game.Shown<DialogPlayerAcquired>() > acquired, 30);

		Assert.Equal(soft - Price(pick, ECurrencyType.SOFT), Game.ServerCurrency(ECurrencyType.SOFT));
		Assert.Equal(0, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pick));
		// Single fails unless exactly one new player appeared.
		string drawn = Owned().Except(before).Single();
		RosterData roster = Game.Saved<RosterData>(ETelbeToPlayerAttributeKey.Roster);
		InactivePlayers inactive = Game.Saved<InactivePlayers>(ETelbeToPlayerAttributeKey.InactivePlayers);
		// The drawn player sits in exactly one of the saved roster and the saved inactive list.
		Assert.True(roster.Contains(drawn) ^ inactive.PlayerIds.Contains(drawn));
		// The player's rating must have a nonzero chance in the pick's Standard table.
		Assert.True(Chance(pick.GetChancesByType("Standard"), SM.PlayerDataList.getByID(drawn).OverallRating) > 0);
		Assert.Equal(exceptions, Game.Exceptions.Count);
	}

	/// <summary>
	/// The lottery: a star tier by the pick's chances, never an owned player, batters only on the first premium
	/// pick, only the positions a positional pick allows, the spender table for a first-time spender, distinct
	/// players along an exclusion list, and a fresh draw once every candidate is excluded.
	/// </summary>
	[Fact]
	public void TheDraftLotteryFollowsTheStarChancesAndTheFirstTimeSpenderRules()
	{
		Game.Boot();
		StoreManager store = AppManager.Instance.StoreManager;
		DraftPick pick = Config.GetDraftPick("NumberOneDraftPick");
		bool opened = User.UserStatData.HasOpenedAPremiumCurrencyDraftPick, gotten = User.MiscUserData.HasGottenFirstTimeSpenderDraftPick;
		long monetized = User.HasMonetizedCount;
		EABTestGroup group = User.UserABTestGroups.Get(1);
		// Makes sixty draws with no exclusion list. The flag is passed as the third argument,
		// named here for the spender rule it switches off.
		Func<bool, List<PlayerData>> draw = ignoreSpender => Enumerable.Range(0, 60).Select(i => store.GetPlayerFromDraftPick(pick, null, ignoreSpender)).ToList();
		// A fixed seed makes the draws repeat from run to run.
		EngineHost.Seed(7);
		try
		{
			User.UserStatData.HasOpenedAPremiumCurrencyDraftPick = false;
			// Before any premium pick has been opened, every draw is a batter.
			Assert.All(draw(false), p => Assert.True(p.IsBatter()));
			User.UserStatData.HasOpenedAPremiumCurrencyDraftPick = true;
			List<PlayerData> standard = draw(false);
			// Once one has been opened, non-batters appear.
			Assert.Contains(standard, p => !p.IsBatter());
			// Every draw has a nonzero Standard chance for its rating and is not already owned.
			Assert.All(standard, p => Assert.True(Chance(pick.GetChancesByType("Standard"), p.OverallRating) > 0 && !Owned().Contains(p.ID)));
			Assert.Contains(standard, p => p.OverallRating == 3.5f);
			// A positional pick gives only catchers across twenty draws.
			Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(EPlayerPosition.Catcher, store.GetPlayerFromDraftPick(Config.GetDraftPick("CatcherDraftPick"), null).PlayerPosition));

			// A paying user in test group 1 who has not yet had the first-time spender pick draws
			// from the Spender table.
			User.HasMonetizedCount = 1;
			User.UserABTestGroups.Set(1, EABTestGroup.Test);
			User.MiscUserData.HasGottenFirstTimeSpenderDraftPick = false;
			Assert.All(draw(false), p => Assert.True(Chance(pick.GetChancesByType("Spender"), p.OverallRating) > 0));
			// With the spender rule skipped, at least one draw has a rating the Spender table
			// gives no chance.
			Assert.Contains(draw(true), p => Chance(pick.GetChancesByType("Spender"), p.OverallRating) == 0);

			List<string> excluded = new List<string>();
			for (int i = 0; i < 10; i++)
			{
				// Each result is added to the exclusion list before the next draw, and the ten IDs
				// come out distinct.
				excluded.Add(store.GetPlayerFromDraftPick(pick, excluded).ID);
			}
			Assert.Equal(10, excluded.Distinct().Count());
			// Excludes every player rated 3.5 or more. The call still returns a player and leaves
			// the list empty, so the draw cleared the list and started over.
			excluded = SM.PlayerDataList.Players.Where(p => p.OverallRating >= 3.5f).Select(p => p.ID).ToList();
			Assert.NotNull(store.GetPlayerFromDraftPick(pick, excluded));
			Assert.Empty(excluded);
		}
		finally
		{
			User.UserStatData.HasOpenedAPremiumCurrencyDraftPick = opened;
			User.MiscUserData.HasGottenFirstTimeSpenderDraftPick = gotten;
			User.HasMonetizedCount = monetized;
			User.UserABTestGroups.Set(1, group);
		}
	}

	[Fact]
	public void AnElitePickIsPaidWithRingsOnly()
	{
		Game.OpenMenu();
		DraftPick pick = Config.EliteDraftPicks.FindByID("GreenEliteDraftPick");
		Have(ECurrencyType.HARD, 30);
		// Buys three green rings with hard currency first; the top-up to 30 covers this pack.
		Assert.True(Answer(cb => SM.BuyConsumablePack(Config.ConsumablePacks.Items.First(p => p.Category == "Green Ring" && p.Quantity == 3), cb)));
		// The ring count is read after the ring purchase, so the only change checked is the
		// pick's.
		int rings = User.ConsumablesOwned.HowManyOwned(ConsumableType.GREEN_RING), owned = User.DraftPicksOwned.Ownes(pick);
		long hard = Game.ServerCurrency(ECurrencyType.HARD), soft = Game.ServerCurrency(ECurrencyType.SOFT);

		Assert.True(Answer(cb => SM.BuyDraftPick(pick, cb)));

		// The elite pick costs three rings, and the hard and soft balances on the server stay as
		// they were.
		Assert.Equal(rings - 3, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned(ConsumableType.GREEN_RING));
		Assert.Equal(owned + 1, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pick));
		Assert.Equal(hard, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(soft, Game.ServerCurrency(ECurrencyType.SOFT));
	}

	/// <summary>The elite row of a pick the rings owned cover opens it with the trade button, which spends them for a player.</summary>
	[Fact]
	public void AnElitePickRowTheRingsCoverOffersTheTrade()
	{
		ShellManager shell = Game.OpenMenu();
		DraftPick pick = Config.EliteDraftPicks.FindByID("BlueEliteDraftPick");
		// Clears owned copies of this pick from the local list before the rings are awarded.
		User.DraftPicksOwned.Items.RemoveAll(p => p.ID == pick.ID);
		// Four blue rings cover the three this pick costs, with one left over.
		Assert.True(Answer(cb => SM.AwardReward(new RewardData { ConsumableID = "Blue Ring", ConsumableCount = 4 }, cb)));
		int rings = User.ConsumablesOwned.HowManyOwned(ConsumableType.BLUE_RING);
		HashSet<string> before = Owned();
		shell.EliteDraftPicksPressed();
		// Takes the last row whose name label matches the pick's name.
		EliteDraftPickItem row = shell.eliteDraftPicksMenu.GetComponentsInChildren<EliteDraftPickItem>().Last(r => r.name.text == pick.Name);

		// The roll is a looping tween of group 1, listed after one of group 0: the result waits for it, and Stop ends it.
		DialogOpenDraftPick prefab = shell.draftPickDialogPrefab.GetComponent<DialogOpenDraftPick>();
		// This edits the prefab itself, so every dialog opened from it carries the extra tweens
		// until the finally block undoes it.
		prefab.rollTweenGroups = new[] { 1 };
		UITweener still = new GameObject("Still").AddComponent<TweenPosition>(), roll = new GameObject("Roll").AddComponent<TweenPosition>();
		roll.tweenGroup = 1;
		roll.style = UITweener.Style.Loop;
		// Both tweens go under the prefab's player list root, so each opened dialog has them where
		// StopSpin is checked below.
		still.transform.parent = prefab.PlayersListRoot;
		roll.transform.parent = prefab.PlayersListRoot;
		try
		{
			Game.Tap(row.ClickAction);
			DialogOpenDraftPick dialog = Game.Dialog<DialogOpenDraftPick>();
			Assert.False(dialog.BuyConsumableButtonController.Dismissed());
			int acquired = Game.Shown<DialogPlayerAcquired>();
			// DraftPressed is sent by message name.
			dialog.SendMessage("DraftPressed");
			Game.RunFrames(20);

			Assert.Equal(rings - 3, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned(ConsumableType.BLUE_RING));
			Assert.Single(Owned().Except(before));
			// After 20 frames the rings are spent and one player is added, yet no acquired dialog
			// has appeared.
			Assert.Equal(acquired, Game.Shown<DialogPlayerAcquired>());
			dialog.StopSpin();
			// StopSpin disables every tween under the list root, inactive ones included, and then
			// the acquired dialog appears.
			Assert.All(dialog.PlayersListRoot.GetComponentsInChildren<UITweener>(true), tween => Assert.False(tween.enabled));
			Assert.Equal(acquired + 1, Game.Shown<DialogPlayerAcquired>());
			Game.Close<DialogOpenDraftPick>();
			// A positive consumable delta gives rings.
			Assert.True(Answer(cb => SM.ApplyConsumableDelta(ConsumableType.BLUE_RING, 2, cb)));
			Assert.Equal(rings - 3 + 2, User.ConsumablesOwned.HowManyOwned(ConsumableType.BLUE_RING));
		}
		finally
		{
			prefab.rollTweenGroups = new int[0];
			// Resetting the groups and destroying the created objects keeps later dialogs free of
			// the extra tweens. Unity completes Destroy at the end of the frame.
			UnityEngine.Object.Destroy(still.gameObject);
			UnityEngine.Object.Destroy(roll.gameObject);
		}
	}

	/// <summary>A pick opened at once that no player can fill says none is left and goes no further.</summary>
	[Fact]
	public void APickOpenedAtOnceWithNoPlayerLeftOnlySaysSo()
	{
		ShellManager shell = Game.OpenMenu();
		int noneLeft = Game.Shown<DialogOk>(), open = Game.Shown<DialogOpenDraftPick>();
		long soft = User.SoftCurrency, hard = User.HardCurrency;
		// An XML round trip clones the first configured pick, so changing the clone leaves the
		// configuration untouched.
		DraftPick noPosition = DraftPick.FromXML(Config.DraftPicks.Items.First().ToXML());
		// With no legal positions, there is no player the pick could give.
		noPosition.LegalDraftPositions = 0;
		shell.ShowDraftPickPopup(noPosition, true);
		Game.RunFrames(5);
		Assert.Equal(noneLeft + 1, Game.Shown<DialogOk>());
		// One OK dialog, no currency change and no open-pick dialog: the flow stops at the
		// message.
		Assert.Equal((soft, hard), (User.SoftCurrency, User.HardCurrency));
		Assert.Equal(open, Game.Shown<DialogOpenDraftPick>());
	}

	/// <summary>The store row buys a multi-draft and opens every pick in it: five new players, the picks spent.</summary>
	[Fact]
	public void AMultiDraftIsBoughtAndEveryPickInItOpened()
	{
		Game.OpenMenu();
		MultiDraft multi = Config.MultiDrafts.Items.First(m => m.ID == "MultiDraftLateRound5");
		// The hard price of the whole multi-draft, summed the same way as for a single pick.
		int price = PriceObjectCurrency.GetTotalCost(multi.GetTransactionDefinition().CurrencyPriceObjects.ToArray(), ECurrencyType.HARD);
		Have(ECurrencyType.HARD, price);
		// The store row is built directly from its prefab and bound to the multi-draft.
		MultiDraftItem item = Scene.Create<MultiDraftItem>("MultiDraftItem");
		item.Set(multi);
		long hard = Game.ServerCurrency(ECurrencyType.HARD);
		int picks = User.DraftPicksOwned.Ownes("LateRoundDraftPick"), exceptions = Game.Exceptions.Count;
		HashSet<string> before = Owned();

		item.OnMultiDraftBuy();
		Game.RunFrames(10);

		Assert.Equal(hard - price, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(5, Owned().Except(before).Count());
		// The LateRoundDraftPick count ends where it began while five new players arrive.
		Assert.Equal(picks, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes("LateRoundDraftPick"));
		// The local roster and inactive list together hold the same players as the saved copies.
		Assert.True(Owned().SetEquals(Owned(Game.Saved<RosterData>(ETelbeToPlayerAttributeKey.Roster), Game.Saved<InactivePlayers>(ETelbeToPlayerAttributeKey.InactivePlayers))));
		Assert.Equal(exceptions, Game.Exceptions.Count);
	}

	/// <summary>Each pack slot gives its player, else its replacement, else its draft pick, for the pack's price.</summary>
	[Fact]
	public void APlayerPackGivesEachSlotsPlayerOrItsReplacementOrItsDraftPick()
	{
		ShellManager shell = Game.OpenMenu();
		// Index 0 matches Items[0], which the expectations below are built from.
		DialogPlayerPacks.CurrentItemIndex = 0;
		PlayerPack pack = Config.PlayerPacks.Items[0];
		Have(ECurrencyType.HARD, pack.GetHardCurrencyPriceForUser());
		// Makes slot 0's player and both of slot 1's candidates owned, locally only. Slot 0 then
		// falls to its replacement if that is not owned, and slot 1 falls to its draft pick.
		foreach (string id in new[] { pack.Players[0].PlayerID, pack.Players[1].PlayerID, pack.Players[1].ReplacementPlayerID }.Where(id => !User.IsPlayerOwned(id)))
		{
			User.InactivePlayers.PlayerIds.Add(id);
		}
		HashSet<string> before = Owned();
		long hard = Game.ServerCurrency(ECurrencyType.HARD);
		List<string> players = new List<string>();
		int picks = 0;
		foreach (PlayerOrDP slot in pack.Players)
		{
			// The expected result per slot is the first of player and replacement not already
			// owned. If both are owned, the slot gives a draft pick instead.
			string id = new[] { slot.PlayerID, slot.ReplacementPlayerID }.FirstOrDefault(p => !before.Contains(p));
			if (id == null) picks++; else players.Add(id);
		}
		int owned = User.DraftPicksOwned.Ownes(pack.Players[1].DraftPickID);

		shell.ShowThreePlayerPacksDialog();
		Game.Dialog<DialogPlayerPacks>().SendMessage("BuyPressed");
		Game.RunFrames(5);

		Assert.Equal(hard - pack.GetHardCurrencyPriceForUser(), Game.ServerCurrency(ECurrencyType.HARD));
		Assert.True(Owned().Except(before).ToHashSet().SetEquals(players));
		// Every slot that gives a pick is counted against slot 1's draft pick ID.
		Assert.Equal(owned + picks, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pack.Players[1].DraftPickID));
	}

	/// <summary>A box is bought, then after a reboot (the owned box read back from the server) opened from its store row: the drawn reward is awarded and the box spent.</summary>
	[Fact]
	public void AMysteryBoxIsBoughtThenOpenedAndItsRewardAwarded()
	{
		Game.OpenMenu();
		MysteryBox box = Config.GetMysteryBox("SilverBox");
		Have(ECurrencyType.HARD, 15);
		int boxes = User.MysteryBoxesOwned.Ownes(box);
		// The bought box must be in the saved copy before the reboot reads it back.
		Assert.True(Answer(cb => SM.BuyMysteryBox(box, cb)));
		Assert.Equal(boxes + 1, Game.Saved<MysteryBoxesOwned>(ETelbeToPlayerAttributeKey.MysteryBoxesOwned).Ownes(box));
		Game.Reboot();
		ShellManager shell = Game.OpenMenu();
		// Fetched again after the reboot rather than reusing the object from before it.
		box = Config.GetMysteryBox("SilverBox");
		MysteryBoxItem item = Scene.Create<MysteryBoxItem>("MysteryBoxItem");
		// The collider gives the shell a click target. The wait below ends once ProposeClick
		// accepts a click on it.
		item.gameObject.AddComponent<BoxCollider>();
		item.Set(box);
		long hard = Game.ServerCurrency(ECurrencyType.HARD), soft = Game.ServerCurrency(ECurrencyType.SOFT);
		// The draw is seeded here and again before the click with the same value, so the click
		// draws this same reward and its fields give the expected changes.
		EngineHost.Seed(5);
		RewardData reward = AppManager.Instance.StoreManager.GetRewardFromMysteryBox(box);
		int picks = User.DraftPicksOwned.Ownes(reward.DraftPickID), items = User.ConsumablesOwned.HowManyOwned(reward.ConsumableID);
		int popups = Game.Shown<MysteryBoxPopup>();
		Game.RunUntil(() => shell.ProposeClick(item.collider));

		EngineHost.Seed(5);
		item.ClickAction();
		Game.RunUntil(() => Game.Shown<MysteryBoxPopup>() > popups, 20);

		// Opening spends the box, returning the saved count to its value before the purchase.
		Assert.Equal(boxes, Game.Saved<MysteryBoxesOwned>(ETelbeToPlayerAttributeKey.MysteryBoxesOwned).Ownes(box));
		Assert.Equal(hard + reward.HardCurrency, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(soft + reward.SoftCurrency, Game.ServerCurrency(ECurrencyType.SOFT));
		Assert.Equal(picks + reward.DraftPickCount, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(reward.DraftPickID));
		Assert.Equal(items + reward.ConsumableCount, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned(reward.ConsumableID));
	}

	/// <summary>Rewards come out in proportion to the box's weights: the non-spender's, or the spender's once the user has paid.</summary>
	[Theory]
	[InlineData(0, "Nonspender")]
	[InlineData(1, "Spender")]
	public void MysteryBoxRewardsFollowTheWeightsOfTheUsersSpenderTable(long monetized, string table)
	{
		Game.Boot();
		MysteryBox box = Config.GetMysteryBox("1000");
		// Weights of the chosen table; the monetized count set below decides which table the draws
		// use.
		float[] weights = box.GetMysteryBoxRewardWeightsByID(table).Items;
		long before = User.HasMonetizedCount;
		int[] counts = new int[weights.Length];
		EngineHost.Seed(3);
		try
		{
			User.HasMonetizedCount = monetized;
			for (int i = 0; i < 4000; i++)
			{
				// Array.IndexOf matches by reference, so each drawn reward must be one of the
				// box's own reward objects. Any other object would give −1 and throw.
				counts[Array.IndexOf(box.MysteryBoxRewards.Items, AppManager.Instance.StoreManager.GetRewardFromMysteryBox(box))]++;
			}
		}
		finally
		{
			User.HasMonetizedCount = before;
		}
		for (int i = 0; i < weights.Length; i++)
		{
			// Each reward's share of 4000 draws must lie within 0.025 of its weight's share.
			// Weights of 3 and 1 give shares of 0.75 and 0.25, so the first reward may be drawn
			// 2900 to 3100 times.
			Assert.InRange(counts[i] / 4000f, weights[i] / weights.Sum() - 0.025f, weights[i] / weights.Sum() + 0.025f);
		}
	}

	[Fact]
	public void AConsumablePackIsBoughtAndItsItemsUsedUntilNoneAreLeft()
	{
		Game.OpenMenu();
		ConsumablePack pack = Config.ConsumablePacks.Items.First(p => p.Category == "Ice Wrap" && p.Quantity == 5);
		Have(ECurrencyType.HARD, pack.GetPriceForUser());
		long hard = Game.ServerCurrency(ECurrencyType.HARD);
		int owned = User.ConsumablesOwned.HowManyOwned("Ice Wrap");

		Assert.True(Answer(cb => SM.BuyConsumablePack(pack, cb)));
		Assert.Equal(hard - pack.GetPriceForUser(), Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(owned + 5, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned("Ice Wrap"));
		// Uses every owned wrap, the five bought plus any held before, and each use must succeed.
		for (int i = 0; i < owned + 5; i++)
		{
			Assert.True(Answer(cb => SM.UseConsumable("Ice Wrap", cb)));
		}
		// With none left, the next use is refused.
		Assert.False(Answer(cb => SM.UseConsumable("Ice Wrap", cb)));
		Assert.Equal(0, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned("Ice Wrap"));
	}

	/// <summary>The in-flow price of a pack (bought while playing) is charged in its own currency instead of the list price.</summary>
	[Fact]
	public void TheInFlowAlternatePriceIsChargedInItsOwnCurrency()
	{
		Game.OpenMenu();
		ConsumablePack pack = Config.ConsumablePacks.Items.First(p => p.Category == "Bonus Game" && p.Quantity == 1);
		Have(ECurrencyType.SOFT, pack.GetInFlowAlternativePriceForUser());
		long hard = Game.ServerCurrency(ECurrencyType.HARD), soft = Game.ServerCurrency(ECurrencyType.SOFT);

		// Bought with both extra flags set. Hard is untouched and soft falls by the alternative
		// price.
		Assert.True(Answer(cb => SM.BuyConsumablePack(pack, cb, true, true)));

		Assert.Equal(hard, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(soft - pack.GetInFlowAlternativePriceForUser(), Game.ServerCurrency(ECurrencyType.SOFT));
	}

	/// <summary>
	/// A conversion from the currency dialog's convert row trades hard for soft currency; without the hard currency
	/// it is refused and changes nothing.
	/// </summary>
	[Fact]
	public void HardCurrencyIsConvertedToSoftOnlyWhenTheUserHasIt()
	{
		ShellManager shell = Game.OpenMenu();
		HardToSoftConversionPack pack = Config.HardToSoftConversionPacks.Items[1];
		Have(ECurrencyType.HARD, pack.HardCost);
		long hard = Game.ServerCurrency(ECurrencyType.HARD), soft = Game.ServerCurrency(ECurrencyType.SOFT);

		shell.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.ConvertHardToSoftMode);
		// Clicks the second convert row, which matches Items[1].
		Game.Dialog<DialogPurchaseCurrency>().GetComponentsInChildren<ConvertHardCurrencyItem>()[1].ClickAction();
		// A change in the server's soft balance marks the conversion as done.
		Game.RunUntil(() => Game.ServerCurrency(ECurrencyType.SOFT) != soft, 20);
		Game.Close<DialogPurchaseCurrency>();
		Assert.Equal(hard - pack.HardCost, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(soft + pack.SoftAmount, Game.ServerCurrency(ECurrencyType.SOFT));

		// Sets the hard balance to one short of the cost.
		Assert.True(Answer(cb => SM.ApplyCurrencyDelta(ECurrencyType.HARD, pack.HardCost - 1 - (int)User.HardCurrency, cb)));
		int dialogs = Game.Shown<DialogNotEnoughCurrency>();
		// A refused conversion never calls back, so Answer returns null after its frame limit. The
		// balances stay put, and the not-enough dialog appears once.
		Assert.Null(Answer(cb => SM.ConvertHardCurrency(pack, cb)));
		Assert.Equal(pack.HardCost - 1, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(soft + pack.SoftAmount, Game.ServerCurrency(ECurrencyType.SOFT));
		Assert.Equal(dialogs + 1, Game.Shown<DialogNotEnoughCurrency>());
	}

	[Fact]
	public void AnEnergyRefillFillsTheEnergyForItsHardCurrencyPrice()
	{
		Game.OpenMenu();
		MiscGameConfig misc = Config.MiscGameConfig;
		Have(ECurrencyType.HARD, misc.EnergyRefillPrice);
		// Empties the energy, so the refill has something to fill.
		User.EnergyData.UseEnergy(User.EnergyData.GetCurrentEnergy());
		long hard = Game.ServerCurrency(ECurrencyType.HARD);

		Assert.True(Answer(cb => SM.BuyEnergyRefill(cb)));

		Assert.Equal(hard - misc.EnergyRefillPrice, Game.ServerCurrency(ECurrencyType.HARD));
		// The saved energy level is the maximum after the refill.
		Assert.Equal(misc.EnergyMax, Game.Saved<UserEnergyData>(ETelbeToPlayerAttributeKey.UserEnergyData).EnergyLevel);
	}

	[Fact]
	public void ShortOfHardCurrencyForARefillTheDialogOpensTheHardCurrencyStore()
	{
		Game.OpenMenu();
		int price = Config.MiscGameConfig.EnergyRefillPrice;
		// Sets the hard balance to one short of the refill price.
		Assert.True(Answer(cb => SM.ApplyCurrencyDelta(ECurrencyType.HARD, price - 1 - (int)User.HardCurrency, cb)));
		Assert.False(Answer(cb => SM.BuyEnergyRefill(cb)));
		int shown = Game.Shown<DialogPurchaseCurrency>();

		// The not-enough dialog left by the refusal opens the currency store.
		Game.Dialog<DialogNotEnoughCurrency>().BuyHardCurrencyAction();

		Assert.Equal(shown + 1, Game.Shown<DialogPurchaseCurrency>());
		Game.Close<DialogPurchaseCurrency>();
	}

	/// <summary>
	/// Energy comes back one per period since the last use, carrying the part-period over, up to the maximum;
	/// leaving a full bar starts the clock; using more than there is fails.
	/// </summary>
	[Fact]
	public void EnergyRefillsOnePerPeriodUpToTheMaximum()
	{
		Game.Boot();
		UserEnergyData energy = User.EnergyData;
		MiscGameConfig misc = Config.MiscGameConfig;
		int level = energy.EnergyLevel;
		DateTime time = energy.EnergyTime;
		try
		{
			DateTime now = SM.CurrentDateTime();
			energy.EnergyLevel = 1;
			// Starts at one energy with the clock 2.5 periods back. Two whole periods add 2,
			// giving 3, and the clock moves forward to keep the half period, ending 0.5 period
			// before now (within 2 seconds).
			energy.EnergyTime = now.AddSeconds(-2.5 * misc.EnergyTimeSec);
			Assert.Equal(3, energy.GetCurrentEnergy());
			Assert.InRange((energy.EnergyTime - now).TotalSeconds, -0.5 * misc.EnergyTimeSec - 2, -0.5 * misc.EnergyTimeSec + 2);
			// Using 4 of 3 fails and takes nothing.
			Assert.False(energy.UseEnergy(4));
			Assert.Equal(3, energy.GetCurrentEnergy());

			// Ten periods back would add past the cap, so the level stops at the maximum.
			energy.EnergyTime = now.AddSeconds(-10.0 * misc.EnergyTimeSec);
			Assert.Equal(misc.EnergyMax, energy.GetCurrentEnergy());
			// A refill at the maximum changes nothing.
			energy.RefillOneEnergy();
			Assert.Equal(misc.EnergyMax, energy.GetCurrentEnergy());
			Assert.True(energy.UseEnergy());
			Assert.Equal(misc.EnergyMax - 1, energy.GetCurrentEnergy());
			// Using one from a full bar starts the clock at now.
			Assert.InRange((energy.EnergyTime - now).TotalSeconds, -2, 2);
			energy.RefillOneEnergy();
			Assert.Equal(misc.EnergyMax, energy.GetCurrentEnergy());
		}
		finally
		{
			energy.EnergyLevel = level;
			energy.EnergyTime = time;
		}
	}

	/// <summary>
	/// A real-money pack is granted only when the store says paid and the server accepts the receipt: not paid,
	/// or paid with a receipt the server refuses, grants nothing.
	/// </summary>
	[Fact]
	public void ARealMoneyPackIsGrantedOnlyWhenPaidAndTheReceiptIsAccepted()
	{
		ShellManager shell = Game.OpenMenu();
		CurrencyPack pack = Config.HardCurrencyPacks.Items[1];
		// Baselines for the hard balance, the money spent in cents and the count of payments.
		long hard = Game.ServerCurrency(ECurrencyType.HARD), spent = User.IAPAmountSpentInCents, monetized = User.HasMonetizedCount;
		try
		{
			// On the first attempt the store does not report the purchase as paid, so nothing is
			// granted.
			shell.StartIAPTransaction(pack.AppleIAPProductID);
			Game.RunFrames(5);
			Assert.Equal(hard, Game.ServerCurrency(ECurrencyType.HARD));
			// The purchase is now paid, but the server does not accept receipts yet, so still
			// nothing is granted.
			AIAP_Wrapper.TestPurchasesSucceed = true;
			shell.StartIAPTransaction(pack.AppleIAPProductID);
			Game.RunFrames(5);
			Assert.Equal(hard, Game.ServerCurrency(ECurrencyType.HARD));
			Assert.Equal(spent, User.IAPAmountSpentInCents);
			Assert.Equal(monetized, User.HasMonetizedCount);

			// Paid and accepted: this attempt gives the grant checked below.
			Telbeto.AcceptPurchaseReceipts = true;
			shell.StartIAPTransaction(pack.AppleIAPProductID);
			Game.RunFrames(5);
		}
		finally
		{
			AIAP_Wrapper.TestPurchasesSucceed = false;
			Telbeto.AcceptPurchaseReceipts = false;
		}
		// These checks run after the flags are reset and rely on the purchase having completed
		// within the five frames.
		Assert.Equal(hard + pack.Amount, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(spent + pack.PriceInCents, User.IAPAmountSpentInCents);
		Assert.Equal(monetized + 1, User.HasMonetizedCount);
	}

	/// <summary>Sale currency packs and sale prices apply only between the sale's start and end.</summary>
	[Fact]
	public void SalePacksAndSalePricesApplyOnlyWhileTheSaleRuns()
	{
		Game.Boot();
		DateTime now = SM.CurrentDateTime();
		// The hard sale runs from an hour ago to an hour ahead, so it is active. The soft sale
		// starts an hour ahead, so the regular soft packs are returned.
		HardCurrencyPacks hardSale = new HardCurrencyPacks { Items = Config.HardCurrencyPacks.Items, SaleStartDate = now.AddHours(-1), SaleEndDate = now.AddHours(1) };
		SoftCurrencyPacks softSale = new SoftCurrencyPacks { Items = Config.SoftCurrencyPacks.Items, SaleStartDate = now.AddHours(1), SaleEndDate = now.AddHours(2) };
		ItemSale sale = Config.ItemSales.Items[0];
		DateTime start = sale.SaleStartDate, end = sale.SaleEndDate;
		ConsumablePack pack = Config.ConsumablePacks.Items.First(p => p.SalePriceHardCurrency > 0);
		DraftPick pick = Config.GetDraftPick("NumberOneDraftPick");
		try
		{
			Config.HardCurrencyPacksSale = hardSale;
			Config.SoftCurrencyPacksSale = softSale;
			Assert.Same(hardSale, SM.GetHardCurrencyPacks());
			Assert.Same(Config.SoftCurrencyPacks, SM.GetSoftCurrencyPacks());
			// Moving the hard end and the soft start each a minute into the past swaps which set
			// is returned for both currencies.
			hardSale.SaleEndDate = now.AddMinutes(-1);
			softSale.SaleStartDate = now.AddMinutes(-1);
			Assert.Same(Config.HardCurrencyPacks, SM.GetHardCurrencyPacks());
			Assert.Same(softSale, SM.GetSoftCurrencyPacks());

			// The item sale ended an hour ago, so list prices apply. Moving its end an hour ahead
			// brings in the sale prices for both the pack and the pick.
			sale.SaleStartDate = now.AddHours(-2);
			sale.SaleEndDate = now.AddHours(-1);
			Assert.Equal(pack.PriceCurrency, pack.GetPriceForUser());
			Assert.Equal(PriceObjectCurrency.GetTotalCost(pick.CurrencyPrices, ECurrencyType.HARD), Price(pick, ECurrencyType.HARD));
			sale.SaleEndDate = now.AddHours(1);
			Assert.Equal(pack.SalePriceHardCurrency, pack.GetPriceForUser());
			Assert.Equal(pick.SalePriceHardCurrency, Price(pick, ECurrencyType.HARD));
		}
		finally
		{
			// Clearing the sale packs and restoring the item sale's dates leaves the configuration
			// as it was.
			Config.HardCurrencyPacksSale = null;
			Config.SoftCurrencyPacksSale = null;
			sale.SaleStartDate = start;
			sale.SaleEndDate = end;
		}
	}

	/// <summary>
	/// The main menu's upsell: nothing before three wins or a payment; then the division's specialty pack; and a
	/// value gold pack the player qualifies for (here: division 1 while a tiered spender event runs) takes the
	/// whole upsell area.
	/// </summary>
	[Fact]
	public void TheMainMenuUpsellOffersTheDivisionPackOrAQualifyingValueGoldPack()
	{
		// The cast fails if the main menu is some other menu type.
		MainMenu menu = (MainMenu)Game.OpenMenu().mainMenu;
		UserStatData stats = User.UserStatData;
		bool tutorial = stats.HasTriedTutorial;
		int wins = stats.OverallWins, rank = User.UserProgressionData.DivisionRank;
		long monetized = User.HasMonetizedCount;
		// An upsell counts as shown when the menu's table holds an instance for its ID.
		Func<string, bool> shown = id => menu.table.GetItemInstance(id) != null;
		try
		{
			// Tutorial tried, two wins, never paid and division 0: no upsell of any kind is shown.
			stats.HasTriedTutorial = true;
			stats.OverallWins = 2;
			User.HasMonetizedCount = 0;
			User.UserProgressionData.DivisionRank = 0;
			menu.Refresh();
			Assert.False(shown("WHALE_PACK") || shown("CURRENCY_PACK") || shown("DRAFT_PICK"));

			// A third win brings in WHALE_PACK alone.
			stats.OverallWins = 3;
			menu.Refresh();
			Assert.True(shown("WHALE_PACK"));
			Assert.False(shown("CURRENCY_PACK"));

			// In division 1, CURRENCY_PACK replaces both other upsells.
			User.UserProgressionData.DivisionRank = 1;
			menu.Refresh();
			Assert.True(shown("CURRENCY_PACK"));
			Assert.False(shown("WHALE_PACK") || shown("DRAFT_PICK"));
		}
		finally
		{
			stats.HasTriedTutorial = tutorial;
			stats.OverallWins = wins;
			User.HasMonetizedCount = monetized;
			User.UserProgressionData.DivisionRank = rank;
		}
	}
}
