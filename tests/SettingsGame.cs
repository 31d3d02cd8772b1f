using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Harness additions for the settings and storage tests.</summary>
public static partial class Game
{
	/// <summary>Editor references the scene filler cannot guess, on the screens the debug panel refreshes.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void SettingsSceneReferences()
	{
		Scene.Known["StatsGamesMenu.statsRowHeaderItem"] = typeof(StatsRowHeader);
	}

	/// <summary>The newest component of that kind under the shell's popups root (the dialog it put up last).</summary>
	public static T Newest<T>() where T : Component
	{
		return ShellManager.Instance.popupsRoot.GetComponentsInChildren<T>(true).Last();
	}

	/// <summary>Runs one of the game's coroutines on AppManager, as its callers do, until it ends.</summary>
	public static void RunToEnd(IEnumerator routine)
	{
		bool done = false;
		AppManager.Instance.StartCoroutine(Then(routine, () => done = true));
		RunUntil(() => done);
	}

	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	/// <summary>The logged-in player's attribute as the server holds it (null when it has none of that name).</summary>
	public static object ServerAttribute(string name)
	{
		List<zenmetor.Telbeto.PlayerAttribute> saved = null;
		zenmetor.Telbeto.Telbeto.Instance.GetAllAttributes(User.ID, message => saved = message.response.attributes);
		RunUntil(() => saved != null);
		return saved.Where(a => a.name == name).Select(a => a.value).FirstOrDefault();
	}

	/// <summary>
	/// Gives the server stand-in another player holding the nickname, as a player of another device would
	/// (this process plays one device, so the game itself cannot make a second player).
	/// </summary>
	public static void OtherPlayerNamed(string nickName)
	{
		Type serverType = typeof(zenmetor.Telbeto.Telbeto).Assembly.GetType("zenmetor.Telbeto.TelbetoServer");
		object server = serverType.GetField("Shared").GetValue(null);
		if (serverType.GetMethod("ByNickName").Invoke(server, new object[] { nickName }) != null)
		{
			return;
		}
		Type playerType = typeof(zenmetor.Telbeto.Telbeto).Assembly.GetType("zenmetor.Telbeto.ServerPlayer");
		object player = Activator.CreateInstance(playerType);
		playerType.GetField("Id").SetValue(player, "other-" + nickName);
		playerType.GetField("NickName").SetValue(player, nickName);
		((IDictionary)serverType.GetField("Players").GetValue(server)).Add("other-" + nickName, player);
	}
}
