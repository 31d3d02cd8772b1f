/*
 * Drives the settings and account screens the way their buttons would, then checks local state,
 * PlayerPrefs, notification schedules and the copies saved on the server. Each test starts from
 * Game.OpenMenu or Game.Boot. Server calls answer through callbacks, so tests run frames until a
 * callback fires or a visible change appears instead of asserting straight after the call. Tests
 * that alter the user, the configuration or shared settings restore them in a finally block, so
 * later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenmetor.Localization;
using zenmetor.Telbeto;
using LocalNotificationType = LocalNotificationCreationData.LocalNotificationType;

/// <summary>Settings, nickname, about, badge and pushes, local notifications, rating, debug panel, deep links, fonts.</summary>
public class SettingsTests
{
	[Fact]
	public void SettingsTogglesSoundAndNotificationsAndAppliesThem()
	{
		ShellManager shell = Game.OpenMenu();
		shell.SettingsPressed();
		SettingsMenu menu = Assert.IsType<SettingsMenu>(shell.ActiveMenu);
		// These are the starting values, and any value other than 1 counts as off. The expected
		// state after each press is derived from them, so the test passes from either starting
		// setting.
		int sound = PlayerPrefs.GetInt("sound"), notifications = PlayerPrefs.GetInt("notifications");
		// There are two presses: the first flips each setting and the second restores it. With
		// sound starting at 1, on = (true == false) = false on press 1 and (true == true) = true
		// on press 2; a start of 0 gives on, then off.
		for (int press = 1; press <= 2; press++)
		{
			menu.SoundPressed();
			// Each pass toggles both settings, so sound and notifications flip together on every
			// press.
			menu.UpdateNotificationAction();
			Game.RunFrames(1);
			bool on = (sound == 1) == (press == 2);
			Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("sound"));
			// Sound on sets both the effects volume and the music volume to full; off sets both to
			// zero.
			Assert.Equal(on ? 1f : 0f, Zenmetor.SoundManager.SoundManager.Instance.VolumeSounds);
			Assert.Equal(on ? 1f : 0f, Zenmetor.SoundManager.SoundManager.Instance.VolumeMusic);
			Assert.Equal(on ? "Turn Off Sounds" : "Turn On Sounds", menu.soundButtonLabel.text);
			bool notify = (notifications == 1) == (press == 2);
			Assert.Equal(notify, ANM_Wrapper.Instance.Enable);
			Assert.Equal(notify ? "Turn Off Notifications" : "Turn On Notifications", menu.notificationButtonLable.text);
			// Going to the background keeps the setting.
			AppManager.Instance.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.RequireReceiver);
			// The notification flag must survive the pause unchanged. RequireReceiver makes Unity
			// report an error if nothing on the object handles the message.
			Assert.Equal(notify, ANM_Wrapper.Instance.Enable);
			// Resuming returns the app to the foreground before the next press.
			AppManager.Instance.gameObject.SendMessage("OnApplicationPause", false, SendMessageOptions.RequireReceiver);
		}
	}

	[Fact]
	public void ChangeNicknameRefusesATakenNameWithSuggestionsThenSavesTheSuggestion()
	{
		ShellManager shell = Game.OpenMenu();
		string original = Game.User.Name;
		// Registers another player holding the name Slugger, so the first attempt meets a taken
		// name.
		Game.OtherPlayer("slugger-device", "Slugger");
		try
		{
			shell.ShowChangeNicknameDialog();
			DialogChangeNickname dialog = Game.Dialog<DialogChangeNickname>();
			dialog.input.text = "Slugger";
			dialog.ChangeNicknameAction();
			// The dialog replaces the input with a suggestion once the refusal arrives, so a
			// change in the input text is the signal to go on.
			Game.RunUntil(() => dialog.input.text != "Slugger");
			Assert.Equal("'Slugger' is not available, try another instead?", dialog.label.text);
			Assert.Equal("Slugger1", dialog.input.text);
			// A refused name leaves the user's name untouched.
			Assert.Equal(original, Game.User.Name);

			// The leading and trailing spaces are trimmed before saving, as the stored name shows.
			dialog.input.text = "  Slugger1 ";
			dialog.ChangeNicknameAction();
			// Unity's boolean conversion turns false once the dialog object is destroyed, so this
			// waits for the dialog to close after a successful save.
			Game.RunUntil(() => !dialog);
			Assert.Equal("Slugger1", Game.User.Name);
			// The new name is stored both on the user and in the player info's nickName.
			Assert.Equal("Slugger1", Telbeto.Instance.playerInfo.nickName);
		}
		finally
		{
			// Puts the starting name back through the same call. The callback's list of names is
			// ignored, and only its success flag is asserted.
			Assert.True(Game.Answer<bool>(done => Game.SM.ChangeNickname(original, (ok, names) => done(ok))));
		}
	}

	[Theory]
	[InlineData("TheStupidSluggers", "Name is not available")]
	[InlineData(" J ", "Name should be between 2 and 20 characters")]
	[InlineData("   ", "Name cannot be empty")]
	public void ChangeNicknameRefusesBadWordsAndLengthsWithoutAskingTheServer(string name, string message)
	{
		ShellManager shell = Game.OpenMenu();
		string original = Game.User.Name;
		shell.ShowChangeNicknameDialog();
		DialogChangeNickname dialog = Game.Dialog<DialogChangeNickname>();
		// Each case is refused: " J " trims to one character and fails the 2 to 20 length check, "
		// " trims to empty, and the first name is within the length range yet refused as
		// unavailable.
		dialog.input.text = name;
		dialog.ChangeNicknameAction();
		// Two frames are enough for the message. The nickName check confirms that nothing was
		// saved.
		Game.RunFrames(2);
		Assert.Equal(message, dialog.label.text);
		Assert.Equal(original, Telbeto.Instance.playerInfo.nickName);
		// Closing here leaves no dialog open for the next case.
		dialog.Close();
	}

	[Fact]
	public void AboutListsTheEnvironmentAndBuildRowsFirst()
	{
		ShellManager shell = Game.OpenMenu();
		shell.AboutPressed();
		DialogAbout about = Game.Dialog<DialogAbout>();
		// Reads the text of every About body, header and link item under the info list, inactive
		// ones included, in hierarchy order. Components of any other type map to null and are
		// dropped.
		List<string> rows = about.aboutCompleteInfo.GetComponentsInChildren<MonoBehaviour>(true)
			.Select(c => c is AboutBodyItem b ? b._line.text : c is AboutHeaderItem h ? h._line.text : c is AboutLinkItem l ? l._line.text : null)
			.Where(text => text != null).ToList();
		// Only the first six rows are compared, in this order; later rows are only counted.
		Assert.Equal(new[] { "Environment: PROD", "Android tier is: " + AndroidQualitySettings.Quality, "Build tag: " + AJavaTools.Properties.GetBuildTag(),
			"v" + Config.VersionNumber, "Assets Version: " + AppManager.Instance.AssetBundlesTag, "Build Info" }, rows.Take(6));
		Assert.Equal(about.aboutCompleteInfo.GetRowCount(0), rows.Count + 1); // and the logo row
		about.CloseAction();
	}

	[Fact]
	public void BadgeCountsTheUnfinishedGamesWhereItIsYourTurn()
	{
		Game.Boot();
		GameList kept = Game.User.GameList;
		try
		{
			// A fresh list of four games: two on the user's turn, one on the user's turn but
			// complete, and one where another player moves next.
			GameList games = new GameList();
			games.Add(new GameMetaData { ID = "mine1", UserNextTurnID = Game.User.ID });
			games.Add(new GameMetaData { ID = "mine2", UserNextTurnID = Game.User.ID });
			games.Add(new GameMetaData { ID = "over", UserNextTurnID = Game.User.ID, Complete = true });
			games.Add(new GameMetaData { ID = "theirs", UserNextTurnID = "another player" });
			Game.User.GameList = games;
			// Only the two unfinished games on the user's turn count, giving a badge of 2.
			AppManager.Instance.ComputeAndSetNotifications();
			Assert.Equal(2, Zenmetor.PushNotifications.PushNotifications.GetInstance().BadgeNumber);

			games.Delete("mine1");
			games.Delete("mine2");
			// With no qualifying game left, the badge is set to -1 rather than 0.
			AppManager.Instance.ComputeAndSetNotifications();
			Assert.Equal(-1, Zenmetor.PushNotifications.PushNotifications.GetInstance().BadgeNumber);
		}
		finally
		{
			// The test replaced the list object rather than editing it, so the original object is
			// put back.
			Game.User.GameList = kept;
		}
	}

	[Fact]
	public void TurnPushReachesAPlayerOfTheServerOnly()
	{
		Game.Boot();
		// Each value stays null until its callback fires. Waiting for both to be non-null covers
		// replies arriving in either order.
		bool? toPlayer = null, toNobody = null;
		Game.SM.SendTurnPushNotification(Game.User.ID, "Your turn!", false, ok => toPlayer = ok);
		Game.SM.SendTurnPushNotification("no such player", "Your turn!", false, ok => toNobody = ok);
		Game.RunUntil(() => toPlayer != null && toNobody != null);
		// The user's own ID reaches a player, while an ID the server does not know reports
		// failure.
		Assert.True(toPlayer);
		Assert.False(toNobody);
	}

	[Fact]
	public void EnteringTheMainMenuSchedulesSaleRemindersInsideTheSafeHoursOnly()
	{
		ShellManager shell = Game.OpenMenu();
		// The base time is midnight two days ahead. The day sale runs from 10:00 that day to 23:00
		// the next day; the night sale runs from 23:00 to 01:00 two days later.
		DateTime day = Game.SM.CurrentDateTime().Date.AddDays(2);
		List<ItemSale> sales = Game.SM.Configuration.ItemSales.Items;
		ItemSale daySale = new ItemSale { Name = "Day Sale", SaleStartDate = day.AddHours(10), SaleEndDate = day.AddDays(1).AddHours(23) };
		ItemSale nightSale = new ItemSale { Name = "Night Sale", SaleStartDate = day.AddHours(23), SaleEndDate = day.AddDays(2).AddHours(1) };
		// Only notifications added after this count are inspected, so earlier schedules do not
		// interfere.
		int before = ANM_Wrapper.Instance.Scheduled.Count;
		sales.Add(daySale);
		sales.Add(nightSale);
		try
		{
			// Pressing into the game from the menu triggers the scheduling checked below.
			shell.GamePressed(false);
			List<ANM_Wrapper.Notification> added = ANM_Wrapper.Instance.Scheduled.Skip(before).Where(n => n.Message.Contains(" Sale ")).ToList();
			// Only the day sale yields reminders: its start at 10:00 and an ends-soon reminder.
			// The night sale starts at 23:00, and the same two-hour lead would put its ends-soon
			// reminder at 23:00 the next day. Both times fall outside 7:30 to 21:30, the window
			// the theory below pins down, so neither is scheduled.
			Assert.Equal(new[] { "Day Sale is on. Save in the store!", "Day Sale ends soon!" }, added.Select(n => n.Message));
			Assert.InRange((added[0].FireTime - day.AddHours(10)).TotalSeconds, -5, 5);
			// The ends-soon reminder fires at 21:00, two hours before the day sale's 23:00 end.
			// Both times allow five seconds either way.
			Assert.InRange((added[1].FireTime - day.AddDays(1).AddHours(21)).TotalSeconds, -5, 5);
		}
		finally
		{
			sales.Remove(daySale);
			sales.Remove(nightSale);
		}
	}

	[Theory]
	[InlineData(LocalNotificationType.NewUserEngagement, 7, 29, false)]
	[InlineData(LocalNotificationType.NewUserEngagement, 7, 30, true)]
	[InlineData(LocalNotificationType.NewUserEngagement, 21, 30, true)]
	[InlineData(LocalNotificationType.NewUserEngagement, 21, 31, false)]
	[InlineData(LocalNotificationType.NewUserEngagement, -36, 0, false)]
	[InlineData(LocalNotificationType.LeaderboardRankingsPosted, 12, 0, false)]
	[InlineData(LocalNotificationType.None, 12, 0, false)]
	public void LocalNotificationsAreScheduledForConfiguredTypesInTheFutureAndTheSafeHours(LocalNotificationType type, int hour, int minute, bool scheduled)
	{
		Game.Boot();
		// The time is tomorrow at the given hour and minute. The cases bound the window at 7:30
		// and 21:30 inclusive, so 7:29 and 21:31 are refused. The -36 hour case lands at noon
		// yesterday, in the past. The leaderboard and None types are refused even at noon.
		DateTime time = Game.SM.CurrentDateTime().Date.AddDays(1).AddHours(hour).AddMinutes(minute);
		int before = ANM_Wrapper.Instance.Scheduled.Count;
		Game.SM.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(type, time);
		// Exactly one notification is added when accepted, and none otherwise.
		Assert.Equal(scheduled ? 1 : 0, ANM_Wrapper.Instance.Scheduled.Count - before);
	}

	[Fact]
	public void NotRatingThisVersionIsSavedWithTheVersionAndTheWins()
	{
		Game.Boot();
		MiscUserData misc = Game.User.MiscUserData;
		// The calls below edit this object in place, so an XML copy is kept and restored in the
		// finally block.
		string kept = misc.ToXML();
		int wins = Game.User.UserStatData.OverallWins;
		try
		{
			Game.User.UserStatData.OverallWins = 10;
			// Marking the user as unable to rate saves the rated flag and the current win count
			// (10) to the server. It also sets the rated flag on the local object.
			Assert.True(Game.Answer<bool>(Game.SM.MarkUserAsCannotRate));
			MiscUserData onServer = Game.Saved<MiscUserData>(ETelbeToPlayerAttributeKey.MiscUserData);
			Assert.True(onServer.HasRatedAppThisVersion);
			Assert.Equal(10, onServer.WinsWhenRateDialogLastShown);
			Assert.True(misc.HasRatedAppThisVersion);
		}
		finally
		{
			Game.User.UserStatData.OverallWins = wins;
			Game.User.MiscUserData = Serializable<MiscUserData>.FromXML(kept);
			// The restored data is saved back, so the server copy matches the start.
			Game.Answer<bool>(Game.SM.SaveMiscUserData);
		}
	}

	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(10, 10, false)]
	[InlineData(10, 12, false)]
	[InlineData(10, 13, true)]
	public void RateLaterHoldsThePromptUntilMoreThanTwoWinsLater(int winsWhenAsked, int winsNow, bool askAgain)
	{
		Game.Boot();
		MiscUserData misc = Game.User.MiscUserData;
		// Starting wins, last-shown wins and rated version, which are restored or checked below.
		int wins = Game.User.UserStatData.OverallWins, shown = misc.WinsWhenRateDialogLastShown;
		string rated = misc.RatedAppVersion;
		try
		{
			Game.User.UserStatData.OverallWins = winsWhenAsked;
			// The call is made with a null callback, which the test expects to be accepted.
			Game.SM.MarkUserAsCanRateLater(null);
			Game.User.UserStatData.OverallWins = winsNow;
			// Asking later must not record the app version as rated.
			Assert.Equal(rated, misc.RatedAppVersion);
			// After a prompt at 10 wins, it stays held at 10 and 12 wins and comes back at 13,
			// more than two wins later. The (0, 0) case asks again at once, so a record of zero
			// wins does not hold the prompt.
			Assert.Equal(askAgain, misc.LegalShowRateDialogNow());
		}
		finally
		{
			Game.User.UserStatData.OverallWins = wins;
			misc.WinsWhenRateDialogLastShown = shown;
			Game.Answer<bool>(Game.SM.SaveMiscUserData);
		}
	}

	[Fact]
	public void DebugPanelSetsTheDivisionAddsADraftPickAndPutsTheABTestsInTheTestGroup()
	{
		ShellManager shell = Game.OpenMenu();
		UserData user = Game.User;
		// Starting division, count of first round draft picks and A/B groups (as XML), all
		// restored in the finally block.
		int rank = user.UserProgressionData.DivisionRank, picks = user.DraftPicksOwned.Ownes("FirstRoundDraftPick");
		string groups = user.UserABTestGroups.ToXML();
		try
		{
			shell.DebugPressed();
			DebugDialog debug = Game.Dialog<DebugDialog>();
			// The division list holds every configured division in order and preselects the user's
			// current one.
			Assert.Equal(Game.SM.Configuration.ProgressionDivisions.Items.Select(d => d.Name), debug.DivisionRanks.items);
			Assert.Equal(Game.SM.Configuration.ProgressionDivisions.getByRank(rank).Name, debug.DivisionRanks.selection);
			debug.AddFirstRoundDraftPressed();
			debug.APressed();
			// After the A button the label reads "T All". Below, only test 1 is checked to be in
			// the test group, while test 2 keeps its stored group.
			Assert.Equal("T All", debug.ABLabel.text);
			bool? saved = null;
			Game.SM.SaveABTestGroupInfo(ok => saved = ok);
			// Waits for the group save and for the added draft pick to show up in the owned count.
			Game.RunUntil(() => saved != null && user.DraftPicksOwned.Ownes("FirstRoundDraftPick") == picks + 1);

			// Picks a division other than the current one: 3 when the user is in 2, otherwise 2.
			int division = rank == 2 ? 3 : 2;
			debug.DivisionRanks.selection = Game.SM.Configuration.ProgressionDivisions.getByRank(division).Name;
			// As its button does: the refresh of every menu after it meets editor references the test scene lacks.
			debug.SendMessage("ApplyAction");
			// The rank changes locally at once, and the server copy is polled until it matches.
			Assert.Equal(division, user.UserProgressionData.DivisionRank);
			Game.RunUntil(() => Game.Saved<UserProgressionData>(ETelbeToPlayerAttributeKey.UserProgressionData).DivisionRank == division);
			UserABTestGroups onServer = Game.Saved<UserABTestGroups>(ETelbeToPlayerAttributeKey.ABTestGroups);
			Assert.Equal(EABTestGroup.Test, onServer.Get(1));
			Assert.Equal(Serializable<UserABTestGroups>.FromXML(groups).Get(2), onServer.Get(2));
		}
		finally
		{
			user.UserProgressionData.DivisionRank = rank;
			user.UserABTestGroups = Serializable<UserABTestGroups>.FromXML(groups);
			int restored = 0;
			Game.SM.SaveUserProgressionData(ok => restored++);
			Game.SM.SaveABTestGroupInfo(ok => restored++);
			// Both restoring saves are waited for, so the server copies match the start before the
			// next test.
			Game.RunUntil(() => restored == 2);
		}
	}

	[Theory]
	[InlineData(1, 0, 3, EABTestGroup.Test, EABTestGroup.Test)]
	[InlineData(0, 1, 3, EABTestGroup.Control, EABTestGroup.Control)]
	[InlineData(0, 0, 3, EABTestGroup.NotInvolved, EABTestGroup.NotInvolved)]
	[InlineData(1, 0, 2, EABTestGroup.Test, EABTestGroup.NotInvolved)]
	public void ABTestGroupsFollowTheWeightsAndTheDeviceTier(int testWeight, int controlWeight, int maxDeviceTier, EABTestGroup forUser, EABTestGroup forStarterGold)
	{
		// The cases differ only in weights and tier cap. A test weight alone gives Test, a control
		// weight alone gives Control, and no weight gives NotInvolved. A cap of 2 keeps the user's
		// group but gives NotInvolved from GetABTestGroupForPseAndroid.
		ABTest test = new ABTest { Active = true, WeightTestGroup = testWeight, WeightControlGroup = controlWeight, MaxDeviceTier = maxDeviceTier };
		Assert.Equal(forUser, test.GetABTestGroupForUser());
		Assert.Equal(forStarterGold, test.GetABTestGroupForPseAndroid());
	}

	[Fact]
	public void DeepLinkingGetsNoLinkFromTheSocialStandInAndStaysOnTheMenu()
	{
		ShellManager shell = Game.OpenMenu();
		ShellMenu menu = shell.ActiveMenu;
		// With no link delivered, setting up deep linking must leave the same menu object active.
		AppManager.Instance.SetupDeepLinking();
		Assert.Same(menu, shell.ActiveMenu);
	}

	[Theory]
	[InlineData("th", "en")]
	[InlineData("fr", "fr")]
	public void LocalisationKeepsALocaleOnlyWithItsFonts(string locale, string kept)
	{
		Game.Boot();
		AppManager app = AppManager.Instance;
		// Unity's boolean conversion is false for a missing font. Empty UIFont components on new
		// objects give both font fields a value before localisation runs.
		if (!app.RegularFont)
		{
			app.RegularFont = new GameObject("RegularFont").AddComponent<UIFont>();
			app.BoldFont = new GameObject("BoldFont").AddComponent<UIFont>();
		}
		try
		{
			Strings.Locale = locale;
			// Runs the coroutine to its end. "th" falls back to "en" while "fr" is kept, and in
			// both cases no replacement font is set on the regular font.
			Game.RunToEnd(app.InitLocalization());
			Assert.Equal(kept, Strings.Locale);
			Assert.Null(app.RegularFont.replacement);
		}
		finally
		{
			// The locale setting is shared across tests, so "en" is restored whatever the outcome.
			Strings.Locale = "en";
		}
	}
}
