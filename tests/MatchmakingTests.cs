using System.Collections.Generic;
using Xunit;
using zenmetor.Telbeto;

/// <summary>Matchmaking: random opponent, simulated opponent, by nickname or email, social friend, invites.</summary>
public class MatchmakingTests
{
	static BaseStorageManager SM { get { return Game.SM; } }

	[Fact]
	public void RandomMatchQueuesTheFirstPlayerAndMatchesTheNextIntoOneGame()
	{
		Game.SecondPlayer();
		string home = Game.User.ID;
		int rank = Game.User.UserProgressionData.DivisionRank;
		bool cheater = Game.User.MiscUserData.FlaggedAsCheater;

		// Nobody waits at the home player's score: Match Me queues it, the main menu shows it searching, then it cancels.
		MainMenu menu = (MainMenu)Game.OpenMenu().mainMenu;
		bool tutorial = Game.User.UserStatData.HasTriedTutorial;
		Game.User.UserStatData.HasTriedTutorial = true;
		menu.MatchMeButtonPressed();
		int row = 0;
		Game.RunUntil(() => menu.table.Find("WAITING", ref row), 20);
		Game.User.UserStatData.HasTriedTutorial = tutorial;
		Assert.True(Game.User.WantsToPlay);
		Assert.True(Game.Answer<bool>(SM.CancelRandomMatching));
		Assert.False(Game.User.WantsToPlay);

		// The second player, put in the same match pool (division, cheater flag), is queued in turn.
		Game.UseDevice(Game.SecondDevice);
		Game.User.UserProgressionData.DivisionRank = rank;
		Game.User.MiscUserData.FlaggedAsCheater = cheater;
		Assert.Null(Game.Answer<GameData>(SM.FindRandomMatch));
		Assert.True(Game.User.WantsToPlay);

		// The home player asks again and is matched with it into one game; the second player leaves the queue.
		Game.UseDevice(null);
		GameData game = Game.Answer<GameData>(SM.FindRandomMatch);
		Assert.NotNull(game);
		Assert.Equal(Game.SecondId, game.OpponentID(home));
		Assert.Equal(MatchType.RandomOpponent, game.Matchup);
		Assert.False(Game.User.WantsToPlay);
		Assert.Null(Game.Answer<GameData>(SM.FindRandomMatch));
		Game.Answer<bool>(SM.CancelRandomMatching);
		Game.Leave(game);
	}

	[Fact]
	public void BonusGameUsesOneAndStartsAShortOrFullSimulatedGame()
	{
		Game.Boot();
		// A bonus game is given (as a consumable pack adds one), then used: the count is back where it was.
		ConsumablesOwned owned = Game.User.ConsumablesOwned;
		int before = owned.HowManyOwned("Bonus Game");
		owned.Items.Add(SM.Configuration.Consumables.FindByCategory("Bonus Game"));
		Assert.True(Game.Answer<bool>(done => SM.UseConsumable("Bonus Game", done)));
		Assert.Equal(before, owned.HowManyOwned("Bonus Game"));
		StartGameParams shortGame = Game.Answer<StartGameParams>(done => SM.StartSimGame(false, done));
		StartGameParams fullGame = Game.Answer<StartGameParams>(done => SM.StartSimGame(true, done));

		Assert.Equal(MatchType.Simulation, shortGame.GameData.Matchup);
		Assert.NotEqual(Game.User.ID, shortGame.GameData.OpponentID(Game.User.ID));
		Assert.True(shortGame.GameData.QuickBonusGameLength);
		Assert.Equal(9, shortGame.GameData.Scoreboard.Inning);
		Assert.False(fullGame.GameData.QuickBonusGameLength);
		Assert.Equal(1, fullGame.GameData.Scoreboard.Inning);
		Game.Leave(shortGame.GameData, fullGame.GameData);
	}

	[Fact]
	public void ChallengeByNicknameOrEmailCreatesAGameWithThatPlayer()
	{
		Game.SecondPlayer();
		StartGameParams byName = Game.Answer<StartGameParams>(done => SM.NicknameMatch(Game.SecondName, done));
		StartGameParams byEmail = Game.Answer<StartGameParams>(done => SM.EmailMatch(Game.SecondEmail.ToUpper(), done));

		Assert.False(byName.Error);
		Assert.Equal(MatchType.Friend, byName.GameData.Matchup);
		Assert.Equal(Game.SecondId, byName.GameData.OpponentID(Game.User.ID));
		Assert.Equal(Game.SecondId, byEmail.GameData.OpponentID(Game.User.ID));
		Assert.NotEqual(byName.GameData.ID, byEmail.GameData.ID);
		Game.Leave(byName.GameData, byEmail.GameData);
	}

