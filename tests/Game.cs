using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Game+BootTestsFirst", "Baseball.Tests")]

/// <summary>
/// Plays the engine's part for the tests, as boot/ does: builds the Boot scene (AppManager with its outfit
/// manager, and the Loading driver), points the content folder at src/Configs/ and runs frames until the game
/// has loaded its player and asks for the menu. The game and the server stand-in live for the whole test run,
/// as they do in the app, so the first test to ask boots them and the others share the logged-in player.
/// </summary>
public static partial class Game
{
	/// <summary>
	/// The test classes share one player: the boot test, which checks the new player's defaults, runs first, then
	/// the others by name, so every run takes the same order.
	/// </summary>
	public class BootTestsFirst : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
		{
			return collections.OrderBy(c => c.DisplayName.EndsWith(" BootTests") ? 0 : 1).ThenBy(c => c.DisplayName, StringComparer.Ordinal);
		}
	}

	/// <summary>What the game logged as exceptions (the engine logs them and goes on, as the real one does).</summary>
	public static readonly List<string> Exceptions = new List<string>();

	static Game()
	{
		Console.SetOut(new LogWriter(Console.Out));
	}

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

	/// <summary>
	/// Loads the menu scene (ShellManager and the network popups, their editor references filled by Scene and
	/// MenuReferences) and runs frames until ShellManager's start-up is done; the game itself asks for it at the end of the boot.
	/// </summary>
	public static ShellManager OpenMenu()
	{
		Boot();
		if (ShellManager.Instance != null && !ShellManager.Instance.IsLoading())
		{
			return ShellManager.Instance;
		}
		EngineHost.RegisterScene(Loading.MENU_SCENE, () =>
		{
			Scene.Create<NetworkPopupsManager>("NetworkPopupsManager");
			MenuReferences(Scene.Create<ShellManager>("ShellManager"));
		});
		Application.LoadLevel(Loading.MENU_SCENE);
		RunUntil(() => ShellManager.Instance != null && !ShellManager.Instance.IsLoading());
		return ShellManager.Instance;
	}

	/// <summary>Runs frames until the condition holds; fails after the limit.</summary>
	public static void RunUntil(Func<bool> done, int frameLimit = 3000)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < frameLimit, "the game did not get there in " + frameLimit + " frames; its last exceptions:\n"
				+ string.Join("\n", new HashSet<string>(Exceptions)));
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

/// <summary>Passes the game's console log on, keeping the exceptions it reports.</summary>
class LogWriter : TextWriter
{
	readonly TextWriter inner;
	public LogWriter(TextWriter inner) { this.inner = inner; }
	public override Encoding Encoding { get { return inner.Encoding; } }
	public override void Write(char value) { inner.Write(value); }
	public override void WriteLine(string value)
	{
		if (value != null && value.StartsWith("Exception: "))
		{
			Game.Exceptions.Add(value);
		}
		inner.WriteLine(value);
	}
}
