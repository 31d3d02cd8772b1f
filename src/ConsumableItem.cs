/*
 * Fills one shop row for a consumable type with up to three purchasable packs and relays button
 * clicks back to the caller. Set stores the callback, writes the localized name and description,
 * turns on the icon matching the category (or none for an unknown category) and shows the owned
 * count. It then fills slots 0–2: a non-null pack gets its name and either a hard- or
 * soft-currency button with a price, while a null or over-limit slot is blanked. The pack in each
 * slot is kept in _item1.._item3 so ClickAction1–3 can pass it to the stored callback; until Set
 * runs, clicks do nothing.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class ConsumableItem : MonoBehaviour
{
	public UILabel consumableNameLabel;
	public UILabel descriptionLabel;
	/// <summary>
	/// Category icons; after Set, at most one of these four is active.
	/// </summary>
	public GameObject IceWrapIcon;
	public GameObject EnergyBarIcon;
	public GameObject BonusGameIcon;
	public GameObject FranchiseCoinIcon;

	public UILabel youOwnLabel;

	public UILabel namePack1Label;
	public UILabel namePack2Label;
	public UILabel namePack3Label;

	/// <summary>
	/// Per slot, SetUpOneItem leaves only one of the hard and soft buttons active, and
	/// SetUpNullItem hides both.
	/// </summary>
	public GameObject HardCurrencyButton1;
	public GameObject HardCurrencyButton2;
	public GameObject HardCurrencyButton3;

	public GameObject SoftCurrencyButton1;
	public GameObject SoftCurrencyButton2;
	public GameObject SoftCurrencyButton3;

	/// <summary>
	/// A price label is written only when its matching button exists.
	/// </summary>
	public UILabel HardCurrencyPrice1;
	public UILabel HardCurrencyPrice2;
	public UILabel HardCurrencyPrice3;

	public UILabel SoftCurrencyPrice1;
	public UILabel SoftCurrencyPrice2;
	public UILabel SoftCurrencyPrice3;

	/// <summary>
	/// Packs shown in slots 1–3, written by SetUpOneItem and SetUpNullItem and read by the
	/// ClickAction methods; a blanked slot holds null.
	/// </summary>
	private ConsumablePack _item1 = null;
	private ConsumablePack _item2 = null;
	private ConsumablePack _item3 = null;

	private Action<ConsumablePack> _action = null;

	public void Set(ConsumablePack[] items, int iMaxItemsAllowed, Consumable cType, Action<ConsumablePack> action)
	{
		_action = action;

		//if messed up, soldier through anyway, ignoring extras
		if (iMaxItemsAllowed > 3)
		{
			// Values above 3 are clamped because only three slots exist, e.g. 5 becomes 3 and
			// items[3] and items[4] are never read.
			UnityEngine.Debug.Log("Something strange is happening in ConsumableItem, iMaxItemsAllowed ( " + iMaxItemsAllowed + ") should never be greater than 3!");
			iMaxItemsAllowed = 3;
		}

		if (consumableNameLabel != null)
		{
			consumableNameLabel.text = Strings.GetString(cType.Category).ToUpper();
		}

		if (descriptionLabel != null)
		{
			descriptionLabel.text = Strings.GetString(cType.Description);
		}

		// Set Consumable Icon
		if (cType.Category == "Energy Bar")
		{
			// Category matching is exact and case-sensitive. Each branch turns one icon on and the
			// other three off, so reusing this row for another category leaves no stale icon.
			if (IceWrapIcon != null)
			{
				IceWrapIcon.SetActive(false);
			}
			if (EnergyBarIcon != null)
			{
				EnergyBarIcon.SetActive(true);
			}
			if (BonusGameIcon != null)
			{
				BonusGameIcon.SetActive(false);
			}
			if (FranchiseCoinIcon != null)
			{
				FranchiseCoinIcon.SetActive(false);
			}
		}
		else if (cType.Category == "Ice Wrap")
		{
			if (IceWrapIcon != null)
			{
				IceWrapIcon.SetActive(true);
			}
			if (EnergyBarIcon != null)
			{
				EnergyBarIcon.SetActive(false);
			}
			if (BonusGameIcon != null)
			{
				BonusGameIcon.SetActive(false);
			}
			if (FranchiseCoinIcon != null)
			{
				FranchiseCoinIcon.SetActive(false);
			}
		}
		else if (cType.Category == "Bonus Game")
		{
			if (IceWrapIcon != null)
			{
				IceWrapIcon.SetActive(false);
			}
			if (EnergyBarIcon != null)
			{
				EnergyBarIcon.SetActive(false);
			}
			if (BonusGameIcon != null)
			{
				BonusGameIcon.SetActive(true);
			}
			if (FranchiseCoinIcon != null)
			{
				FranchiseCoinIcon.SetActive(false);
			}
		}
		else if (cType.Category == "Franchise Player Coin")
		{
			if (IceWrapIcon != null)
			{
				IceWrapIcon.SetActive(false);
			}
			if (EnergyBarIcon != null)
			{
				EnergyBarIcon.SetActive(false);
			}
			if (BonusGameIcon != null)
			{
				BonusGameIcon.SetActive(false);
			}
			if (FranchiseCoinIcon != null)
			{
				FranchiseCoinIcon.SetActive(true);
			}
		}
		else
		{
			// Consumable's category is not one of the known ones
			// Hide all icons for this error case
			if (IceWrapIcon != null)
			{
				IceWrapIcon.SetActive(false);
			}
			if (EnergyBarIcon != null)
			{
				EnergyBarIcon.SetActive(false);
			}
			if (BonusGameIcon != null)
			{
				BonusGameIcon.SetActive(false);
			}
			if (FranchiseCoinIcon != null)
			{
				FranchiseCoinIcon.SetActive(false);
			}
		}

		// Update text of "You Own:" based on consumable
		if (youOwnLabel != null)
		{
			// The owned count is looked up by the category string rather than by any single pack.
			int numOwned = AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(cType.Category);
			// The format string is localized before the count is inserted, so each translation
			// must keep the {0} placeholder.
			string textString = Strings.GetString("You Own: {0}");
			youOwnLabel.text = string.Format(textString, numOwned);
		}

		// Go through all the items to display information:
		for(int i = 0; i < iMaxItemsAllowed; i++)
		{
			// items must have at least iMaxItemsAllowed entries; a null entry blanks its slot
			// instead of failing.
			if (items[i] != null)
			{
				SetUpOneItem(items[i], i);
			}
			else //no item; consistency
			{
				SetUpNullItem(i);
			}
		}
		
		//ensure blanks where appropriate
		for (int i = iMaxItemsAllowed; i < 3; i++)
		{
			// Slots past the limit are blanked too. For example, a limit of 1 fills or blanks slot
			// 0 and blanks slots 1 and 2, which clears any packs left from an earlier Set.
			SetUpNullItem(i);
		}
	}

	/// <summary>
	/// Index 0 maps to slot 1 and index 1 to slot 2; any other index, including a negative one,
	/// falls to slot 3 through default.
	/// </summary>
	private void SetUpOneItem(ConsumablePack item, int itemIndex)
	{
		switch(itemIndex)
		{
			case 0:
				_item1 = item;
				if (namePack1Label != null)
				{
					namePack1Label.text = Strings.GetString(item.Name);
				}

				// Any currency type other than HARD is shown on the soft-currency button.
				if (item.PriceCurrencyType == ECurrencyType.HARD)
				{
					if (SoftCurrencyButton1 != null)
					{
						SoftCurrencyButton1.SetActive(false);
					}
					if (HardCurrencyButton1 != null)
					{
						HardCurrencyButton1.SetActive(true);
						if (HardCurrencyPrice1 != null)
						{
							// The displayed price comes from GetPriceForUser, not from a stored
							// field of the pack.
							HardCurrencyPrice1.text = item.GetPriceForUser().ToString();
						}
					}
				}
				else
				{
					if (HardCurrencyButton1 != null)
					{
						HardCurrencyButton1.SetActive(false);
					}
					if (SoftCurrencyButton1 != null)
					{
						SoftCurrencyButton1.SetActive(true);
						if (SoftCurrencyPrice1 != null)
						{
							SoftCurrencyPrice1.text = item.GetPriceForUser().ToString();
						}
					}
				}
				break;
			case 1:
				_item2 = item;
				if (namePack2Label != null)
				{
					namePack2Label.text = Strings.GetString(item.Name);
				}

				if (item.PriceCurrencyType == ECurrencyType.HARD)
				{
					if (SoftCurrencyButton2 != null)
					{
						SoftCurrencyButton2.SetActive(false);
					}
					if (HardCurrencyButton2 != null)
					{
						HardCurrencyButton2.SetActive(true);
						if (HardCurrencyPrice2 != null)
						{
							HardCurrencyPrice2.text = item.GetPriceForUser().ToString();
						}
					}
				}
				else
				{
					if (HardCurrencyButton2 != null)
					{
						HardCurrencyButton2.SetActive(false);
					}
					if (SoftCurrencyButton2 != null)
					{
						SoftCurrencyButton2.SetActive(true);
						if (SoftCurrencyPrice2 != null)
						{
							SoftCurrencyPrice2.text = item.GetPriceForUser().ToString();
						}
					}
				}
				break;
			default:
				_item3 = item;
				if (namePack3Label != null)
				{
					namePack3Label.text = Strings.GetString(item.Name);
				}

				if (item.PriceCurrencyType == ECurrencyType.HARD)
				{
					if (SoftCurrencyButton3 != null)
					{
						SoftCurrencyButton3.SetActive(false);
					}
					if (HardCurrencyButton3 != null)
					{
						HardCurrencyButton3.SetActive(true);
						if (HardCurrencyPrice3 != null)
						{
							HardCurrencyPrice3.text = item.GetPriceForUser().ToString();
						}
					}
				}
				else
				{
					if (HardCurrencyButton3 != null)
					{
						HardCurrencyButton3.SetActive(false);
					}
					if (SoftCurrencyButton3 != null)
					{
						SoftCurrencyButton3.SetActive(true);
						if (SoftCurrencyPrice3 != null)
						{
							SoftCurrencyPrice3.text = item.GetPriceForUser().ToString();
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Clears the stored pack, so a later click on that slot passes null. It also empties the name
	/// and hides both buttons, but it does not touch the price label text.
	/// </summary>
	private void SetUpNullItem(int itemIndex)
	{
		switch (itemIndex)
		{
		case 0:
			_item1 = null;
			if (namePack1Label != null)
			{
				namePack1Label.text = string.Empty;
			}
			if (SoftCurrencyButton1 != null)
			{
				SoftCurrencyButton1.SetActive(false);
			}
			if (HardCurrencyButton1 != null)
			{
				HardCurrencyButton1.SetActive(false);
			}
			break;
		case 1:
			_item2 = null;
			if (namePack2Label != null)
			{
				namePack2Label.text = string.Empty;
			}
			if (SoftCurrencyButton2 != null)
			{
				SoftCurrencyButton2.SetActive(false);
			}
			if (HardCurrencyButton2 != null)
			{
				HardCurrencyButton2.SetActive(false);
			}
			break;
		default:
			_item3 = null;
			if (namePack3Label != null)
			{
				namePack3Label.text = string.Empty;
			}
			if (SoftCurrencyButton3 != null)
			{
				SoftCurrencyButton3.SetActive(false);
			}
			if (HardCurrencyButton3 != null)
			{
				HardCurrencyButton3.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Each click handler forwards its slot's pack, which may be null, and only when Set has stored
	/// a callback.
	/// </summary>
	public void ClickAction1()
	{
		if (_action != null)
		{
			_action(_item1);
		}
	}

	public void ClickAction2()
	{
		if (_action != null)
		{
			_action(_item2);
		}
	}

	public void ClickAction3()
	{
		if (_action != null)
		{
			_action(_item3);
		}
	}
}
