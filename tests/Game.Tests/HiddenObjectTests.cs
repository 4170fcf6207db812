/*
 * Builds a hidden-object level in the test engine and checks what the game does by reading scene
 * objects, chapter saves and the inventory. HOScene wraps HOBuild in Engine.Build and steps once,
 * so the game has set itself up before any assertion. HOBuild is also registered as a scene, so a
 * reload rebuilds the same level and the game restores from what the first run saved. The extra
 * action runs last in HOBuild, after Game and its fields exist, so a test can add a map button, a
 * second set or a second player. Listed reads the game's own chosen items, so no test assumes
 * which three of the four were listed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HiddenObjectTests : InventoryTest
{
	/// <summary>
	/// Assigned anew by each HOBuild, so after a reload it refers to the rebuilt level's game.
	/// </summary>
	HiddenObjectGame Game;
	/// <summary>
	/// Index i places an object at x = -4.5 + 3i on y = 1: cup -4.5, key -1.5, pen 1.5, hat 4.5.
	/// </summary>
	static readonly string[] Names = { "cup", "key", "pen", "hat" };

	// A hidden-object level: four objects (the key grants the brush, the cup must be listed) of which three are listed,
	// labels in the bar, the shadow hint box and a miss-catching backdrop that counts taps when missTaps >= 0.
	void HOScene(int missTaps = -1, System.Action extra = null) { Engine.Build(() => HOBuild(missTaps, extra)); Engine.Step(); }

	void HOBuild(int missTaps = -1, System.Action extra = null)
	{
		Chapter(Inventory_Items_t.Brush);
		Cam.gameObject.AddComponent<CameraControls>();
		Inv.ObjectiveText = Make("Objective", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
		Inv.SpamBlocker = Make("Spam", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Make("HintBox", new Vector3(0, 3, 0), typeof(ShowHide));
		var texts = Make("_TextObjects", Vector3.zero);
		// One label per listed item, at x 97, 100 and 103 on y -3, well apart from the objects.
		for (int i = 0; i < 3; i++) Box("label" + i, new Vector3(97 + 3 * i, -3, 0), 1f, typeof(SpriteText), typeof(HiddenObjectText)).transform.parent = texts.transform;
		var set = Make("Set0", Vector3.zero);
		set.transform.parent = Level.transform;
		for (int i = 0; i < 4; i++)
		{
			var h = Box(Names[i], new Vector3(-4.5f + 3 * i, 1, 0), 1f, typeof(HiddenObjects)).GetComponent<HiddenObjects>();
			h.transform.parent = set.transform; h.objGUID = Names[i];
			Make(Names[i] + "_U", h.transform.position, typeof(MeshRenderer));
			// The shadow starts at zero; the label-tap test expects it moved onto the hint box and
			// then back to local zero.
			h.hintObj = Make(Names[i] + "_shadow", Vector3.zero, typeof(MeshRenderer));
			h.hintObj.renderer.material.color = Color.black;
		}
		GameObject.Find("key").GetComponent<HiddenObjects>().InvItem = Inventory_Items_t.Brush;
		GameObject.Find("cup").GetComponent<HiddenObjects>().Required = true;
		Game = Make("HOGame", Vector3.zero, typeof(HiddenObjectGame)).GetComponent<HiddenObjectGame>();
		Game.transform.parent = Level.transform; Game.objGUID = "hog";
		// The key row holds "-", and the first test expects the key's label to show its name "key"
		// in that case.
		Game.StringsCSV = Csv("ho", "key,en", "cup,Teacup", "key,-", "pen,Pen", "hat,Top hat");
		Game.SceneObjectController = new[] { set };
		// Both start at 3, one per listed item; the first test expects the saved remaining count
		// to fall 2, 1, 0 as items are found.
		Game.ObjectCount = Game.NumberRemaining = 3;
		Game.strikeThrough = Engine.CreatePrefab("Strike", typeof(MeshRenderer));
		Game.ActionOnWin = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_04 } };
		Game.MissedTapCount = missTaps;
		// A 20-unit box at z 5, behind the objects at z 0, so a tap that misses every object lands
		// on it.
		Game.SpamController = Box("backdrop", new Vector3(0, 0, 5), 20f, typeof(HotSpot)).GetComponent<HotSpot>();
		extra?.Invoke();
	}

	HiddenObjectItem Listed(int i) => Game.m_hiddenObjs[i];

	[Fact]
	public void J25_TappedItemsFlyToLabelsStruckThroughAndWin()
	{
		HOScene();
		// The names are read back because the game picks the listed items; only the cup is certain
		// to be among them.
		var listed = Enumerable.Range(0, 3).Select(i => Listed(i).name).ToArray();
		Assert.Contains("cup", listed);
		var shown = new Dictionary<string, string> { { "cup", "Teacup" }, { "key", "key" }, { "pen", "Pen" }, { "hat", "Top hat" } };
		for (int i = 0; i < 3; i++) Assert.Equal(shown[listed[i]], Listed(i).TextObj.GetComponent<SpriteText>().Text);
		// The saved list must match the shown order, which the reload test depends on to get the
		// same first item back.
		Assert.Equal(listed, GameSave.instance.GetChapterStringList(LevelName + "_list").Take(3));
		for (int i = 0; i < 3; i++)
		{
			var item = Listed(i);
			Tap(item.SceneObj.gameObject);
			// 1.5 s lets the tapped item finish its flight to the label before its state is
			// checked.
			Engine.Run(1.5f);
			Assert.True(item.ObjFound);
			Assert.False(item.SceneObj.renderer.enabled);
			Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1), item.TextObj.GetComponent<SpriteText>().color);
			var box = Utils.GetGameObjectBox(item.TextObj.gameObject);
			// The strike-through must be centred on the label's box horizontally.
			Assert.Equal((box.xMin + box.xMax) / 2, item.strikeThrough.transform.position.x, 0.01f);
			Assert.Equal(2 - i, GameSave.GetChapterInt(LevelName + "_Remaining"));
			// Comic_04 comes from ActionOnWin, so it must appear only after the third find (i ==
			// 2).
			Assert.Equal(i == 2, ChapterData.instance.HasState(States_t.Comic_04));
		}
		Assert.Equal(listed.Contains("key") ? 1 : 0, Inv.GetInventoryItemCount(Inventory_Items_t.Brush));
		// 300 is three finds at 100 each, the same per-find amount the two-player test expects.
		Assert.Equal(300, GameSave.GetChapterInt("chapterScore"));
		Assert.Empty(Engine.Errors);
	}

	static GameObject Mesh(string name) { var g = Make(name, Vector3.zero, typeof(MeshRenderer)); g.renderer.material.color = Color.white; return g; }

	/// <summary>
	/// Projects the object through the given camera and sends press and release on separate steps,
	/// so a tap can be aimed at the UI camera or the game camera.
	/// </summary>
	static void TapUI(Camera cam, GameObject go)
	{
		var p = cam.WorldToScreenPoint(go.transform.position);
		Input.SetPointer(0, p, true); Engine.Step();
		Input.SetPointer(0, p, false); Engine.Step();
	}

	// A label tap shows the item's shadow in the hint box for two seconds; three missed taps within two seconds raise the
	// spam blocker for one.
	[Fact]
	public void LabelTapShowsShadowAndMissesRaiseSpamBlocker()
	{
		HOScene(3);
		var shadow = Listed(1).SceneObj.hintObj;
		var hintBox = GameObject.Find("HintBox").GetComponent<ShowHide>();
		TapUI(UICam, Listed(1).TextObj.gameObject);
		Assert.True(hintBox.Visible);
		Assert.Equal(hintBox.transform.position, shadow.transform.position);
		Engine.Run(2f);
		Assert.False(hintBox.Visible);
		Assert.Equal(Vector3.zero, shadow.transform.localPosition);

		// (0, -1.5) is below every object (their boxes span y 0.5 to 1.5) and above the labels at
		// y -3, so the tap lands only on the backdrop.
		var miss = new GameObject("miss"); miss.transform.position = new Vector3(0, -1.5f, 0);
		// With MissedTapCount 3, two misses leave the blocker down and the third raises it; 1.1 s
		// later it has dropped again.
		TapUI(Cam, miss); TapUI(Cam, miss);
		Assert.False(Inv.SpamBlocker.Visible);
		TapUI(Cam, miss);
		Assert.True(Inv.SpamBlocker.Visible);
		Engine.Run(1.1f);
		Assert.False(Inv.SpamBlocker.Visible);
		Assert.Empty(Engine.Errors);
	}

	// Found items stay found when the level is loaded again; the map button shows how many are left.
	[Fact]
	public void SavedProgressRestoresFoundItemsAndMapCount()
	{
		System.Action map = () =>
		{
			SceneController.instance.MapBar = Inv.TextBar;
			var button = Make("MAP_BUTTON_" + LevelName, Vector3.zero, typeof(HO_MapButton));
			Make("badge", Vector3.zero, typeof(SpriteText)).transform.parent = button.transform;
		};
		HOScene(-1, map);
		string first = Listed(0).name;
		Tap(Listed(0).SceneObj.gameObject);
		Engine.Run(1.5f);
		// Three listed minus one found gives the badge "2".
		Assert.Equal("2", GameObject.Find("badge").GetComponent<SpriteText>().Text);

		Engine.RegisterScene("HOAgain", () => HOBuild(-1, map));
		Application.LoadLevel("HOAgain");
		Engine.Step(); Engine.Step();
		// The same first item after the reload shows the list came from the save rather than being
		// chosen again.
		Assert.Equal(first, Listed(0).name);
		Assert.True(Listed(0).ObjFound);
		Assert.False(Listed(0).SceneObj.renderer.enabled);
		Assert.NotNull(Listed(0).strikeThrough);
		Assert.False(Listed(1).ObjFound);
		Assert.Equal(2, Game.NumberRemaining);
		Assert.Empty(Engine.Errors);
	}

	// Two players share the scene, each tapping through a camera of their own; each find scores for the one who tapped
	// it, and the results panel shows when all are found, with each player's background and result.
	[Theory, InlineData(true), InlineData(false)]
	public void TwoPlayerFindsScoreForTheTapperAndShowResults(bool oneAhead)
	{
		Camera p2 = null;
		HOScene(-1, () =>
		{
			// Cam is renamed "Main Camera02" and p2, at the same spot, is "Main Camera01"; the
			// scores below tie taps through Cam to Score[0].
			SceneController.instance.Multiplayer = true;
			Cam.name = "Main Camera02";
			p2 = Make("Main Camera01", Cam.transform.position, typeof(Camera)).GetComponent<Camera>();
			UIManager.instance.uiCameras = new[] { new EZCameraSettings { camera = UICam }, new EZCameraSettings { camera = Cam }, new EZCameraSettings { camera = p2 } };
			Inv.MPResults = Make("Results", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			Inv.Score = new[] { Make("s1", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>(), Make("s2", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>() };
			Inv.Backgrounds = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
			Inv.Results = Enumerable.Range(0, 6).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
			Inv.BackgroundMeshes = new[] { Mesh("b1"), Mesh("b2") };
			Inv.ResultsMeshes = new[] { Mesh("r1"), Mesh("r2") };
		});
		// In the two-player game the required cup is expected to be left off the list.
		Assert.DoesNotContain("cup", Enumerable.Range(0, 3).Select(i => Listed(i).name));
		for (int i = 0; i < 3; i++)
		{
			var at = Cam.WorldToScreenPoint(Listed(i).SceneObj.transform.position);
			// Disabling Cam sends the tap to p2. With oneAhead, finds 0 and 1 go through Cam and
			// find 2 through p2, giving "200" and "100"; otherwise only find 0 goes through Cam,
			// giving "100" and "200".
			Cam.enabled = i < (oneAhead ? 2 : 1);
			Input.SetPointer(0, at, true); Engine.Step();
			Input.SetPointer(0, at, false); Engine.Step();
			Cam.enabled = true;
			Engine.Run(1.5f);
		}
		Assert.Equal(oneAhead ? "200" : "100", Inv.Score[0].Text);
		Assert.Equal(oneAhead ? "100" : "200", Inv.Score[1].Text);
		Assert.Equal(oneAhead, Game.Player1Score > Game.Player2Score);
		Assert.True(Inv.MPResults.Visible);
		// The winner's background is Backgrounds[1]; player n's result is Results[2 + n] on a loss, Results[4 + n] on a win.
		int w = oneAhead ? 0 : 1;
		Assert.Same(Inv.Backgrounds[1], Inv.BackgroundMeshes[w].renderer.sharedMaterial.mainTexture);
		Assert.Same(Inv.Backgrounds[0], Inv.BackgroundMeshes[1 - w].renderer.sharedMaterial.mainTexture);
		Assert.Same(Inv.Results[4 + w], Inv.ResultsMeshes[w].renderer.sharedMaterial.mainTexture);
		Assert.Same(Inv.Results[3 - w], Inv.ResultsMeshes[1 - w].renderer.sharedMaterial.mainTexture);
		Assert.Empty(Engine.Errors);
	}

	// A two-set game keeps the set it first chose, the first one too, on later loads.
	[Fact]
	public void TwoSetGameKeepsTheSetFirstChosen()
	{
		// Adds Set1 with three mugs and four more labels (label3 to label6, from i = 3 to 6), then
		// makes the game choose between two sets.
		System.Action two = () =>
		{
			var set = Make("Set1", Vector3.zero); set.transform.parent = Level.transform;
			for (int i = 0; i < 7; i++)
			{
				if (i < 3) Box("mug" + i, new Vector3(i, -2, 0), 1f, typeof(HiddenObjects)).transform.parent = set.transform;
				if (i > 2) Box("label" + i, new Vector3(97 + 3 * i, -3, 0), 1f, typeof(SpriteText), typeof(HiddenObjectText)).transform.parent = GameObject.Find("_TextObjects").transform;
			}
			Game.SceneObjectController = new[] { Game.SceneObjectController[0], set };
			Game.MultiObjectGame = true;
		};
		// The clock is moved on by a different amount before each load, and both loads must still
		// use set 0.
		Engine.Run(0.5f);
		HOScene(-1, two);
		Assert.Equal(0, Game.randomLevelNum);
		Engine.RegisterScene("HOAgain", () => HOBuild(-1, two));
		Engine.Run(0.37f);
		Application.LoadLevel("HOAgain"); Engine.Step(); Engine.Step();
		Assert.Equal(0, Game.randomLevelNum);
		Assert.Empty(Engine.Errors);
	}
}
