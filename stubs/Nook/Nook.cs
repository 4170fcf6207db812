// Stand-in for the Nook store bridge (Nook.Show opens the store app): records calls, answers unpaid (unlocks nothing).
using UnityEngine;

public static class Nook
{
	public static int ShowCount;

	static Nook() { Engine.OnReset += Clear; }

	public static void Clear() { ShowCount = 0; }

	public static void Show() { ShowCount++; }
}
