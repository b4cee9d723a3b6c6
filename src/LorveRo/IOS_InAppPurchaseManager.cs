using System.Collections.Generic;
using SA.IOSNative.StoreKit;

namespace LorveRo
{
	/// <summary>
	/// StoreKit purchases for IOS_InAppPurchase: the answer goes back to UnlockProducts or
	/// FailedProducts.
	/// </summary>
	public static class IOS_InAppPurchaseManager
	{
		static List<string> nProductIDs = new List<string>();

		public static void init(List<string> productIds)
		{
			nProductIDs = productIds;
		}

		public static void buyItem(string productId)
		{
			if (nProductIDs.Contains(productId) && PaymentManager.Instance.BuyProduct(productId))
			{
				IOS_InAppPurchase.instance.UnlockProducts(productId);
			}
			else
			{
				IOS_InAppPurchase.instance.FailedProducts(productId);
			}
		}
	}
}
