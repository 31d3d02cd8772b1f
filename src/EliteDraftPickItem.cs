using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Row for one elite draft pick, which costs championship rings. With none owned it shows the
/// ring prices and opens the purchase popup on click; otherwise it shows the owned count and opens
/// the pick on click.
/// </summary>
public class EliteDraftPickItem : MonoBehaviour
{
	public UILabel name;
	public UILabel description;
	public UILabel greenRingPrice;
	public UILabel blueRingPrice;
	public UILabel purpleRingPrice;
	public UILabel ownedLabel;

	private DraftPick _dp = null;
	private bool buyMode = false;

	public void Set(DraftPick dp)
	{
		_dp = dp;
		int availableAmount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp);
		buyMode = (availableAmount == 0);

		if (name != null)
		{
			name.text = Strings.GetString(dp.Name);
		}
		if (description != null)
		{
			description.text = Strings.GetString(dp.Description.ToString());
		}

		PriceObjectConsumable[] ringCosts = dp.GetTransactionDefinition().ConsumablePriceObjects.ToArray();
		SetPrice(greenRingPrice, PriceObjectConsumable.GetTotalCost(ringCosts, ConsumableType.GREEN_RING));
		SetPrice(blueRingPrice, PriceObjectConsumable.GetTotalCost(ringCosts, ConsumableType.BLUE_RING));
		SetPrice(purpleRingPrice, PriceObjectConsumable.GetTotalCost(ringCosts, ConsumableType.PURPLE_RING));

		if (ownedLabel != null)
		{
			ownedLabel.gameObject.SetActive(!buyMode);
			ownedLabel.text = string.Format(Strings.GetString("You Own: {0}"), availableAmount);
		}
	}

	/// <summary>
	/// A ring colour the pick does not cost is hidden.
	/// </summary>
	private void SetPrice(UILabel label, int cost)
	{
		if (label != null)
		{
			label.gameObject.SetActive(buyMode && cost > 0);
			label.text = cost.ToString();
		}
	}

	public void ClickAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider, 1))
		{
			return;
		}
		if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(_dp, 1, buyMode))
		{
			// The dialog shows its trade button only when the rings owned cover each ring price.
			PriceObjectConsumable[] ringCosts = _dp.GetTransactionDefinition().ConsumablePriceObjects.ToArray();
			bool canAfford = System.Array.TrueForAll(ringCosts, c => PriceObjectConsumable.GetTotalCost(ringCosts, c.Type) <= AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(c.Type));
			ShellManager.Instance.ShowDraftPickPopup(_dp, !buyMode, null, false, canAfford);
		}
		else
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
		}
	}
}
