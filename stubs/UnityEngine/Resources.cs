// Stand-in for UnityEngine.Resources and TextAsset as the game calls them: registered assets, else files under <app>/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; set; } = "";
		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExt = { ".txt", ".csv", ".bytes", ".xml", ".json" }, imageExt = { ".png", ".jpg", ".jpeg" }, prefabExt = { ".prefab" };

		static string Key(string path) => path.Replace('\\', '/').Trim('/');

		// A GameObject registered here becomes an asset (leaves the scene), as a prefab.
		internal static void Register(string path, Object asset)
		{
			if (asset is GameObject g && g.inScene) Engine.MakeAsset(g);
			registered[Key(path)] = asset;
		}
		internal static void Clear() { registered.Clear(); loaded.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			var type = systemTypeInstance ?? typeof(Object);
			string key = Key(path);
			if (registered.TryGetValue(key, out var r) && r != null && type.IsInstanceOfType(r)) return r;
			var exts = type == typeof(TextAsset) ? textExt : typeof(Texture).IsAssignableFrom(type) ? imageExt : type == typeof(GameObject) ? prefabExt
				: type == typeof(Object) ? prefabExt.Concat(textExt).Concat(imageExt).ToArray() : new string[0];
			string file = Find(key, exts);
			if (file == null) return null;
			if (loaded.TryGetValue(file, out var cached) && cached != null) return cached;
			string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file).ToLowerInvariant();
			// A text file gives a TextAsset and an image gives a Texture2D sized from its header,
			// but a .prefab file is not read at all: it gives an empty GameObject named after the
			// file, while Unity loads the saved prefab with its components and children.
			Object asset;
			if (textExt.Contains(ext)) asset = new TextAsset(File.ReadAllText(file)) { name = name };
			else if (imageExt.Contains(ext)) { var (w, h) = ImageSize(file); asset = new Texture2D(w, h) { name = name }; }
			else asset = new GameObject(name, false);
			return loaded[file] = asset;
		}

		/// <summary>
		/// Nothing is unloaded and the operation is done at once, while Unity frees assets that are
		/// no longer referenced over the following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

		// Directory and file names matched without regard to case; the first extension in order wins.
		static string Find(string key, string[] exts)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			var parts = key.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
			if (dir == null || !Directory.Exists(dir)) return null;
			var files = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).ToArray();
			foreach (var ext in exts)
				foreach (var f in files) if (string.Equals(Path.GetExtension(f), ext, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		// Width and height from a PNG or JPEG header; 1x1 if unknown.
		static (int, int) ImageSize(string file)
		{
			try
			{
				var b = File.ReadAllBytes(file);
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P') return (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
				for (int i = 2; i + 9 < b.Length && b[i] == 0xFF;)
				{
					int marker = b[i + 1], len = b[i + 2] << 8 | b[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) return (b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
					i += 2 + len;
				}
			}
			catch (IOException) { }
			return (1, 1);
		}
	}
}
