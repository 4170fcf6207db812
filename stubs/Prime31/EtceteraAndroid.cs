// Stand-in for Prime31 EtceteraAndroid (native dialogs, mail, web view): records calls, answers unpaid (shows nothing).
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static bool ProgressShown;
	public static readonly List<(string title, string message)> ProgressDialogs = new List<(string, string)>();
	public static int ProgressHidden;
	public static readonly List<(string to, string subject, string body, bool isHTML)> EmailsComposed = new List<(string, string, string, bool)>();
	public static readonly List<string> WebViews = new List<string>();
	public static readonly List<(string title, string message, string button)> Alerts = new List<(string, string, string)>();

	static EtceteraAndroid() { Engine.OnReset += Clear; }

	public static void Clear()
	{
		ProgressShown = false; ProgressHidden = 0;
		ProgressDialogs.Clear(); EmailsComposed.Clear(); WebViews.Clear(); Alerts.Clear();
	}

	public static void showProgressDialog(string title, string message) { ProgressShown = true; ProgressDialogs.Add((title, message)); }
	public static void hideProgressDialog() { ProgressShown = false; ProgressHidden++; }
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) { EmailsComposed.Add((toAddress, subject, text, isHTML)); }
	public static void showWebView(string url) { WebViews.Add(url); }
	/// <summary>
	/// Only records the alert, unlike the plugin, which shows a native dialog and later reports the
	/// chosen button through EtceteraAndroidManager; no event follows here.
	/// </summary>
	public static void showAlert(string title, string message, string positiveButton) { Alerts.Add((title, message, positiveButton)); }
}
