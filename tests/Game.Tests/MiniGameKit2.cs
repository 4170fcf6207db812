using System;
using UnityEngine;

// The chapter scene around the M15-M28 mini-games: the singletons they call and the GlobalSkipButton.
public abstract class MiniGameTest2 : GameTest
{
	protected Camera Cam;
	protected SkipButton SkipBtn;
	protected static readonly Vector3 SkipPos = new Vector3(6f, -4.5f, 0);

	// Builds the chapter objects, then the level objects in `level` (Awake after both), then one frame.
	protected void Chapter(Action level)
	{
		Engine.RegisterScene("InventoryControllerAndroid", () => { });
		Engine.Build(() =>
		{
			Cam = MainCamera();
			Cam.gameObject.AddComponent<CameraControls>();
			UI(Cam);
			Make("GameSave", Vector3.zero, typeof(GameSave));
			Make("ChapterData", Vector3.zero, typeof(ChapterData)).GetComponent<ChapterData>().ChapterStringsCSV = Csv("s", "label,id,look");
			Make("NoHint", Vector3.zero, typeof(NoHint)).GetComponent<NoHint>().noHintCover = Make("Cover", Vector3.zero).transform;
			// Inventory and scene controller stay disabled: no inventory scene, no level load.
			var inv = Make("InventoryController", Vector3.zero, typeof(InventoryController)).GetComponent<InventoryController>();
			inv.enabled = false;
			inv.InventoryBar = Sh("InventoryBar"); inv.TextBar = Sh("TextBar"); inv.MagnifyingGlass = Sh("Glass");
			inv.cameraTopFade = Make("TopFade", Vector3.zero, typeof(MeshRenderer)); inv.cameraBottomFade = Make("BottomFade", Vector3.zero, typeof(MeshRenderer));
			var sc = Make("_SceneController", Vector3.zero, typeof(SceneController), typeof(AudioSource)).GetComponent<SceneController>();
			sc.enabled = false;
			sc.currentLevel = "L99_Comic";
			sc.GameCamera = Cam;
			sc.sfxAudioSource = sc.envAudioSource = sc.GetComponent<AudioSource>();
			var vm = Make("VersionManager", Vector3.zero, typeof(VersionManager)).GetComponent<VersionManager>();
			vm.CurrentPlatform = Platform_t.Amazon_Full;
			vm.PlatformCSV = Csv("p", "key");
			var am = Make("AchievementManager", Vector3.zero, typeof(AchievementManager)).GetComponent<AchievementManager>();
			am.GameCircleMgr = Engine.CreatePrefab("GameCircleMgr");
			am.GameCircleAchievements = new string[14];
			for (int i = 0; i < 14; i++) am.GameCircleAchievements[i] = "a" + i;
			SkipBtn = Box("GlobalSkipButton", SkipPos, 1f, typeof(HotSpot), typeof(SkipButton), typeof(Rotator)).GetComponent<SkipButton>();
			SkipBtn.GetComponent<Rotator>().NumSteps = 1;
			SkipBtn.SkipDialog = Make("SkipDialog", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();
			level();
		});
		Engine.Step();
	}

	// A ShowHide (hidden unless visible) that hides by turning its renderers and colliders off; faded: a 0.2 s GroupFader.
	protected static ShowHide Sh(string name, bool visible = false, bool faded = false, Vector3 pos = default)
	{
		var go = Make(name, pos, typeof(ShowHide));
		if (faded) { go.AddComponent<MeshRenderer>(); go.AddComponent<GroupFader>().Duration = 0.2f; }
		var sh = go.GetComponent<ShowHide>();
		sh.Visible = visible; sh.Positional = false; sh.Persist = false;
		return sh;
	}
	protected static ShowHide[] Shs(string name, int n, bool visible = false, bool faded = false)
	{
		var a = new ShowHide[n];
		for (int i = 0; i < n; i++) a[i] = Sh(name + i, visible, faded);
		return a;
	}

	// The game's component on an object under its window (a shown MiniGameAware ShowHide).
	protected static T Game<T>(out ShowHide window) where T : Component
	{
		window = Sh(typeof(T).Name + "_Window", true);
		var go = Make(typeof(T).Name, Vector3.zero, typeof(T));
		go.transform.parent = window.transform;
		return go.GetComponent<T>();
	}

	// An action whose result is a hidden ShowHide that it shows.
	protected static ActionOnHelper Act(out ShowHide result) => new ActionOnHelper { ShowObjects = new[] { result = Sh("Result") } };

	// A hotspot that sends `method` (with an int argument if given) to `target` when tapped, as scene data wires it.
	protected static HotSpot Hot(string name, Vector3 pos, MonoBehaviour target, string method, string arg = "")
	{
		var hs = Box(name, pos, 1f, typeof(HotSpot)).GetComponent<HotSpot>();
		hs.ActionsOnClick = new ActionOnHelper { reflectTo = target, methodName = method, arg = arg, isInt = arg != "" };
		return hs;
	}

	// A hotspot that is also a shown ShowHide (hidden: not tappable).
	protected static ShowHide HotSh(string name, Vector3 pos, MonoBehaviour target, string method, string arg = "")
	{
		var sh = Hot(name, pos, target, method, arg).gameObject.AddComponent<ShowHide>();
		sh.Visible = true; sh.Positional = false; sh.Persist = false;
		return sh;
	}

	protected static void Taps(Vector3 p, int n) { for (int i = 0; i < n; i++) Tap(p); }
	// The player waits for the skip slider to fill (30 s), then taps the skip button.
	protected void Skip() { Engine.Run(30.5f); Tap(SkipPos); }
	protected static int Chapter(string key) => GameSave.GetChapterInt(key, -1);
}
