using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using zenmetor.Telbeto;

/// <summary>Harness additions for the account and matchmaking tests: reboots and a second player.</summary>
public static partial class Game
{
	public const string SecondDevice = "second-device";
	/// <summary>The server client's device id: the stand-in's own field, as the game has no way to play another device.</summary>
	static readonly FieldInfo ClientDevice = typeof(Telbeto).GetField("deviceId", BindingFlags.NonPublic | BindingFlags.Instance);
	static string homeDevice;
	public static string SecondId, SecondName, SecondEmail;

	/// <summary>
	/// Runs what reboots the game (AppManager.Reboot or a caller of it) until the player is loaded again. The menu
	/// the boot asks for at its end holds only the network popups: the shell takes seconds to build, and OpenMenu
	/// builds it again for the tests that need it.
	/// </summary>
	public static void Reboot(Action reboot = null)
	{
		EngineHost.RegisterScene(Loading.MENU_SCENE, () => Scene.Create<NetworkPopupsManager>("NetworkPopupsManager"));
		(reboot ?? AppManager.Instance.Reboot)();
		RunUntil(() => Application.loadedLevelName == Loading.MENU_SCENE && SM.State == StorageManagerState.Ready);
	}

	/// <summary>The booted game with the network popups of the menu scene, which the storage manager's calls show.</summary>
	public static void Popups()
	{
		Boot();
		if (NetworkPopupsManager.Instance == null)
		{
			Scene.Create<NetworkPopupsManager>("NetworkPopupsManager");
		}
	}

	/// <summary>Plays the game on that device (null: the home device): the client logs out, takes the device's id, and the game reboots and logs its player in.</summary>
	public static void UseDevice(string device)
	{
		Boot();
		homeDevice = homeDevice ?? (string)ClientDevice.GetValue(Telbeto.Instance);
		ClientDevice.SetValue(Telbeto.Instance, device ?? homeDevice);
		Telbeto.Instance.Logout(null);
		Reboot();
	}

	/// <summary>Makes, once, a second player: a new guest of the game on the second device, with an email account; the home player is back afterwards.</summary>
	public static void SecondPlayer()
	{
		Popups();
		if (SecondId != null)
		{
			return;
		}
		UseDevice(SecondDevice);
		SecondId = User.ID;
		SecondName = User.Name;
		SecondEmail = "second" + SecondId + "@mail.test";
		SM.RegisterEmailPlayer(SecondEmail, "second", ok => { });
		RunUntil(() => Telbeto.Instance.loginType == LoginType.EMAIL && SM.State == StorageManagerState.Ready);
		UseDevice(null);
	}

	/// <summary>Runs a storage manager call that answers once, until it answers.</summary>
	public static T Answer<T>(Action<Action<T>> call)
	{
		T answer = default(T);
		bool answered = false;
		call(a => { answer = a; answered = true; });
		RunUntil(() => answered);
		return answer;
	}

	/// <summary>Leaves games a test made, as the game prunes old ones (LeaveGroup, then off the list), so no later test finds them.</summary>
	public static void Leave(params GameData[] games)
	{
		foreach (GameData game in games)
		{
			Telbeto.Instance.LeaveGroup(game.ID, "Game");
			User.GameList.Delete(game.ID);
		}
		RunFrames(1);
	}

	/// <summary>The last dialog of that kind the shell put up (the newest under its popups root).</summary>
	public static T Dialog<T>() where T : Component
	{
		return ShellManager.Instance.popupsRoot.GetComponentsInChildren<T>(true).Last();
	}

	/// <summary>How many dialogs of that kind the shell has up.</summary>
	public static int Shown<T>() where T : Component
	{
		return ShellManager.Instance.popupsRoot.GetComponentsInChildren<T>(true).Length;
	}

	/// <summary>An asset the game loads from its Resources folder (there are none here): an inactive object with the component, its fields filled as the editor would.</summary>
	public static GameObject Asset<T>() where T : MonoBehaviour
	{
		GameObject holder = new GameObject("Resources");
		holder.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(holder);
		GameObject asset = new GameObject(typeof(T).Name);
		asset.transform.parent = holder.transform;
		Scene.Fill(asset.AddComponent<T>(), 3);
		return asset;
	}
}
