/*
 * Fills one soft-currency pack entry in a purchase list from a CurrencyPack and passes clicks back
 * to the caller. Set must run before ClickAction. It stores the pack and callback, toggles the
 * sale, upsell and pile objects, and writes the labels. Prices come from the store wrapper's item
 * lookup when the product exists there. Every inspector reference is optional, and a missing one
 * is skipped.
 */
using UnityEngine;
using System;
using Zenmetor.Plugins.AInAppPurchase;

public class BuySoftCurrencyItem : MonoBehaviour
{
	public UILabel UpsellLabel;
	public GameObject UpsellBackground;
	public UILabel PackageNameLabel;
	public UILabel QuantityLabel;
	public UILabel SavingsLabel;
	public GameObject SaleInfo;
	public UILabel OriginalPrice;
	public GameObject SoftCurrencyPileLargest;
	public GameObject SoftCurrencyPileLarge;
	public GameObject SoftCurrencyPileMedium;
	public GameObject SoftCurrencyPileSmall;
	public GameObject SoftCurrencyPileVerySmall;
	public GameObject SoftCurrencyPileSmallest;
	public UILabel ButtonTextLabel;
	
	/// <summary>
	/// Pack and callback from the last Set call, returned to the callback by ClickAction.
	/// </summary>
	private CurrencyPack _scp;
	private Action<CurrencyPack> _callback;

	public void Set(CurrencyPack scp, Action<CurrencyPack> callback)
	{
		_callback = callback;
		_scp = scp;

		if (SaleInfo != null)
		{
			// Sale info needs both a price label and a non-empty OriginalCost. A found store item
			// supplies the price text. Otherwise the localized pattern is filled as currency sign,
			// OriginalCost, currency code.
			if (OriginalPrice != null && !string.IsNullOrEmpty(scp.OriginalCost))
			{
				SaleInfo.SetActive ( true );
				string cost = Zenmetor.Localization.Strings.GetString("{0}{1} {2}");
				string usd = Zenmetor.Localization.Strings.GetString("$");
				string currency = Zenmetor.Localization.Strings.GetString("USD");
				// The lookup uses the lowercased product ID. A null result means the formatted
				// fallback is used.
				ItemDescription desc = AIAP_Wrapper.Instance.FindItem(scp.AppleIAPProductID.ToLower());
				if( desc != null ) {
					OriginalPrice.text = desc.Price;
				} else {
					OriginalPrice.text = string.Format(cost, usd, scp.OriginalCost, currency);
				}
			}
			else
			{
				SaleInfo.SetActive(false);
			}
		}

		if (UpsellLabel != null)
		{
			UpsellLabel.text = Zenmetor.Localization.Strings.GetString(scp.UpsellText);
		}
		
		// The comparison is exactly against the empty string, so a null UpsellText shows the
		// background.
		if ( scp.UpsellText != string.Empty )
		{
			if ( UpsellBackground != null )
			{
				UpsellBackground.SetActive(true);
			}
		}
		
		else
		{
			if ( UpsellBackground != null )
			{
				UpsellBackground.SetActive(false);
			}
		}
		
		if (PackageNameLabel != null)
		{
			PackageNameLabel.text = Zenmetor.Localization.Strings.GetString(scp.PackageNameText).ToUpper();
		}
		
		if (QuantityLabel != null)
		{
			QuantityLabel.text = scp.Amount.ToString();
		}
		
		if (SavingsLabel != null)
		{
			SavingsLabel.text = Zenmetor.Localization.Strings.GetString(scp.BonusText);
		}
		
		// pile size
		if (SoftCurrencyPileLargest != null)
		{
			// At most one pile is shown. SortIndex 1 to 5 maps to largest through very small, 6
			// and above to smallest, and 0 or less hides all piles.
			SoftCurrencyPileLargest.SetActive(scp.SortIndex == 1);
		}
		
		if (SoftCurrencyPileLarge != null)
		{
			SoftCurrencyPileLarge.SetActive(scp.SortIndex == 2);
		}
		
		if (SoftCurrencyPileMedium != null)
		{
			SoftCurrencyPileMedium.SetActive(scp.SortIndex == 3);
		}
		
		if (SoftCurrencyPileSmall != null)
		{
			SoftCurrencyPileSmall.SetActive(scp.SortIndex == 4);
		}
		
		if (SoftCurrencyPileVerySmall != null)
		{
			SoftCurrencyPileVerySmall.SetActive(scp.SortIndex == 5);
		}
		
		if (SoftCurrencyPileSmallest != null)
		{
			SoftCurrencyPileSmallest.SetActive(scp.SortIndex >= 6);
		}

		// A second lookup sets the button price. A missing product leaves the button text
		// unchanged.
		ItemDescription desc2 = AIAP_Wrapper.Instance.FindItem(scp.AppleIAPProductID.ToLower());
		if ((ButtonTextLabel != null) && (desc2 != null))
		{
			ButtonTextLabel.text = desc2.Price;
		}
	}

	/// <summary>
	/// Returns the pack from the last Set to its callback. Without a callback, it does nothing.
	/// </summary>
	public void ClickAction()
	{
		if (_callback != null)
		{
			_callback(_scp);
		}
	}
}
