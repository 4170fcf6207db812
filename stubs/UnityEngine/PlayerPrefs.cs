// Stand-in for UnityEngine.PlayerPrefs as the game calls it: kept in memory, read from and written to the file Engine.PrefsPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> data = new Dictionary<string, object>();
		static bool loaded, dirty;
		static string path;

		internal static string Path
		{
			// By default the values are kept in a text file beside the program, while Unity keeps
			// them in the platform's own store, such as the registry on Windows or a plist on
			// macOS.
			get => path ?? System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
			set { path = value; loaded = false; }
		}

		static Dictionary<string, object> Data { get { if (!loaded) Load(); return data; } }

		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key ?? "", out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key ?? "", out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key ?? "", out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static bool HasKey(string key) => Data.ContainsKey(key ?? "");
		public static void DeleteKey(string key) { if (Data.Remove(key ?? "")) dirty = true; }
		public static void DeleteAll() { Data.Clear(); dirty = true; }

		// A null key is the empty key, as the engine passes it on. Changes reach the file at the end of the frame.
		static void Set(string key, object value) { Data[key ?? ""] = value; dirty = true; }
		internal static void Flush() { if (dirty) Save(); }

		// One line per key: type (i, f, s), key and value, tab separated and escaped.
		public static void Save()
		{
			dirty = false;
			var sb = new StringBuilder();
			foreach (var kv in Data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			try { File.WriteAllText(Path, sb.ToString()); } catch (Exception e) { Console.WriteLine("[warning] PlayerPrefs not written: " + e.Message); }
		}

		static void Load()
		{
			loaded = true;
			data.Clear();
			if (!File.Exists(Path)) return;
			foreach (var line in File.ReadAllLines(Path))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				if (p[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[key] = i;
				else if (p[0] == "f" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) data[key] = f;
				else if (p[0] == "s") data[key] = val;
			}
		}

		internal static void Clear()
		{
			data.Clear();
			loaded = true; dirty = false;
			try { File.Delete(Path); } catch (Exception) { }
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
