// Stand-in for the LORVOZA store bridge (LORVOZAAndroid): records calls, opens nothing.
using UnityEngine;

public static class LORVOZAAndroid
{
	public static int NewsletterStarted;

	static LORVOZAAndroid() { Engine.OnReset += Clear; }

	public static void Clear() { NewsletterStarted = 0; }

	public static void StartNewsletter() { NewsletterStarted++; }
}
