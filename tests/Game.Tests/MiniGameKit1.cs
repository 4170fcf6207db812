using System;
using UnityEngine;

// The chapter frame the mini-games of part 1 run in, built as a chapter scene holds it.
public abstract class MiniGameTest1 : GameTest
{
	protected static GameObject SkipButtonGo;

	// Camera with CameraControls, UIManager, GameSave, ChapterData, NoHint, VersionManager, SceneController
	// (its inventory and level scenes registered empty), an idle InventoryController (no drag lift), and the GlobalSkipButton.
	// Call inside Engine.Build.
	protected static void Frame()
	{
		Engine.RegisterScene("InventoryControllerAndroid", () => { });
		Engine.RegisterScene("L00_Test", () => { });
		var cam = MainCamera();
		cam.gameObject.AddComponent<CameraControls>();
		UI(cam);
		Make("GameSave", Vector3.zero, typeof(GameSave));
		Make("ChapterData", Vector3.zero, typeof(ChapterData)).GetComponent<ChapterData>().ChapterStringsCSV = Csv("strings", "key,look");
		Make("NoHint", Vector3.zero, typeof(NoHint)).GetComponent<NoHint>().noHintCover = Make("Cover", Vector3.zero).transform;
		Make("VersionManager", Vector3.zero, typeof(VersionManager)).GetComponent<VersionManager>().PlatformCSV = Csv("platform", "id");
		var sc = Make("SceneController", Vector3.zero, typeof(SceneController), typeof(GroupFader), typeof(ShowHide), typeof(AudioSource)).GetComponent<SceneController>();
		sc.sfxAudioSource = sc.GetComponent<AudioSource>();
		sc.currentLevel = "L00_Test";
		LoadingPicture(sc);
		var inv = Make("InventoryController", Vector3.zero, typeof(InventoryController)).GetComponent<InventoryController>();
		inv.enabled = false; inv.DragXOffset = 0;
		inv.InventoryBar = Hidden("InventoryBar"); inv.TextBar = Hidden("TextBar"); inv.MagnifyingGlass = Hidden("Magnifier");
		inv.cameraTopFade = Make("TopFade", Vector3.zero, typeof(MeshRenderer)); inv.cameraBottomFade = Make("BottomFade", Vector3.zero, typeof(MeshRenderer));
		inv.ObjectiveText = Make("ObjectiveText", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
		SkipButtonGo = Box("GlobalSkipButton", new Vector3(4, -3, 0), 1f, typeof(HotSpot), typeof(SkipButton), typeof(Rotator));
		var skip = SkipButtonGo.GetComponent<SkipButton>();
		skip.SkipDialog = Make("SkipDialog", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();
		skip.SkipSlider = Make("SkipSlider", Vector3.zero); skip.skipReady = Hidden("SkipReady");
		SkipButtonGo.GetComponent<Rotator>().NumSteps = 1;
	}

	// A hidden, non-positional ShowHide: win actions show it.
	protected static ShowHide Hidden(string name)
	{
		var sh = Make(name, Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		sh.Positional = false;
		return sh;
	}

	// The mini-game's owner: a shown, MiniGameAware ShowHide the game object sits under.
	protected static GameObject Owner(GameObject game)
	{
		var owner = Make(game.name + "_Owner", Vector3.zero, typeof(ShowHide));
		var sh = owner.GetComponent<ShowHide>();
		sh.Positional = false; sh.Visible = true;
		game.transform.parent = owner.transform;
		return owner;
	}

	// An action that shows the given marker.
	protected static ActionOnHelper Shows(ShowHide marker) => new ActionOnHelper { ShowObjects = new[] { marker } };

	// An action that sends methodName (with an int arg when given) to target.
	protected static ActionOnHelper Calls(MonoBehaviour target, string methodName, string arg = "") =>
		new ActionOnHelper { reflectTo = target, methodName = methodName, arg = arg, isInt = arg != "" };

	// The player waits for the skip slider to fill (30 s), then taps the GlobalSkipButton.
	protected static void TapSkip()
	{
		Xunit.Assert.True(Engine.RunUntil(() => SkipButtonGo.GetComponent<SkipButton>().skipReady.Visible, 35f));
		Tap(SkipButtonGo);
	}

	protected static void Near(Vector3 expected, Vector3 actual) => Xunit.Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

	protected static void NoErrors() => Xunit.Assert.Empty(Engine.Errors);
}
