/*
 * Fills one hard-currency pack entry in a purchase list from a CurrencyPack and passes clicks back
 * to whoever set it up. Set must run before ClickAction. It stores the pack and callback, shows or
 * hides the sale, upsell and pile objects, and writes the labels. Prices come from the store
 * wrapper's item lookup when the product is found there. Every inspector reference is optional,
 * and a missing one is simply skipped.
 */
using UnityEngine;
using System;
using Zenmetor.Plugins.AInAppPurchase;

public class BuyHardCurrencyItem : MonoBehaviour
{
	public UILabel UpsellLabel;
	public GameObject UpsellBackground;
	public UILabel PackageNameLabel;
	public UILabel QuantityLabel;
	public UILabel SavingsLabel;
	public GameObject SaleInfo;
	public UILabel OriginalPrice;
	public GameObject HardCurrencyPileLargest;
	public GameObject HardCurrencyPileLarge;
	public GameObject HardCurrencyPileMedium;
	public GameObject HardCurrencyPileSmall;
	public GameObject HardCurrencyPileVerySmall;
	public GameObject HardCurrencyPileSmallest;
	public UILabel ButtonTextLabel;
	
	/// <summary>
	/// Pack and callback kept from the last Set call, so ClickAction can hand the same pack back.
	/// </summary>
	private CurrencyPack _hcp;
	private Action<CurrencyPack> _callback;

	public void Set(CurrencyPack hcp, Action<CurrencyPack> callback)
	{
		_callback = callback;
		_hcp = hcp;

		if (SaleInfo != null)
		{
			// Sale info appears only when a price label exists and the pack has an original cost.
			// The store's own price text wins over the formatted fallback. The fallback fills the
			// localized pattern in the order currency sign, OriginalCost, currency code.
			if (OriginalPrice != null && !string.IsNullOrEmpty (hcp.OriginalCost))
			{
				SaleInfo.SetActive ( true );
				string cost = Zenmetor.Localization.Strings.GetString("{0}{1} {2}");
				string usd = Zenmetor.Localization.Strings.GetString("$");
				string currency = Zenmetor.Localization.Strings.GetString("USD");
				// The product ID is lowercased before the lookup. A null result sends the code to
				// the formatted fallback.
				ItemDescription desc = AIAP_Wrapper.Instance.FindItem(hcp.AppleIAPProductID.ToLower());
				if( desc != null ) {
					OriginalPrice.text = desc.Price;
				} else {
					OriginalPrice.text = string.Format(cost, usd, hcp.OriginalCost, currency);
				}
			}
			else
			{
				SaleInfo.SetActive(false);
			}
		}

		if (UpsellLabel != null)
		{
			UpsellLabel.text = Zenmetor.Localization.Strings.GetString(hcp.UpsellText);
		}
		
		// The background follows an exact comparison with the empty string. A null UpsellText
		// therefore counts as non-empty and shows the background.
		if ( hcp.UpsellText != string.Empty )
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
			PackageNameLabel.text = Zenmetor.Localization.Strings.GetString(hcp.PackageNameText).ToUpper();
		}
		
		if (QuantityLabel != null)
		{
			QuantityLabel.text = hcp.Amount.ToString();
		}
		
		if (SavingsLabel != null)
		{
			SavingsLabel.text = Zenmetor.Localization.Strings.GetString(hcp.BonusText);
		}
		
		// pile size
		if (HardCurrencyPileLargest != null)
		{
			// At most one pile is active. SortIndex 1 through 5 each pick one pile, 6 or higher
			// picks the smallest, and 0 or below hides them all.
			HardCurrencyPileLargest.SetActive(hcp.SortIndex == 1);
		}
		
		if (HardCurrencyPileLarge != null)
		{
			HardCurrencyPileLarge.SetActive( hcp.SortIndex == 2);
		}
		
		if (HardCurrencyPileMedium != null)
		{
			HardCurrencyPileMedium.SetActive(hcp.SortIndex == 3);
		}
		
		if (HardCurrencyPileSmall != null)
		{
			HardCurrencyPileSmall.SetActive(hcp.SortIndex == 4);
		}
		
		if (HardCurrencyPileVerySmall != null)
		{
			HardCurrencyPileVerySmall.SetActive(hcp.SortIndex == 5);
		}
		
		if (HardCurrencyPileSmallest != null)
		{
			HardCurrencyPileSmallest.SetActive(hcp.SortIndex >= 6);
		}
		
		// The store lookup is repeated for the button price. When the product isn't found, the
		// button keeps whatever text it already had.
		ItemDescription desc2 = AIAP_Wrapper.Instance.FindItem(hcp.AppleIAPProductID.ToLower());
		if ((ButtonTextLabel != null) && (desc2 != null))
		{
			ButtonTextLabel.text = desc2.Price;
		}
	}
	
	/// <summary>
	/// Hands the pack from the last Set to its callback. Before any Set, or with a null callback,
	/// it does nothing.
	/// </summary>
	public void ClickAction()
	{
		if (_callback != null)
		{
			_callback(_hcp);
		}
	}
}
