using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

/// <summary>The email account, social connect, pause, resume and reboot, and the periodic refresh.</summary>
public class AccountTests
{
	static BaseStorageManager SM { get { return Game.SM; } }

	[Fact]
	public void EmailAccountRegistersLogsInChangesItsPasswordAndLogsOut()
	{
		Game.SecondPlayer();
		string id = Game.User.ID;
		string email = "home" + id + "@mail.test";

		// Another player's email is refused; a free one joins this player, which loads again.
		Assert.False(Game.Answer<bool>(done => SM.RegisterEmailPlayer(Game.SecondEmail, "first", done)));
		Game.RunUntil(() => SM.State == StorageManagerState.Ready);
		Assert.Equal(LoginType.DEVICE, Telbeto.Instance.loginType);
		Assert.True(Game.Answer<bool>(done => SM.RegisterEmailPlayer(email, "first", done)));
		Game.RunUntil(() => SM.State == StorageManagerState.Ready);
		Assert.Equal(email, SM.GetLoggedInEmailAddress());
		Assert.Equal(id, Game.User.ID);

		// Forgot password, then a change that needs the old one.
		Assert.True(Game.Answer<bool>(done => SM.ForgotEmailPassword(email, (ok, address, message) => done(ok))));
		Assert.False(Game.Answer<bool>(done => SM.UpdateEmailPassword(email, "wrong", "second", (ok, message) => done(ok))));
		Assert.True(Game.Answer<bool>(done => SM.UpdateEmailPassword(email, "first", "second", (ok, message) => done(ok))));

		// The old password no longer logs in; the new one reboots into the same player.
		Assert.NotNull(Game.Answer<string>(done => SM.LoginEmailPlayer(email, "first", (ok, message) => done(message))));
		Game.Reboot(() => SM.LoginEmailPlayer(email.ToUpper(), "second", (ok, message) => { }));
		Assert.Equal(LoginType.EMAIL, Telbeto.Instance.loginType);
		Assert.Equal(id, Game.User.ID);

		// Logging out reboots too, and the device's player logs in again.
		Game.Reboot(SM.EmailLogout);
		Assert.Equal(LoginType.DEVICE, Telbeto.Instance.loginType);
		Assert.Equal(id, Game.User.ID);
	}

	[Fact]
	public void ResumeAsksForARefreshWhenReadyAndOtherwiseRebootsIntoTheSavedPlayer()
	{
		Game.Boot();
		UserData before = Game.User;
		Pause(true);
		Pause(false);
		Assert.True(SM.RefreshRequested);
		Game.RunFrames(1);
		Assert.Same(before, Game.User);

		// A lost connection leaves the storage manager not ready: the next resume reboots (no ad has been shown).
		((TelbetoStorageManager)SM).OnTelbetoDisconnected(default(DisconnectReason), "lost");
		Game.RunFrames(1);
		Assert.NotEqual(StorageManagerState.Ready, SM.State);
		Game.Reboot(() => { Pause(true); Pause(false); });
		Assert.NotSame(before, Game.User);
		Assert.Equal(before.ID, Game.User.ID);
		Assert.Equal(before.Name, Game.User.Name);
		Assert.Equal(before.RosterData.Catcher, Game.User.RosterData.Catcher);
	}

	/// <summary>What the engine tells the app when it goes to the background or comes back.</summary>
	static void Pause(bool paused)
	{
		AppManager.Instance.gameObject.SendMessage("OnApplicationPause", paused, SendMessageOptions.RequireReceiver);
	}

	[Fact]
	public void RefreshRequestBringsNewGamesInAndLeaguesComeFromTheServer()
	{
		Game.Boot();
		GameData game = Game.NewSimGame(false);
		Assert.Null(Game.User.GameList.Get(game.ID));
		SM.RefreshRequested = true;
		Game.RunUntil(() => Game.User.GameList.Get(game.ID) != null, 10);
		Game.Leave(game);

		Game.User.LeagueList.Add(new LeagueData { LeagueId = "left-on-another-device" });
		Assert.True(Game.Answer<bool>(SM.RefreshLeagues));
		Assert.Null(Game.User.LeagueList.Get("left-on-another-device"));
	}

	[Fact]
	public void SocialConnectThatNeverSignsInFallsBackToTheDevicePlayer()
	{
		ShellManager shell = Game.OpenMenu();
		string id = Game.User.ID;
		int failures = Game.Shown<DialogErrorMessage>();
		shell.FacebookConnect();
		Game.RunUntil(() => SM.State == StorageManagerState.Ready);
		Assert.Equal(failures + 1, Game.Shown<DialogErrorMessage>());
		Assert.Equal(LoginType.DEVICE, Telbeto.Instance.loginType);
		Assert.Equal(id, Game.User.ID);
	}
}
