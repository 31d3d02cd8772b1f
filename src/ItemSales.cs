using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("ItemSales")]
public class ItemSales : Serializable<ItemSales>
{
    [XmlElement("ItemSale")]
    public List<ItemSale> Items = new List<ItemSale>();

    /// <summary>
    /// The sale running at the storage manager's current time (both ends inclusive), or null. With
    /// overlapping sales the first listed wins.
    /// </summary>
    public ItemSale GetActiveForRightNow()
    {
        DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
        foreach (ItemSale sale in Items)
        {
            if (sale.SaleStartDate <= now && sale.SaleEndDate >= now)
            {
                return sale;
            }
        }
        return null;
    }

    /// <summary>
    /// Sales lying wholly inside the range, in list order.
    /// </summary>
    public List<ItemSale> GetSalesBetween(DateTime startDate, DateTime endDate)
    {
        List<ItemSale> salesFitting = new List<ItemSale>();
        foreach (ItemSale sale in Items)
        {
            if (sale.SaleStartDate >= startDate && sale.SaleEndDate <= endDate)
            {
                salesFitting.Add(sale);
            }
        }
        return salesFitting;
    }
}
