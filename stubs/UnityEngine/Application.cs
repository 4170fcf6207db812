// Stand-in for UnityEngine.Application as the game calls it: scene loads through Engine's registered builders, URLs recorded, Quit recorded and sent as OnApplicationQuit.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get; set; }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => Engine.Loading;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Loads happen at the end of the frame (Engine.Step).
		public static void LoadLevel(string name) => Engine.RequestLoad(name, false);
		public static void LoadLevel(int index) => Engine.RequestLoad(Engine.SceneName(index), false);
		public static void LoadLevelAdditive(string name) => Engine.RequestLoad(name, true);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.RequestLoad(name, true);

		public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
		public static void Quit() { Engine.QuitCalled = true; Engine.AppMessage("OnApplicationQuit", null); PlayerPrefs.Save(); }

		internal static void Reset()
		{
			isEditor = false; platform = RuntimePlatform.Android; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevelName = ""; systemLanguage = SystemLanguage.English;
		}
	}
}
