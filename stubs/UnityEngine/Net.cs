// Stand-in for UnityEngine.WWW and Caching as the game calls them: a cached download that completes over frames, fetching nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWW
	{
		// Frames a download takes from start to done.
		public static int downloadFrames = 30;
		readonly int startFrame, doneFrame;
		public string url { get; }

		WWW(string url, int frames) { this.url = url; startFrame = Time.frameCount; doneFrame = startFrame + frames; }

		public bool isDone => Time.frameCount >= doneFrame;
		public float progress => doneFrame <= startFrame ? 1f : Mathf.Clamp01((Time.frameCount - startFrame) / (float)(doneFrame - startFrame));

		// Already cached: done at once. Otherwise downloads, and the url+version counts as cached once done.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var w = new WWW(url, Caching.IsVersionCached(url, version) ? 0 : downloadFrames);
			Caching.Add(url, version, w.doneFrame);
			return w;
		}
	}

	public static class Caching
	{
		// url + version -> frame from which it is cached.
		static readonly Dictionary<string, int> cached = new Dictionary<string, int>();
		static Caching() { Engine.OnReset += () => cached.Clear(); }

		static string Key(string url, int version) => version + " " + url;
		public static bool IsVersionCached(string url, int version) => cached.TryGetValue(Key(url, version), out int f) && Time.frameCount >= f;
		internal static void Add(string url, int version, int frame)
		{
			string k = Key(url, version);
			if (!cached.TryGetValue(k, out int f) || frame < f) cached[k] = frame;
		}
	}
}
