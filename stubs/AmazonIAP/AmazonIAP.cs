// Stand-in for the Amazon In-App Purchasing plugin (AmazonIAP): records calls, answers unpaid unless a test marks a sku paid.
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAP
{
	public static readonly List<string[]> ItemDataRequests = new List<string[]>();
	public static readonly List<string> PurchaseRequests = new List<string>();
	static readonly HashSet<string> paid = new HashSet<string>();

	static AmazonIAP() { Engine.OnReset += Clear; }

	public static void Clear() { ItemDataRequests.Clear(); PurchaseRequests.Clear(); paid.Clear(); }

	// Test-side: purchases of this sku succeed from now on (until Engine.Reset).
	public static void SetPaid(string sku) { paid.Add(sku); }

	public static void initiateItemDataRequest(string[] items)
	{
		ItemDataRequests.Add(items);
		var list = new List<AmazonItem>();
		foreach (var sku in items) list.Add(new AmazonItem { sku = sku, title = sku });
		AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), list);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		PurchaseRequests.Add(sku);
		if (paid.Contains(sku)) AmazonIAPManager.RaisePurchaseSuccessful(new AmazonReceipt { sku = sku });
		else AmazonIAPManager.RaisePurchaseFailed(sku);
	}
}
