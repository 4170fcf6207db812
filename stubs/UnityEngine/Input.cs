// Stand-in for UnityEngine.Input as the game calls it; the host sets pointers (0 is the mouse), keys and axes between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		sealed class Pointer { public Vector3 pos; public bool down, wasDown; }
		static readonly SortedDictionary<int, Pointer> pointers = new SortedDictionary<int, Pointer>();
		static readonly Dictionary<string, bool> keys = new Dictionary<string, bool>(), lastKeys = new Dictionary<string, bool>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse;

		public static Vector3 mousePosition
		{
			get => pointers.TryGetValue(0, out var p) ? p.pos : mouse;
			set { mouse = value; if (pointers.TryGetValue(0, out var p)) p.pos = value; }
		}
		public static bool GetMouseButton(int button) => button == 0 && IsPointerDown(0);
		public static bool GetMouseButtonDown(int button) => button == 0 && pointers.TryGetValue(0, out var p) && p.down && !p.wasDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && pointers.TryGetValue(0, out var p) && !p.down && p.wasDown;
		// As on a device, a touch still counts in the frame it ends (phase Ended).
		public static int touchCount => pointers.Values.Count(p => p.down || p.wasDown);
		public static bool GetKey(string name) => keys.TryGetValue(name.ToLowerInvariant(), out bool d) && d;
		public static bool GetKeyDown(string name) => GetKey(name) && !(lastKeys.TryGetValue(name.ToLowerInvariant(), out bool d) && d);
		public static bool GetKeyUp(string name) => !GetKey(name) && lastKeys.TryGetValue(name.ToLowerInvariant(), out bool d) && d;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;

		// ---- Host side ----
		// Pointers are known from SetPointer until the end of the first frame in which they are up (so a release is seen).
		public static void SetPointer(int id, Vector3 screenPos, bool down)
		{
			if (!pointers.TryGetValue(id, out var p)) pointers[id] = p = new Pointer();
			p.pos = screenPos;
			p.down = down;
			if (id == 0) mouse = screenPos;
		}
		public static void ClearPointers() => pointers.Clear();
		public static int[] PointerIds => pointers.Keys.ToArray();
		public static bool IsPointerDown(int id) => pointers.TryGetValue(id, out var p) && p.down;
		public static Vector3 PointerPosition(int id) => pointers.TryGetValue(id, out var p) ? p.pos : id == 0 ? mouse : Vector3.zero;
		public static void SetKey(string name, bool down) => keys[name.ToLowerInvariant()] = down;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void EndFrame()
		{
			foreach (var id in pointers.Keys.ToArray()) if (pointers[id].down) pointers[id].wasDown = true; else pointers.Remove(id);
			lastKeys.Clear();
			foreach (var kv in keys) lastKeys[kv.Key] = kv.Value;
		}

		internal static void Reset()
		{
			pointers.Clear(); keys.Clear(); lastKeys.Clear(); axes.Clear();
			mouse = Vector3.zero; deviceOrientation = DeviceOrientation.LandscapeLeft;
		}
	}
}
