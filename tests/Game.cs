using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for the tests, as boot/ does: builds the Boot scene (AppManager with its outfit
/// manager, and the Loading driver), points the content folder at src/Configs/ and runs frames until the game
/// has loaded its player and asks for the menu. The game and the server stand-in live for the whole test run,
/// as they do in the app, so the first test to ask boots them and the others share the logged-in player.
/// </summary>
public static class Game
{
	public static BaseStorageManager SM { get { return AppManager.Instance.StorageManager; } }
	public static UserData User { get { return SM.UserData; } }

	public static void Boot()
	{
		if (AppManager.Instance != null && SM.State == StorageManagerState.Ready)
		{
			return;
		}
		Config.ConfigurationFolder = new Uri(Path.Combine(AppContext.BaseDirectory, "Configs") + "/").AbsoluteUri;
		EngineHost.RegisterScene("Boot", () =>
		{
			GameObject app = new GameObject("AppManager");
			app.AddComponent<AppManager>().OutfitManager = app.AddComponent<PlayerOutfitManager>();
			new GameObject("Loading").AddComponent<Loading>();
		});
		Application.LoadLevel("Boot");
		RunUntil(() => Application.loadedLevelName == Loading.MENU_SCENE && SM.State == StorageManagerState.Ready);
	}

	/// <summary>Runs frames until the condition holds; fails after the limit.</summary>
	public static void RunUntil(Func<bool> done, int frameLimit = 3000)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < frameLimit, "the game did not get there in " + frameLimit + " frames");
			EngineHost.RunFrame();
		}
	}

	public static void RunFrames(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.RunFrame();
		}
	}
}
