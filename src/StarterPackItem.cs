/*
 * Fills a starter-pack offer card from a SpecialtyPack and keeps a purchase callback. Set writes
 * the localized header and prompt text. Then, for each of the pack's first two items, it shows the
 * item name, switches each type icon on or off by that item's own check, and shows a quantity such
 * as "3x" unless the item is a currency. Last, it shows the store price found by the pack's
 * lowercased product ID and the discount from PctOff, and saves the callback. ButtonAction runs
 * the callback from the latest Set.
 */
using UnityEngine;

public class StarterPackItem : MonoBehaviour
{
	public UILabel OneTimeOfferTitle;
	public UILabel GetPromptLabel;
	public UILabel AndPromptLabel;
	public UILabel ForOnlyPromptLabel;
	public UILabel FirstItemNameLabel;
	public UILabel SecondItemNameLabel;
	public UILabel PriceLabel;
	public UILabel ValueLabel;
	
	public GameObject Item1ConsumableBG;
	public GameObject Item1BonusGameIcon;
	public GameObject Item1EnergyBarIcon;
	public GameObject Item1IceWrapIcon;
	public GameObject Item1SoftCurrencyIcon;
	public GameObject Item1HardCurrencyIcon;
	public GameObject Item1NumberOneDraftPickIcon;
	public GameObject Item1FirstRoundDraftPickIcon;
	public GameObject Item1SecondRoundDraftPickIcon;
	public GameObject Item1LateRoundDraftPickIcon;
	
	public GameObject Item1QuantityCircle;
	public UILabel Item1QuantityLabel;
	
	public GameObject Item2ConsumableBG;
	public GameObject Item2BonusGameIcon;
	public GameObject Item2EnergyBarIcon;
	public GameObject Item2IceWrapIcon;
	public GameObject Item2SoftCurrencyIcon;
	public GameObject Item2HardCurrencyIcon;
	public GameObject Item2NumberOneDraftPickIcon;
	public GameObject Item2FirstRoundDraftPickIcon;
	public GameObject Item2SecondRoundDraftPickIcon;
	public GameObject Item2LateRoundDraftPickIcon;
	
	public GameObject Item2QuantityCircle;
	public UILabel Item2QuantityLabel;
	
	public UILabel BuyNowLabel;
	
	private System.Action _action;
	
