/*
 * Offers an in-game purchase with a main price, an optional alternate price, and icons for the
 * items involved. Setup fills the labels, shows one currency icon per price and stores three
 * callbacks. Each button handler runs its callback, if there is one, and then closes the dialog.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogBuyInGameFlow : UIDialog
{
	// Fields
	public UILabel textLabel;
	public UILabel buyChoiceLabel;
	public UILabel priceLabel;
	public UILabel orLabel;
	public UILabel altPriceLabel;
	public GameObject hardCurrencyIcon;
	public GameObject softCurrencyIcon;
	public GameObject altPriceButton;
	public GameObject altPriceHardCurrencyIcon;
	public GameObject altPriceSoftCurrencyIcon;

	public GameObject bonusGameIcon;
	public GameObject energyBarIcon;
	public GameObject iceWrapIcon;
	
	private Action buyChoiceAction;
	private Action cancelChoiceAction;
	private Action buyAlternateChoiceAction;
	
	// Methods
	public void Setup(string text, int price, bool bHardCurrency, int altPrice, bool bAltPriceHardCurrency, 
	                  bool bBonusGame, bool bEnergyBar, bool bIceWrap,
	                  Action _buyChoiceAction, Action _cancelChoiceAction, Action _buyAlternateChoiceAction=null)
	{
		if (textLabel != null)
		{
			textLabel.text = text;
		}
		if (buyChoiceLabel != null)
		{
			buyChoiceLabel.text = Strings.GetString("Buy One Now!");
		}
		if (priceLabel != null)
		{
			priceLabel.text = price.ToString();
		}
		// The hard and soft icons are set as opposites, so exactly one shows for the main price
		// when both are assigned.
		if (hardCurrencyIcon != null)
		{			
			hardCurrencyIcon.SetActive(bHardCurrency);
		}
		if (softCurrencyIcon != null)
		{			
			softCurrencyIcon.SetActive(!bHardCurrency);
		}
		
		// An alternate price of 0 or less hides the alternate button and blanks the separator; for
		// example, altPrice 0 gives a single-price dialog.
		if (altPrice > 0)
		{		
			if (orLabel != null)
			{
				orLabel.text = Strings.GetString("- Or -");
			}
			
			if (altPriceButton != null)
			{
				altPriceButton.SetActive(true);
			}
			if (altPriceLabel != null)
			{
				altPriceLabel.text = altPrice.ToString();
			}			
			// These checks use Unity's object truth test, which is false for unassigned or
			// destroyed objects.
			if (altPriceHardCurrencyIcon)
			{			
				altPriceHardCurrencyIcon.SetActive(bAltPriceHardCurrency);
			}			
			if (altPriceSoftCurrencyIcon)
			{			
				altPriceSoftCurrencyIcon.SetActive(!bAltPriceHardCurrency);
			}
		}
		else
		{		
			if (orLabel != null)
			{
				orLabel.text = string.Empty;
			}			
			if (altPriceButton != null)
			{
				altPriceButton.SetActive(false);
			}
		}
		
		if (bonusGameIcon != null)
		{			
			bonusGameIcon.SetActive(bBonusGame);
		}

		if (energyBarIcon != null)
		{			
			energyBarIcon.SetActive(bEnergyBar);
		}

		if (iceWrapIcon != null)
		{			
			iceWrapIcon.SetActive(bIceWrap);
		}

		buyChoiceAction = _buyChoiceAction;
		cancelChoiceAction = _cancelChoiceAction;
		// The alternate callback defaults to null; its button then only closes the dialog.
		buyAlternateChoiceAction = _buyAlternateChoiceAction;
	}
	
	/// <summary>
	/// The callback runs before Close.
	/// </summary>
	public void BuyChoiceAction()
	{
		if (buyChoiceAction != null)
		{
			buyChoiceAction();
		}
		Close();
	}
	
	public void BuyAlternateChoiceAction()
	{
		if (buyAlternateChoiceAction != null)
		{
			buyAlternateChoiceAction();
		}
		Close();
	}
	
	public void CancelChoiceAction()
	{
		if (cancelChoiceAction != null)
		{
			cancelChoiceAction();
		}
		Close();
	}
}
