using System;
using System.Collections.Generic;

/// <summary>
/// What a purchase costs: either consumables or currencies, never both. The purchase flow checks
/// and deducts according to GetTransactionType.
/// </summary>
public class TransactionDefinition
{
    public List<PriceObjectConsumable> ConsumablePriceObjects { get; private set; }
    public List<PriceObjectCurrency> CurrencyPriceObjects { get; private set; }

    public TransactionDefinition(List<PriceObjectConsumable> consumablePriceObjects, List<PriceObjectCurrency> currencyPriceObjects)
    {
        ConsumablePriceObjects = consumablePriceObjects ?? new List<PriceObjectConsumable>();
        CurrencyPriceObjects = currencyPriceObjects ?? new List<PriceObjectCurrency>();
    }

    /// <summary>
    /// CONSUMABLE or CURRENCY when only that kind of price is given; ERROR when both or neither
    /// are, since one purchase deducts one kind only.
    /// </summary>
    public TransactionType GetTransactionType()
    {
        bool hasConsumables = ConsumablePriceObjects.Count > 0;
        bool hasCurrencies = CurrencyPriceObjects.Count > 0;

        if (hasConsumables && !hasCurrencies)
        {
            return TransactionType.CONSUMABLE;
        }
        if (hasCurrencies && !hasConsumables)
        {
            return TransactionType.CURRENCY;
        }
        return TransactionType.ERROR;
    }

    /// <summary>
    /// Builds the transaction of a configured item: copies of its price objects, with the hard
    /// currency price replaced by the sale price while the item is on sale.
    /// </summary>
    internal static TransactionDefinition FromPrices(PriceObjectConsumable[] consumablePrices, PriceObjectCurrency[] currencyPrices, bool onSale, int salePriceHardCurrency)
    {
        List<PriceObjectConsumable> consumables = new List<PriceObjectConsumable>();
        if (consumablePrices != null)
        {
            foreach (PriceObjectConsumable price in consumablePrices)
            {
                PriceObjectConsumable copy = new PriceObjectConsumable();
                copy.Type = price.Type;
                copy.Cost = price.Cost;
                consumables.Add(copy);
            }
        }

        List<PriceObjectCurrency> currencies = new List<PriceObjectCurrency>();
        if (currencyPrices != null)
        {
            foreach (PriceObjectCurrency price in currencyPrices)
            {
                PriceObjectCurrency copy = new PriceObjectCurrency();
                copy.Type = price.Type;
                copy.Cost = (onSale && price.Type == ECurrencyType.HARD) ? salePriceHardCurrency : price.Cost;
                currencies.Add(copy);
            }
        }

        return new TransactionDefinition(consumables, currencies);
    }
}