	[Fact]
	public void ChallengeOfNobodyOrOneselfAnswersAnError()
	{
		Game.Popups();
		Assert.Equal("Could not find an opponent", Game.Answer<StartGameParams>(done => SM.NicknameMatch("Nobody Such", done)).ErrorDescription);
		Assert.Equal("Cannot challenge yourself", Game.Answer<StartGameParams>(done => SM.NicknameMatch(Game.User.Name, done)).ErrorDescription);
		Assert.Equal("Cannot challenge yourself", Game.Answer<StartGameParams>(done => SM.NicknameMatch(Game.User.Name.ToUpper(), done)).ErrorDescription);
		Assert.Equal("Could not find opponent", Game.Answer<StartGameParams>(done => SM.EmailMatch("nobody@mail.test", done)).ErrorDescription);
	}

	[Fact]
	public void ChallengeOfNobodyFromTheDialogShowsTheErrorOnTheStillOpenDialog()
	{
		ShellManager shell = Game.OpenMenu();
		shell.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.NICKNAME);
		DialogChallengeUser dialog = Game.Dialog<DialogChallengeUser>();
		dialog.inputField.text = "Nobody Such";
		Game.Tap(dialog.ChallengeAction);
		Game.RunUntil(() => dialog.ErrorMessage.text != string.Empty, 20);
		Game.RunFrames(1);

		Assert.Same(dialog, Game.Dialog<DialogChallengeUser>());
		Assert.Equal("Could not find an opponent", dialog.ErrorMessage.text);
		Assert.False(NetworkPopupsManager.Instance.IsPopupActive());
		Game.Close<DialogChallengeUser>();
	}

	[Fact]
	public void InvitedPlayerAcceptsTheGameAndFindsItInItsList()
	{
		Game.SecondPlayer();
		string home = Game.User.ID;
		GameData game = Game.Answer<StartGameParams>(done => SM.NicknameMatch(Game.SecondName, done)).GameData;
		Game.UseDevice(Game.SecondDevice);
		try
		{
			SM.AcceptGameInvites();
			Game.RunFrames(2); // the invites, then the acceptance, each answered on the next frame
			Assert.True(Game.Answer<bool>(SM.RefreshGameList));
			Assert.Equal(home, Game.User.GameList.Get(game.ID).OpponentID(Game.SecondId));
		}
		finally
		{
			Game.UseDevice(null);
			Game.Leave(game);
		}
	}

	[Fact]
	public void SocialFriendPickerShowsTheFriendsWhoPlay()
	{
		ShellManager shell = Game.OpenMenu();
		shell.ShowFacebookFriendDialog(new List<FacebookFriendData> { new FacebookFriendData { id = "fb-friend", name = "Friend", installed = true } }, "me");
		FacebookFriendSelect picker = Game.Dialog<FacebookFriendSelect>();
		Game.RunFrames(1);
		Assert.True(picker.InstalledFriendsArea.activeSelf);
		Assert.Equal(1, picker.InstalledFriendsTable.GetItemsCount());
		Game.Close<FacebookFriendSelect>();
	}

	[Fact]
	public void SocialFriendGamesEndAtTheSignInThatNeverCompletes()
	{
		ShellManager shell = Game.OpenMenu();
		string id = Game.User.ID;

		// The game services find no friends list: the picker (an asset loaded from Resources) shows its no-friends area.
		shell.googleFriendSelectDialogPrefab = Game.Asset<GoogleFriendSelect>();
		shell.StartGameWithGoogleFriend();
		GoogleFriendSelect picker = Game.Dialog<GoogleFriendSelect>();
		Assert.True(picker.NoFriendsArea.activeSelf);
		Assert.False(picker.InstalledFriendsArea.activeSelf);

		// The social network is not signed in: the game connects first (once more from the saved action when back),
		// fails both times, keeps the device player and shows no friend picker.
		int failures = Game.Shown<DialogErrorMessage>();
		shell.StartGameWithFacebookFriend();
		Game.RunUntil(() => Game.Shown<DialogErrorMessage>() == failures + 2 && SM.State == StorageManagerState.Ready);
		Assert.Equal(LoginType.DEVICE, Telbeto.Instance.loginType);
		Assert.Equal(id, Game.User.ID);
		Assert.Equal(0, Game.Shown<FacebookFriendSelect>());
	}
}
