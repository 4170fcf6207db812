// Stand-in for Prime31 IABAndroidManager (Google Play billing callbacks): raised by the IABAndroid stand-in.
#pragma warning disable 67, 414
using System;
using UnityEngine;

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	/// <summary>
	/// This stub never raises this event, because IABAndroid.restoreTransactions always reports a
	/// failure instead.
	/// </summary>
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	static IABAndroidManager() { Engine.OnReset += Clear; }

	public static void Clear()
	{
		billingSupportedEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
		transactionsRestoredEvent = null; transactionRestoreFailedEvent = null;
	}

	internal static void RaiseBillingSupported(bool supported) { billingSupportedEvent?.Invoke(supported); }
	internal static void RaisePurchaseSucceeded(string sku) { purchaseSucceededEvent?.Invoke(sku); }
	internal static void RaisePurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void RaiseTransactionRestoreFailed(string error) { transactionRestoreFailedEvent?.Invoke(error); }
}
