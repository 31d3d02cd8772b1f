/*
 * Fills a one-time offer card for a SpecialtyPack and hands the pack back to a caller-supplied
 * callback when the buy button is pressed. Set writes the localized prompt labels, then gives each
 * of three slots an item name, a set of type icons switched by the matching predicates of the
 * item, and a quantity badge. A pack with fewer than three items turns slot three into a no-ads
 * entry. The price comes from an in-app purchase lookup by product ID and the discount from the
 * pack's PctOff. Set stores the pack and the callback last, and ButtonAction only forwards them,
 * so a press does nothing until Set has supplied a callback.
 */
using System;
using Zenmetor.Localization;
using Zenmetor.Plugins.AInAppPurchase;
using UnityEngine;

public class WhalePackItem : MonoBehaviour {
    public UILabel OneTimeOfferTitle;
    public UILabel GetPromptLabel;
    public UILabel AndPromptLabel;
    public UILabel And2PromptLabel;
    public UILabel ForOnlyPromptLabel;

    /// <summary>
    /// One name label per slot; slots one and two fall back to empty text, and slot three falls
    /// back to a localized no-ads title.
    /// </summary>
    public UILabel FirstItemNameLabel;
    public UILabel SecondItemNameLabel;
    public UILabel ThirdItemNameLabel;

    public UILabel PriceLabel;
    public UILabel ValueLabel;
    public UILabel BuyNowLabel;

    /// <summary>
    /// Every slot reference is optional; Set checks each one for null before touching it, so a card
    /// layout may leave any of them unassigned.
    /// </summary>
    public GameObject Item1ConsumableBG;
    public GameObject Item1BonusGameIcon;
    public GameObject Item1EnergyBarIcon;
    public GameObject Item1IceWrapIcon;
    public GameObject Item1FranchisePlayerCoinIcon;
    public GameObject Item1SoftCurrencyIcon;
    public GameObject Item1HardCurrencyIcon;
    public GameObject Item1NumberOneDraftPickIcon;
    public GameObject Item1FirstRoundDraftPickIcon;
    public GameObject Item1SecondRoundDraftPickIcon;
    public GameObject Item1LateRoundDraftPickIcon;
    public GameObject Item1PositionalDraftPickIcon;
    public GameObject Item1QuantityCircle;
    public UILabel Item1QuantityLabel;

    public GameObject Item2ConsumableBG;
    public GameObject Item2BonusGameIcon;
    public GameObject Item2EnergyBarIcon;
    public GameObject Item2IceWrapIcon;
    public GameObject Item2FranchisePlayerCoinIcon;
    public GameObject Item2SoftCurrencyIcon;
    public GameObject Item2HardCurrencyIcon;
    public GameObject Item2NumberOneDraftPickIcon;
    public GameObject Item2FirstRoundDraftPickIcon;
    public GameObject Item2SecondRoundDraftPickIcon;
    public GameObject Item2LateRoundDraftPickIcon;
    public GameObject Item2PositionalDraftPickIcon;
    public GameObject Item2QuantityCircle;
    public UILabel Item2QuantityLabel;

    public GameObject Item3ConsumableBG;
    public GameObject Item3BonusGameIcon;
    public GameObject Item3EnergyBarIcon;
    public GameObject Item3IceWrapIcon;
    public GameObject Item3FranchisePlayerCoinIcon;
    public GameObject Item3SoftCurrencyIcon;
    public GameObject Item3HardCurrencyIcon;
    public GameObject Item3NumberOneDraftPickIcon;
    public GameObject Item3FirstRoundDraftPickIcon;
    public GameObject Item3SecondRoundDraftPickIcon;
    public GameObject Item3LateRoundDraftPickIcon;
    public GameObject Item3PositionalDraftPickIcon;
    /// <summary>
    /// Only slot three has a no-ads icon, and it is shown when the pack has fewer than three items.
    /// </summary>
    public GameObject Item3NoAdsIcon;
    public GameObject Item3QuantityCircle;
    public UILabel Item3QuantityLabel;

    /// <summary>
    /// Written at the end of Set and read only by ButtonAction.
    /// </summary>
    private Action<SpecialtyPack> _action;
    private SpecialtyPack _specialtyPack;

