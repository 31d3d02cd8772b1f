// Stands in for the in-app purchase plugin's types (Zenmetor.Plugins.AInAppPurchase). The store
// stand-in has no price list, so a listed item's price is empty.
namespace Zenmetor.Plugins.AInAppPurchase
{
	public class ItemDescription
	{
		public string Price = string.Empty;
	}

	/// <summary>Get_More_Games is the spelling one caller uses for the same capability.</summary>
	public enum StoreCapability
	{
		GET_MORE_GAMES,
		Get_More_Games = GET_MORE_GAMES
	}

	public enum ItemType
	{
		InAppProduct
	}
}
