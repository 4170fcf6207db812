// Stand-in for the HasOffers install tracker: records calls, sends nothing.
using UnityEngine;

public static class HasOffers
{
	public static int StartCount;
	public static int StopCount;

	static HasOffers() { Engine.OnReset += Clear; }

	public static void Clear() { StartCount = 0; StopCount = 0; }

	public static void trackStart() { StartCount++; }
	public static void trackStop() { StopCount++; }
}