	public void Set( SpecialtyPack starterPack, bool bHasOneTimeOfferHeader, System.Action action )
	{		
		if( OneTimeOfferTitle != null )
		{
			// A true flag selects the "Special Today!" header; false selects "One Time Offer!".
			if( bHasOneTimeOfferHeader == true )
			{
				OneTimeOfferTitle.text = Zenmetor.Localization.Strings.GetString( "Special Today!" );
			}
			else
			{
				OneTimeOfferTitle.text = Zenmetor.Localization.Strings.GetString( "One Time Offer!" );
			}
		}
		
		if( GetPromptLabel != null )
		{
			GetPromptLabel.text = Zenmetor.Localization.Strings.GetString( "Get:" );
		}
		
		if( AndPromptLabel != null )
		{
			AndPromptLabel.text = Zenmetor.Localization.Strings.GetString( "And:" );
		}
		
		if( ForOnlyPromptLabel != null )
		{
			ForOnlyPromptLabel.text = Zenmetor.Localization.Strings.GetString( "For Only:" );
		}
		
		if( FirstItemNameLabel != null )
		{
			// The first name falls back to blank when the pack has no items.
			if( starterPack.Items.Length > 0 )
			{
				FirstItemNameLabel.text = starterPack.Items[0].GetNameFromQuantityTypeAndID();
			}
			else
			{
				FirstItemNameLabel.text = "";
			}
		}
		
		// Each icon follows its own check on the first item. Several icons can be on at once if
		// more than one check returns true, and all are off if none do.
		if( Item1ConsumableBG != null )
		{
			Item1ConsumableBG.SetActive( starterPack.Items[0].IsConsumableItem() );
		}		
		
		if( Item1BonusGameIcon != null )
		{
			Item1BonusGameIcon.SetActive( starterPack.Items[0].IsBonusGame() );
		}
		
		if( Item1EnergyBarIcon != null )
		{
			Item1EnergyBarIcon.SetActive( starterPack.Items[0].IsEnergyBar() );
		}
		
		if( Item1IceWrapIcon != null )
		{
			Item1IceWrapIcon.SetActive( starterPack.Items[0].IsIceWrap() );
		}
		
		if( Item1SoftCurrencyIcon != null )
		{
			Item1SoftCurrencyIcon.SetActive( starterPack.Items[0].IsSoftCurrency() );
		}
		
		if( Item1HardCurrencyIcon != null )
		{
			Item1HardCurrencyIcon.SetActive( starterPack.Items[0].IsHardCurrency() );
		}
		
		if( Item1NumberOneDraftPickIcon != null  )
		{
			Item1NumberOneDraftPickIcon.SetActive( starterPack.Items[0].IsNumberOneDraftPick() );
		}
		
		if( Item1FirstRoundDraftPickIcon != null )
		{
			Item1FirstRoundDraftPickIcon.SetActive( starterPack.Items[0].IsFirstRoundDraftPick() );
		}
		
		if( Item1SecondRoundDraftPickIcon != null )
		{
			Item1SecondRoundDraftPickIcon.SetActive( starterPack.Items[0].IsSecondRoundDraftPick() );
		}
		
		if( Item1LateRoundDraftPickIcon != null )
		{
			Item1LateRoundDraftPickIcon.SetActive( starterPack.Items[0].IsLateRoundDraftPick() );
		}
		
		// For currency items the circle is hidden and the label is blank. Any other item shows its
		// Quantity followed by "x", so Quantity 5 gives "5x".
		if( Item1QuantityCircle != null )
		{
			Item1QuantityCircle.SetActive( starterPack.Items[0].IsCurrency() == false );
		}
		
		if( Item1QuantityLabel != null )
		{
			if( starterPack.Items[0].IsCurrency() == true )
			{
				Item1QuantityLabel.text = "";
			}
			else
			{
				Item1QuantityLabel.text = string.Format( "{0}x", starterPack.Items[0].Quantity );
			}
		}
		
		// The second slot repeats the first slot's rules using Items[1]. Its name is blank when
		// the pack has fewer than two items.
		if( SecondItemNameLabel != null )
		{
			if( starterPack.Items.Length > 1 )
			{
				SecondItemNameLabel.text = starterPack.Items[1].GetNameFromQuantityTypeAndID();
			}
			else
			{
				SecondItemNameLabel.text = "";
			}
		}
		
		// Same icon rules as the first slot, applied to the second item.
		if( Item2ConsumableBG != null )
		{
			Item2ConsumableBG.SetActive( starterPack.Items[1].IsConsumableItem() );
		}	
		
		if( Item2BonusGameIcon != null )
		{
			Item2BonusGameIcon.SetActive( starterPack.Items[1].IsBonusGame() );
		}
		
		if( Item2EnergyBarIcon != null )
		{
			Item2EnergyBarIcon.SetActive( starterPack.Items[1].IsEnergyBar() );
		}
		
		if( Item2IceWrapIcon != null )
		{
			Item2IceWrapIcon.SetActive( starterPack.Items[1].IsIceWrap() );
		}
		
		if( Item2SoftCurrencyIcon != null )
		{
			Item2SoftCurrencyIcon.SetActive( starterPack.Items[1].IsSoftCurrency() );
		}
		
		if( Item2HardCurrencyIcon != null )
		{
			Item2HardCurrencyIcon.SetActive( starterPack.Items[1].IsHardCurrency() );
		}
		
		if( Item2NumberOneDraftPickIcon != null  )
		{
			Item2NumberOneDraftPickIcon.SetActive( starterPack.Items[1].IsNumberOneDraftPick() );
		}
		
		if( Item2FirstRoundDraftPickIcon != null )
		{
			Item2FirstRoundDraftPickIcon.SetActive( starterPack.Items[1].IsFirstRoundDraftPick() );
		}
		
		if( Item2SecondRoundDraftPickIcon != null )
		{
			Item2SecondRoundDraftPickIcon.SetActive( starterPack.Items[1].IsSecondRoundDraftPick() );
		}
		
		if( Item2LateRoundDraftPickIcon != null )
		{
			Item2LateRoundDraftPickIcon.SetActive( starterPack.Items[1].IsLateRoundDraftPick() );
		}
		
		// Same quantity rule as the first slot: hidden for currency, "{Quantity}x" otherwise.
		if( Item2QuantityCircle != null )
		{
			Item2QuantityCircle.SetActive( starterPack.Items[1].IsCurrency() == false );
		}
		
		if( Item2QuantityLabel != null )
		{
			if( starterPack.Items[1].IsCurrency() == true )
			{
				Item2QuantityLabel.text = "";
			}
			else
			{
				Item2QuantityLabel.text = string.Format( "{0}x", starterPack.Items[1].Quantity );
			}
		}

		Zenmetor.IAP.IIAPProduct iapProduct  = AppManager.Instance.GetIAPProduct( starterPack );

		if( PriceLabel != null )
		{
			// The store lookup uses the product ID in lower case, and the store's price string is
			// shown unchanged. When no store item matches, an error is logged and the label keeps
			// whatever text it already had.
			Zenmetor.Plugins.AInAppPurchase.ItemDescription item = AIAP_Wrapper.Instance.FindItem( starterPack.AppleIAPProductID.ToLower() );
			if(item != null)
			{
				PriceLabel.text = item.Price;
			}
			else
			{
				Debug.LogError("JAM no suitable IAP is available. Can't display price!");
			}
		}
		
		if( ValueLabel != null )
		{
			// PctOff fills the {0} placeholder, so PctOff 40 gives "40% Off Regular Price!" with
			// the untranslated format.
			string text = Zenmetor.Localization.Strings.GetString( "{0}% Off Regular Price!" );
			ValueLabel.text = string.Format( text, starterPack.PctOff );
		}
		
		if( BuyNowLabel != null )
		{
			BuyNowLabel.text = Zenmetor.Localization.Strings.GetString( "Buy Now!" );
		}
		
		// The callback is saved last; ButtonAction runs it when the buy button is pressed.
		_action = action;
	}
	
	/// <summary>
	/// Runs the callback from the latest Set. Nothing happens if none was given.
	/// </summary>
	public void ButtonAction()
	{
		if( _action != null )
		{
			_action.Invoke();
		}
	}
}