    /// <summary>
    /// The icon and badge code for slots one and two reads Items[0] and Items[1] without a length
    /// check, so the pack is expected to hold at least two items; only the name labels of those
    /// slots check the length.
    /// </summary>
    public void Set(SpecialtyPack whalePack, Action<SpecialtyPack> action){
        // Set Strings
        if (OneTimeOfferTitle != null){
            // The prompt texts are fetched through Strings.GetString on every Set rather than
            // cached, so each refill of the card uses whatever that lookup returns at that time.
            OneTimeOfferTitle.text = Strings.GetString("Special Offer!");
        }
        if (GetPromptLabel != null){
            GetPromptLabel.text = Strings.GetString("Get:");
        }
        if (AndPromptLabel != null){
            AndPromptLabel.text = Strings.GetString("And:");
        }
        if (And2PromptLabel != null){
            And2PromptLabel.text = Strings.GetString("And:");
        }
        if (ForOnlyPromptLabel != null){
            ForOnlyPromptLabel.text = Strings.GetString("For Only:");
        }

        // Item 1
        if (FirstItemNameLabel != null){
            // With no items the name label is blanked instead of reading past the end of the
            // array.
            if (whalePack.Items.Length > 0){
                FirstItemNameLabel.text = whalePack.Items[0].GetNameFromQuantityTypeAndID();
            } else {
                FirstItemNameLabel.text = string.Empty;
            }
        }
        if (Item1ConsumableBG != null){
            // Each icon is set from its own predicate instead of only switching the matching one
            // on, so icons left active by an earlier pack on a reused card are turned off.
            Item1ConsumableBG.SetActive(whalePack.Items[0].IsConsumableItem());
        }
        if (Item1BonusGameIcon != null){
            Item1BonusGameIcon.SetActive(whalePack.Items[0].IsBonusGame());
        }
        if (Item1EnergyBarIcon != null){
            Item1EnergyBarIcon.SetActive(whalePack.Items[0].IsEnergyBar());
        }
        if (Item1IceWrapIcon != null){
            Item1IceWrapIcon.SetActive(whalePack.Items[0].IsIceWrap());
        }
        if (Item1FranchisePlayerCoinIcon != null){
            Item1FranchisePlayerCoinIcon.SetActive(whalePack.Items[0].IsFranchisePlayerCoin());
        }
        if (Item1SoftCurrencyIcon != null){
            Item1SoftCurrencyIcon.SetActive(whalePack.Items[0].IsSoftCurrency());
        }
        if (Item1HardCurrencyIcon != null){
            Item1HardCurrencyIcon.SetActive(whalePack.Items[0].IsHardCurrency());
        }
        if (Item1NumberOneDraftPickIcon != null){
            Item1NumberOneDraftPickIcon.SetActive(whalePack.Items[0].IsNumberOneDraftPick());
        }
        if (Item1FirstRoundDraftPickIcon != null){
            Item1FirstRoundDraftPickIcon.SetActive(whalePack.Items[0].IsFirstRoundDraftPick());
        }
        if (Item1SecondRoundDraftPickIcon != null){
            Item1SecondRoundDraftPickIcon.SetActive(whalePack.Items[0].IsSecondRoundDraftPick());
        }
        if (Item1LateRoundDraftPickIcon != null){
            Item1LateRoundDraftPickIcon.SetActive(whalePack.Items[0].IsLateRoundDraftPick());
        }
        if (Item1PositionalDraftPickIcon != null){
            // One icon stands for both relief and starting pitcher positional picks, so either
            // predicate turns it on.
            Item1PositionalDraftPickIcon.SetActive(whalePack.Items[0].IsReliefPitcherPositionalDraftPick() || whalePack.Items[0].IsStartingPitcherPositionalDraftPick());
        }
        if (Item1QuantityCircle != null){
            // Items for which IsCurrency is true hide the badge and blank its label; other items
            // show the quantity with an x suffix, so Quantity 3 becomes "3x".
            Item1QuantityCircle.SetActive(!whalePack.Items[0].IsCurrency());
        }
        if (Item1QuantityLabel != null){
            if (whalePack.Items[0].IsCurrency()){
                Item1QuantityLabel.text = string.Empty;
            } else {
                Item1QuantityLabel.text = string.Format("{0}x", whalePack.Items[0].Quantity);
            }
        }

        // Item 2
        if (SecondItemNameLabel != null){
            // Same length guard as slot one, but against a second item; a one-item pack leaves
            // this label empty.
            if (whalePack.Items.Length > 1){
                SecondItemNameLabel.text = whalePack.Items[1].GetNameFromQuantityTypeAndID();
            } else {
                SecondItemNameLabel.text = string.Empty;
            }
        }
        // The slot two toggles mirror slot one and read Items[1].
        if (Item2ConsumableBG != null){
            Item2ConsumableBG.SetActive(whalePack.Items[1].IsConsumableItem());
        }
        if (Item2BonusGameIcon != null){
            Item2BonusGameIcon.SetActive(whalePack.Items[1].IsBonusGame());
        }
        if (Item2EnergyBarIcon != null){
            Item2EnergyBarIcon.SetActive(whalePack.Items[1].IsEnergyBar());
        }
        if (Item2IceWrapIcon != null){
            Item2IceWrapIcon.SetActive(whalePack.Items[1].IsIceWrap());
        }
        if (Item2FranchisePlayerCoinIcon != null){
            Item2FranchisePlayerCoinIcon.SetActive(whalePack.Items[1].IsFranchisePlayerCoin());
        }
        if (Item2SoftCurrencyIcon != null){
            Item2SoftCurrencyIcon.SetActive(whalePack.Items[1].IsSoftCurrency());
        }
        if (Item2HardCurrencyIcon != null){
            Item2HardCurrencyIcon.SetActive(whalePack.Items[1].IsHardCurrency());
        }
        if (Item2NumberOneDraftPickIcon != null){
            Item2NumberOneDraftPickIcon.SetActive(whalePack.Items[1].IsNumberOneDraftPick());
        }
        if (Item2FirstRoundDraftPickIcon != null){
            Item2FirstRoundDraftPickIcon.SetActive(whalePack.Items[1].IsFirstRoundDraftPick());
        }
        if (Item2SecondRoundDraftPickIcon != null){
            Item2SecondRoundDraftPickIcon.SetActive(whalePack.Items[1].IsSecondRoundDraftPick());
        }
        if (Item2LateRoundDraftPickIcon != null){
            Item2LateRoundDraftPickIcon.SetActive(whalePack.Items[1].IsLateRoundDraftPick());
        }
        if (Item2PositionalDraftPickIcon != null){
            // Shared positional icon for slot two, turned on by either pitcher predicate, as in
            // slot one.
            Item2PositionalDraftPickIcon.SetActive(whalePack.Items[1].IsReliefPitcherPositionalDraftPick() || whalePack.Items[1].IsStartingPitcherPositionalDraftPick());
        }
        if (Item2QuantityCircle != null){
            Item2QuantityCircle.SetActive(!whalePack.Items[1].IsCurrency());
        }
        if (Item2QuantityLabel != null){
            if (whalePack.Items[1].IsCurrency()){
                Item2QuantityLabel.text = string.Empty;
            } else {
                Item2QuantityLabel.text = string.Format("{0}x", whalePack.Items[1].Quantity);
            }
        }

        // Item 3
        if (ThirdItemNameLabel != null){
            // Slot three is the only slot that may be absent. When Length is 2 or less, each slot
            // three element below takes its empty state, and the no-ads icon takes the place of
            // the item icons.
            if (whalePack.Items.Length > 2){
                ThirdItemNameLabel.text = whalePack.Items[2].GetNameFromQuantityTypeAndID();
            } else {
                // The fallback title goes through the same localization lookup as the prompts.
                ThirdItemNameLabel.text = Strings.GetString("No More Ads");
            }
        }
        if (Item3ConsumableBG != null){
            // Each slot three toggle repeats the length check because every reference is guarded
            // separately and any of them may be missing.
            if (whalePack.Items.Length > 2){
                Item3ConsumableBG.SetActive(whalePack.Items[2].IsConsumableItem());
            } else {
                Item3ConsumableBG.SetActive(false);
            }
        }
        if (Item3BonusGameIcon != null){
            if (whalePack.Items.Length > 2){
                Item3BonusGameIcon.SetActive(whalePack.Items[2].IsBonusGame());
            } else {
                Item3BonusGameIcon.SetActive(false);
            }
        }
        if (Item3EnergyBarIcon != null){
            if (whalePack.Items.Length > 2){
                Item3EnergyBarIcon.SetActive(whalePack.Items[2].IsEnergyBar());
            } else {
                Item3EnergyBarIcon.SetActive(false);
            }
        }
        if (Item3IceWrapIcon != null){
            if (whalePack.Items.Length > 2){
                Item3IceWrapIcon.SetActive(whalePack.Items[2].IsIceWrap());
            } else {
                Item3IceWrapIcon.SetActive(false);
            }
        }
        if (Item3FranchisePlayerCoinIcon != null){
            if (whalePack.Items.Length > 2){
                Item3FranchisePlayerCoinIcon.SetActive(whalePack.Items[2].IsFranchisePlayerCoin());
            } else {
                Item3FranchisePlayerCoinIcon.SetActive(false);
            }
        }
        if (Item3SoftCurrencyIcon != null){
            if (whalePack.Items.Length > 2){
                Item3SoftCurrencyIcon.SetActive(whalePack.Items[2].IsSoftCurrency());
            } else {
                Item3SoftCurrencyIcon.SetActive(false);
            }
        }
        if (Item3HardCurrencyIcon != null){
            if (whalePack.Items.Length > 2){
                Item3HardCurrencyIcon.SetActive(whalePack.Items[2].IsHardCurrency());
            } else {
                Item3HardCurrencyIcon.SetActive(false);
            }
        }
        if (Item3NumberOneDraftPickIcon != null){
            if (whalePack.Items.Length > 2){
                Item3NumberOneDraftPickIcon.SetActive(whalePack.Items[2].IsNumberOneDraftPick());
            } else {
                Item3NumberOneDraftPickIcon.SetActive(false);
            }
        }
        if (Item3FirstRoundDraftPickIcon != null){
            if (whalePack.Items.Length > 2){
                Item3FirstRoundDraftPickIcon.SetActive(whalePack.Items[2].IsFirstRoundDraftPick());
            } else {
                Item3FirstRoundDraftPickIcon.SetActive(false);
            }
        }
        if (Item3SecondRoundDraftPickIcon != null){
            if (whalePack.Items.Length > 2){
                Item3SecondRoundDraftPickIcon.SetActive(whalePack.Items[2].IsSecondRoundDraftPick());
            } else {
                Item3SecondRoundDraftPickIcon.SetActive(false);
            }
        }
        if (Item3LateRoundDraftPickIcon != null){
            if (whalePack.Items.Length > 2){
                Item3LateRoundDraftPickIcon.SetActive(whalePack.Items[2].IsLateRoundDraftPick());
            } else {
                Item3LateRoundDraftPickIcon.SetActive(false);
            }
        }

        if (Item3PositionalDraftPickIcon != null){
            if (whalePack.Items.Length > 2){
                Item3PositionalDraftPickIcon.SetActive(whalePack.Items[2].IsReliefPitcherPositionalDraftPick() || whalePack.Items[2].IsStartingPitcherPositionalDraftPick());
            } else {
                Item3PositionalDraftPickIcon.SetActive(false);
            }
        }
        if (Item3QuantityCircle != null){
            if (whalePack.Items.Length > 2){
                // As in the other slots, a currency item hides the badge; with no third item the
                // badge is hidden too.
                Item3QuantityCircle.SetActive(!whalePack.Items[2].IsCurrency());
            } else {
                Item3QuantityCircle.SetActive(false);
            }
        }
        if (Item3QuantityLabel != null){
            if (whalePack.Items.Length > 2){
                if (whalePack.Items[2].IsCurrency()){
                    Item3QuantityLabel.text = string.Empty;
                } else {
                    Item3QuantityLabel.text = string.Format("{0}x", whalePack.Items[2].Quantity);
                }
            } else {
                // With no third item the badge text is cleared, so a reused card shows no leftover
                // count.
                Item3QuantityLabel.text = string.Empty;
            }
        }
        if (Item3NoAdsIcon != null){
            // True exactly when every slot three length check above took its empty branch, so the
            // no-ads icon and the slot three item icons are not active at the same time.
            Item3NoAdsIcon.SetActive(whalePack.Items.Length < 3);
        }

        // Buttons
        var product = AppManager.Instance.GetIAPProduct(whalePack);

        if (PriceLabel != null){
            // The price text comes from the purchase wrapper's entry for the pack's lowercased
            // product ID; if no entry is found, an error is logged and the label keeps whatever
            // text it had before.
            var item = AIAP_Wrapper.Instance.FindItem(whalePack.AppleIAPProductID.ToLower());
            if (item != null){
                // Shown exactly as the wrapper returns it, with no formatting added here.
                PriceLabel.text = item.Price;
            }
            else{
                Debug.LogError("DEV no suitable IAP is available. Can't display price!");
            }
        }
        if (ValueLabel != null){
            string valueTitle = Strings.GetString("{0}% Off Regular Price!"); 
            // The localized template has to keep its {0} placeholder; PctOff 40 gives "40% Off
            // Regular Price!".
            ValueLabel.text = string.Format(valueTitle, whalePack.PctOff);
        }
        if (BuyNowLabel != null){
            BuyNowLabel.text = Strings.GetString("Buy Now!");
        }

        // Stored at the end of Set; ButtonAction forwards this pack to this callback until the
        // next Set replaces both.
        _action = action;
        _specialtyPack = whalePack;
    }

    public void ButtonAction(){
        // A null callback, whether Set passed null or has not run yet, makes the button do
        // nothing.
        if (_action != null){
            _action(_specialtyPack);
        }
    }
}
