/*
 * Fills one franchise player row, either from a roster entry the user holds or from a configured
 * franchise player, and starts its purchase on a buy press. Both Set overloads store the
 * configured player that BuyPressed later reads, and both compute coinsMode, which picks the price
 * and currency icon shown and is passed to the purchase. BuyPressed blocks a new player when every
 * unlocked roster slot is taken. On a successful purchase the callback updates the daily
 * challenge, refreshes menus and plays a sound.
 */
using UnityEngine;

public class FranchisePlayerItem : MonoBehaviour
{
	public PlayerItem FreeAgentItem;

	public UILabel GamesLeftLabel;
	public GameObject HighlightRoot;

	public UILabel AddGamesLabel;
	public UILabel CostLabel;

	public GameObject CoinsRoot;
	public GameObject GoldRoot;

	public GameObject SpecialIconRoot;
	public UISprite SpecialIconSprite;

	/// <summary>
	/// Set by the last Set call; BuyPressed reads its ID, so a Set must run before any buy press.
	/// </summary>
	FranchisePlayer outsidePlayer = null;

	public Transform HelpItemLocation;
	bool coinsMode = false;

	public void Set(FranchiseRosterPlayer rosterPlayer)
	{
		outsidePlayer = AppManager.Instance.StorageManager.Configuration.FranchisePlayers.GetByID(rosterPlayer.ID);
		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(rosterPlayer.ID);
		coinsMode = false;

		ConsumablesOwned consumablesOwned = AppManager.Instance.StorageManager.UserData.ConsumablesOwned;

		if (outsidePlayer != null)
		{
			int playerCoinCost = outsidePlayer.PriceCoins;
			// Coin mode needs an affordable coin price that is not -1: price 3 with 5 coins owned
			// gives coin mode, while price 3 with 2 coins owned falls back to the hard-currency
			// price.
			if (playerCoinCost <= consumablesOwned.HowManyOwned("Franchise Player Coin") && playerCoinCost != -1)
			{
				coinsMode = true;
			}
		}

		if (FreeAgentItem != null)
		{
			FreeAgentItem.Set(rosterPlayer.ID);
		}
		if (GamesLeftLabel != null)
		{
			GamesLeftLabel.gameObject.SetActive(true);
			GamesLeftLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Games Left: {0}"), rosterPlayer.GamesLeft);
		}
		if (HighlightRoot != null)
		{
			// The highlight shows only when one or no games remain: GamesLeft 2 hides it, 1 or 0
			// shows it.
			if (rosterPlayer.GamesLeft > 1)
			{
				HighlightRoot.SetActive(false);
			}
			else
			{
				HighlightRoot.SetActive(true);
			}
		}
		if (AddGamesLabel != null && outsidePlayer != null)
		{
			AddGamesLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} GAMES"), outsidePlayer.Games);
		}
		if (coinsMode)
		{
			if (CostLabel != null && outsidePlayer != null)
			{
				CostLabel.text = outsidePlayer.PriceCoins.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(true);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(false);
			}
		}
		else
		{
			if (CostLabel != null && outsidePlayer != null)
			{
				CostLabel.text = outsidePlayer.PriceHC.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(false);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(true);
			}
		}
		
		if (SpecialIconRoot != null)
		{
			// Prime is checked first, so a player flagged both prime and legend gets the prime
			// icon.
			if (playerData.PrimePlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "PrimePlayerIcon"; 
				}
			}
			else if (playerData.LegendPlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "LegendsPlayerIcon"; 
				}
			}
			else
			{
				SpecialIconRoot.SetActive(false);
			}
		}

	}
	
	public void Set(FranchisePlayer outsidePlayer)
	{
        this.outsidePlayer = outsidePlayer;
		PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(outsidePlayer.ID);
		coinsMode = false;

		ConsumablesOwned consumablesOwned = AppManager.Instance.StorageManager.UserData.ConsumablesOwned;
		if (outsidePlayer != null)
		{
			int playerCoinCost = outsidePlayer.PriceCoins;
			if (playerCoinCost <= consumablesOwned.HowManyOwned("Franchise Player Coin") && playerCoinCost != -1)
			{
				coinsMode = true;
			}
		}
		
		if (FreeAgentItem != null && outsidePlayer != null)
		{
			FreeAgentItem.Set(outsidePlayer.ID);
		}
		if (GamesLeftLabel != null)
		{
			// There is no roster entry here, so the games-left label and highlight are hidden.
			GamesLeftLabel.gameObject.SetActive(false);
		}
		if (HighlightRoot != null)
		{
			HighlightRoot.SetActive(false);
		}
		if (CostLabel != null && outsidePlayer != null)
		{
			// This coin price is overwritten by the coinsMode branch below, which writes the
			// hard-currency price when coin mode is off.
			CostLabel.text = outsidePlayer.PriceCoins.ToString();
		}
		if (AddGamesLabel != null)
		{
			// Unlike a roster row, the games count is shown without a plus sign.
			AddGamesLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} GAMES"), outsidePlayer.Games);
		}

		if (coinsMode)
		{
			if (CostLabel != null && outsidePlayer != null)
			{
				CostLabel.text = outsidePlayer.PriceCoins.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(true);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(false);
			}
		}
		else
		{
			if (CostLabel != null && outsidePlayer != null)
			{
				CostLabel.text = outsidePlayer.PriceHC.ToString();
			}
			if (CoinsRoot != null)
			{
				CoinsRoot.SetActive(false);
			}
			if (GoldRoot != null)
			{
				GoldRoot.SetActive(true);
			}
		}

		if (SpecialIconRoot != null)
		{
			if (playerData.PrimePlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "PrimePlayerIcon"; 
				}
			}
			else if (playerData.LegendPlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "LegendsPlayerIcon"; 
				}
			}
			else
			{
				SpecialIconRoot.SetActive(false);
			}
		}
	}

	void BuyPressed()
	{
		FranchiseRosterData rosterData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
		FranchiseRosterPlayer frp = rosterData.GetByID(outsidePlayer.ID);

		// Only a player not yet on the roster needs a free slot: with 3 players in 3 unlocked
		// slots a new player is refused, while a player already held skips this check.
		if (frp == null)
		{
			if (rosterData.Players.Count >= rosterData.UnlockedSlots)
			{
				ShellManager.Instance.ShowNotEnoughFranchiseSlotsDialog();
				return;
			}
		}

		// Uses coinsMode from the last Set; the result arrives in FranchisePlayerCallback.
		AppManager.Instance.StorageManager.PurchaseFranchisePlayer(coinsMode, outsidePlayer, FranchisePlayerCallback);
	}

	void FranchisePlayerCallback(bool success)
	{
		// A failed purchase leaves the menus and sound untouched.
		if (success)
		{
			ShellManager.Instance.UpdateMetaDailyChallengeByTarget(Requirement.TargetType.BuyFranchisePlayer);
			ShellManager.Instance.RefreshMenusAfterFranchisePlayerUpdate();
			AppManager.Instance.GameSoundManager.PlayUIPlayerLocked();
		}
	}
}
