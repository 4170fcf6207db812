using System;
using UnityEngine;

// Shared test helpers: each test starts from an empty engine world and builds the objects its scene holds.
public abstract class GameTest : IDisposable
{
	protected GameTest() { Engine.Reset(); }
	public virtual void Dispose() { }

	// A scene object with the given components, built as a scene load builds it (Awake after the fields are set).
	protected static GameObject Make(string name, Vector3 pos, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.position = pos;
		return go;
	}

	// Runs the step with a German device's number format (a comma before the decimals).
	protected static void OnGermanDevice(Action step)
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { step(); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	// The main orthographic camera ("Main Camera", tagged MainCamera) at z = -10.
	protected static Camera MainCamera()
	{
		var go = Make("Main Camera", new Vector3(0, 0, -10), typeof(Camera));
		go.tag = "MainCamera";
		return go.GetComponent<Camera>();
	}

	// The EZ GUI manager dispatching pointer events through the given camera.
	protected static UIManager UI(Camera cam)
	{
		var ui = Make("UIManager", Vector3.zero, typeof(UIManager)).GetComponent<UIManager>();
		ui.uiCameras = new[] { new EZCameraSettings { camera = cam } };
		return ui;
	}

	// A tappable box: a BoxCollider of the given size (and a renderer) at pos.
	protected static GameObject Box(string name, Vector3 pos, float size = 1f, params Type[] components)
	{
		var go = Make(name, pos, components);
		if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
		if (go.GetComponent<BoxCollider>() != null) go.GetComponent<BoxCollider>().size = new Vector3(size, size, 1);
		if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
		return go;
	}

	// The loading picture and its backdrop that the chapter's _SceneController holds.
	protected static void LoadingPicture(SceneController sc)
	{
		sc.LoadImage = Make("LoadImage", Vector3.zero, typeof(MeshRenderer));
		sc.LoadImageBackground = Make("LoadImageBg", Vector3.zero, typeof(MeshRenderer));
	}

	protected static Vector3 ScreenOf(Vector3 world) => Camera.main.WorldToScreenPoint(world);

	// Press and release pointer 0 on a world point: PRESS then TAP through UIManager (two frames).
	protected static void Tap(Vector3 world, int id = 0)
	{
		var p = ScreenOf(world);
		Input.SetPointer(id, p, true); Engine.Step();
		Input.SetPointer(id, p, false); Engine.Step();
	}
	protected static void Tap(GameObject go) => Tap(go.transform.position);

	// Press at one world point, move to another over a few frames, release there.
	protected static void Drag(Vector3 from, Vector3 to, int steps = 4, int id = 0)
	{
		Input.SetPointer(id, ScreenOf(from), true); Engine.Step();
		for (int i = 1; i <= steps; i++) { Input.SetPointer(id, ScreenOf(Vector3.Lerp(from, to, (float)i / steps)), true); Engine.Step(); }
		Input.SetPointer(id, ScreenOf(to), false); Engine.Step();
	}

	protected static TextAsset Csv(string name, params string[] lines) => new TextAsset(string.Join("\n", lines)) { name = name };
}
