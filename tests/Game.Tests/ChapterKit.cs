using System;
using UnityEngine;
using Xunit;

// Builders for the chapter scene (Chapter_01): save store, chapter data, scene controller, inventory scene, level.
public abstract class ChapterTest : GameTest
{
	protected static T C<T>(string name, params Type[] more) where T : Component
	{
		var t = new Type[more.Length + 1]; t[0] = typeof(T); more.CopyTo(t, 1);
		return Make(name, Vector3.zero, t).GetComponent<T>();
	}
	protected static void Child(Component parent, GameObject child) => child.transform.parent = parent.transform;
	protected static void NoErrors() { if (Engine.Errors.Count > 0) Assert.Fail(string.Join("\n", Engine.Errors)); }

	// Camera, UIManager, GameSave and ChapterData with the shipped chapter CSVs, and the heads-up text.
	protected static ChapterData Chapter()
	{
		ChapterData data = null;
		Engine.Build(() =>
		{
			UI(MainCamera());
			var save = C<GameSave>("GameSave"); save.ChapterName = "Chapter_01"; save.SaveChapterOnLoad = true;
			data = C<ChapterData>("ChapterData");
			data.ChapterStringsCSV = (TextAsset)Resources.Load("Chapter_01_Strings", typeof(TextAsset));
			data.ChapterCinemaCSV = (TextAsset)Resources.Load("Chapter_01_Cinema", typeof(TextAsset));
			Child(C<HeadsUpText>("HeadsUpText"), Make("Text", Vector3.zero, typeof(SpriteText), typeof(MeshRenderer)));
		});
		return data;
	}
	protected static string Hud => HeadsUpText.instance.GetComponentInChildren<SpriteText>().Text;

	// A hotspot of type T (or a ShowHide etc.) with its collider; call inside Engine.Build.
	protected static T Spot<T>(string name, Vector3 pos) where T : Component => Box(name, pos, 1f, typeof(T)).GetComponent<T>();

	// The chapter's /_SceneController with its fader (ShowHide + GroupFader calling back by name) and the
	// loading picture; the InventoryControllerAndroid scene and the given level scenes registered.
	protected static SceneController Controller(params string[] levels)
	{
		foreach (var l in levels) { var n = l; Engine.RegisterScene(n, () => Make(n, Vector3.zero)); }
		Engine.RegisterScene("InventoryControllerAndroid", InventoryScene);
		SceneController sc = null;
		Engine.Build(() =>
		{
			sc = C<SceneController>("_SceneController", typeof(ShowHide), typeof(GroupFader), typeof(MeshRenderer));
			sc.StartingLevel = Levels_t.L00_Opening_Scene;
			sc.CHPlayedOnce = "CH1PlayedOnce"; sc.ChapterLogo = C<ShowHide>("Logo");
			sc.sfxAudioSource = C<AudioSource>("sfx");
			sc.envAudioSource = C<AudioSource>("env");
			sc.musicAudioSource = C<AudioSource>("music");
			LoadingPicture(sc);
			var sh = sc.GetComponent<ShowHide>(); sh.Visible = true; sh.Positional = false; sh.Persist = false;
			var gf = sc.GetComponent<GroupFader>(); gf.Duration = 0.5f;
			gf.FadeInCompletionMethod = "SceneController_FadeInCompletion"; gf.FadeOutCompletionMethod = "SceneController_FadeOutCompletion";
		});
		return sc;
	}

	// InventoryControllerAndroid: InventoryController with its bar, slots and camera fades, NoHint, CheatBox.
	protected static void InventoryScene()
	{
		var inv = Make("Inventory", Vector3.zero);
		Child(inv.transform, Make("ItemCountText", Vector3.zero, typeof(MeshRenderer)));
		var ic = C<InventoryController>("InventoryController");
		ic.InventoryParent = inv;
		ic.InventoryPositions = new[] { Box("Slot0", new Vector3(-3, -4, 0)) };
		ic.InventoryBar = C<ShowHide>("InventoryBar"); ic.TextBar = C<ShowHide>("TextBar");
		ic.MagnifyingGlass = C<ShowHide>("Magnifier");
		ic.cameraTopFade = Make("TopFade", Vector3.zero, typeof(MeshRenderer));
		ic.cameraBottomFade = Make("BottomFade", Vector3.zero, typeof(MeshRenderer));
		ic.ObjectiveText = C<SpriteText>("ObjectiveText");
		C<NoHint>("NoHint").noHintCover = Make("Cover", Vector3.zero).transform;
		C<CheatBox>("CheatBox", typeof(SpriteText));
	}

	// The persistent managers the main menu leaves (VersionManager, AchievementManager) and the camera controls.
	protected static void Managers()
	{
		Engine.Build(() =>
		{
			var vm = C<VersionManager>("VersionManager");
			vm.CurrentPlatform = Platform_t.Nook_Full;
			vm.PlatformCSV = Csv("Platform", "key,1,2,3,4,5,6,7,8,9,10");
			C<AchievementManager>("AchievementManager");
			Camera.main.gameObject.AddComponent<CameraControls>();
			SceneController.instance.GameCamera = Camera.main;
		});
	}
}
