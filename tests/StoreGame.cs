using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The store's scene references that the scene filler cannot guess or does not reach.</summary>
public static partial class Game
{
	static readonly bool storeScene = StoreScene();

	static bool StoreScene()
	{
		Scene.Known["ShellManager.dialogThreePlayerSetsPrefab"] = typeof(DialogPlayerPacks);
		Scene.Known["ShellManager.dialogMultiDraftSummaryPrefab"] = typeof(DialogMultiDraftSummary);
		Scene.Known["ShellManager.dialogMultiDraftPickPrefab"] = typeof(DialogMultiDraft5Acquired);
		Scene.Known["ShellManager.noPlayersAvailableDialogPrefab"] = typeof(DialogOk);
		Scene.Known["MainMenu.hcPackPrefab"] = typeof(BuyHardCurrencyItem);
		Scene.Known["MainMenu.draftPickPrefab"] = typeof(DraftPickNewItem);
		Scene.Known["MainMenu.positionalDraftPrefab"] = typeof(PositionDraftItem);
		return true;
	}

	/// <summary>The menu scene, with what the editor sets on the store's dialogs below the filler's depth.</summary>
	public static ShellManager StoreMenu()
	{
		ShellManager shell = OpenMenu();
		shell.draftPickDialogPrefab.GetComponent<DialogOpenDraftPick>().rollTweenGroups = new int[0];
		foreach (StarRating stars in shell.dialogThreePlayerSetsPrefab.GetComponentsInChildren<StarRating>(true))
		{
			if (stars.HalfStars == null)
			{
				Scene.Fill(stars, 1);
			}
		}
		return shell;
	}
}
