// Stand-in for the Amazon In-App Purchasing plugin's callbacks (AmazonIAPManager): raised by the AmazonIAP stand-in.
#pragma warning disable 67, 414
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAPManager
{
	/// <summary>
	/// Only the item-data-finished, purchase-failed and purchase-successful events are ever raised
	/// in this stub; the plugin raises the others from its native callbacks as well.
	/// </summary>
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	static AmazonIAPManager() { Engine.OnReset += Clear; }

	public static void Clear()
	{
		itemDataRequestFailedEvent = null; itemDataRequestFinishedEvent = null; purchaseFailedEvent = null;
		purchaseSuccessfulEvent = null; purchaseUpdatesRequestFailedEvent = null; purchaseUpdatesRequestSuccessfulEvent = null;
		onSdkAvailableEvent = null; onGetUserIdResponseEvent = null;
	}

	internal static void RaiseItemDataRequestFinished(List<string> unavailable, List<AmazonItem> items) { itemDataRequestFinishedEvent?.Invoke(unavailable, items); }
	internal static void RaisePurchaseFailed(string sku) { purchaseFailedEvent?.Invoke(sku); }
	internal static void RaisePurchaseSuccessful(AmazonReceipt receipt) { purchaseSuccessfulEvent?.Invoke(receipt); }
}
