/*
 * Describes a purchasable player pack read from XML, with a base hard-currency price and an
 * optional sale price. The price for the user switches to the sale price only when the item sale
 * active right now flags three-player packs. IsCurrentlyOnSale repeats that sale check and
 * compares the resulting price with the base.
 */
using System;
using System.Xml.Serialization;

[XmlType("PlayerPack")]
public class PlayerPack : Serializable<PlayerPack>
{
	[XmlAttribute("ID")] public string ID { get; set; }
	[XmlAttribute("Name")] public string Name { get; set; }
	[XmlAttribute("HardCurrencyPrice")] public int HardCurrencyPrice { get; set; }
	[XmlAttribute("SortCategory")] public string SortCategory { get; set; }
	[XmlAttribute("SortIndex")] public int SortIndex { get; set; }
	[XmlAttribute("LimitedEdition")] public bool LimitedEdition { get; set; }
	[XmlAttribute("Active")] public bool Active { get; set; }
	[XmlAttribute("SaleHardCurrencyPrice")] public int SaleHardCurrencyPrice { get; set; }
	
	[XmlElement("PlayerOrDP")]public PlayerOrDP[] Players;

	public int GetHardCurrencyPriceForUser()
	{
		int nPrice = HardCurrencyPrice;
		ItemSale activeItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		// A sale price of 0 counts as no sale price. Example: base 300, sale 200, active sale with
		// ThreePlayerPack gives 200; sale 0 keeps 300.
		if (activeItemSale != null && activeItemSale.ThreePlayerPack && SaleHardCurrencyPrice != 0 && SaleHardCurrencyPrice != HardCurrencyPrice) {
			nPrice = SaleHardCurrencyPrice;
		}
		
		
		return nPrice;
	}
	
	public bool IsCurrentlyOnSale()
	{
		ItemSale activeSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		// True only when the user price differs from the base price.
		if (activeSale != null && activeSale.ThreePlayerPack && this.GetHardCurrencyPriceForUser() != this.HardCurrencyPrice)
			return true;
		return false;
	}
}
