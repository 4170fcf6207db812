// Stand-in for Prime31 GameCircle (Amazon achievements): records calls, shows nothing.
using System.Collections.Generic;
using UnityEngine;

public static class GameCircle
{
	public static bool Initialized;
	public static bool[] InitArgs;
	public static readonly Dictionary<string, float> AchievementProgress = new Dictionary<string, float>();
	public static int OverlayShown;

	static GameCircle() { Engine.OnReset += Clear; }

	public static void Clear() { Initialized = false; InitArgs = null; AchievementProgress.Clear(); OverlayShown = 0; }

	public static void init(bool a, bool b, bool c, bool d) { Initialized = true; InitArgs = new[] { a, b, c, d }; }
	public static void updateAchievementProgress(string achievementId, float progress) { AchievementProgress[achievementId] = progress; }
	public static void showAchievementsOverlay() { OverlayShown++; }
}
