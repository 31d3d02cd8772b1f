/*
 * Shows the franchise roster's slots and the action that fits it. UpdateCount lights an empty
 * marker for each unlocked slot and a filled marker for each held player. It then shows exactly
 * one of three panels: get players, buy slot or full. The two press handlers pass on to
 * ShellManager.
 */
using UnityEngine;

public class FranchiseSlotsInfo : MonoBehaviour
{
	public GameObject[] EmptyFranchiseSlots;
	public GameObject[] FilledFranchiseSlots;

	public GameObject BuySlotRoot;
	public UILabel PriceLabel;
	public GameObject GetPlayersRoot;
	public GameObject FullRoot;

	public void UpdateCount()
	{
		FranchiseRosterData rosterData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
		FranchisePlayers outsideFranchisePlayers = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;

		if (rosterData != null && outsideFranchisePlayers != null)
		{
			if (EmptyFranchiseSlots != null)
			{
				for (int i = 0; i < EmptyFranchiseSlots.Length; i++)
				{
					// Marker i shows while i is below the count, so 3 unlocked slots light markers
					// 0 to 2; the filled loop works the same with the player count.
					if (i < rosterData.UnlockedSlots)
					{
						EmptyFranchiseSlots[i].SetActive(true);
					}
					else
					{
						EmptyFranchiseSlots[i].SetActive(false);
					}
				}
			}
			if (FilledFranchiseSlots != null)
			{
				for (int i = 0; i < FilledFranchiseSlots.Length; i++)
				{
					if (i < rosterData.Players.Count)
					{
						FilledFranchiseSlots[i].SetActive(true);
					}
					else
					{
						FilledFranchiseSlots[i].SetActive(false);
					}
				}
			}
		}
		
		// set buy slot root
		if (rosterData.UnlockedSlots > rosterData.Players.Count)
		{
			if(GetPlayersRoot != null)
			{
				GetPlayersRoot.SetActive(true);
			}
			if(BuySlotRoot != null)
			{
				BuySlotRoot.SetActive(false);
			}
			if(FullRoot != null)
			{
				FullRoot.SetActive(false);
			}
		}
		else if (rosterData.UnlockedSlots < outsideFranchisePlayers.HardCurrencyCost.Length)
		{
			if(GetPlayersRoot != null)
			{
				GetPlayersRoot.SetActive(false);
			}
			if(BuySlotRoot != null)
			{
				BuySlotRoot.SetActive(true);
			}
			if(FullRoot != null)
			{
				FullRoot.SetActive(false);
			}
			if (PriceLabel != null)
			{
				int index = rosterData.UnlockedSlots;
				int price = outsideFranchisePlayers.HardCurrencyCost[index];
				PriceLabel.text = price.ToString();
			}
		}
		else
		{
			if(GetPlayersRoot != null)
			{
				GetPlayersRoot.SetActive(false);
			}
			if(BuySlotRoot != null)
			{
				BuySlotRoot.SetActive(false);
			}
			if(FullRoot != null)
			{
				FullRoot.SetActive(true);
			}
		}
	}

	void BuyPressed()
	{
		ShellManager.Instance.PurchaseFranchiseSlot();
	}

	void GoToStorePressed()
	{
		ShellManager.Instance.FranchisePressed();
	}
}
