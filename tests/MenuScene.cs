using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The editor's part of the menu scene that the scene filler cannot guess or does not reach, and the dialogs the
/// scenes put up.
/// </summary>
public static partial class Game
{
	/// <summary>Fields of the menu scene whose names do not say which component the editor put there.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void MenuSceneReferences()
	{
		Scene.Known["ShellManager.draftPicksMenu"] = typeof(StoreDraftPicksMenu);
		Scene.Known["ShellManager.storeFreeAgentsMenu"] = typeof(StoreDraftPicksMenu);
		Scene.Known["ShellManager.eliteDraftPicksMenu"] = typeof(EliteDraftPicksMenu);
		Scene.Known["StoreDraftPicksMenu.freeAgentNewItemPrefab"] = typeof(PlayerItem);
		Scene.Known["StoreFranchiseMenu.storePlayerPrefab"] = typeof(FranchisePlayerItem);
		Scene.Known["StoreFranchiseMenu.ownedPlayerPrefab"] = typeof(FranchisePlayerItem);
		Scene.Known["ShellManager.dialogThreePlayerSetsPrefab"] = typeof(DialogPlayerPacks);
		Scene.Known["ShellManager.dialogMultiDraftSummaryPrefab"] = typeof(DialogMultiDraftSummary);
		Scene.Known["ShellManager.dialogMultiDraftPickPrefab"] = typeof(DialogMultiDraft5Acquired);
		Scene.Known["ShellManager.noPlayersAvailableDialogPrefab"] = typeof(DialogOk);
		Scene.Known["ShellManager.tieredSpenderIntroPrefab"] = typeof(DialogTieredSpenderIntroduction);
		Scene.Known["MainMenu.hcPackPrefab"] = typeof(BuyHardCurrencyItem);
		Scene.Known["MainMenu.draftPickPrefab"] = typeof(DraftPickNewItem);
		Scene.Known["MainMenu.positionalDraftPrefab"] = typeof(PositionDraftItem);
		Scene.Known["MainMenu.dailyChallengeItemPrefab"] = typeof(DailyChallengeHeaderItem);
		Scene.Known["MainMenu.dailyChallengeTaskListPrefab"] = typeof(DailyChallengeTaskItem);
		Scene.Known["StatsGamesMenu.statsRowHeaderItem"] = typeof(StatsRowHeader);
		foreach (string tab in new[] { "Ring", "Player", "Gold", "Mystery" })
		{
			Scene.Known["ShellManager.leagues" + tab + "Menu"] = typeof(LeaguesListMenu);
		}
	}

	/// <summary>
	/// The menu as the editor links it (OpenMenu's scene calls this as it builds the shell): every screen's parent
	/// is the scene's ShellManager (the scene filler gives each a ShellManager of its own, which destroys itself);
	/// the draft pick dialog has no roll tween groups; the swap dialog's roster row holds the picture children its
	/// first child has in the editor (TeamSwapDialog.AddNewRosterItem finds them by path); the player packs
	/// dialog's star ratings are filled; and the daily challenge row's progress labels sit in groups of their own
	/// (the row hides a finished challenge's progress through the label's parent), not on the row itself.
	/// </summary>
	static void MenuReferences(ShellManager shell)
	{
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
			GameObject picture = Child(Child(Child(Child(item.gameObject, "Item"), "New"), "Player1"), "PlayerPicture");
			foreach (string name in new[] { "PictureCircleTexture", "PictureTexture", "PictureCircleSil" })
			{
				Child(picture, name);
			}
			foreach (Transform t in others)
			{
				t.parent = item;
			}
		}
		foreach (StarRating stars in shell.dialogThreePlayerSetsPrefab.GetComponentsInChildren<StarRating>(true).Where(s => s.HalfStars == null))
		{
			Scene.Fill(stars, 1);
		}
		DailyChallengeTaskItem row = ((MainMenu)shell.mainMenu).dailyChallengeTaskListPrefab.GetComponent<DailyChallengeTaskItem>();
		foreach (UILabel label in row.CurrentProgressObjective.Concat(row.TotalProgressObjective).Where(l => l.transform.parent == row.transform))
		{
			label.transform.parent = Child(row.gameObject, label.name + "Group").transform;
		}
	}

	/// <summary>
	/// The newest open dialog of that kind the scene put up (active, right under the HUD's popups root in the game
	/// scene, the shell's in the menu), or null.
	/// </summary>
	public static T Dialog<T>() where T : Component
	{
		Transform root = HUDController.Instance ? HUDController.Instance.popupsRoot : ShellManager.Instance.popupsRoot;
		return root.GetComponentsInChildren<T>().LastOrDefault(d => d.transform.parent == root);
	}

	/// <summary>How many dialogs of that kind the shell has put up (open or closed, until they go).</summary>
	public static int Shown<T>() where T : Component
	{
		return ShellManager.Instance.popupsRoot.GetComponentsInChildren<T>(true).Length;
	}

	/// <summary>Closes the open dialog of that kind as its button does, then runs a frame.</summary>
	public static void Close<T>() where T : UIDialog
	{
		T dialog = Dialog<T>();
		Xunit.Assert.True(dialog != null, typeof(T).Name + " is not open");
		dialog.Close();
		RunFrames(1);
	}

	/// <summary>Lets a second pass, as a person does between two taps (the shell ignores a tap within a second of the last).</summary>
	public static void Tap(Action tap)
	{
		RunFrames(61);
		tap();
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
