/*
 * Configures the consumable packs for sale and prices them for the user. Each ConsumablePack has a
 * category, a quantity, a base price and currency, an alternate in-flow price, and a hard-currency
 * sale price. Its pricing methods check the sale that ItemSales reports as active right now. They
 * use the sale price only when that sale covers consumables and the sale price actually differs
 * from the normal one.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("ConsumablePacks")]
public class ConsumablePacks : Serializable<ConsumablePacks>
{
    [XmlElement("ConsumablePack")]
    public ConsumablePack[] Items;

    /// <summary>
    /// This method is static and reads the packs from the global configuration, not this instance's
    /// Items. It returns the first pack of the given category with quantity 1, or null.
    /// </summary>
    static public ConsumablePack GetConsumablePackForOneItemForAGivenCategory(string category)
    {
        ConsumablePack result = null;

        foreach(ConsumablePack eachPack in AppManager.Instance.StorageManager.Configuration.ConsumablePacks.Items)
        {
            if(eachPack.Category == category && eachPack.Quantity == 1)
            {
                result = eachPack;
                break;
            }
        }

        return result;
    }
}

[Serializable]
[XmlType("ConsumablePack")]
public class ConsumablePack : Serializable<ConsumablePack>
{
    [XmlAttribute("Category")]
    public string Category { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("PriceCurrency")]
    public int PriceCurrency { get; set; }

    [XmlAttribute("PriceCurrencyType")]
    public ECurrencyType PriceCurrencyType { get; set; }

    [XmlAttribute("InFlowAlternatePriceCurrency")]
    public int InFlowAlternatePriceCurrency { get; set; }

    [XmlAttribute("InFlowAlternatePriceCurrencyType")]
    public ECurrencyType InFlowAlternatePriceCurrencyType { get; set; }

    [XmlAttribute("SalePriceHardCurrency")]
    public int SalePriceHardCurrency { get; set; }

    [XmlAttribute("Quantity")]
    public int Quantity { get; set; }

    [XmlAttribute("Name")]
    public string Name { get; set; }

    public int GetPriceForUser()
    {
        int result = PriceCurrency;

        ItemSale activeConsumableItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        // The sale price applies only when a consumable sale is active, the base price is in hard
        // currency, and the sale price is non-zero and different. For example, a base of 50 HARD
        // with a sale price of 40 gives 40, while a sale price of 0 or 50 keeps 50.
        bool shouldUseThePrice = activeConsumableItemSale != null
                                    && activeConsumableItemSale.Consumable
                                    && PriceCurrencyType == ECurrencyType.HARD
                                    && SalePriceHardCurrency != 0
                                    && SalePriceHardCurrency != PriceCurrency;
        if (shouldUseThePrice)
        {
            result = SalePriceHardCurrency;
        }

        return result;
    }

    public int GetInFlowAlternativePriceForUser()
    {
        int result = InFlowAlternatePriceCurrency;

        ItemSale activeConsumableItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        // Runs the same test as GetPriceForUser, but against the alternate price and its currency
        // type. It still substitutes SalePriceHardCurrency.
        bool shouldUseThePrice = activeConsumableItemSale != null
                                    && activeConsumableItemSale.Consumable
                                    && InFlowAlternatePriceCurrencyType == ECurrencyType.HARD
                                    && SalePriceHardCurrency != 0
                                    && SalePriceHardCurrency != InFlowAlternatePriceCurrency;
        if (shouldUseThePrice)
        {
            result = SalePriceHardCurrency;
        }

        return result;
    }

    public bool IsCurrentlyOnSale()
    {
        ItemSale currentItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        // Reports a sale only when a consumable sale is active and GetPriceForUser changed the
        // base price. A pack whose base price is not in hard currency therefore never shows as on
        // sale, and the alternate price is not checked.
        if(currentItemSale != null
            && currentItemSale.Consumable
            && GetPriceForUser() != PriceCurrency)
        {
            return true;
        }

        return false;
    }
}
