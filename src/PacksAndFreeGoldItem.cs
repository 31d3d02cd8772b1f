/*
 * Fills a store card with up to two offers and a free-gold entry. Set shows the specialty pack
 * section only when a pack is passed, filling its contents line, an icon set and quantity for each
 * of three item slots, its store price and its percent-off text. It shows the currency pack
 * section only when a pack is passed, mapping the pack's reference name to a base pack. That base
 * pack picks the icon and decides whether sale pricing against the base price appears. Set stores
 * three callbacks last, and each ButtonAction method runs one of them, doing nothing while it is
 * null.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;
using Zenmetor.IAP;

public class PacksAndFreeGoldItem : MonoBehaviour
{
    /// <summary>
    /// Root of the specialty pack section; Set activates it when a pack is passed and deactivates
    /// it for null.
    /// </summary>
    public GameObject SpecialtyPackTop;
    /// <summary>
    /// Root of the currency pack section, toggled by Set the same way from the currency pack
    /// argument.
    /// </summary>
    public GameObject CurrencyPackTop;
    /// <summary>
    /// Free-gold section, activated on every Set call when assigned, whatever packs are passed.
    /// </summary>
    public GameObject GetMoreGold;

    public UILabel OneTimeOfferTitle;

    //Spec Pack Card
    public UILabel AllItemsNameLabel;
    /// <summary>
    /// Shows the store's price text for the pack's Apple product ID; it keeps its earlier text when
    /// the store has no matching item.
    /// </summary>
    public UILabel PriceLabel;
    public UILabel ValueLabel;
    public UILabel BuyNowLabel;
    /// <summary>
    /// Each slot's icons are toggled one by one from the item's type checks, so the icons visible
    /// at once follow whatever those checks return.
    /// </summary>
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
    public GameObject Item1PositionalDraftPickIcon;
    /// <summary>
    /// For non-currency items the circle shows and the label reads the quantity with an "x"; for
    /// currency items the circle hides and the label is blank.
    /// </summary>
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
    public GameObject Item2PositionalDraftPickIcon;
    public GameObject Item2QuantityCircle;
    public UILabel Item2QuantityLabel;

    public GameObject Item3ConsumableBG;
    public GameObject Item3BonusGameIcon;
    public GameObject Item3EnergyBarIcon;
    public GameObject Item3IceWrapIcon;
    public GameObject Item3SoftCurrencyIcon;
    public GameObject Item3HardCurrencyIcon;
    public GameObject Item3NumberOneDraftPickIcon;
    public GameObject Item3FirstRoundDraftPickIcon;
    public GameObject Item3SecondRoundDraftPickIcon;
    public GameObject Item3LateRoundDraftPickIcon;
    public GameObject Item3PositionalDraftPickIcon;
    /// <summary>
    /// Shown in the third slot when the pack holds fewer than three items, matching the "No Ads"
    /// name used in the contents line.
    /// </summary>
    public GameObject Item3NoAdsIcon;
    public GameObject Item3QuantityCircle;
    public UILabel Item3QuantityLabel;

    //Currency Pack Card
    public UILabel OneTimeOfferCurrencyTitle;
    /// <summary>
    /// Reads "SALE" when the shown pack is a variant of its base pack, and is blank otherwise.
    /// </summary>
    public UILabel SaleTitle;
    /// <summary>
    /// These icons are chosen by the base pack's reference name, not the shown pack's, so all price
    /// variants of one size share an icon.
    /// </summary>
    public GameObject MountainOfGoldIcon;
    public GameObject TonOfGoldIcon;
    public GameObject PileOfGoldIcon;
    public GameObject HeapOfGoldIcon;
    public GameObject StackOfGoldIcon;
    public GameObject GoldAmountIcon;
    public UILabel GoldAmountLabel;
    public UILabel BonusTextFreeLabel;
    /// <summary>
    /// Holds the original-price display; shown only when the shown pack differs from its base pack.
    /// </summary>
    public GameObject SaleInfo;
    /// <summary>
    /// The base pack's store price, formatted with the shown pack's currency code.
    /// </summary>
    public UILabel OriginalPriceLabel;
    /// <summary>
    /// The shown pack's own store price.
    /// </summary>
    public UILabel ActualPriceLabel;
    public GameObject BuyCurrencyButton;
    public UILabel BuyCurrencyLabel;
    public UILabel GetFreeGoldLabel;

    /// <summary>
    /// Callbacks stored by Set and replaced on each call; while one is null its button press does
    /// nothing.
    /// </summary>
    private Action _actionSpecialtyPack;
    private Action _actionCurrencyPack;
    private Action _actionFreeGold;

    /// <summary>
    /// Either pack may be null to hide its section. The callbacks are stored after all UI work,
    /// whichever packs were shown.
    /// </summary>
    public void Set(SpecialtyPack specialtyPackToShow, CurrencyPack currencyPackToShow, Action actionSpecialtyPack, Action actionCurrencyPack, Action actionFreeGold)
    {
        string priceFormat = Strings.GetString("Only {0}{1} {2}");
        // Arguments are a prefix, the store's price text and its currency code. With the format as
        // written, price text 4.99 and code USD end as "4.99 USD".
        string normalPriceFormat = Strings.GetString("{0}{1} {2}");
        string priceString = string.Empty;
        // Set later from the currency pack's store product and reused for both the actual and
        // original price labels.
        string currency = string.Empty;

        if (specialtyPackToShow != null)
        {
            if (SpecialtyPackTop != null)
            {
                SpecialtyPackTop.SetActive(true);
            }

            if (OneTimeOfferTitle != null)
            {
                OneTimeOfferTitle.text = Strings.GetString("Special Offer!");
            }

            if (AllItemsNameLabel != null)
            {
                // The contents format is not localized; names A, B and C give "A, B, and C".
                string contentsFormat = "{0}, {1}, and {2}";
                // A non-empty pack fills all three names. The third becomes the localized "No Ads"
                // text when the pack has only two items.
                if (specialtyPackToShow.Items.Length > 0)
                {
                    string name1 = specialtyPackToShow.Items[0].GetNameFromQuantityTypeAndID();
                    string name2 = specialtyPackToShow.Items[1].GetNameFromQuantityTypeAndID();
                    string name3 = string.Empty;
                    if (specialtyPackToShow.Items.Length > 2)
                    {
                        name3 = specialtyPackToShow.Items[2].GetNameFromQuantityTypeAndID();
                    }
                    else
                    {
                        name3 = Strings.GetString("No Ads");
                    }
                    AllItemsNameLabel.text = string.Format(contentsFormat, name1, name2, name3);
                }
                else
                {
                    // An empty item list clears the contents line.
                    AllItemsNameLabel.text = string.Empty;
                }
            }

            //Item1
            if (Item1ConsumableBG != null)
            {
                Item1ConsumableBG.SetActive(specialtyPackToShow.Items[0].IsConsumableItem());
            }

            if (Item1BonusGameIcon != null)
            {
                Item1BonusGameIcon.SetActive(specialtyPackToShow.Items[0].IsBonusGame());
            }

            if (Item1EnergyBarIcon != null)
            {
                Item1EnergyBarIcon.SetActive(specialtyPackToShow.Items[0].IsEnergyBar());
            }

            if (Item1IceWrapIcon != null)
            {
                Item1IceWrapIcon.SetActive(specialtyPackToShow.Items[0].IsIceWrap());
            }

            if (Item1SoftCurrencyIcon != null)
            {
                Item1SoftCurrencyIcon.SetActive(specialtyPackToShow.Items[0].IsSoftCurrency());
            }

            if (Item1HardCurrencyIcon != null)
            {
                Item1HardCurrencyIcon.SetActive(specialtyPackToShow.Items[0].IsHardCurrency());
            }

            if (Item1NumberOneDraftPickIcon != null)
            {
                Item1NumberOneDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsNumberOneDraftPick());
            }

            if (Item1FirstRoundDraftPickIcon != null)
            {
                Item1FirstRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsFirstRoundDraftPick());
            }

            if (Item1SecondRoundDraftPickIcon != null)
            {
                Item1SecondRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsSecondRoundDraftPick());
            }

            if (Item1LateRoundDraftPickIcon != null)
            {
                Item1LateRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsLateRoundDraftPick());
            }

            if (Item1PositionalDraftPickIcon != null)
            {
                // One positional icon stands for both starting and relief pitcher picks.
                Item1PositionalDraftPickIcon.SetActive(specialtyPackToShow.Items[0].IsStartingPitcherPositionalDraftPick() || specialtyPackToShow.Items[0].IsReliefPitcherPositionalDraftPick());
            }

            if (Item1QuantityCircle != null)
            {
                // Currency items hide the quantity circle, since their amount is not shown as a
                // count.
                Item1QuantityCircle.SetActive(!specialtyPackToShow.Items[0].IsCurrency());
            }

            if (Item1QuantityLabel != null)
            {
                if (specialtyPackToShow.Items[0].IsCurrency())
                {
                    Item1QuantityLabel.text = string.Empty;
                }
                else
                {
                    // A quantity of 3 shows "3x".
                    Item1QuantityLabel.text = string.Format("{0}x", specialtyPackToShow.Items[0].Quantity);
                }
            }

            //Item2
            if (Item2ConsumableBG != null)
            {
                // Slot 2 follows the same rules as slot 1, using the second item.
                Item2ConsumableBG.SetActive(specialtyPackToShow.Items[1].IsConsumableItem());
            }

            if (Item2BonusGameIcon != null)
            {
                Item2BonusGameIcon.SetActive(specialtyPackToShow.Items[1].IsBonusGame());
            }

            if (Item2EnergyBarIcon != null)
            {
                Item2EnergyBarIcon.SetActive(specialtyPackToShow.Items[1].IsEnergyBar());
            }

            if (Item2IceWrapIcon != null)
            {
                Item2IceWrapIcon.SetActive(specialtyPackToShow.Items[1].IsIceWrap());
            }

            if (Item2SoftCurrencyIcon != null)
            {
                Item2SoftCurrencyIcon.SetActive(specialtyPackToShow.Items[1].IsSoftCurrency());
            }

            if (Item2HardCurrencyIcon != null)
            {
                Item2HardCurrencyIcon.SetActive(specialtyPackToShow.Items[1].IsHardCurrency());
            }

            if (Item2NumberOneDraftPickIcon != null)
            {
                Item2NumberOneDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsNumberOneDraftPick());
            }

            if (Item2FirstRoundDraftPickIcon != null)
            {
                Item2FirstRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsFirstRoundDraftPick());
            }

            if (Item2SecondRoundDraftPickIcon != null)
            {
                Item2SecondRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsSecondRoundDraftPick());
            }

            if (Item2LateRoundDraftPickIcon != null)
            {
                Item2LateRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsLateRoundDraftPick());
            }

            if (Item2PositionalDraftPickIcon != null)
            {
                Item2PositionalDraftPickIcon.SetActive(specialtyPackToShow.Items[1].IsStartingPitcherPositionalDraftPick() || specialtyPackToShow.Items[1].IsReliefPitcherPositionalDraftPick());
            }

            if (Item2QuantityCircle != null)
            {
                // Currency items in slot 2 also hide the circle and blank the label.
                Item2QuantityCircle.SetActive(!specialtyPackToShow.Items[1].IsCurrency());
            }

            if (Item2QuantityLabel != null)
            {
                if (specialtyPackToShow.Items[1].IsCurrency())
                {
                    Item2QuantityLabel.text = string.Empty;
                }
                else
                {
                    Item2QuantityLabel.text = string.Format("{0}x", specialtyPackToShow.Items[1].Quantity);
                }
            }

            //Item3
            if (Item3ConsumableBG != null)
            {
                // When the pack has two items, every slot-3 element is hidden or blanked, so icons
                // from an earlier Set call do not linger.
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3ConsumableBG.SetActive(specialtyPackToShow.Items[2].IsConsumableItem());
                }
                else
                {
                    Item3ConsumableBG.SetActive(false);
                }
            }

            if (Item3BonusGameIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3BonusGameIcon.SetActive(specialtyPackToShow.Items[2].IsBonusGame());
                }
                else
                {
                    Item3BonusGameIcon.SetActive(false);
                }
            }

            if (Item3EnergyBarIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3EnergyBarIcon.SetActive(specialtyPackToShow.Items[2].IsEnergyBar());
                }
                else
                {
                    Item3EnergyBarIcon.SetActive(false);
                }
            }

            if (Item3IceWrapIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3IceWrapIcon.SetActive(specialtyPackToShow.Items[2].IsIceWrap());
                }
                else
                {
                    Item3IceWrapIcon.SetActive(false);
                }
            }

            if (Item3SoftCurrencyIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3SoftCurrencyIcon.SetActive(specialtyPackToShow.Items[2].IsSoftCurrency());
                }
                else
                {
                    Item3SoftCurrencyIcon.SetActive(false);
                }
            }

            if (Item3HardCurrencyIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3HardCurrencyIcon.SetActive(specialtyPackToShow.Items[2].IsHardCurrency());
                }
                else
                {
                    Item3HardCurrencyIcon.SetActive(false);
                }
            }

            if (Item3NumberOneDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3NumberOneDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsNumberOneDraftPick());
                }
                else
                {
                    Item3NumberOneDraftPickIcon.SetActive(false);
                }
            }

            if (Item3FirstRoundDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3FirstRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsFirstRoundDraftPick());
                }
                else
                {
                    Item3FirstRoundDraftPickIcon.SetActive(false);
                }
            }

            if (Item3SecondRoundDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3SecondRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsSecondRoundDraftPick());
                }
                else
                {
                    Item3SecondRoundDraftPickIcon.SetActive(false);
                }
            }

            if (Item3LateRoundDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3LateRoundDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsLateRoundDraftPick());
                }
                else
                {
                    Item3LateRoundDraftPickIcon.SetActive(false);
                }
            }

            if (Item3PositionalDraftPickIcon != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3PositionalDraftPickIcon.SetActive(specialtyPackToShow.Items[2].IsStartingPitcherPositionalDraftPick() || specialtyPackToShow.Items[2].IsReliefPitcherPositionalDraftPick());
                }
                else
                {
                    Item3PositionalDraftPickIcon.SetActive(false);
                }
            }

            if (Item3QuantityCircle != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    Item3QuantityCircle.SetActive(!specialtyPackToShow.Items[2].IsCurrency());
                }
                else
                {
                    Item3QuantityCircle.SetActive(false);
                }
            }

            if (Item3QuantityLabel != null)
            {
                if (specialtyPackToShow.Items.Length > 2)
                {
                    if (specialtyPackToShow.Items[2].IsCurrency())
                    {
                        Item3QuantityLabel.text = string.Empty;
                    }
                    else
                    {
                        // A quantity of 5 in the third item shows "5x".
                        Item3QuantityLabel.text = string.Format("{0}x", specialtyPackToShow.Items[2].Quantity);
                    }
                }
                else
                {
                    Item3QuantityLabel.text = string.Empty;
                }
            }

            if (Item3NoAdsIcon != null)
            {
                // Length < 3 is the opposite of the Length > 2 checks above, so for a two-item
                // pack this is the only slot-3 icon turned on.
                Item3NoAdsIcon.SetActive(specialtyPackToShow.Items.Length < 3);
            }

            IIAPProduct iapProduct = AppManager.Instance.GetIAPProduct(specialtyPackToShow);
            if (PriceLabel != null)
            {
                // The store lookup uses the lower-cased Apple product ID, and the label shows the
                // store's price text as it is.
                Zenmetor.Plugins.AInAppPurchase.ItemDescription itemDesc = AIAP_Wrapper.Instance.FindItem(specialtyPackToShow.AppleIAPProductID.ToLower());
                if (itemDesc != null)
                {
                    PriceLabel.text = itemDesc.Price;
                }
                else
                {
                    // With no matching store item, only an error is logged and the label keeps its
                    // previous text.
                    Debug.LogError("QRS no suitable IAP is available. Can't display price!");
                }
            }

            if (ValueLabel != null)
            {
                string percentOffFormat = Strings.GetString("{0}% Off Regular Price!");
                // With the format as written, a PctOff of 25 reads "25% Off Regular Price!".
                ValueLabel.text = string.Format(percentOffFormat, specialtyPackToShow.PctOff);
            }

            if (BuyNowLabel != null)
            {
                BuyNowLabel.text = Strings.GetString("Buy Now!");
            }
        }
        else
        {
            if (SpecialtyPackTop != null)
            {
                SpecialtyPackTop.SetActive(false);
            }
        }

        if (currencyPackToShow != null)
        {
            if (CurrencyPackTop != null)
            {
                CurrencyPackTop.SetActive(true);
            }

            if (OneTimeOfferCurrencyTitle != null)
            {
                OneTimeOfferCurrencyTitle.text = Strings.GetString("Special Offer!");
            }

            CurrencyPack allCurrencyPack;
            // Each _VGP_10, _VGP_20 or _VGP_30 name maps to the base pack of the same size. That
            // base pack is the icon key and also the reference price when sale info is shown.
            switch (currencyPackToShow.AppleIAPReferenceName)
            {
                case "BASEBALL15 MOUNTAIN_GOLD":
                case "BASEBALL15 MOUNTAIN_GOLD_VGP_10":
                case "BASEBALL15 MOUNTAIN_GOLD_VGP_20":
                case "BASEBALL15 MOUNTAIN_GOLD_VGP_30":
                    allCurrencyPack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName("BASEBALL15 MOUNTAIN_GOLD");
                    break;
                case "BASEBALL15 TON_GOLD":
                case "BASEBALL15 TON_GOLD_VGP_10":
                case "BASEBALL15 TON_GOLD_VGP_20":
                case "BASEBALL15 TON_GOLD_VGP_30":
                    allCurrencyPack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName("BASEBALL15 TON_GOLD");
                    break;
                case "BASEBALL15 PILE_GOLD":
                case "BASEBALL15 PILE_GOLD_VGP_10":
                case "BASEBALL15 PILE_GOLD_VGP_20":
                case "BASEBALL15 PILE_GOLD_VGP_30":
                    allCurrencyPack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName("BASEBALL15 PILE_GOLD");
                    break;
                case "BASEBALL15 HEAP_GOLD":
                case "BASEBALL15 HEAP_GOLD_VGP_10":
                case "BASEBALL15 HEAP_GOLD_VGP_20":
                case "BASEBALL15 HEAP_GOLD_VGP_30":
                    allCurrencyPack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName("BASEBALL15 HEAP_GOLD");
                    break;
                case "BASEBALL15 STACK_GOLD":
                // Names not listed in any case, as well as the two stack names, resolve to the
                // STACK_GOLD base pack.
                case "BASEBALL15 STACK_GOLD_VGP_20":
                default:
                    allCurrencyPack = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByAppleIAPReferenceName("BASEBALL15 STACK_GOLD");
                    break;
            }

            // Icons compare the base pack's name, so a variant such as TON_GOLD_VGP_20 lights the
            // TON_GOLD icon.
            if (MountainOfGoldIcon != null)
            {
                MountainOfGoldIcon.SetActive(allCurrencyPack.AppleIAPReferenceName == "BASEBALL15 MOUNTAIN_GOLD");
            }
            if (TonOfGoldIcon != null)
            {
                TonOfGoldIcon.SetActive(allCurrencyPack.AppleIAPReferenceName == "BASEBALL15 TON_GOLD");
            }
            if (PileOfGoldIcon != null)
            {
                PileOfGoldIcon.SetActive(allCurrencyPack.AppleIAPReferenceName == "BASEBALL15 PILE_GOLD");
            }
            if (HeapOfGoldIcon != null)
            {
                HeapOfGoldIcon.SetActive(allCurrencyPack.AppleIAPReferenceName == "BASEBALL15 HEAP_GOLD");
            }
            if (StackOfGoldIcon != null)
            {
                StackOfGoldIcon.SetActive(allCurrencyPack.AppleIAPReferenceName == "BASEBALL15 STACK_GOLD");
            }

            if (GoldAmountIcon != null)
            {
                GoldAmountIcon.SetActive(true);
            }

            if (GoldAmountLabel != null)
            {
                // The amount comes from the shown pack, not from its base pack.
                GoldAmountLabel.text = currencyPackToShow.Amount.ToString();
            }

            if (BonusTextFreeLabel != null)
            {
                // The bonus text is passed through the localization lookup as a key.
                BonusTextFreeLabel.text = Strings.GetString(currencyPackToShow.BonusText);
            }

            // The currency code comes from the shown pack's store product and is empty when no
            // product is found.
            IIAPProduct currencyIAPProduct = AppManager.Instance.GetIAPProduct(currencyPackToShow);
            if (currencyIAPProduct != null)
            {
                currency = currencyIAPProduct.currencyCode;
            }
            else
            {
                currency = string.Empty;
            }

            if (ActualPriceLabel != null && currencyIAPProduct != null)
            {
                // Skipped when the store has no product, leaving the label's previous text.
                ActualPriceLabel.text = string.Format(normalPriceFormat, priceString, currencyIAPProduct.priceAsString, currency);
            }

            //Not using a sale price
            if (currencyPackToShow == allCurrencyPack)
            {
                // The shown pack counts as full price when it equals the resolved base pack under
                // ==. Passing the MOUNTAIN_GOLD pack itself lands here, while a
                // MOUNTAIN_GOLD_VGP_10 pack takes the sale branch.
                if (SaleInfo != null)
                {
                    SaleInfo.SetActive(false);
                }

                if (SaleTitle != null)
                {
                    SaleTitle.text = string.Empty;
                }
            }
            else //Sale
            {
                // Sale variant: the base pack's price is shown as the original beside the actual
                // price.
                if (SaleInfo != null)
                {
                    SaleInfo.SetActive(true);
                }

                if (SaleTitle != null)
                {
                    SaleTitle.text = Strings.GetString("SALE");
                }

                // Fetched only in the sale branch. If the store lacks the base product, the
                // original price label keeps its previous text.
                IIAPProduct allCurrencyIAPProduct = AppManager.Instance.GetIAPProduct(allCurrencyPack);
                if (OriginalPriceLabel != null && allCurrencyIAPProduct != null)
                {
                    // The currency code here is the shown pack's, reused for the base pack's
                    // price.
                    OriginalPriceLabel.text = string.Format(normalPriceFormat, priceString, allCurrencyIAPProduct.priceAsString, currency);
                }
            }

            if (BuyCurrencyButton != null)
            {
                // Activated on each call with a currency pack; for null, only the section root is
                // hidden.
                BuyCurrencyButton.SetActive(true);
            }
            if (BuyCurrencyLabel != null)
            {
                BuyCurrencyLabel.text = Strings.GetString("Buy Now!");
            }
        }
        else
        {
            // A null currency pack hides the whole currency section.
            if (CurrencyPackTop != null)
            {
                CurrencyPackTop.SetActive(false);
            }
        }

        // Shown on every call, independent of the packs passed.
        if (GetMoreGold != null)
        {
            GetMoreGold.SetActive(true);

            if (GetFreeGoldLabel != null)
            {
                GetFreeGoldLabel.text = Strings.GetString("GET FREE GOLD");
            }
        }

        // All three callbacks are overwritten on every call, including with null.
        _actionSpecialtyPack = actionSpecialtyPack;
        _actionCurrencyPack = actionCurrencyPack;
        _actionFreeGold = actionFreeGold;
    }

    /// <summary>
    /// Called by the specialty pack's buy control.
    /// </summary>
    public void ButtonActionSpecialtyPack()
    {
        if (_actionSpecialtyPack != null)
        {
            _actionSpecialtyPack();
        }
    }

    /// <summary>
    /// Called by the currency pack's buy control.
    /// </summary>
    public void ButtonActionCurrencyPack()
    {
        if (_actionCurrencyPack != null)
        {
            _actionCurrencyPack();
        }
    }

    /// <summary>
    /// Called by the free-gold control.
    /// </summary>
    public void ButtonActionFreeGold()
    {
        if (_actionFreeGold != null)
        {
            _actionFreeGold();
        }
    }
}
