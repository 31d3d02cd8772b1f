using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Row for one mystery box in the consumables menu. With none owned it shows the price and buys on
/// click; otherwise it shows the owned count and opens one box on click.
/// </summary>
public class MysteryBoxItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel price;
	public UILabel priceUnits;
	public Transform HelpItemLocation;

	private MysteryBox _box = null;
	private bool buyMode = false;

	public void Set(MysteryBox box)
	{
		_box = box;
		int availableAmount = AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Ownes(box);
		buyMode = (availableAmount == 0);

		if (nameLabel != null)
		{
			nameLabel.text = Strings.GetString(box.Name);
		}

		if (buyMode)
		{
			PriceObjectCurrency[] currencyObjs = box.GetTransactionDefinition().CurrencyPriceObjects.ToArray();
			int hardCost = PriceObjectCurrency.GetTotalCost(currencyObjs, ECurrencyType.HARD);
			int softCost = PriceObjectCurrency.GetTotalCost(currencyObjs, ECurrencyType.SOFT);
			// Hard cost wins when both are set.
			if (price != null)
			{
				price.text = (hardCost > 0 ? hardCost : softCost).ToString();
			}
			if (priceUnits != null)
			{
				priceUnits.text = (hardCost > 0 ? ECurrencyType.HARD : ECurrencyType.SOFT).ToString();
			}
		}
		else
		{
			if (price != null)
			{
				price.text = availableAmount.ToString();
			}
			if (priceUnits != null)
			{
				priceUnits.text = Strings.GetString("Owned");
			}
		}
	}

	public void ClickAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider, 1))
		{
			return;
		}
		if (buyMode)
		{
			AppManager.Instance.StorageManager.BuyMysteryBox(_box, OnBoxBought);
		}
		else
		{
			OpenBox();
		}
	}

	public void InfoAction()
	{
		ShellManager.Instance.ShowMysteryBoxInfo(_box, null);
	}

	private void OnBoxBought(bool success)
	{
		if (success)
		{
			Set(_box);
			ShellManager.Instance.RefreshMenusAfterRewardAwarded();
		}
	}

	/// <summary>
	/// The box leaves the owned list before the reward is awarded, and the list is saved once the
	/// award has been saved.
	/// </summary>
	private void OpenBox()
	{
		RewardData reward = AppManager.Instance.StoreManager.GetRewardFromMysteryBox(_box);
		// Boxes read back from the server are other objects than _box: the owned one is found by ID.
		MysteryBox owned = AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Find(x => x.ID == _box.ID);
		AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Remove(owned);
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.AwardReward(reward, delegate(bool success)
		{
			if (!success)
			{
				// The box was not spent: it goes back to the owned list.
				NetworkPopupsManager.Instance.HideNetworkProgress();
				AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add(owned);
				return;
			}
			AppManager.Instance.StorageManager.SaveMysteryBoxesOwned(delegate(bool saved)
			{
				NetworkPopupsManager.Instance.HideNetworkProgress();
				ShellManager.Instance.ShowMysteryBoxPopup(_box, reward, null);
				ShellManager.Instance.RefreshMenusAfterRewardAwarded();
			});
		});
	}
}
