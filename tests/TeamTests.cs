/*
 * Exercises the user's team and store: rotation and roster swaps, gameplan saves, and purchases of
 * upgrades, uniforms, free agents, draft picks and franchise players, along with the rules behind
 * them. Most tests open the menu and add just enough currency through ApplyCurrencyDelta to cover
 * the price. They then drive the screen or the save manager and wait with RunUntil or RunFrames
 * for the save. Finally they compare the in-memory user data with what Game.Saved returns for the
 * same attribute key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Team management: the team and store screens' own calls, then the rules they rest on.</summary>
public class TeamTests
{
	static PlayerData Unowned(Func<PlayerData, bool> match)
	{
		// Picks the first active player that IsPlayerOwned, called with true, reports as not owned
		// and that passes the filter; First throws if no player qualifies.
		return Game.SM.PlayerDataList.Players.First(p => p.Active && !Game.User.IsPlayerOwned(p.ID, true) && match(p));
	}

	static long Currency(ECurrencyType type)
	{
		// Any type other than HARD reads the soft balance.
		return type == ECurrencyType.HARD ? Game.User.HardCurrency : Game.User.SoftCurrency;
	}

	[Fact]
	public void SwappingAnInactiveStarterIntoTheRotationMovesTheRowsAndSavesBothLists()
	{
		ShellManager shell = Game.OpenMenu();
		RosterData roster = Game.User.RosterData;
		string starter = Unowned(p => p.PlayerPosition == EPlayerPosition.Starter).ID, sp3 = roster.SP3;
		// The unowned starter is put on the inactive list so the pitchers menu offers him for a
		// swap.
		Game.User.InactivePlayers.PlayerIds.Add(starter);
		shell.TeamPitchersPressed();
		TeamMenu menu = (TeamMenu)shell.teamPitchersMenu;
		menu.Refresh();
		// The frames let the menu settle before a row's item instance is fetched.
		Game.RunFrames(61);
		menu.table.GetItemInstance(starter).GetComponent<TeamRosterItem>().SwapAction();
		TeamSwapDialog dialog = Game.Dialog<TeamSwapDialog>();
		// Only the five rotation slots take a starter.
		Assert.Equal(new[] { roster.SP1, roster.SP2, sp3, roster.SP4, roster.SP5 }, Enumerable.Range(1, 5).Select(i => (string)dialog.table.GetItemId(i)));
		Game.RunFrames(61);
		dialog.table.GetItemInstance(sp3).GetComponent<TeamRosterItem>().SwapAction();
		// The swap is saved asynchronously, so the wait ends only when both the roster and the
		// menu's third row show the new starter.
		Game.RunUntil(() => roster.SP3 == starter && (string)menu.table.GetItemId(3) == starter, 300);
		// The displaced starter goes to the end of the inactive list, and both the roster and the
		// inactive list are saved.
		Assert.Equal(sp3, Game.User.InactivePlayers.PlayerIds.Last());
		Assert.DoesNotContain(starter, Game.User.InactivePlayers.PlayerIds);
		Assert.Equal(starter, Game.Saved<RosterData>(ETelbeToPlayerAttributeKey.Roster).SP3);
		Assert.Equal(Game.User.InactivePlayers.PlayerIds, Game.Saved<InactivePlayers>(ETelbeToPlayerAttributeKey.InactivePlayers).PlayerIds);
	}

	[Fact]
	public void RosterSwapsKeepEveryPlayerInASlotHeFits()
	{
		Game.Boot();
		RosterData roster = new RosterData();
		RosterData.CopyFullRosterExceptInactives(Game.User.RosterData, roster);
		string catcher = roster.Catcher, sp1 = roster.SP1, sp2 = roster.SP2;

		// A catcher cannot fill a rotation slot, so the swap is refused and both slots keep their
		// players.
		Assert.False(roster.Swap(ERosterPositionType.Catcher, ERosterPositionType.SP1));
		Assert.Equal(new[] { catcher, sp1 }, new[] { roster.Catcher, roster.SP1 });
		// Two starters can trade rotation slots.
		Assert.True(roster.Swap(ERosterPositionType.SP2, ERosterPositionType.SP1));
		Assert.Equal(new[] { sp2, sp1 }, new[] { roster.SP1, roster.SP2 });
		// An inactive starter cannot take the catcher's slot either, and the catcher stays.
		Assert.False(roster.SwapWithInactive(Unowned(p => p.PlayerPosition == EPlayerPosition.Starter).ID, ERosterPositionType.Catcher));
		Assert.Equal(catcher, roster.Catcher);

		// Whoever the swap dialog offers for a slot fits it, and the slot's player fits his.
		for (ERosterPositionType slot = ERosterPositionType.Catcher; slot <= ERosterPositionType.Closer; slot++)
		{
			// For each slot from Catcher to Closer, every offered player must fit that slot.
			// Unless he is inactive, the slot's current player must also fit the offered player's
			// slot, so the swap leaves both where they fit.
			foreach (string id in roster.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(slot))
			{
				Assert.True(RosterData.IsPlayerRosterPositionValid(Game.SM.PlayerDataList.getByID(id), slot), id + " offered for " + slot);
				ERosterPositionType his = roster.GetPosition(id);
				Assert.True(his == ERosterPositionType.Inactive || RosterData.IsPlayerRosterPositionValid(Game.SM.PlayerDataList.getByID(roster.GetID(slot)), his));
			}
		}
	}

	[Fact]
	public void GameplanChosenInTheMenuIsSavedAndDecidesTheSimsBuntChoice()
	{
		ShellManager shell = Game.OpenMenu();
		TeamCustomizeMenu menu = (TeamCustomizeMenu)shell.teamCustomizeMenu;
		shell.TeamCustomizePressed();
		// The event receiver is set so selection changes reach the menu; picking Rare first makes
		// the switch to Extreme a change even if Extreme was already set.
		menu.ConsiderBuntingList.eventReceiver = menu.gameObject;
		menu.ConsiderBuntingList.selection = "Rare";
		menu.ConsiderBuntingList.selection = "Extreme";
		// The wait ends when the menu's network indicator is hidden, and then both the user's and
		// the saved gameplan must read Extreme.
		Game.RunUntil(() => !menu.NetworkIndicator.activeSelf, 300);
		Assert.Equal(Gameplan.EFrequency.Extreme, Game.User.Gameplan.ConsiderBunting);
		Assert.Equal(Gameplan.EFrequency.Extreme, Game.Saved<Gameplan>(ETelbeToPlayerAttributeKey.GameplanData).ConsiderBunting);

		// Top of the 3rd, tied, a man on first, nobody out: only an extreme bunting plan offers the bunt.
		GameData game = Game.NewGame(MatchType.Friend, "opponent");
		GameData before = AppManager.Instance.ActiveGame;
		try
		{
			// The active game is swapped in, and restored in finally, so the sim created below
			// works on this game's situation.
			AppManager.Instance.ActiveGame = game;
			game.Scoreboard.Inning = 3;
			game.Scoreboard.InningHalf = EInningHalf.Top;
			game.Scoreboard.PlayerOnFirst = game.VisitingTeam.BattingOrder[8];
			// The next batter is the first in the order with a hitting rating above 2.
			game.VisitingTeam.NextBatterSlot = Array.FindIndex(game.VisitingTeam.BattingOrder, id => Game.SM.PlayerDataList.getByID(id).HittingRating > 2);
			BaseballSim sim = new GameObject("BaseballSim").AddComponent<BaseballSim>();
			Assert.True(sim.ShouldUserGetChoiceForBunt());
			// Only the visitors' gameplan changes between the two checks, so the Rare setting
			// alone removes the bunt choice.
			game.VisitingTeam.Gameplan = new Gameplan { ConsiderBunting = Gameplan.EFrequency.Rare };
			Assert.False(sim.ShouldUserGetChoiceForBunt());
			UnityEngine.Object.Destroy(sim.gameObject);
		}
		finally
		{
			AppManager.Instance.ActiveGame = before;
		}
	}

	[Fact]
	public void UpgradeBoughtWithSoftCurrencyGoesUpALevelForItsPrice()
	{
		Game.OpenMenu();
		UpgradesOwned owned = Game.User.UpgradesOwned;
		// Ordering by the current level picks a category at the lowest level the user owns.
		EUpgradeCategory category = Enum.GetValues(typeof(EUpgradeCategory)).Cast<EUpgradeCategory>().OrderBy(owned.GetUpgradeLevel).First();
		int level = owned.GetUpgradeLevel(category);
		int price = Game.SM.Configuration.UpgradeCosts.GetByLevel(level + 1).SoftCurrencyPrice;
		// Exactly the next level's soft price is added, so the purchase is affordable whatever the
		// starting balance.
		Assert.True(Game.Answer<bool>(cb => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, price, cb)));
		long soft = Game.User.SoftCurrency;
		Assert.True(Game.Answer<bool>(cb => Game.SM.PurchaseUpgrade(category, ECurrencyType.SOFT, cb)));
		Assert.Equal(level + 1, owned.GetUpgradeLevel(category));
		Assert.Equal(soft - price, Game.User.SoftCurrency);
		// The charge must show both in the user data and on the server.
		Assert.Equal(soft - price, Game.ServerCurrency(ECurrencyType.SOFT));
		Assert.Equal(level + 1, Game.Saved<UpgradesOwned>(ETelbeToPlayerAttributeKey.UpgradesOwned).GetUpgradeLevel(category));
	}

	[Fact]
	public void UniformBoughtInTheStoreIsOwnedWornAndPaidFor()
	{
		ShellManager shell = Game.OpenMenu();
		StoreUniformsMenu menu = (StoreUniformsMenu)shell.storeUniformsMenu;
		// The chosen uniform has the highest SortIndex among store uniforms the user does not own.
		Uniform uniform = Game.SM.Configuration.Uniforms.ToList().Where(u => u.AvailableInStore && !Game.User.UniformsOwned.Items.Contains(u.ID)).OrderBy(u => u.SortIndex).Last();
		UniformCost cost = Game.SM.Configuration.UniformCosts.GetByType(uniform.Type);
		Assert.True(Game.Answer<bool>(cb => Game.SM.ApplyCurrencyDelta(cost.PriceCurrencyType, cost.GetPriceForUser(), cb)));
		long before = Currency(cost.PriceCurrencyType);
		shell.StoreUniformsPressed();
		// OnRightClick steps the store table one item at a time until the chosen uniform is
		// selected.
		while (!uniform.ID.Equals(menu.table.GetSelectedItemId()))
		{
			menu.OnRightClick();
		}
		// The buy handler is called by name, as its button would call it.
		menu.SendMessage("OnBuyUniformClick");
		Game.RunUntil(() => Game.User.ActiveUniformID == uniform.ID, 300);
		Game.RunFrames(3);
		Assert.Equal(before - cost.GetPriceForUser(), Currency(cost.PriceCurrencyType));
		Assert.Contains(uniform.ID, Game.Saved<UniformsOwned>(ETelbeToPlayerAttributeKey.UniformsOwned).Items);
		Assert.Equal(uniform.ID, Game.Saved(ETelbeToPlayerAttributeKey.ActiveUniformID));

		// Back on the team's uniforms screen the first one owned is chosen to wear again.
		shell.TeamUniformsPressed();
		TeamStatusMenu status = (TeamStatusMenu)shell.teamStatusMenu;
		// The uniform click on the team status screen makes the first owned uniform active again,
		// and the test waits until that ID is saved.
		status.OnUniformClick();
		string first = Game.User.UniformsOwned.Items[0];
		Game.RunUntil(() => first.Equals(Game.Saved(ETelbeToPlayerAttributeKey.ActiveUniformID)), 60);
		Assert.Equal(first, Game.User.ActiveUniformID);
	}

	/// <summary>A purchase the user cannot afford is refused: nothing is granted and no currency moves.</summary>
	[Theory]
	[InlineData("upgrade")]
	[InlineData("uniform")]
	[InlineData("franchise slot")]
	[InlineData("franchise player")]
	[InlineData("free agent")]
	public void APurchaseTheUserCannotAffordIsRefusedAndChangesNothing(string what)
	{
		Game.OpenMenu();
		UserData user = Game.User;
		// Inputs for every kind of purchase are looked up in advance, whichever one this case
		// tests.
		EUpgradeCategory category = Enum.GetValues(typeof(EUpgradeCategory)).Cast<EUpgradeCategory>().OrderBy(user.UpgradesOwned.GetUpgradeLevel).First();
		Uniform uniform = Game.SM.Configuration.Uniforms.ToList().First(u => u.Type == "Premium" && !user.UniformsOwned.Items.Contains(u.ID));
		FranchisePlayer franchisePlayer = Game.SM.Configuration.FranchisePlayers.GetFranchisePlayersToShowInStoreForThisUser().First();
		PlayerData agent = Unowned(p => AppManager.Instance.StoreManager.GetFreeAgentCost(p) != null);
		// The hard-currency price of the item this case buys: the next upgrade level, the uniform
		// type's cost, the slot price at the index of slots already unlocked, the franchise
		// player's price, or the free agent's price.
		int price = what == "upgrade" ? Game.SM.Configuration.UpgradeCosts.GetByLevel(user.UpgradesOwned.GetUpgradeLevel(category) + 1).GetHardCurrencyPriceForUser()
			: what == "uniform" ? Game.SM.Configuration.UniformCosts.GetByType(uniform.Type).GetPriceForUser()
			: what == "franchise slot" ? Game.SM.Configuration.FranchisePlayers.HardCurrencyCost[user.FranchiseRosterData.UnlockedSlots]
			: what == "franchise player" ? franchisePlayer.PriceHC
			: AppManager.Instance.StoreManager.GetFreeAgentCost(agent).HardCurrencyPrice;
		// The delta of price minus 1 minus the balance leaves the user one short; for example, a
		// balance of 50 and a price of 30 give a delta of -21 and a balance of 29.
		Assert.True(Game.Answer<bool>(cb => Game.SM.ApplyCurrencyDelta(ECurrencyType.HARD, (int)(price - 1 - user.HardCurrency), cb)));
		// Everything the user owns is captured as one XML string, so a single comparison shows
		// nothing was granted or moved.
		string owned = user.UpgradesOwned.ToXML() + user.UniformsOwned.ToXML() + user.FranchiseRosterData.ToXML() + user.RosterData.ToXML() + user.InactivePlayers.ToXML();
		// The dialog count is read before the purchase, so exactly one more not-enough-currency
		// dialog is expected.
		int dialogs = Game.Shown<DialogNotEnoughCurrency>();

		// Each case calls the matching save-manager purchase; the free-agent case buys a pack
		// holding only that agent at the same price.
		Action<Action<bool>> purchase = what == "upgrade" ? cb => Game.SM.PurchaseUpgrade(category, ECurrencyType.HARD, cb)
			: what == "uniform" ? cb => Game.SM.BuyUniform(uniform, cb)
			: what == "franchise slot" ? cb => Game.SM.PurchaseFranchiseSlot(cb)
			: what == "franchise player" ? cb => Game.SM.PurchaseFranchisePlayer(false, franchisePlayer, cb)
			: cb => Game.SM.PurchasePlayerPack(new List<PlayerData> { agent }, null, null, 0, price, cb);
		Assert.False(Game.Answer<bool>(purchase));
		Game.RunFrames(3);
		Assert.Equal(owned, user.UpgradesOwned.ToXML() + user.UniformsOwned.ToXML() + user.FranchiseRosterData.ToXML() + user.RosterData.ToXML() + user.InactivePlayers.ToXML());
		// The balance stays one short, both locally and on the server.
		Assert.Equal(price - 1, user.HardCurrency);
		Assert.Equal(price - 1, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(dialogs + 1, Game.Shown<DialogNotEnoughCurrency>());
	}

	[Fact]
	public void FreeAgentBoughtInTheStoreJoinsTheTeamForItsPrice()
	{
		ShellManager shell = Game.OpenMenu();
		shell.FreeAgentsPressed();
		List<string> agents = AppManager.Instance.StoreManager.GetFreeAgentIds();
		Assert.NotEmpty(agents);
		// Opening the free-agent screen leaves the same list saved under the free-agent key.
		Assert.Equal(agents, Game.Saved<FreeAgentData>(ETelbeToPlayerAttributeKey.FreeAgentData).PlayerIds);
		PlayerData agent = Game.SM.PlayerDataList.getByID(agents[0]);
		int price = AppManager.Instance.StoreManager.GetFreeAgentCost(agent).SoftCurrencyPrice;
		Assert.True(Game.Answer<bool>(cb => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, price, cb)));
		long soft = Game.User.SoftCurrency;
		// RequireReceiver makes SendMessage report an error if nothing on the menu handles the
		// soft-currency buy.
		shell.storeFreeAgentsMenu.gameObject.SendMessage("BuyFreeAgentSoftPressed", agent.ID, SendMessageOptions.RequireReceiver);
		Game.RunUntil(() => Game.User.IsPlayerOwned(agent.ID), 300);
		Game.RunFrames(3);
		Assert.Equal(soft - price, Game.User.SoftCurrency);
		Assert.DoesNotContain(agent.ID, Game.User.FreeAgentData.PlayerIds);
		// The agent may join the roster or the inactive list, so either saved list may hold him.
		Assert.True(Game.Saved<RosterData>(ETelbeToPlayerAttributeKey.Roster).Contains(agent.ID)
			|| Game.Saved<InactivePlayers>(ETelbeToPlayerAttributeKey.InactivePlayers).PlayerIds.Contains(agent.ID));
	}

	[Fact]
	public void TheFreeAgentListLastsEighteenHoursAndLeavesOutOwnedPlayers()
	{
		Game.Boot();
		StoreManager store = AppManager.Instance.StoreManager;
		List<string> agents = store.GetFreeAgentIds();
		DateTime made = Game.User.FreeAgentData.lastUpdated;
		// Within the window a second call returns the same IDs and leaves lastUpdated unchanged,
		// even with an owned catcher added.
		Game.User.FreeAgentData.PlayerIds.Add(Game.User.RosterData.Catcher);
		Assert.Equal(agents, store.GetFreeAgentIds());
		Assert.Equal(made, Game.User.FreeAgentData.lastUpdated);

		// Backdating the list by 19 hours puts it past 18 hours, so the next call rebuilds it with
		// a recent timestamp and no owned players.
		Game.User.FreeAgentData.lastUpdated = made.AddHours(-19);
		store.GetFreeAgentIds();
		Assert.True(Game.User.FreeAgentData.lastUpdated > made.AddHours(-1));
		Assert.DoesNotContain(Game.User.FreeAgentData.PlayerIds, id => Game.User.IsPlayerOwned(id));
		Game.RunFrames(3);
		Assert.Equal(Game.User.FreeAgentData.PlayerIds, Game.Saved<FreeAgentData>(ETelbeToPlayerAttributeKey.FreeAgentData).PlayerIds);
	}

	[Fact]
	public void TheInactivePlayersAreTradedAllTogetherForTheDraftPickTheyAreWorth()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		DraftPick pick = Game.SM.Configuration.GetDraftPick("LateRoundDraftPick");
		// Three 1-star players are worth one of 1.5 stars, the late round pick's value.
		user.InactivePlayers.PlayerIds.Clear();
		// Three unowned players rated exactly 1 star become the only inactive players.
		List<string> traded = Game.SM.PlayerDataList.Players.Where(p => p.OverallRating == 1f && !user.IsPlayerOwned(p.ID, true)).Take(3).Select(p => p.ID).ToList();
		user.InactivePlayers.PlayerIds.AddRange(traded);
		// The owned count of the pick is read first; it must be the same afterwards, since the
		// granted pick is opened straight away.
		int owned = user.DraftPicksOwned.Ownes(pick);
		shell.DraftPicksPressed();
		StoreDraftPicksMenu menu = (StoreDraftPicksMenu)shell.draftPicksMenu;
		menu.Refresh();
		int dialogs = Game.Shown<DialogOpenDraftPick>();
		// Single throws unless exactly one row of the draft-pick table is a trade item, and
		// clicking that row must show the draft-pick dialog.
		Enumerable.Range(0, menu.table.GetItemsCount()).Select(i => menu.table.GetItemInstance(i).GetComponent<TradeNewItem>()).Single(t => t != null).ClickAction();
		Assert.Equal(dialogs + 1, Game.Shown<DialogOpenDraftPick>());
		// The pick is granted and opened at once: the three go, the drawn player joins, and the 22 slots leave
		// one player inactive.
		Game.RunFrames(20);
		Assert.Single(user.InactivePlayers.PlayerIds);
		Assert.Equal(user.InactivePlayers.PlayerIds, Game.Saved<InactivePlayers>(ETelbeToPlayerAttributeKey.InactivePlayers).PlayerIds);
		Assert.Equal(owned, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Ownes(pick));
	}

	/// <summary>
	/// TradeData (3, 3, 3, 4, 4, 5, 5): three players of a tier make one of the next half star up, lower tiers
	/// carry upward, higher-rated players count only when allowed, and only as one of the tier under the target.
	/// </summary>
	[Theory]
	[InlineData(2f, new[] { 1.5f, 1.5f, 1.5f }, false, true)]
	[InlineData(2f, new[] { 1.5f, 1.5f }, false, false)]
	[InlineData(2f, new[] { 1f, 1f, 1f, 1.5f, 1.5f }, false, true)]
	[InlineData(2f, new[] { 1f, 1f, 1.5f, 1.5f }, false, false)]
	[InlineData(2.5f, new[] { 2f, 2f, 3f }, false, false)]
	[InlineData(2.5f, new[] { 2f, 2f, 3f }, true, true)]
	[InlineData(5f, new[] { 4.5f, 4.5f, 4.5f, 4.5f, 4.5f, 4.5f }, true, false)]
	public void TradeValueCountsPlayersTierByTier(float target, float[] ratings, bool allowHigher, bool enough)
	{
		Game.Boot();
		// Each rating takes the i-th player of that rating, where i is its place in the array, so
		// repeated ratings give different players; for example, 1.5, 1.5, 1.5 take the first,
		// second and third 1.5-rated players.
		List<string> ids = ratings.Select((r, i) => Game.SM.PlayerDataList.Players.Where(p => p.OverallRating == r).ElementAt(i).ID).ToList();
		// With a target of 2, the ratings 1, 1, 1 carry up to one 1.5, which joins the two given
		// 1.5s to make three, enough for a 2; with only two 1s, the two 1.5s fall short.
		Assert.Equal(enough, AppManager.Instance.StoreManager.DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(ids, null, allowHigher, target));
	}

	[Fact]
	public void FranchisePlayerBoughtWithCoinsJoinsTheFranchiseRoster()
	{
		ShellManager shell = Game.OpenMenu();
		shell.FranchisePressed();
		StoreFranchiseMenu menu = (StoreFranchiseMenu)shell.storeFranchiseMenu;
		FranchiseRosterData franchise = Game.User.FranchiseRosterData;
		// At least one free franchise slot is ensured so the purchase has room.
		franchise.UnlockedSlots = Math.Max(franchise.UnlockedSlots, franchise.Players.Count + 1);
		List<FranchisePlayer> offered = Game.SM.Configuration.FranchisePlayers.GetFranchisePlayersToShowInStoreForThisUser();
		FranchisePlayer player = offered.OrderBy(p => p.PriceCoins).First();
		// One franchise-player coin is added for each coin in the price.
		for (int i = 0; i < player.PriceCoins; i++)
		{
			Game.User.ConsumablesOwned.Items.Add(Game.SM.Configuration.Consumables.FindByCategory("Franchise Player Coin"));
		}
		int coins = Game.User.ConsumablesOwned.HowManyOwned(ConsumableType.FRANCHISE_PLAYER_COIN);
		long hard = Game.User.HardCurrency;
		menu.Refresh();
		// The offered players fill the table's last rows in offered order; for example, 7 rows
		// with 4 offered and the player at index 2 gives row 5.
		int row = menu.table.GetItemsCount() - offered.Count + offered.IndexOf(player);
		menu.table.GetItemInstance(row).SendMessage("BuyPressed", SendMessageOptions.RequireReceiver);
		// The wait ends once coins are spent; hard currency must not change, and the player gets
		// the listed number of games.
		Game.RunUntil(() => Game.User.ConsumablesOwned.HowManyOwned(ConsumableType.FRANCHISE_PLAYER_COIN) < coins, 300);
		Game.RunFrames(3);
		Assert.Equal(player.Games, franchise.GetByID(player.ID).GamesLeft);
		Assert.Equal(coins - player.PriceCoins, Game.User.ConsumablesOwned.HowManyOwned(ConsumableType.FRANCHISE_PLAYER_COIN));
		Assert.Equal(hard, Game.User.HardCurrency);
		Assert.Equal(player.Games, Game.Saved<FranchiseRosterData>(ETelbeToPlayerAttributeKey.FranchiseRosterData).GetByID(player.ID).GamesLeft);
		Assert.Equal(coins - player.PriceCoins, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned(ConsumableType.FRANCHISE_PLAYER_COIN));
	}

	[Fact]
	public void AFranchiseSlotCostsItsPlaceInThePriceListAndHardCurrencyBuysMoreGames()
	{
		ShellManager shell = Game.OpenMenu();
		FranchiseRosterData franchise = Game.User.FranchiseRosterData;
		int slots = franchise.UnlockedSlots;
		// The slot price is the list entry at the index equal to the number of slots already
		// unlocked.
		int slotPrice = Game.SM.Configuration.FranchisePlayers.HardCurrencyCost[slots];
		FranchisePlayer player = Game.SM.Configuration.FranchisePlayers.GetFranchisePlayersToShowInStoreForThisUser().First();
		// Enough hard currency is added for the slot plus two purchases of the same player.
		Assert.True(Game.Answer<bool>(cb => Game.SM.ApplyCurrencyDelta(ECurrencyType.HARD, slotPrice + 2 * player.PriceHC, cb)));
		long hard = Game.User.HardCurrency;
		shell.PurchaseFranchiseSlot();
		Game.RunUntil(() => franchise.UnlockedSlots == slots + 1 && Game.User.HardCurrency == hard - slotPrice, 300);
		Assert.Equal(slots + 1, Game.Saved<FranchiseRosterData>(ETelbeToPlayerAttributeKey.FranchiseRosterData).UnlockedSlots);

		Assert.True(Game.Answer<bool>(cb => Game.SM.PurchaseFranchisePlayer(false, player, cb)));
		Assert.True(Game.Answer<bool>(cb => Game.SM.PurchaseFranchisePlayer(false, player, cb)));
		// The second purchase adds its games onto the same player, so the games left are twice the
		// listed count.
		Assert.Equal(2 * player.Games, franchise.GetByID(player.ID).GamesLeft);
		Assert.Equal(hard - slotPrice - 2 * player.PriceHC, Game.ServerCurrency(ECurrencyType.HARD));
	}

	[Fact]
	public void FranchisePlayersWithGamesLeftTakeTheSlotTheyBeatInTheGameRoster()
	{
		Game.Boot();
		FranchiseRosterData franchise = new FranchiseRosterData();
		// Player 206 has two games left and 204 has none, so only 206 is put into the game roster.
		franchise.Players.Add(new FranchiseRosterPlayer("206", 2));
		franchise.Players.Add(new FranchiseRosterPlayer("204", 0));
		RosterData roster = new RosterData();
		RosterData.CopyFullRosterExceptInactives(Game.User.RosterData, roster);
		string catcher = roster.Catcher, firstBase = roster.FirstBase;
		List<string> inGame = new List<string>();
		GameObject scene = new GameObject("GameplayManager");
		// The object is inactive when the component is added, so Unity runs none of its start-up
		// messages before the single call.
		scene.SetActive(false);
		scene.AddComponent<GameplayManager>().InsertFranchiseRosterDataPlayersIntoTeamRosterForGame(franchise, roster, inGame);
		UnityEngine.Object.Destroy(scene);
		// Player 206 takes the catcher's slot while first base keeps its player, and the user's
		// own roster is unchanged because a copy was passed.
		Assert.Equal(new[] { "206" }, inGame);
		Assert.Equal("206", roster.Catcher);
		Assert.Equal(firstBase, roster.FirstBase);
		Assert.Equal(catcher, Game.User.RosterData.Catcher);
	}

	[Fact]
	public void AFranchisePlayerIsInTheGameRosterAndLosesAGameAtTheStartOfTheUsersHalf()
	{
		Game.Boot();
		FranchiseRosterData kept = Game.User.FranchiseRosterData;
		try
		{
			// A new franchise roster with one unlocked slot holds 206 with 3 games.
			FranchiseRosterData franchise = Game.User.FranchiseRosterData = new FranchiseRosterData { UnlockedSlots = 1 };
			franchise.Players.Add(new FranchiseRosterPlayer("206", 3));
			// The user is at home: his team is made up for the game, and counted, as his first half starts.
			GameData game = Game.AtTheUsersFirstHalf();
			Assert.Equal(new[] { "206" }, game.HomeTeam.FranchisePlayersInGame);
			Assert.NotEqual(ERosterPositionType.Inactive, game.HomeTeam.RosterData.GetPosition("206"));
			// The count drops from 3 to 2 at the start of the user's half, and the drop is saved.
			Assert.Equal(2, franchise.GetByID("206").GamesLeft);
			Assert.Equal(2, Game.Saved<FranchiseRosterData>(ETelbeToPlayerAttributeKey.FranchiseRosterData).GetByID("206").GamesLeft);
		}
		finally
		{
			Game.User.FranchiseRosterData = kept;
			// The original franchise roster is saved back so later tests start from it.
			Assert.True(Game.Answer<bool>(done => Game.SM.SaveUserAttribute(kept, done)));
		}
	}

	[Fact]
	public void PlayerInfoDialogShowsTheCardAndTheSeasonStats()
	{
		ShellManager shell = Game.OpenMenu();
		string id = Game.User.RosterData.FirstBase;
		PlayerData player = Game.SM.PlayerDataList.getByID(id);
		// For 8 at-bats, 2 hits and 1 home run, the average is 2/8 = .250 and total bases are 5: 1
		// for the other hit plus 4 for the home run.
		Game.User.PlayerStats.Set(id, EStats.AtBats, 8);
		Game.User.PlayerStats.Set(id, EStats.Hits, 2);
		Game.User.PlayerStats.Set(id, EStats.HomeRuns, 1);
		shell.ShowPlayerInfoDialog(player, null);
		DialogPlayerInfo dialog = Game.Dialog<DialogPlayerInfo>();
		// The name is shown in upper case, and the second and third stats show the HIT and PWR
		// ratings.
		Assert.Equal((player.Firstname + " " + player.Lastname).ToUpper(), dialog.Name.text);
		Assert.Equal(new[] { "HIT", player.HittingRating.ToString(), "PWR", player.PowerRating.ToString() },
			new[] { dialog.Stat2Header.text, dialog.Stat2Value.text, dialog.Stat3Header.text, dialog.Stat3Value.text });
		// Cells with empty headers are dropped, so the dictionary is keyed by the visible headers.
		Dictionary<string, string> cells = dialog.StatsTable.GetComponentsInChildren<PlayerInfoStatItem>().Where(c => c.Header.text != "")
			.ToDictionary(c => c.Header.text, c => c.Value.text);
		Assert.Equal(new[] { "8", ".250", "2", "1", "5" }, new[] { cells["AB"], cells["AVG"], cells["H"], cells["HR"], cells["TB"] });
	}
}
