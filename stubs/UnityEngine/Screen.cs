// Stand-in for UnityEngine.Screen as the game calls it: a 1024x768 landscape screen the host may resize.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 160f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		internal static void Reset() { width = 1024; height = 768; dpi = 160f; orientation = ScreenOrientation.LandscapeLeft; }
	}
}
