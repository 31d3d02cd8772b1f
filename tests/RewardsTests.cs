/*
 * Checks the game's reward paths against its configuration and storage: achievement levels and
 * collects, daily challenge picking and counting, the login streak, the welcome code and welcome
 * pack, awarded rewards and packs, video and app invite rewards, and the start-up dialogs. Most
 * facts drive the menu shell or the storage manager directly. They then wait with Game.RunUntil or
 * Game.RunFrames for dialogs counted by Game.Shown, and for values read back through Game.Saved or
 * Game.ServerCurrency. All tests share one booted game and its current user. So a test that swaps
 * user data or configuration it must not keep saves the old objects first and puts them back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

/// <summary>Achievements, daily challenges, login streak, welcome code, rewards, free stuff, start-up dialogs.</summary>
public class RewardsTests
{
	/// <summary>
	/// Every storage call below goes through this property, so each test talks to whichever storage
	/// manager Game holds at that moment.
	/// </summary>
	static BaseStorageManager SM { get { return Game.SM; } }

	/// <summary>
	/// Builds a bare game in which the current user owns the home team, with the given hits and
	/// home runs, and the visiting team is blank; the achievement tests feed it to the
	/// end-of-inning and end-of-game updates.
	/// </summary>
	static GameData GameWithUserAtHome(int hits, int homeRuns)
	{
		GameData game = new GameData { HomeTeam = new TeamData { UserID = Game.User.ID }, VisitingTeam = new TeamData() };
		game.HomeTeam.TeamStats.Set(EStats.Hits, hits);
		game.HomeTeam.TeamStats.Set(EStats.HomeRuns, homeRuns);
		return game;
	}

	static AchievementItem AchievementRow(string nameID)
	{
		// Single throws unless exactly one active row in the achievements menu carries that name
		// text, so a missing or doubled row fails here; inactive rows are skipped because
		// GetComponentsInChildren is called without true.
		return ShellManager.Instance.statsAchievementsMenu.GetComponentsInChildren<AchievementItem>().Single(row => row.name.text == nameID);
	}

	[Fact]
	public void AchievementsRiseAtTheEndOfAnInningAndACollectPaysTheNextTier()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		UserAchievementData kept = user.UserAchievementData;
		try
		{
			// A fresh record starts every achievement with nothing unlocked or collected, so the
			// levels asserted next come only from the 12-hit, 1-home-run game.
			user.UserAchievementData = new UserAchievementData();
			string name;
			int count;
			// 12 hits take achievement 3 to silver and 1 home run takes achievement 4 to bronze;
			// the update is asserted to report a change.
			Assert.True(Achievements.UpdateAllUserAchievementLevelsAtEndOfInning(GameWithUserAtHome(12, 1), true, out name, out count));
			Assert.Equal(EUserAchievementLevel.Silver, user.UserAchievementData.GetLevelUnlocked(3));
			Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelUnlocked(4));

			// The menu is opened and refreshed and a frame is run so the rows exist before one is
			// found by its name.
			shell.StatsAchievementsPressed();
			shell.RefreshStatsAchievementsMenu();
			Game.RunFrames(1);
			long soft = user.SoftCurrency;
			// Counting the dialogs first lets the wait below notice the new one even when earlier
			// tests left some behind.
			int shown = Game.Shown<DialogAchievementRewardCollected>();
			// A collect pays the next uncollected tier, bronze, not the unlocked silver: 250 soft
			// currency, and the collected level becomes bronze while unlocked stays silver.
			AchievementRow("Hits in a Game").CollectAction();
			Game.RunUntil(() => Game.Shown<DialogAchievementRewardCollected>() > shown, 100);

			Assert.Equal(soft + 250, user.SoftCurrency);
			Assert.Equal("250", Game.Dialog<DialogAchievementRewardCollected>().rewardQuantity.text);
			Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelCollected(3));
			// The saved copy must match the in-memory levels, so the collect reached storage and
			// not just the user object.
			UserAchievementData saved = Game.Saved<UserAchievementData>(ETelbeToPlayerAttributeKey.UserAchievementData);
			Assert.Equal(EUserAchievementLevel.Silver, saved.GetLevelUnlocked(3));
			Assert.Equal(EUserAchievementLevel.Bronze, saved.GetLevelCollected(3));
		}
		finally
		{
			// Putting the old record back keeps these levels away from later tests that read
			// achievements.
			user.UserAchievementData = kept;
		}
	}

	[Fact]
	public void AchievementLevelsOnlyRiseAndCollectAllPaysEveryTierUpToTheUnlockedOne()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		UserAchievementData kept = user.UserAchievementData;
		UserStatData keptStats = user.UserStatData;
		Stats keptTeamStats = user.ForTeamStats;
		DictionaryOfStats keptPlayerStats = user.PlayerStats;
		try
		{
			// A player with no achievements and no stats yet, whatever games other tests played.
			user.UserAchievementData = new UserAchievementData();
			// Stats are reset too, so totals built by earlier games cannot raise other
			// achievements and change the uncollected count asserted below.
			user.UserStatData = new UserStatData();
			user.ForTeamStats = new Stats();
			user.PlayerStats = new DictionaryOfStats();
			string name;
			int count;
			// Gold is tested first, and a later inning with fewer hits never lowers a level.
			Achievements.UpdateAllUserAchievementLevelsAtEndOfInning(GameWithUserAtHome(15, 0), true, out name, out count);
			Assert.Equal(EUserAchievementLevel.Gold, user.UserAchievementData.GetLevelUnlocked(3));
			// A zero-hit game at the end-of-game update leaves achievement 3 at gold, so a level
			// never drops.
			Achievements.UpdateUserAchievementDataAtEndOfGame(GameWithUserAtHome(0, 0), true, out name, out count);
			Assert.Equal(EUserAchievementLevel.Gold, user.UserAchievementData.GetLevelUnlocked(3));
			// Bronze on achievement 9 makes two uncollected achievements, 3 with three tiers and 9
			// with one; the count is 2, so it counts achievements, not tiers.
			user.UserAchievementData.SetLevelUnlocked(9, EUserAchievementLevel.Bronze);
			Assert.Equal(2, Achievements.HowManyDoesUserHaveUncollected());

			shell.StatsAchievementsPressed();
			shell.RefreshStatsAchievementsMenu();
			Game.RunFrames(1);
			long soft = user.SoftCurrency, hard = user.HardCurrency;
			int shown = Game.Shown<DialogRewardGeneric>();
			// Single also asserts the menu shows exactly one collect-all row.
			AchievementCollectAllItem collectAll = shell.statsAchievementsMenu.GetComponentsInChildren<AchievementCollectAllItem>().Single();
			collectAll.CollectAction();
			// The button goes at once, so a second tap cannot pay the same totals again.
			Assert.False(collectAll.collectButton.activeSelf);
			Game.RunUntil(() => Game.Shown<DialogRewardGeneric>() > shown, 100);

			// Beginner bronze 250 and silver 500 soft, gold 5 hard; advanced bronze 750 soft.
			Assert.Equal(hard + 5, user.HardCurrency);
			// The 1500 soft is 250 + 500 for achievement 3 plus 750 for achievement 9, so every
			// tier from none up to the unlocked level is paid once.
			Assert.Equal(soft + 1500, user.SoftCurrency);
			Assert.Equal(EUserAchievementLevel.Gold, user.UserAchievementData.GetLevelCollected(3));
			Assert.Equal(EUserAchievementLevel.Bronze, user.UserAchievementData.GetLevelCollected(9));
			Assert.Equal(0, Achievements.HowManyDoesUserHaveUncollected());
		}
		finally
		{
			user.UserAchievementData = kept;
			user.UserStatData = keptStats;
			user.ForTeamStats = keptTeamStats;
			user.PlayerStats = keptPlayerStats;
		}
	}

	[Fact]
	public void AchievementCollectsTheServerDoesNotPayLeaveTheTierToCollect()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		UserAchievementData kept = user.UserAchievementData;
		try
		{
			user.UserAchievementData = new UserAchievementData();
			// Silver unlocked with nothing collected leaves a tier for both the single collect and
			// the collect-all to try.
			user.UserAchievementData.SetLevelUnlocked(3, EUserAchievementLevel.Silver);
			shell.StatsAchievementsPressed();
			shell.RefreshStatsAchievementsMenu();
			Game.RunFrames(1);
			long soft = user.SoftCurrency;
			// Both reward dialog kinds are summed, so the last check catches a dialog from either
			// collect path.
			int shown = Game.Shown<DialogAchievementRewardCollected>() + Game.Shown<DialogRewardGeneric>();
			// After the logout the collects are not paid, and the test expects local levels,
			// currency and dialog counts to stay unchanged.
			Telbeto.Instance.Logout(null);
			Game.RunFrames(1);

			AchievementRow("Hits in a Game").CollectAction();
			// Two frames let any answer to the collect come in before the level is checked.
			Game.RunFrames(2);
			Assert.Equal(EUserAchievementLevel.None, user.UserAchievementData.GetLevelCollected(3));
			shell.statsAchievementsMenu.GetComponentsInChildren<AchievementCollectAllItem>().Single().CollectAction();
			Game.RunFrames(2);
			Assert.Equal(EUserAchievementLevel.None, user.UserAchievementData.GetLevelCollected(3));
			Assert.Equal(soft, user.SoftCurrency);
			Assert.Equal(shown, Game.Shown<DialogAchievementRewardCollected>() + Game.Shown<DialogRewardGeneric>());
		}
		finally
		{
			// Logging in again in finally restores the session for later tests whether or not the
			// asserts passed; its result is ignored.
			Telbeto.Instance.Login(ok => { });
			Game.RunFrames(1);
			user.UserAchievementData = kept;
		}
	}

	[Fact]
	public void DailyChallengesArePickedOnePerSlotCountedAndCollectedOnce()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		bool triedTutorial = user.UserStatData.HasTriedTutorial;
		try
		{
			// The tutorial counts as tried for this test only; the old flag goes back in finally.
			user.UserStatData.HasTriedTutorial = true;
			// With no data, GetDailyChallenges picks a new set: one challenge for each of slots 0,
			// 1 and 2, each matching its slot in the challenge list, dated at the current start
			// day.
			user.UserDailyChallengeData = null;
			shell.GetDailyChallenges();
			UserDailyChallengeData today = user.UserDailyChallengeData;
			Assert.Equal(new[] { 0, 1, 2 }, today.Items.Select(c => c.Slot));
			Assert.All(today.Items, c => Assert.Equal(c.Slot, SM.DailyChallengeList.GetByID(c.ID).Slot));
			Assert.Equal(SM.CurrentStartDateTimePT(), today.ActiveDay);

			// The shell's third challenge data belongs to item 2; raising its target as many times
			// as its maximum for that target completes it.
			DailyChallengeData third = shell.dailyChallengesData[2];
			Requirement.TargetType target = third.GetTargetType();
			for (int i = 0; i < third.GetMaxAmount(target); i++)
			{
				shell.UpdateMetaDailyChallengeByTarget(target);
			}
			Assert.True(today.Items[2].Complete);
			// The save lands later than the in-memory change, so the test waits up to 100 frames
			// for the saved copy to show completion.
			Game.RunUntil(() => Game.Saved<UserDailyChallengeData>(ETelbeToPlayerAttributeKey.UserDailyChallengeData).Items[2].Complete, 100);

			shell.GamePressed(false);
			Game.RunFrames(1);
			DailyChallengeTaskItem row = shell.mainMenu.GetComponentsInChildren<DailyChallengeTaskItem>().Single();
			RewardData reward = third.Rewards[0].RewardData[0];
			long soft = user.SoftCurrency;
			int owned = user.ConsumablesOwned.HowManyOwned(reward.ConsumableID);
			// SendMessage calls the row's CollectTask3Action by name; the second call after
			// collection must pay nothing, which the checks below prove by expecting exactly one
			// reward's worth.
			row.SendMessage("CollectTask3Action");
			Game.RunUntil(() => today.Items[2].RewardCollected, 100);
			row.SendMessage("CollectTask3Action");
			Game.RunFrames(5);

			// Only the first reward entry is checked: its soft currency and its consumable count,
			// each added once.
			Assert.Equal(soft + reward.SoftCurrency, user.SoftCurrency);
			Assert.Equal(owned + reward.ConsumableCount, user.ConsumablesOwned.HowManyOwned(reward.ConsumableID));
			Assert.NotNull(Game.Dialog<DialogRewardGeneric>());
		}
		finally
		{
			user.UserStatData.HasTriedTutorial = triedTutorial;
		}
	}

	[Fact]
	public void DailyChallengesCountOnlyTheirOwnTargetAndChangeTheNextDay()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		// A hand-made day whose three challenges sit in the slots the list gives them, so every
		// count below starts from zero.
		user.UserDailyChallengeData = new UserDailyChallengeData { ActiveDay = SM.CurrentDateTime() };
		foreach (string id in new[] { "PLAY_BONUS_1", "BUY_LATE_PICK_1", "VIEW_STATS_1" })
		{
			user.UserDailyChallengeData.Items.Add(new UserDailyChallengeEventData { ID = id, Slot = SM.DailyChallengeList.GetByID(id).Slot });
		}
		List<UserDailyChallengeEventData> today = user.UserDailyChallengeData.Items;
		shell.GetDailyChallenges();
		// A set already active today is kept, so the shell's third data is the hand-placed one.
		Assert.Equal("VIEW_STATS_1", shell.dailyChallengesData[2].ID);

		// A simulated game from the fifth inning on is a quick bonus game, not a bonus game.
		shell.UpdateMetaDailyChallengePlayGame(new GameMetaData { Matchup = MatchType.Simulation, Inning = 5 });
		Assert.Equal(0, today[0].Count);
		// Inning 1 makes a full simulated game, which counts toward the one-bonus-game challenge
		// and completes it.
		shell.UpdateMetaDailyChallengePlayGame(new GameMetaData { Matchup = MatchType.Simulation, Inning = 1 });
		Assert.True(today[0].Complete);
		// A second round pick leaves the late round pick challenge open; only the matching pick
		// completes it.
		shell.UpdateMetaDailyChallengeDraftPicks(SM.Configuration.DraftPicks.FindByID("SecondRoundDraftPick"), null);
		Assert.False(today[1].Complete);
		shell.UpdateMetaDailyChallengeDraftPicks(SM.Configuration.DraftPicks.FindByID("LateRoundDraftPick"), null);
		Assert.True(today[1].Complete);
		shell.UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewStatsMenu);
		shell.UpdateMetaDailyChallengeByTarget(Requirement.TargetType.ViewStatsMenu);
		// Two stats views leave the count at 1, so the one-view challenge does not count past its
		// target.
		Assert.Equal(1, today[2].Count);

		// Within the day the same challenges stay; a day later each slot gets one the user did not hold.
		shell.GetDailyChallenges();
		// The same list instance shows nothing was picked again within the day.
		Assert.Same(today, user.UserDailyChallengeData.Items);
		// An active day 25 hours back is a past day, so each slot gets a new challenge whose ID is
		// none of the three held before and which starts incomplete.
		user.UserDailyChallengeData.ActiveDay = SM.CurrentDateTime().AddHours(-25);
		string[] before = today.Select(c => c.ID).ToArray();
		shell.GetDailyChallenges();
		for (int slot = 0; slot < 3; slot++)
		{
			UserDailyChallengeEventData next = user.UserDailyChallengeData.Items[slot];
			Assert.DoesNotContain(next.ID, before);
			Assert.Equal(slot, next.Slot);
			Assert.False(next.Complete);
		}
	}

	[Fact]
	public void AGamePlayedMovesACumulativeChallengeByTheTeamsHitsAndCompletesASingleGameOneItReached()
	{
		Game.Boot();
		UserData user = Game.User;
		// The set is dated at the current start day, as a freshly picked set is, so it counts as
		// today's.
		user.UserDailyChallengeData = new UserDailyChallengeData { ActiveDay = SM.CurrentStartDateTimePT() };
		foreach (string id in new[] { "HITS_20", "GAME_HITS_6", "VIEW_STATS_1" })
		{
			user.UserDailyChallengeData.Items.Add(new UserDailyChallengeEventData { ID = id, Slot = SM.DailyChallengeList.GetByID(id).Slot });
		}
		List<UserDailyChallengeEventData> today = user.UserDailyChallengeData.Items;

		// A fixed seed makes the simulated game repeatable, so its hit total lands between 6 and
		// 19 on every run.
		EngineHost.Seed(5);
		GameData game = Game.PlayFullSimGame();
		Game.AutoplayToTheEnd(game);

		// The user's hits come from whichever side it plays; they move the 20-hit cumulative
		// challenge by that amount without completing it and, at 6 or more, complete the
		// single-game 6-hit one.
		int hits = (game.IsCurrentUserVisitingTeam() ? game.VisitingTeam : game.HomeTeam).TeamStats.Get(EStats.Hits);
		Assert.InRange(hits, 6, 19);
		Assert.Equal(hits, today[0].Count);
		Assert.False(today[0].Complete);
		Assert.True(today[1].Complete);
		// A game does nothing for the stats view challenge.
		Assert.Equal(0, today[2].Count);
		Game.RunUntil(() => Game.Saved<UserDailyChallengeData>(ETelbeToPlayerAttributeKey.UserDailyChallengeData).Items[1].Complete, 100);
		// Once saved, the stored cumulative count equals the game's hits as well.
		Assert.Equal(hits, Game.Saved<UserDailyChallengeData>(ETelbeToPlayerAttributeKey.UserDailyChallengeData).Items[0].Count);
	}

	[Theory]
	[InlineData(0, "250 Cash")]
	[InlineData(2, "1 Late Round Draft Pick")]
	[InlineData(4, "5 Gold")]
	public void ALoginOnTheNextStreakDayPaysThatDaysReward(int daysSoFar, string rewardText)
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		user.MiscUserData.LoginBonusDaysSoFar = daysSoFar;
		// The streak began daysSoFar + 1.5 days ago, so now falls in the next streak day: with 2
		// days so far it began 3.5 days back, the login counts as day 3 and pays day 3's reward.
		user.MiscUserData.LoginBonusStartTime = SM.CurrentDateTime().AddDays(-daysSoFar - 1.5);
		// The expected reward is read from configuration for the day the login moves to.
		LoginStreakDay day = SM.Configuration.LoginStreakDays.GetByDay(daysSoFar + 1);
		long soft = user.SoftCurrency, hard = user.HardCurrency;
		int picks = user.DraftPicksOwned.Items.Count(p => p.ID == day.Reward);
		int shown = Game.Shown<DialogLoginStreak>();

		// The start-up dialog checks pay the day and put up the streak dialog.
		shell.UpdateMiscellaneousDialogRelatedData();
		Game.RunUntil(() => Game.Shown<DialogLoginStreak>() > shown, 100);

		Assert.Equal(daysSoFar + 1, user.MiscUserData.LoginBonusDaysSoFar);
		Assert.Equal("You Won " + rewardText, Game.Dialog<DialogLoginStreak>().RewardTextLabel.text);
		// Only the reward kind the day names may change; the other two must stay equal, so one set
		// of checks covers soft, hard and draft pick days.
		Assert.Equal(soft + (day.Reward == "SoftCurrency" ? day.Quantity : 0), user.SoftCurrency);
		Assert.Equal(hard + (day.Reward == "HardCurrency" ? day.Quantity : 0), user.HardCurrency);
		Assert.Equal(picks + (day.Reward.EndsWith("DraftPick") ? day.Quantity : 0), user.DraftPicksOwned.Items.Count(p => p.ID == day.Reward));
		Assert.Equal(daysSoFar + 1, Game.Saved<MiscUserData>(ETelbeToPlayerAttributeKey.MiscUserData).LoginBonusDaysSoFar);
	}

	[Theory]
	[InlineData(0, 0.5, false, false, -1, 0, false)] // too soon: nothing changes
	[InlineData(2, 3.5, true, false, -1, 3, false)]  // the next day adds one
	[InlineData(2, 4.5, true, true, 3, 0, true)]     // a missed day ends the streak
	[InlineData(0, 2.5, false, false, -1, 0, true)]  // a missed day with no streak restarts it silently
	[InlineData(7, 8.5, false, false, -1, 0, false)] // past the final configured day the count wraps to 0
	public void TheLoginStreakCountsDaysFromItsStart(int daysSoFar, double daysSinceStart, bool update, bool ended, int dayEnded, int daysAfter, bool restarted)
	{
		Game.Boot();
		MiscUserData misc = Game.User.MiscUserData;
		// The start lies daysSinceStart before now; each half day places now in the middle of a
		// streak day.
		DateTime start = SM.CurrentDateTime().AddDays(-daysSinceStart);
		misc.LoginBonusDaysSoFar = daysSoFar;
		misc.LoginBonusStartTime = start;
		bool streakEnded;
		int dayWhenEnded;

		// Traced from the cases: dayWhenEnded is -1 unless a streak with days ended, as with 2
		// days at 4.5 days back giving 3; a restart shows as a new start time, and wrapping past
		// the final day resets the count without moving the start.
		Assert.Equal(update, SM.CheckForLoginStreakUpdate(out streakEnded, out dayWhenEnded));
		Assert.Equal(ended, streakEnded);
		Assert.Equal(dayEnded, dayWhenEnded);
		Assert.Equal(daysAfter, misc.LoginBonusDaysSoFar);
		Assert.Equal(restarted, misc.LoginBonusStartTime != start);
	}

	[Fact]
	public void TheWelcomeCodeDialogShowsTheCodeTheServerGaveTheUser()
	{
		ShellManager shell = Game.OpenMenu();
		int shown = Game.Shown<DialogWelcomeCode>();
		shell.WelcomeCodePressed();
		Game.RunUntil(() => Game.Shown<DialogWelcomeCode>() > shown, 100);

		DialogWelcomeCode dialog = Game.Dialog<DialogWelcomeCode>();
		// The dialog is read only after the wait, so the server's code has arrived; the pattern
		// accepts any eight upper-case letters or digits, not one fixed code.
		Assert.Matches("^[A-Z0-9]{8}$", dialog.codeLabel.text);
		Assert.True(dialog.codeLabel.enabled);
		Assert.False(dialog.explanationLabel.enabled);
	}

	[Fact]
	public void ANewPlayerGetsTheWelcomePackOnceAndNotAtTheNextBoot()
	{
		// A device ID no other test uses makes a new player, so the welcome pack applies; finally
		// switches back to the default device.
		Game.UseDevice("welcome-pack-device");
		try
		{
			NewUserDefaults defaults = SM.Configuration.NewUserDefaults;
			Game.OpenMenu();
			// Up to 300 frames for sign-in and for the pack's reward dialog to appear.
			Game.RunUntil(() => Game.Dialog<DialogRewardGeneric>() != null, 300);

			// The server holds no record of the older game for this login: nothing spent, rank 0, so pack 1 (2000 cash, a late round pick).
			Assert.True(Game.Saved<MiscUserData>(ETelbeToPlayerAttributeKey.MiscUserData).WelcomeRewardCollected);
			Assert.Equal(defaults.DefaultSoftCurrency + 2000, Game.ServerCurrency(ECurrencyType.SOFT));
			Assert.Equal(2, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Items.Count(p => p.ID == "LateRoundDraftPick"));

			// After a reboot on the same device the collected flag keeps the pack from paying
			// again: no reward dialog in 120 frames, and the totals stay as before.
			Game.Reboot();
			Game.OpenMenu();
			Game.RunFrames(120);
			Assert.Equal(0, Game.Shown<DialogRewardGeneric>());
			Assert.Equal(defaults.DefaultSoftCurrency + 2000, Game.User.SoftCurrency);
			Assert.Equal(2, Game.User.DraftPicksOwned.Items.Count(p => p.ID == "LateRoundDraftPick"));
		}
		finally
		{
			Game.UseDevice(null);
		}
	}

	[Theory]
	[InlineData(0, 0, 1)]
	[InlineData(499, 11, 1)]
	[InlineData(500, 0, 2)]
	[InlineData(4999, 3, 2)]
	[InlineData(5000, 0, 3)]
	[InlineData(100000, 5, 3)]
	[InlineData(100000, 12, 0)] // an old division rank past every pack's limit gets none
	public void TheWelcomePackFollowsTheOldGamesSpendingAndRank(int centsSpent, int divisionRank, int packID)
	{
		Game.Boot();
		// Cases traced: under 500 cents gives pack 1, 500 to 4999 pack 2, 5000 and up pack 3, each
		// within a rank limit; rank 12 at 100000 cents gives null, counted as 0.
		WelcomePackInfo pack = SM.Configuration.WelcomePackages.GetWelcomePackForGivenUserData(centsSpent, divisionRank);
		Assert.Equal(packID, pack == null ? 0 : pack.ID);
	}

	[Fact]
	public void AwardedRewardsReachTheUsersInventoryAndTheServer()
	{
		Game.OpenMenu();
		UserData user = Game.User;
		// The first configured mystery box, so the test works with whatever box list the
		// configuration holds.
		string box = SM.Configuration.MysteryBoxes.Items[0].ID;
		RewardData[] rewards =
		{
			new RewardData { SoftCurrency = 100 },
			new RewardData { HardCurrency = 7 },
			new RewardData { DraftPickID = "LateRoundDraftPick", DraftPickCount = 2 },
			new RewardData { ConsumableID = "Blue Ring", ConsumableCount = 2 },
			new RewardData { MysteryBoxID = box, MysteryBoxCount = 1 },
		};
		long soft = user.SoftCurrency, hard = user.HardCurrency;
		// The picks count covers every draft pick kind, so the two late round picks must raise it
		// by exactly 2.
		int picks = user.DraftPicksOwned.Items.Count, rings = user.ConsumablesOwned.HowManyOwned("Blue Ring"), boxes = user.MysteryBoxesOwned.Items.Count;

		// One call pays every entry of the array and answers true.
		Assert.True(Game.Answer<bool>(done => SM.AwardListOfRewards(rewards, done)));

		Assert.Equal(soft + 100, user.SoftCurrency);
		Assert.Equal(hard + 7, user.HardCurrency);
		Assert.Equal(picks + 2, user.DraftPicksOwned.Items.Count);
		Assert.Equal(rings + 2, user.ConsumablesOwned.HowManyOwned("Blue Ring"));
		Assert.Equal(boxes + 1, user.MysteryBoxesOwned.Items.Count);
		// The saved inventories and the server's currency balances must match memory, so each
		// reward was written out as well.
		Assert.Equal(picks + 2, Game.Saved<DraftPicksOwned>(ETelbeToPlayerAttributeKey.DraftPicksOwned).Items.Count);
		Assert.Equal(rings + 2, Game.Saved<ConsumablesOwned>(ETelbeToPlayerAttributeKey.ConsumablesOwned).HowManyOwned("Blue Ring"));
		Assert.Equal(boxes + 1, Game.Saved<MysteryBoxesOwned>(ETelbeToPlayerAttributeKey.MysteryBoxesOwned).Items.Count);
		Assert.Equal(user.HardCurrency, Game.ServerCurrency(ECurrencyType.HARD));
		Assert.Equal(user.SoftCurrency, Game.ServerCurrency(ECurrencyType.SOFT));
	}

	[Fact]
	public void ASpecialtyPackGivesEachOfItsItemsAndAnOwnedFreeAgentIsReplaced()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		// Single fails unless the configuration holds exactly one pack with that ID.
		SpecialtyPack starter = SM.Configuration.SpecialtyPacks.Items.Single(p => p.ID == "BASEBALL_STARTER_PACK");
		long hard = user.HardCurrency;
		int picks = user.DraftPicksOwned.Items.Count(p => p.ID == "SecondRoundDraftPick"), bonusGames = user.ConsumablesOwned.HowManyOwned("Bonus Game");

		Assert.True(Game.Answer<bool>(done => SM.AwardSpecialtyPack(starter, done)));
		// The starter pack as the test expects it: 30 hard currency, two second round picks and
		// three bonus games.
		Assert.Equal(hard + 30, user.HardCurrency);
		Assert.Equal(picks + 2, user.DraftPicksOwned.Items.Count(p => p.ID == "SecondRoundDraftPick"));
		Assert.Equal(bonusGames + 3, user.ConsumablesOwned.HowManyOwned("Bonus Game"));

		// A free agent the user already has is swapped for one the user does not own.
		string catcher = user.RosterData.Catcher;
		// The user's catcher is a free agent the user already owns, which forces the swap; the ID
		// actually given is written back to FreeAgentIDAwardedToLocalUser.
		RewardData player = new RewardData { FreeAgentID = catcher, FreeAgentCount = 1 };
		Assert.True(Game.Answer<bool>(done => SM.AwardReward(player, done)));
		Assert.NotEqual(catcher, player.FreeAgentIDAwardedToLocalUser);
		Assert.True(user.IsPlayerOwned(player.FreeAgentIDAwardedToLocalUser, false));
		int acquired = Game.Shown<DialogPlayerAcquired>();
		// Showing the reward for that free agent puts up exactly one player acquired dialog.
		shell.ShowRewardDialog(player);
		Assert.Equal(acquired + 1, Game.Shown<DialogPlayerAcquired>());
	}

	[Fact]
	public void AVideoRewardPaysAtMostTwentyGoldAndNotWhileAnItemVideoPlays()
	{
		Game.OpenMenu();
		AppManager app = AppManager.Instance;
		UserData user = Game.User;
		try
		{
			// With no video playing, the reward takes the gold path rather than an item's.
			app.CurrentPlayingVideoType = VideoRewardType.None;
			app.CurrentPlayingVideoCallback = null;
			long hard = user.HardCurrency;
			int shown = Game.Shown<DialogOk>();
			// 25 asked, 20 paid: the reward is capped at 20 and the user is flagged as a cheater,
			// which finally clears.
			app.OnVideoReward(25);
			Game.RunUntil(() => Game.Shown<DialogOk>() > shown, 100);

			Assert.Equal(hard + 20, user.HardCurrency);
			Assert.Equal("You got 20 Gold!", Game.Dialog<DialogOk>().textLabel.text);
			Assert.True(user.MiscUserData.FlaggedAsCheater);

			// While an energy video plays, a video reward pays no gold.
			app.PlayVideoForItem(VideoRewardType.Energy, null);
			app.OnVideoReward(5);
			Game.RunFrames(5);
			Assert.Equal(hard + 20, user.HardCurrency);
		}
		finally
		{
			user.MiscUserData.FlaggedAsCheater = false;
			app.CurrentPlayingVideoType = VideoRewardType.None;
			app.CurrentPlayingVideoCallback = null;
		}
	}

	[Fact]
	public void AnItemVideoWaitsOutItsConfiguredIntervalAndAnUnfilledAdGrantsNothing()
	{
		Game.OpenMenu();
		AppManager app = AppManager.Instance;
		UserData user = Game.User;
		MiscUserData misc = user.MiscUserData;
		long monetized = user.HasMonetizedCount;
		try
		{
			// No monetization and a claim time of 0 make the energy video available.
			user.HasMonetizedCount = 0;
			misc.SetLastCVAClaimedTimeSec(VideoRewardType.Energy, 0);
			Assert.True(app.IsVideoForItemAvailable(VideoRewardType.Energy));
			bool? answered = null;
			// The ad is never filled here, so the callback stays unanswered, yet the video is
			// taken and becomes unavailable.
			app.PlayVideoForItem(VideoRewardType.Energy, b => answered = b);
			Game.RunFrames(3);
			Assert.Null(answered);
			Assert.False(app.IsVideoForItemAvailable(VideoRewardType.Energy));

			// The energy video's interval is 1800 s (CVAConfig).
			long now = DateUtils.ToUnixTimestamp(SM.CurrentDateTime());
			// 1799 seconds ago is still inside the 1800-second interval; 1801 is past it, so the
			// video is available again.
			misc.SetLastCVAClaimedTimeSec(VideoRewardType.Energy, now - 1799);
			Assert.False(app.IsVideoForItemAvailable(VideoRewardType.Energy));
			misc.SetLastCVAClaimedTimeSec(VideoRewardType.Energy, now - 1801);
			Assert.True(app.IsVideoForItemAvailable(VideoRewardType.Energy));
			// A user who has monetized gets no item video even after the interval has passed.
			user.HasMonetizedCount = 1;
			Assert.False(app.IsVideoForItemAvailable(VideoRewardType.Energy));
		}
		finally
		{
			user.HasMonetizedCount = monetized;
			app.CurrentPlayingVideoType = VideoRewardType.None;
			app.CurrentPlayingVideoCallback = null;
		}
	}

	[Fact]
	public void AnAppInviteRewardIsGrantedOnlyOnce()
	{
		Game.OpenMenu();
		UserData user = Game.User;
		// Cleared so the first grant pays; the second grant must add nothing, so the total rises
		// by a single 10 gold.
		user.UserStatData.HasReceivedAppInviteReceiverReward = false;
		long hard = user.HardCurrency;
		int shown = Game.Shown<DialogRewardGeneric>();

		AppManager.Instance.GrantAppInviteReceiverReward();
		Game.RunUntil(() => Game.Shown<DialogRewardGeneric>() > shown, 100);
		AppManager.Instance.GrantAppInviteReceiverReward();
		Game.RunFrames(5);

		Assert.Equal(hard + 10, user.HardCurrency);
		Assert.True(Game.Saved<UserStatData>(ETelbeToPlayerAttributeKey.UserStatData).HasReceivedAppInviteReceiverReward);
	}

	[Fact]
	public void TheVersionOneDotThreeWhatsNewDialogGivesAShippedMysteryBox()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		string version = Config.VersionNumber;
		int rank = user.UserProgressionData.DivisionRank;
		try
		{
			// Version 1.3.0, rank 1, the 1.1 screen seen and the 1.3 screen not, and a streak
			// begun now so it is too soon for a streak day: the start-up checks put up the mystery
			// box intro.
			Config.VersionNumber = "1.3.0";
			user.UserProgressionData.DivisionRank = 1;
			user.MiscUserData.WhatsNewVersionOneDotOneScreenShownToUser = true;
			user.MiscUserData.WhatsNewVersionOneDotThreeScreenShownToUser = false;
			user.MiscUserData.LoginBonusStartTime = SM.CurrentDateTime();
			user.MiscUserData.LoginBonusDaysSoFar = 0;
			MysteryBox box = SM.Configuration.GetMysteryBox("1000");
			// Exceptions are counted too, so the test proves that taking the box logs none.
			int boxes = user.MysteryBoxesOwned.Ownes(box), exceptions = Game.Exceptions.Count;

			shell.UpdateMiscellaneousDialogRelatedData();
			// Tap waits a second first, since the shell ignores a tap within a second of the last
			// one.
			Game.Tap(Game.Dialog<DialogMysteryBoxIntro>().GetMinePressed);
			Game.RunFrames(10);

			Assert.Equal(boxes + 1, Game.Saved<MysteryBoxesOwned>(ETelbeToPlayerAttributeKey.MysteryBoxesOwned).Ownes(box));
			Assert.Equal(exceptions, Game.Exceptions.Count);
		}
		finally
		{
			// Version and rank are restored; the what's new flags stay as set.
			Config.VersionNumber = version;
			user.UserProgressionData.DivisionRank = rank;
		}
	}

	[Fact]
	public void TheStartUpDialogsIntroduceAnActiveTieredSpenderEventOnce()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		int rank = user.UserProgressionData.DivisionRank;
		UserTieredSpendingData spending = user.UserTieredSpendingData;
		UserPrimeEventData prime = user.PrimeEventData;
		try
		{
			// A fresh tiered spending record, no prime event and a streak begun now leave the
			// tiered spender introduction as the dialog under test.
			user.UserProgressionData.DivisionRank = 1;
			user.UserTieredSpendingData = new UserTieredSpendingData();
			user.PrimeEventData = null;
			user.MiscUserData.LoginBonusStartTime = SM.CurrentDateTime();
			user.MiscUserData.LoginBonusDaysSoFar = 0;
			int shown = Game.Shown<DialogTieredSpenderIntroduction>();

			shell.UpdateMiscellaneousDialogRelatedData();
			// The first check shows the Gold Rush introduction once and marks the user alerted, so
			// the second check shows nothing more.
			Assert.Equal(shown + 1, Game.Shown<DialogTieredSpenderIntroduction>());
			Assert.Equal("Gold Rush Rewards HAS STARTED!", Game.Dialog<DialogTieredSpenderIntroduction>().OverallTitleLabel.text);
			Assert.True(user.UserTieredSpendingData.GetByID("TSE_GOLD_RUSH").UserAlertedThatEventHasBegun);

			shell.UpdateMiscellaneousDialogRelatedData();
			Assert.Equal(shown + 1, Game.Shown<DialogTieredSpenderIntroduction>());
		}
		finally
		{
			user.UserProgressionData.DivisionRank = rank;
			user.UserTieredSpendingData = spending;
			user.PrimeEventData = prime;
		}
	}

	[Theory]
	[InlineData(null, 100, 72, true)]           // never shown
	[InlineData("SALE_SPRING", 1, 72, false)]   // shown within the last 12 hours
	[InlineData("SALE_SPRING", 13, 72, false)]  // already shown for this sale
	[InlineData("SALE_SPRING", 13, 10, true)]   // once more in the sale's last day
	[InlineData("SALE_OTHER", 13, 72, true)]    // shown for another sale
	public void TheSaleDialogComesOncePerSaleAndAgainNearItsEnd(string shownSaleID, int hoursSinceShown, int hoursLeft, bool show)
	{
		Game.Boot();
		// Single requires exactly one configured sale; its dates are moved around now and restored
		// in finally because the configuration is shared.
		ItemSale sale = SM.Configuration.ItemSales.Items.Single();
		MiscUserData misc = Game.User.MiscUserData;
		DateTime start = sale.SaleStartDate, end = sale.SaleEndDate, lastShown = misc.ItemSaleDialogLastShown;
		string lastID = misc.ItemSaleDialogSaleID;
		try
		{
			DateTime now = SM.CurrentDateTime();
			sale.SaleStartDate = now.AddDays(-1);
			sale.SaleEndDate = now.AddHours(hoursLeft);
			misc.ItemSaleDialogSaleID = shownSaleID;
			misc.ItemSaleDialogLastShown = now.AddHours(-hoursSinceShown);
			// Reading the cases: a showing within 12 hours blocks the dialog, a sale already shown
			// stays hidden until under a day remains, and a different sale ID counts as not shown.
			Assert.Equal(show, SM.CheckIfItemSaleDialogShouldBeShown());
		}
		finally
		{
			sale.SaleStartDate = start;
			sale.SaleEndDate = end;
			misc.ItemSaleDialogLastShown = lastShown;
			misc.ItemSaleDialogSaleID = lastID;
		}
	}

	[Theory]
	[InlineData(-1, 48, true, false)]   // the rival finished a game against the user since the last showing
	[InlineData(-30, 48, false, false)] // ... before the last showing
	[InlineData(-30, 3, true, true)]    // the user's own home game is still to play and the league ends within 4 hours
	public void TheLeagueUpdateDialogTellsOfNewResultsAndOfALeagueRunningOut(int rivalGameHoursAgo, int hoursLeft, bool show, bool runningOut)
	{
		Game.Boot();
		UserData user = Game.User;
		LeagueList leagues = user.LeagueList;
		DateTime lastShown = user.MiscUserData.LeagueUpdateDialogLastShown;
		try
		{
			DateTime now = SM.CurrentDateTime();
			// Last shown 24 hours ago, so a rival game 1 hour ago is new and one 30 hours ago is
			// old.
			user.MiscUserData.LeagueUpdateDialogLastShown = now.AddHours(-24);
			LeagueData league = new LeagueData { LeagueStarted = true, ExpirationDateTime = now.AddHours(hoursLeft) };
			LeagueUserData rival = new LeagueUserData { ID = "rival", Name = "Rival" };
			// The rival's only finished game is against the user, dated rivalGameHoursAgo from
			// now.
			rival.LeagueGameProgressionDataList.Add(new LeagueGameProgressionData { OpponentId = user.ID, CompletionTime = now.AddHours(rivalGameHoursAgo) });
			league.LeagueUserDataDictionary[user.ID] = new LeagueUserData { ID = user.ID };
			league.LeagueUserDataDictionary[rival.ID] = rival;
			user.LeagueList = new LeagueList();
			user.LeagueList.Add(league);
			bool complete, timeRunningOut;
			List<LeagueGameProgressionData> games;
			string rivalName;

			// In every case the league is reported as not complete.
			Assert.Equal(show, SM.CheckIfLeagueUpdateDialogShouldBeShown(out complete, out games, out rivalName, out timeRunningOut));
			Assert.False(complete);
			Assert.Equal(runningOut, timeRunningOut);
			// The rival's name comes back only when its game is newer than the last showing: -1
			// gives Rival, -30 gives null.
			Assert.Equal(rivalGameHoursAgo > -24 ? "Rival" : null, rivalName);
		}
		finally
		{
			// The user's league list and last-shown time go back so later tests see their own
			// leagues.
			user.LeagueList = leagues;
			user.MiscUserData.LeagueUpdateDialogLastShown = lastShown;
		}
	}
}
