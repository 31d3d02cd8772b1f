// Stands in for the maker's in-app purchase plugin wrapper (AIAP_Wrapper). There is no store: a
// store query lists no products and a purchase request is answered "failed" (nothing is paid),
// unless a test sets TestPurchasesSucceed. The answers go out through the On* events, at once.
using System;
using System.Collections.Generic;
using Zenmetor.Plugins.AInAppPurchase;

public class AIAP_Wrapper
{
	/// <summary>
	/// Off by default. Only a test sets it: then queried products are listed, and a purchase is
	/// answered completed, with a new transaction id and receipt (which the game server still checks).
	/// </summary>
	public static bool TestPurchasesSucceed;

	public static readonly AIAP_Wrapper Instance = new AIAP_Wrapper();

	/// <summary>Store error code of a purchase refused because the store has no such item.</summary>
	const int ItemUnavailable = 4;

	readonly List<string> storeItems = new List<string>();

	/// <summary>productID, quantity, transactionID, receipt: a completed purchase.</summary>
	public event Action<string, int, string, string> OnPurchaseCompleted;

	/// <summary>productID, message, failCode: a purchase that did not go through.</summary>
	public event Action<string, string, int> OnPurchaseFailed;

	/// <summary>The products the last store query found.</summary>
	internal IEnumerable<string> StoreItems { get { return storeItems; } }

	public void QueryStoreItems(IEnumerable<string> productIds)
	{
		storeItems.Clear();
		if (TestPurchasesSucceed)
		{
			storeItems.AddRange(productIds);
		}
	}

	public ItemDescription FindItem(string productId)
	{
		return storeItems.Contains(productId) ? new ItemDescription() : null;
	}

	public void RequestPurchase(string productId, ItemType type, string developerPayload)
	{
		if (TestPurchasesSucceed)
		{
			string transactionId = Guid.NewGuid().ToString("N");
			if (OnPurchaseCompleted != null)
			{
				OnPurchaseCompleted(productId, 1, transactionId, productId + ":" + transactionId);
			}
			return;
		}
		UnityEngine.Debug.Log("AIAP_Wrapper: purchase of " + productId + " failed: there is no store");
		if (OnPurchaseFailed != null)
		{
			OnPurchaseFailed(productId, "Item unavailable", ItemUnavailable);
		}
	}

	/// <summary>Nothing was ever bought, so nothing is owned.</summary>
	public void QueryOwnedItems()
	{
	}

	public void ConfirmCurrentIapRecipt(string productId)
	{
	}

	public void ClearSubs()
	{
	}

	public bool CheckPackForRecommendation(string productId)
	{
		return false;
	}

	public bool IsSupported(StoreCapability capability)
	{
		return false;
	}

	public void LauchGetMoreGames()
	{
	}

	public void LaunchRateGame()
	{
	}

	public void onGWalletBalanceChanged()
	{
	}

	public void onGWalletSubscriptionRecommendationsChanged()
	{
	}
}
