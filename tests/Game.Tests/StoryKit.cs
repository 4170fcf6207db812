/*
 * Base for the story tests: Chapter builds the chapter scene that the story code expects, runs the
 * level's own builder inside the same Build, then steps once so the scene starts.
 */
using System;
using UnityEngine;

// The chapter scene the story jobs run in: camera, UI, save, chapter data, scene controller, inventory bar, hint cover.
public abstract class StoryTest : GameTest
{
	protected static T Add<T>(string name, Action<T> set = null) where T : Component
	{
		// The set action runs right after AddComponent, before the object is returned.
		var c = new GameObject(name).AddComponent<T>();
		set?.Invoke(c);
		return c;
	}
	protected static ShowHide SH(string name, bool visible = false, Transform parent = null)
	{
		var s = Add<ShowHide>(name, x => x.Visible = visible);
		s.transform.parent = parent;
		return s;
	}

	protected static InventoryController Inv => InventoryController.instance;

	// Builds the chapter scene with the level `level` loaded beside it; `more` builds the level's own objects.
	protected static void Chapter(Action more = null, string level = "L01_Gate_Puzzle", TextAsset cinema = null)
	{
		// Both scenes are registered empty, so a load of either name succeeds without adding any
		// objects.
		Engine.RegisterScene("InventoryControllerAndroid", () => { });
		Engine.RegisterScene(level, () => { });
		Engine.Build(() =>
		{
			var cam = Make("Main Camera", new Vector3(0, 0, -10), typeof(Camera), typeof(CameraControls));
			cam.tag = "MainCamera";
			UI(cam.GetComponent<Camera>());
			Add<GameSave>("GameSave", g => g.ChapterName = "Chapter_01");
			Add<ChapterData>("ChapterData", c => { c.ChapterStringsCSV = Csv("strings", "label,id"); c.ChapterCinemaCSV = cinema; });
			Add<VersionManager>("VersionManager", v => v.PlatformCSV = Csv("platform", "key"));
			Add<NoHint>("NoHint", n => { n.noHintCover = new GameObject("cover").transform; n.blockWhileReloading = SH("block"); });
			// The SceneController is added last so it can take the AudioSource already on the
			// object.
			var sc = Make("_SceneController", Vector3.zero, typeof(GroupFader), typeof(ShowHide), typeof(AudioSource)).AddComponent<SceneController>();
			sc.sfxAudioSource = sc.GetComponent<AudioSource>();
			sc.currentLevel = level;
			LoadingPicture(sc);
			sc.Fader = Make("Fader", Vector3.zero, typeof(MeshRenderer));
			var inv = new GameObject("Inventory");
			Make("ItemCountText", Vector3.zero, typeof(MeshRenderer)).transform.parent = inv.transform;
			Add<InventoryController>("InventoryController", i =>
			{
				i.InventoryParent = inv;
				i.InventoryBar = SH("InventoryBar"); i.TextBar = SH("TextBar");
				i.MagnifyingGlass = SH("Magnifier"); i.taskBlink = SH("TaskBlink");
				i.ObjectiveText = Add<SpriteText>("Obj1"); i.ObjectiveText2 = Add<SpriteText>("Obj2");
				i.ObjectiveText3 = Add<SpriteText>("Obj3"); i.ObjectiveText4 = Add<SpriteText>("Obj4");
				// A single inventory slot, placed below the play area at (0, -4).
				i.InventoryPositions = new[] { Box("Slot0", new Vector3(0, -4, 0)) };
				i.m_ObjectivesObject = new GameObject("Objectives");
				i.cameraTopFade = i.cameraBottomFade = Make("Fade", Vector3.zero, typeof(MeshRenderer));
			});
			// The level's objects are built in the same Build, so they start along with the
			// chapter objects.
			more?.Invoke();
		});
		Engine.Step();
	}
}
