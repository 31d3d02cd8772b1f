// The start: plays the engine's part for the Boot scene. It creates what that scene holds (the AppManager with its
// outfit manager, and the Loading driver), points the remote content folder at src/Configs/ (copied beside the
// program) and runs frames until the game asks for the menu scene, then prints the storage manager's state and the
// player the game logged in and loaded. Everything in between is the game's own code.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	const int FrameLimit = 3600;

	public static int Main()
	{
		Config.ConfigurationFolder = new Uri(Path.Combine(AppContext.BaseDirectory, "Configs") + "/").AbsoluteUri;
		EngineHost.RegisterScene("Boot", BuildBootScene);
		Application.LoadLevel("Boot");

		int frame = 0;
		while (frame < FrameLimit && Application.loadedLevelName != Loading.MENU_SCENE)
		{
			EngineHost.RunFrame();
			frame++;
		}
		// The storage manager goes from its one-frame OK state to Ready on the next frame.
		EngineHost.RunFrame();

		BaseStorageManager storage = AppManager.Instance.StorageManager;
		UserData user = storage.UserData;
		Console.WriteLine("Scene " + Application.loadedLevelName + " after " + frame + " frames");
		Console.WriteLine("State " + storage.State);
		if (user != null)
		{
			int rosterSize = Enum.GetValues(typeof(ERosterPositionType)).Cast<ERosterPositionType>().Distinct()
				.Count(pos => user.RosterData != null && !string.IsNullOrEmpty(user.RosterData.GetID(pos)));
			Console.WriteLine("Player " + user.ID + " \"" + user.Name + "\": hard currency " + user.HardCurrency +
				", soft currency " + user.SoftCurrency + ", roster of " + rosterSize);
		}
		return storage.State == StorageManagerState.Ready ? 0 : 1;
	}

	/// <summary>What the Boot scene holds: the AppManager (with its outfit manager) and the Loading driver.</summary>
	static void BuildBootScene()
	{
		GameObject app = new GameObject("AppManager");
		AppManager appManager = app.AddComponent<AppManager>();
		appManager.OutfitManager = app.AddComponent<PlayerOutfitManager>();
		new GameObject("Loading").AddComponent<Loading>();
	}
}
