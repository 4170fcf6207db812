// Stand-in for Prime31 EtceteraAndroidManager (native dialog callbacks): raised only by a test's own call.
using System;
using UnityEngine;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;

	static EtceteraAndroidManager() { Engine.OnReset += Clear; }

	public static void Clear() { alertButtonClickedEvent = null; alertCancelledEvent = null; }

	// Test-side: the player presses a button of the shown alert (its text) or cancels it.
	public static void ClickAlertButton(string button) { alertButtonClickedEvent?.Invoke(button); }
	public static void CancelAlert() { alertCancelledEvent?.Invoke(); }
}
