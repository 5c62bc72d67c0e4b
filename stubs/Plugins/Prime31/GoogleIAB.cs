// Stand-in for Prime31's GoogleIAB (Google Play billing calls); no billing service, answers are fired at once.
using System.Collections.Generic;

public static class GoogleIAB
{
	// Products a test has marked as owned, in marking order.
	static readonly List<string> s_Bought = new List<string>();

	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	// One sku info per sku asked; the purchases are the products marked bought.
	public static void queryInventory(string[] skus)
	{
		var purchases = new List<GooglePurchase>();
		foreach (string sku in s_Bought)
			purchases.Add(new GooglePurchase { productId = sku });

		var skuInfos = new List<GoogleSkuInfo>();
		if (skus != null)
		{
			foreach (string sku in skus)
				skuInfos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = "0", description = sku });
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos);
	}

	// Fails with response 4 (item unavailable) unless a test marked the product bought.
	public static void purchaseProduct(string sku)
	{
		if (s_Bought.Contains(sku))
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku });
		else
			GoogleIABManager.RaisePurchaseFailed("Item unavailable: " + sku, 4);
	}

	public static void unbindService()
	{
	}

	// For tests only: marks a product as owned, so queryInventory lists it and purchaseProduct succeeds.
	public static void TestMarkBought(string sku)
	{
		if (!s_Bought.Contains(sku))
			s_Bought.Add(sku);
	}

	// For tests only: forgets every product marked bought.
	public static void TestReset()
	{
		s_Bought.Clear();
	}
}
