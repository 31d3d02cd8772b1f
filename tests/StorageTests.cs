/*
 * Round-trips user and game data through the save manager and checks the compression, status-fetch
 * and player-photo paths. Each test boots the game first. It then either saves and reloads data,
 * compresses and restores text, runs the status coroutines against the configured folder or a
 * temporary one, or loads a photo with and without a cached file. Tests that replace shared
 * AppManager or Config values keep the old ones and restore them in a finally block.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>User and game data through the server, compression, status fetch, player photos.</summary>
public class StorageTests
{
	[Fact]
	public void UserDataSavedOnTheServerLoadsBack()
	{
		Game.Boot();
		UserData user = Game.User;
		string stats = user.UserStatData.ToXML(), primeEvent = user.PrimeEventData.ToXML();
		int saved = 0;
		// Both saves answer through callbacks, and each success adds one, so RunUntil waits until
		// both saves have succeeded before the in-memory copies are cleared.
		Game.SM.SaveUserStatsData(ok => saved += ok ? 1 : 0);
		Game.SM.SaveUserAttribute(user.PrimeEventData, ok => saved += ok ? 1 : 0);
		Game.RunUntil(() => saved == 2);
		// Clearing both fields shows that the values compared next came back from the load and not
		// from memory.
		user.UserStatData = null;
		user.PrimeEventData = null;

		Assert.True(Game.Answer<bool>(done => new LoadUserDataAction(done).Start()));
		Assert.Equal(stats, user.UserStatData.ToXML());
		Assert.Equal(primeEvent, user.PrimeEventData.ToXML());
	}

	[Fact]
	public void GameDataSavedInItsGroupLoadsBackThroughTheCompressedForm()
	{
		Game.Boot();
		GameData active = AppManager.Instance.ActiveGame;
		try
		{
			GameData created = Game.NewSimGame(false);
			GameData game = Game.LoadGame(created);
			// The loaded game comes through its compressed form, yet its XML matches the created
			// game exactly.
			Assert.True(game.Compressed);
			Assert.Equal(created.ToXML(), game.ToXML());

			game.Scoreboard.Inning = 5;
			Assert.True(Game.Answer<bool>(Game.SM.SaveActiveGame));
			GameData reloaded = Game.LoadGame(game);
			// Reloading gives a new object that carries the saved inning and batting order, with
			// the hit-result save flag cleared.
			Assert.NotSame(game, reloaded);
			Assert.Equal(5, reloaded.Scoreboard.Inning);
			Assert.Equal(game.HomeTeam.BattingOrder, reloaded.HomeTeam.BattingOrder);
			Assert.False(reloaded.DataSavedWhenHitResultDetermined);
		}
		finally
		{
			AppManager.Instance.ActiveGame = active;
		}
	}

	[Theory]
	[InlineData("")]
	[InlineData("Odd length, accents éü and signs ✓ 野球")]
	public void DataCompressionGivesBackTheText(string text)
	{
		// Two hundred copies of one element make the input repetitive, so the packed bytes must be
		// fewer than the string's characters even when the prefix is empty or holds multi-byte
		// characters.
		string xml = text + string.Concat(System.Linq.Enumerable.Repeat("<Inning Half=\"Top\" Runs=\"0\" />", 200));
		byte[] packed = DataCompression.CompressString(xml);
		Assert.True(packed.Length < xml.Length);
		Assert.Equal(xml, DataCompression.DecompressString(packed));
	}

	[Fact]
	public void StatusFetchReadsTheServerAndGameStatusOfTheContentFolder()
	{
		Game.Boot();
		AppManager app = AppManager.Instance;
		TelbetoStatus server = app.TelbetoStatus;
		GameStatus game = app.GameStatus;
		try
		{
			app.TelbetoStatus = null;
			app.GameStatus = null;
			bool called = false;
			Game.RunToEnd(app.CheckTelbetoStatus());
			Game.RunToEnd(app.CheckGameStatus(() => called = true));
			Assert.True(called);
			Assert.False(app.TelbetoStatus.Retry);
			Assert.True(app.TelbetoStatus.CGSEnabled);
			Assert.Equal(zenmetor.Telbeto.Endpoint.PROD, app.TelbetoStatus.Endpoint);
			Assert.Equal(0, app.GameStatus.ErrorCode);
			Assert.Equal("http://localhost/gameserver", app.GameStatus.EndpointUrl);
		}
		finally
		{
			app.TelbetoStatus = server;
			app.GameStatus = game;
		}
	}

	[Theory]
	[InlineData(null, true, "Couldn't open file")]
	[InlineData("<Status><ErrorCode>none</ErrorCode>", false, "An error occured while trying to read Game Status.")]
	public void StatusFetchErrorsAskForARetryOrGiveAGameStatusError(string content, bool retry, string description)
	{
		Game.Boot();
		AppManager app = AppManager.Instance;
		TelbetoStatus server = app.TelbetoStatus;
		GameStatus game = app.GameStatus;
		string folder = Config.ConfigurationFolder;
		// A temporary folder named by a new GUID gets a subfolder for the version number; with
		// null content it stays empty, so both status reads find no file.
		string dir = Path.Combine(Path.GetTempPath(), "status-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, Config.VersionNumber));
		try
		{
			if (content != null)
			{
				File.WriteAllText(Path.Combine(dir, Config.VersionNumber, "TelbetoStatus.xml"), content);
				File.WriteAllText(Path.Combine(dir, Config.VersionNumber, "GameStatus.xml"), content);
			}
			// The folder is given to Config as an absolute file URI ending in a slash.
			Config.ConfigurationFolder = new Uri(dir + "/").AbsoluteUri;
			Game.RunToEnd(app.CheckTelbetoStatus());
			Game.RunToEnd(app.CheckGameStatus(null));
			// A missing file asks for a retry and malformed XML does not. In both cases the server
			// status keeps error code 0, while the game status gets error code 2 and the matching
			// description.
			Assert.Equal(retry, app.TelbetoStatus.Retry);
			Assert.Equal(0, app.TelbetoStatus.ErrorCode);
			Assert.Equal(2, app.GameStatus.ErrorCode);
			Assert.StartsWith(description, app.GameStatus.ErrorDescription);
		}
		finally
		{
			Config.ConfigurationFolder = folder;
			app.TelbetoStatus = server;
			app.GameStatus = game;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void PlayerPhotoComesFromTheCacheFileAndWithoutOneTheDownloadFailsCleanly()
	{
		Game.Boot();
		// An ID built from a new GUID means no cached photo exists for this player before the
		// first load.
		PlayerData player = new PlayerData { ID = "photo-" + Guid.NewGuid().ToString("N") };
		string cached = Path.Combine(AJavaTools.GameInfo.GetFilesPath(), player.ImageName());
		UITexture photo = new GameObject("Photo").AddComponent<UITexture>();
		try
		{
			Texture2D loaded = null;
			int calls = 0;
			Game.RunToEnd(ImageLoader.LoadPlayerImage(player, photo));
			Game.RunToEnd(ImageLoader.LoadPlayerImage(player, (texture, name) => { loaded = texture; calls++; }));
			// With no cached file, the load fails: the photo object is hidden, the callback runs
			// once with a null texture, and no cache file is written.
			Assert.False(photo.gameObject.activeSelf);
			Assert.Equal(1, calls);
			Assert.Null(loaded);
			Assert.False(File.Exists(cached));

			// Once bytes are in the cache file, the next load shows the photo with a texture.
			File.WriteAllBytes(cached, new byte[] { 137, 80, 78, 71 });
			Game.RunToEnd(ImageLoader.LoadPlayerImage(player, photo));
			Assert.True(photo.gameObject.activeSelf);
			Assert.NotNull(photo.mainTexture);
		}
		finally
		{
			File.Delete(cached);
		}
	}
}
