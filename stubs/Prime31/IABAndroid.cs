// Stand-in for Prime31 IABAndroid (Google Play billing v2): records calls, answers unpaid unless a test marks a sku paid.
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	public static readonly List<string> InitKeys = new List<string>();
	public static readonly List<string> Purchases = new List<string>();
	public static int RestoreCount;
	public static int StopCount;
	public static bool BillingStarted;
	static readonly HashSet<string> paid = new HashSet<string>();

	static IABAndroid() { Engine.OnReset += Clear; }

	public static void Clear()
	{
		InitKeys.Clear(); Purchases.Clear(); paid.Clear();
		RestoreCount = 0; StopCount = 0; BillingStarted = false;
	}

	// Test-side: purchases of this sku succeed from now on (until Engine.Reset).
	public static void SetPaid(string sku) { paid.Add(sku); }

	public static void init(string publicKey)
	{
		InitKeys.Add(publicKey);
		BillingStarted = true;
		IABAndroidManager.RaiseBillingSupported(true);
	}

	public static void restoreTransactions()
	{
		RestoreCount++;
		IABAndroidManager.RaiseTransactionRestoreFailed("no purchases to restore");
	}

	public static void purchaseProduct(string productId)
	{
		Purchases.Add(productId);
		if (paid.Contains(productId)) IABAndroidManager.RaisePurchaseSucceeded(productId);
		else IABAndroidManager.RaisePurchaseFailed("purchase not paid: " + productId);
	}

	public static void stopBillingService() { StopCount++; BillingStarted = false; }
}
