using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using zenmetor.Telbeto;

/// <summary>The editor's part for the team and store screens, and what the team tests read back from the server.</summary>
public static partial class Game
{
	static readonly bool teamScene = TeamScene();

	/// <summary>The editor's references of the team and store screens that the scene filler cannot guess.</summary>
	static bool TeamScene()
	{
		Scene.Known["ShellManager.draftPicksMenu"] = typeof(StoreDraftPicksMenu);
		Scene.Known["ShellManager.storeFreeAgentsMenu"] = typeof(StoreDraftPicksMenu);
		Scene.Known["ShellManager.eliteDraftPicksMenu"] = typeof(EliteDraftPicksMenu);
		Scene.Known["StoreDraftPicksMenu.freeAgentNewItemPrefab"] = typeof(PlayerItem);
		Scene.Known["StoreFranchiseMenu.storePlayerPrefab"] = typeof(FranchisePlayerItem);
		Scene.Known["StoreFranchiseMenu.ownedPlayerPrefab"] = typeof(FranchisePlayerItem);
		return true;
	}

	/// <summary>
	/// The menu as the editor links it: every screen's parent is the scene's ShellManager (the scene filler
	/// gives each a ShellManager of its own, which destroys itself), the draft pick dialog has no roll tween
	/// groups, and the swap dialog's roster row holds the picture children its first child has in the editor
	/// (TeamSwapDialog.AddNewRosterItem finds them by path).
	/// </summary>
	public static ShellManager TeamMenu()
	{
		ShellManager shell = OpenMenu();
		foreach (ShellMenu menu in shell.GetComponentsInChildren<ShellMenu>(true))
		{
			menu.parent = shell;
		}
		shell.draftPickDialogPrefab.GetComponent<DialogOpenDraftPick>().rollTweenGroups = new int[0];
		Transform item = shell.teamSwapDialog.GetComponent<TeamSwapDialog>().rosterItemPrefab.transform;
		if (item.Find("Item") == null)
		{
			Transform[] others = item.Cast<Transform>().ToArray();
			foreach (Transform t in others)
			{
				t.parent = null;
			}
			Transform picture = TeamChild(TeamChild(TeamChild(TeamChild(item, "Item"), "New"), "Player1"), "PlayerPicture");
			TeamChild(picture, "PictureCircleTexture");
			TeamChild(picture, "PictureTexture");
			TeamChild(picture, "PictureCircleSil");
			foreach (Transform t in others)
			{
				t.parent = item;
			}
		}
		return shell;
	}

	static Transform TeamChild(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	/// <summary>The player's attribute as the server holds it.</summary>
	public static object TeamSavedValue(ETelbeToPlayerAttributeKey key)
	{
		List<PlayerAttribute> saved = null;
		Telbeto.Instance.GetAllAttributes(User.ID, message => saved = message.response.attributes);
		RunUntil(() => saved != null);
		return saved.Single(a => a.name == key.ToString()).value;
	}

	public static T TeamSaved<T>(ETelbeToPlayerAttributeKey key) where T : Serializable<T>
	{
		return Serializable<T>.FromXML((string)TeamSavedValue(key));
	}

	/// <summary>The player's currency as the server holds it (an MTX_CurrencyType id).</summary>
	public static long TeamServerCurrency(int type)
	{
		List<Currency> currencies = null;
		Telbeto.Instance.GetCurrencies(message => currencies = message.response.currencies);
		RunUntil(() => currencies != null);
		return currencies.Single(c => c.type == type).value;
	}

	/// <summary>Runs a storage call that answers through a callback; returns its answer.</summary>
	public static bool TeamAwait(Action<Action<bool>> call, int frameLimit = 300)
	{
		bool? result = null;
		call(ok => result = ok);
		RunUntil(() => result != null, frameLimit);
		return result.Value;
	}

	/// <summary>A new game of the user against a team of the same players, as GameManager.CreateGame makes it.</summary>
	public static GameData TeamNewGame()
	{
		UserData user = User;
		return AppManager.Instance.GameManager.CreateGame(MatchType.Friend, user.ID, user.Name, user.RosterData, user.FranchiseRosterData,
			user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			"opponent", "Opponent", user.RosterData, null, user.UpgradesOwned, new Gameplan(), user.ActiveUniform, null);
	}
}
