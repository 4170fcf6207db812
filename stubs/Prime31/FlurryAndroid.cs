// Stand-in for Prime31 FlurryAndroid (analytics): records the session and the events, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static bool SessionActive;
	public static string SessionKey;
	public static int SessionsStarted;
	public static readonly List<string> Events = new List<string>();

	static FlurryAndroid() { Engine.OnReset += Clear; }

	public static void Clear() { SessionActive = false; SessionKey = null; SessionsStarted = 0; Events.Clear(); }

	public static void onStartSession(string apiKey) { SessionActive = true; SessionKey = apiKey; SessionsStarted++; }
	public static void logEvent(string eventName) { Events.Add(eventName); }
	public static void onEndSession() { SessionActive = false; }
}
