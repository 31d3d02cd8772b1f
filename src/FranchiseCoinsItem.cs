/*
 * Shows how many Franchise Player Coin consumables the user owns and passes a buy press to
 * ShellManager.ConsumablesPressed.
 */
using UnityEngine;

public class FranchiseCoinsItem : MonoBehaviour
{
	public UILabel CoinsLabel;

	public void UpdateCount()
	{	
		if (CoinsLabel != null)
		{
			CoinsLabel.text = AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned("Franchise Player Coin").ToString();
		}
	}

	void BuyTokensPressed()
	{
		ShellManager.Instance.ConsumablesPressed();
	}

}
