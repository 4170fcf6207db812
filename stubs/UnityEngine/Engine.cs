// Stand-in for the Unity runtime the game runs in (host side): frame loop, messages, coroutines, scenes, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static event Action OnReset;
		public static readonly List<string> Logs = new List<string>(), Errors = new List<string>(), OpenedUrls = new List<string>(), LoadedScenes = new List<string>();
		public static bool QuitCalled;
		public static string PrefsPath { get => PlayerPrefs.Path; set => PlayerPrefs.Path = value; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		static readonly List<Component> pending = new List<Component>();
		static int defer;
		static bool inFrame;
		static GameObject mouseTarget;

		// ---- Host API ----

		// Destroys every object (DontDestroyOnLoad ones too) and clears all engine state, then raises OnReset.
		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); coroutines.Clear(); touching.Clear(); doomed.Clear(); loads.Clear(); pending.Clear();
			defer = 0; inFrame = false; mouseTarget = null;
			scenes.Clear(); sceneOrder.Clear();
			Resources.Clear(); PlayerPrefs.Clear();
			Time.Reset(); Input.Reset(); Screen.Reset(); Application.Reset();
			Logs.Clear(); Errors.Clear(); OpenedUrls.Clear(); LoadedScenes.Clear(); QuitCalled = false;
			OnReset?.Invoke();
		}

		// Scenes load by name or by registration order (build index).
		public static void RegisterScene(string name, Action builder) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = builder; }
		public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);
		// A prefab asset: not in the scene (not updated, not found); Instantiate makes live copies. Children parented to it join it.
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			var g = new GameObject(name, false);
			foreach (var t in components) g.AddComponent(t);
			return g;
		}

		// Runs builder with Awake/OnEnable held back, so it can set Inspector fields; then Awake for all new components, then OnEnable.
		public static void Build(Action builder)
		{
			defer++;
			try { builder(); }
			finally { if (--defer == 0) { foreach (var c in pending) if (c is MonoBehaviour) FillNulls(c, 0); Flush(); } }
		}

		// As a scene load deserializes them: null serialized strings, arrays, lists and [Serializable] classes come out empty.
		static void FillNulls(object o, int depth)
		{
			foreach (var f in Fields(o.GetType(), false))
			{
				var v = f.GetValue(o);
				if (v == null) f.SetValue(o, v = CopyField(f, o, new Dictionary<object, object>(), false, depth));
				if (depth < 6 && v != null && !(v is Object) && !(v is string) && !v.GetType().IsValueType)
					if (v is IList l)
					{
						var et = v.GetType().IsArray ? v.GetType().GetElementType() : v.GetType().GetGenericArguments()[0];
						for (int i = 0; i < l.Count; i++)
						{
							if (l[i] == null && Plain(et) && !typeof(Object).IsAssignableFrom(et) && et != typeof(string)) l[i] = New(et);
							if (l[i] != null && !(l[i] is Object) && !(l[i] is string) && !l[i].GetType().IsValueType) FillNulls(l[i], depth + 1);
						}
					}
					else FillNulls(v, depth + 1);
			}
		}

		// One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines, Destroys, scene loads.
		public static void Step(float dt = 1f / 30f)
		{
			if (inFrame) throw new InvalidOperationException("Engine.Step called inside a frame");
			Time.Advance(dt);
			inFrame = true;
			try
			{
				MouseMessages();
				RunStarts();
				while (Time.BeginFixed()) try { Each("FixedUpdate"); } finally { Time.inFixed = false; }
				// Trigger checks run once per frame, after all the FixedUpdate steps of that
				// frame, whereas Unity simulates physics and sends trigger messages after each
				// fixed step.
				Triggers();
				Each("Update");
				RunCoroutines(false);
				Each("LateUpdate");
				RunCoroutines(true);
				RunDestroys();
				RunLoads();
			}
			finally { inFrame = false; Input.EndFrame(); PlayerPrefs.Flush(); }
		}

		// Steps frames of dt until `seconds` of frame time (unscaled) have passed; at least one frame.
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			int n = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
			for (int i = 0; i < n; i++) Step(dt);
		}

		// Steps frames (1/30 s) until cond holds (checked before each frame); false if maxSeconds pass first.
		public static bool RunUntil(Func<bool> cond, float maxSeconds = 60f)
		{
			const float dt = 1f / 30f;
			int n = (int)Math.Ceiling(maxSeconds / dt - 1e-4);
			for (int i = 0; i < n; i++) { if (cond()) return true; Step(dt); }
			return cond();
		}

		// The host sends the application to the background (true) or brings it back (false).
		public static void Pause(bool paused) => AppMessage("OnApplicationPause", paused);

		// OnApplicationPause(bool) or OnApplicationQuit, sent as SendMessage to every active object.
		internal static void AppMessage(string name, object value) { foreach (var g in objects.ToArray()) Send(g, name, value); }

		// ---- Scenes ----

		internal static bool Loading => loads.Count > 0;
		internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			var op = new AsyncOperation();
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
			}
			else loads.Add((name, additive, op));
			return op;
		}

		static void RunLoads()
		{
			var now = loads.ToArray();
			loads.Clear();
			foreach (var (name, additive, op) in now)
			{
				if (!additive)
				{
					var kept = new HashSet<GameObject>(objects.Where(Kept));
					foreach (var g in kept) if (g.transform.parent != null && !kept.Contains(g.transform.parent.go)) g.transform.parent = null;
					foreach (var g in objects.ToArray()) if (!kept.Contains(g) && g.transform.parent == null) DestroyNow(g);
					Application.loadedLevelName = name;
				}
				defer++;
				try { scenes[name](); }
				catch (Exception e) { Debug.LogException(e); }
				finally { if (--defer == 0) { foreach (var c in pending) if (c is MonoBehaviour) FillNulls(c, 0); Flush(); } }
				LoadedScenes.Add(name);
				op.isDone = true;
			}
		}

		static bool Kept(GameObject g) { for (var t = g.transform; t != null; t = t.parent) if (t.go.keep) return true; return false; }

		// ---- Objects and messages ----

		internal static void Register(GameObject g) { g.inScene = true; objects.Add(g); }
		internal static void MakeAsset(GameObject g) { foreach (var x in g.Hierarchy()) { x.inScene = false; objects.Remove(x); } }

		static bool Live(Component c) => !c.destroyed && !c.destroying && c.go != null && c.go.inScene && c.go.activeSelf && !c.go.destroyed && !c.go.destroying;

		// Awake, then OnEnable, for components that are now on an active scene object (held back inside Build and scene loads).
		internal static void Wake(Component[] list)
		{
			if (defer > 0) { foreach (var c in list) if (c.go.inScene) pending.Add(c); return; }
			foreach (var c in list) if (Live(c) && !c.awoken) { c.awoken = true; Message(c, "Awake"); }
			foreach (var c in list) if (Live(c) && c.awoken && c.IsOn && !c.enableSent) { c.enableSent = true; Message(c, "OnEnable"); }
		}

		static void Flush() { while (pending.Count > 0) { var list = pending.ToArray(); pending.Clear(); Wake(list); } }

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.activeSelf == value) return;
			g.activeSelf = value;
			if (!g.inScene || g.destroyed) return;
			if (value) { Wake(g.components.ToArray()); return; }
			foreach (var c in g.components.ToArray()) if (c.enableSent) { c.enableSent = false; Message(c, "OnDisable"); }
			foreach (var co in coroutines) if (co.owner.go == g) co.done = true;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!Live(b) || !b.awoken) return;
			if (b.on && !b.enableSent) { b.enableSent = true; Message(b, "OnEnable"); }
			else if (!b.on && b.enableSent) { b.enableSent = false; Message(b, "OnDisable"); }
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

		static bool IsCore(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object) || t == typeof(ValueType);

		// Instance methods of that name, any visibility, on the class or its bases (an override counts once, the most derived).
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && !IsCore(t); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(o => o.GetParameters().Select(p => p.ParameterType).SequenceEqual(m.GetParameters().Select(p => p.ParameterType))))
						list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// The overload SendMessage calls: one taking the value if given, else a parameterless one (or one taking null).
		internal static MethodInfo Pick(Type type, string name, object value, out string problem)
		{
			MethodInfo none = null, one = null, other = null;
			foreach (var m in Methods(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) none = none ?? m;
				else if (ps.Length == 1 && !ps[0].ParameterType.IsByRef && (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType)) one = one ?? m;
				else other = other ?? m;
			}
			var pick = value != null ? one ?? none : none ?? one;
			problem = pick == null && other != null ? "Failed to call function " + name + " of class " + type.Name + ": no overload takes " + (value == null ? "no parameter" : "a " + value.GetType().Name) : null;
			return pick;
		}

		// Calls game code; an exception is logged (Debug.LogException, Engine.Errors) and the frame goes on.
		internal static object Invoke(Component c, MethodInfo m, object[] args, bool runCoroutine)
		{
			try
			{
				var r = m.Invoke(c, args);
				if (runCoroutine && r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static void Message(Component c, string name)
		{
			var key = (c.GetType(), name);
			if (!messageCache.TryGetValue(key, out var m)) messageCache[key] = m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) Invoke(c, m, null, true);
		}

		// SendMessage on one object: every MonoBehaviour, enabled or not; none on an inactive object. True if any received it.
		internal static bool Send(GameObject g, string name, object value)
		{
			if ((object)g == null || g.destroyed || !g.activeSelf) return false;
			bool any = false;
			foreach (var c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				var m = Pick(c.GetType(), name, value, out string problem);
				if (m == null && problem == null) continue;
				any = true;
				if (m == null) Debug.LogError(problem);
				else Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value }, true);
			}
			return any;
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out var found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return typeCache[name] = t;
			}
			return null;
		}

		// ---- Frame parts ----

		static List<Component> Snapshot() { var l = new List<Component>(); foreach (var g in objects.ToArray()) if (g.activeSelf) l.AddRange(g.components); return l; }

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var c in Snapshot()) if (!c.started && c.awoken && c.IsOn && Live(c)) { c.started = true; any = true; Message(c, "Start"); }
			}
		}

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The physics' part: when a trigger collider starts to overlap another (world bounds), both objects get OnTriggerEnter once.
		static void Triggers()
		{
			// In this stub, overlap is tested on axis-aligned world bounds, no Rigidbody is needed
			// and only OnTriggerEnter is sent. Unity tests the collider shapes, needs a Rigidbody
			// on one side and also sends OnTriggerStay and OnTriggerExit.
			var all = Snapshot().OfType<Collider>().Where(c => c.enabled && Live(c)).Select(c => (c, b: c.bounds)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var t in all.Where(x => x.c.isTrigger))
				foreach (var o in all)
				{
					if (o.c == t.c || o.c.isTrigger && o.c.GetInstanceID() < t.c.GetInstanceID() || !t.b.Intersects(o.b)) continue;
					now.Add((t.c, o.c));
					if (touching.Contains((t.c, o.c))) continue;
					Send(t.c.gameObject, "OnTriggerEnter", o.c);
					Send(o.c.gameObject, "OnTriggerEnter", t.c);
				}
			touching.Clear(); touching.UnionWith(now);
		}

		static void Each(string name) { foreach (var c in Snapshot()) if (c.started && c.IsOn && Live(c)) Message(c, name); }

		// OnMouseDown/OnMouseUp to the collider under pointer 0, seen from Camera.main.
		static void MouseMessages()
		{
			// Only OnMouseDown and OnMouseUp are sent here, while Unity also sends OnMouseEnter,
			// OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
			try
			{
				if (Input.GetMouseButtonDown(0))
				{
					var cam = Camera.main;
					mouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
					if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
				}
				if (Input.GetMouseButtonUp(0) && mouseTarget != null) { var t = mouseTarget; mouseTarget = null; t.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver); }
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
			if (mb.destroyed || mb.go == null || mb.go.destroyed || !mb.go.activeSelf)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb) { foreach (var co in coroutines) if (co.owner == (object)mb) co.done = true; }

		// Runs the coroutine to its next yield; a yielded IEnumerator runs nested, a finished Coroutine does not wait.
		static void Advance(Coroutine co)
		{
			co.wait = null;
			co.endOfFrame = false;
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
				if (co.done) break;
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				var y = e.Current;
				if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
				if (y is Coroutine c && c.done) continue;
				co.wait = y;
				co.frame = Time.frameCount;
				co.endOfFrame = y is WaitForEndOfFrame;
				if (co.endOfFrame && inFrame) co.frame--;
				if (y is WaitForSeconds w) co.until = Time.timeD + w.seconds;
				break;
			}
		}

		static bool Ready(Coroutine co, bool endPhase)
		{
			if (co.wait is Coroutine c) return c.done;
			if (endPhase != co.endOfFrame || Time.frameCount <= co.frame) return false;
			switch (co.wait)
			{
				case null: return true;
				case WaitForSeconds _: return Time.timeD + 1e-5 >= co.until;
				case AsyncOperation a: return a.isDone;
			}
			var p = co.wait.GetType().GetProperty("isDone");
			return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(co.wait);
		}

		// Passes repeat so that a coroutine waiting on one that just finished goes on in the same frame.
		static void RunCoroutines(bool endPhase)
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (var co in coroutines.ToArray())
				{
					if (co.done) continue;
					var o = co.owner;
					if (o.destroyed || o.go == null || o.go.destroyed || !o.go.activeSelf) { co.done = true; continue; }
					if (!Ready(co, endPhase)) continue;
					Advance(co);
					any = true;
				}
				if (!any) break;
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead."); return; }
			doomed.Add((obj, Time.timeD + t));
		}

		static void RunDestroys()
		{
			for (int i = 0; i < doomed.Count;)
				if (doomed[i].due <= Time.timeD + 1e-5) { var o = doomed[i].obj; doomed.RemoveAt(i); DestroyNow(o); }
				else i++;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.destroying) return;
			if (obj is GameObject g) Kill(g);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
			else if (obj is Component c) Kill(c);
			else obj.destroyed = true;
		}

		// OnDisable then OnDestroy (only for components that were awake), children too.
		static void Kill(GameObject g)
		{
			g.destroying = true;
			var comps = g.components.ToArray();
			foreach (var c in comps) if (c.enableSent) { c.enableSent = false; Message(c, "OnDisable"); }
			foreach (var c in comps) if (c.awoken) Message(c, "OnDestroy");
			foreach (var t in g.transform.children.ToArray()) if (!t.go.destroying) Kill(t.go);
			g.transform.Detach();
			foreach (var c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
			foreach (var co in coroutines) if (co.owner.go == g) co.done = true;
		}

		static void Kill(Component c)
		{
			c.destroying = true;
			if (c.enableSent) { c.enableSent = false; Message(c, "OnDisable"); }
			if (c.awoken) Message(c, "OnDestroy");
			c.go?.components.Remove(c);
			c.destroyed = true;
			foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
		}

		// ---- Instantiate ----

		// Clones the hierarchy: new components (field initializers run), then the fields Unity serializes are copied
		// (all fields for the engine's own components), references into the clone remapped; then Awake/OnEnable.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = original.CloneRaw(); o.name = original.name + "(Clone)"; return o; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var made = new List<GameObject>();
			var root = CloneTree(src, null, map, pairs, made);
			foreach (var (a, b) in pairs) CopyComponent(a, b, map);
			root.name = src.name + "(Clone)";
			if (placed) { root.transform.lp = position; root.transform.lr = rotation; }
			foreach (var g in made) Register(g);
			Wake(made.SelectMany(g => g.components).ToArray());
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> made)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			g.activeSelf = src.activeSelf;
			made.Add(g);
			map[src] = g;
			if (parent != null) g.transform.Attach(parent);
			foreach (var c in src.components.ToArray())
			{
				if (c.destroyed) continue;
				var d = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (d != g.transform) { d.go = g; g.components.Add(d); }
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (var t in src.transform.children.ToArray()) if (!t.go.destroyed) CloneTree(t.go, g.transform, map, pairs, made);
			return g;
		}

		static void CopyComponent(Component a, Component b, Dictionary<object, object> map)
		{
			if (a is Transform ta) { var tb = (Transform)b; tb.lp = ta.lp; tb.lr = ta.lr; tb.ls = ta.ls; return; }
			if (a is Behaviour ba) ((Behaviour)b).on = ba.on;
			bool all = !(a is MonoBehaviour);
			foreach (var f in Fields(a.GetType(), all)) f.SetValue(b, CopyField(f, a, map, all, 0));
		}

		static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new Dictionary<(Type, bool), FieldInfo[]>();

		// all: every instance field (engine components); else as Unity serializes: public or [SerializeField], not [NonSerialized] or readonly.
		static FieldInfo[] Fields(Type type, bool all)
		{
			if (fieldCache.TryGetValue((type, all), out var found)) return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && !IsCore(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && (all || (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serialized(f.FieldType)))
						list.Add(f);
			return fieldCache[(type, all)] = list.ToArray();
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
			return Plain(t);
		}

		// Types Unity serializes as a field or element: primitives, enums, strings, engine objects and structs, [Serializable] game types.
		static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsValueType && t.Assembly == typeof(Object).Assembly
			|| t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

		static object Copy(object v, Dictionary<object, object> map, bool all, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a when a.Rank == 1:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, all, depth + 1), i);
					return arr;
			}
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(Copy(x, map, all, depth + 1));
				return l;
			}
			if (all && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) nd[Copy(e.Key, map, all, depth + 1)] = Copy(e.Value, map, all, depth + 1);
				return nd;
			}
			if (!Plain(t) || depth > 10) return all || t.IsValueType ? v : null;
			object n = t.IsValueType ? v : New(t);
			foreach (var f in Fields(t, false)) f.SetValue(n, CopyField(f, v, map, false, depth + 1));
			return n;
		}

		// Serialized as Unity does, a null string, array, list or [Serializable] class comes out empty (not null).
		static object CopyField(FieldInfo f, object src, Dictionary<object, object> map, bool all, int depth)
		{
			object v = f.GetValue(src);
			if (v != null || all) return Copy(v, map, all, depth);
			var t = f.FieldType;
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			return typeof(Object).IsAssignableFrom(t) || t.IsValueType || depth > 6 ? null : Copy(New(t), map, false, depth + 1);
		}

		static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
	}
}
