// Stand-in for UnityEngine.WWW and Caching as the game calls them: a cached download that completes over frames, fetching nothing,
// or that ends with the error a host or test set in WWW.nextError.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWW
	{
		// Frames a download takes from start to done.
		public static int downloadFrames = 30;
		// The error the next download ends with; null, it succeeds.
		public static string nextError;
		static WWW() { Engine.OnReset += () => nextError = null; }
		readonly int startFrame, doneFrame;
		readonly string failure;
		public string url { get; }

		WWW(string url, int frames, string failure) { this.url = url; startFrame = Time.frameCount; doneFrame = startFrame + frames; this.failure = failure; }

		public bool isDone => Time.frameCount >= doneFrame;
		public string error => isDone ? failure : null;
		public float progress => doneFrame <= startFrame ? 1f : Mathf.Clamp01((Time.frameCount - startFrame) / (float)(doneFrame - startFrame));

		// Already cached: done at once. Otherwise downloads, and the url+version counts as cached once done without an error.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			bool cached = Caching.IsVersionCached(url, version);
			var w = new WWW(url, cached ? 0 : downloadFrames, cached ? null : nextError);
			if (w.failure == null) Caching.Add(url, version, w.doneFrame);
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
