/*
 * Tests several mini-games. Each test builds its scene inside Chapter, starts the game with
 * SendMessage and drives it with simulated pointer input or direct messages. The tests then check
 * the won state, the chapter counters and that Engine.Errors stayed empty. Most are theories that
 * run twice: once played through and once through Skip(). Both runs must reach the same final
 * assertions, so skipping has to leave the game in the same state as winning it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGames2bTests : MiniGameTest2
{
	[Theory, InlineData(false), InlineData(true)]
	public void M20_EightStrokesSignTheContract(bool skip)
	{
		// Declared outside the Chapter lambda so the objects built there can still be asserted on
		// after the scene is built.
		L06_Signature sg = null; GameObject pen = null;
		Chapter(() =>
		{
			sg = Game<L06_Signature>(out var w);
			sg.mainPuzzleWindow = w; sg.sigHotSpot = Sh("SigHS", true); sg.penKiller = Sh("PenKiller");
			sg.puzzleSteps = Shs("Step", 8); sg.smallLetters = Shs("Small", 8);
			sg.redLetters = new CanvasTextureScript[8];
			for (int i = 0; i < 8; i++)
			{
				// Every red letter starts at (0,3,0); the test later expects the first one below
				// y=3 once play begins and back at exactly (0,3,0) after the eighth stroke.
				sg.redLetters[i] = Make("Red" + i, new Vector3(0, 3, 0), typeof(MeshRenderer), typeof(CanvasTextureScript)).GetComponent<CanvasTextureScript>();
				// Eight nodes one unit apart along x, from -4 for node 0 to 3 for node 7; each is
				// a tagged trigger so the dragged pen can hit it.
				var node = Sh("Node" + i, true, pos: new Vector3(i - 4, 0, 0));
				node.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				node.tag = "pen";
				var pn = node.gameObject.AddComponent<PenNode>(); pn.mainMiniGame = sg; pn.stepNum = i + 1;
				// Node i gets stepNum i+1 and is stored through reflection in the matching public
				// field nodesStep1 to nodesStep8, so node 0 belongs to step 1.
				typeof(L06_Signature).GetField("nodesStep" + (i + 1)).SetValue(sg, new[] { node });
			}
			// The pen sits below the nodes; pressing it starts a drag through the HotSpot click
			// action, and dropping it calls CheckNodeCount on the signature game.
			pen = Box("Pen", new Vector3(0, -3, 0), 0.5f, typeof(HotSpot), typeof(Dragger), typeof(L06_DraggerSwipingThing));
			pen.GetComponent<Dragger>().FixedZ = true;
			pen.GetComponent<HotSpot>().Type = POINTER_INFO.INPUT_EVENT.DRAG;
			pen.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = pen.GetComponent<Dragger>(), methodName = "StartDrag" };
			pen.GetComponent<Dragger>().ActionOnDrop = new ActionOnHelper { reflectTo = sg, methodName = "CheckNodeCount" };
		});
		sg.SendMessage("StartGame");
		Assert.True(sg.puzzleSteps[0].Visible && !sg.puzzleSteps[1].Visible);
		// A stroke: press the pen, draw it over the node (the pen is drawn the inventory's offset above the finger), lift.
		void Stroke(int node)
		{
			Input.SetPointer(0, ScreenOf(pen.transform.position), true); Engine.Step();
			var to = ScreenOf(GameObject.Find("Node" + node).transform.position) - new Vector3(0, InventoryController.instance.GetXOffset(), 0);
			// The pointer is first put 40 pixels off the target and then moved onto it, so the pen
			// travels onto the node during the drag.
			Input.SetPointer(0, to + new Vector3(0, 40, 0), true); Engine.Step();
			Input.SetPointer(0, to, true); Engine.Step();
			Input.SetPointer(0, to, false); Engine.Step();
			Engine.Run(0.8f);
		}
		if (skip) Skip();
		else
		{
			// A press and release on the pen without moving it is enough to move the game to step
			// 1.
			Input.SetPointer(0, ScreenOf(pen.transform.position), true); Engine.Step();
			Input.SetPointer(0, ScreenOf(pen.transform.position), false); Engine.Run(0.1f);
			Assert.True(sg.redLetters[0].transform.position.y < 3 && sg.currentPuzzleStep == 1);
			Engine.Run(0.8f);
			// Strokes go to nodes 0 through 7 in order, matching steps 1 through 8.
			for (int i = 0; i < 8; i++) Stroke(i);
			Assert.Equal(new Vector3(0, 3, 0), sg.redLetters[0].transform.position);
			Assert.False(sg.sigHotSpot.Visible);
		}
		// Both paths must end with all eight small letters shown, the pen killer shown, the puzzle
		// window closed and the game won.
		Assert.True(sg.smallLetters.All(l => l.Visible) && sg.penKiller.Visible && !sg.mainPuzzleWindow.Visible && sg.bWon);
		// The alreadySigned and sig chapter counters are each expected to be exactly 1 on either
		// path.
		Assert.Equal(1, Chapter("alreadySigned"));
		Assert.Equal(1, Chapter("sig"));
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M21_ThreePoolsAtSixTenthsWin(bool skip)
	{
		L06_Mixer_Puzzle mx = null; ShowHide win = null;
		Chapter(() =>
		{
			mx = Game<L06_Mixer_Puzzle>(out _);
			mx.ActionsOnWin = Act(out win);
			mx.redPool = Make("Red", Vector3.zero); mx.bluePool = Make("Blue", Vector3.zero); mx.greenPool = Make("Green", Vector3.zero);
			mx.entirePuzzle = Make("Scale", Vector3.zero);
			// Sums of six tenths are reachable per pool: red 0.2 + 0.4, blue 0.6 from bottle 1
			// alone, green 0.6 from its single bottle.
			mx.redBottlePercent = new[] { 0.2f, 0.4f }; mx.blueBottlePercent = new[] { 0.3f, 0.6f }; mx.greenBottlePercent = new[] { 0.6f };
			mx.redBottle = Shs("RedBottle", 2); mx.blueBottle = Shs("BlueBottle", 2); mx.greenBottle = Shs("GreenBottle", 1);
			// Only blue bottle 0 has a GiveInventory; bottle 1's entry is null.
			mx.blueBottlesGive = new[] { Make("GiveBlue0", Vector3.zero, typeof(GiveInventory)).GetComponent<GiveInventory>(), null };
			// Blue bottle 0 is an inventory item (the brush stands in) with a slot to go to.
			mx.blueBottlesGive[0].itemGive = new[] { Inventory_Items_t.Brush };
			var def = Make("Brush", Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider), typeof(InventoryItem));
			def.GetComponent<InventoryItem>().Item = Inventory_Items_t.Brush; def.transform.parent = Make("InventoryItems", Vector3.zero).transform;
			// A single inventory slot gives the returned bottle a place to go.
			GameObject.Find("InventoryController").GetComponent<InventoryController>().InventoryPositions = new[] { Make("Slot0", Vector3.zero) };
			mx.removeSingleBottles = new RemoveInventory[5];
			mx.removeSingleBottles[4] = Make("RemoveLast", Vector3.zero, typeof(RemoveInventory)).GetComponent<RemoveInventory>();
		});
		mx.SendMessage("StartMinigame");
		if (skip) Skip();
		else
		{
			// Bottle 0 placed and taken back is in the inventory again; placed once more (the drop takes it), it is not given back.
			var inv = InventoryController.instance;
			mx.SendMessage("AddBlueBottle", (object)0); mx.SendMessage("ReturnBlueBottle", (object)0);
			Assert.Equal(1, inv.GetInventoryItemCount(Inventory_Items_t.Brush));
			// Cleared by hand so the next placement starts with the item absent.
			inv.RemoveFromInventory(Inventory_Items_t.Brush, false);
			mx.SendMessage("AddBlueBottle", (object)0); mx.SendMessage("AddRedBottle", (object)0);
			// At this point red holds 0.6 and green 0.6, but blue holds only bottle 0's 0.3, so no
			// win is expected yet.
			Assert.False(inv.HasInventoryItem(Inventory_Items_t.Brush)); mx.SendMessage("AddRedBottle", 1); mx.SendMessage("AddGreenBottle", (object)0);
			Engine.Run(1f);
			Assert.False(win.Visible);
			// A red total of 0.6 shows as an x scale of 0.66 on the red pool.
			Assert.Equal(0.66f, mx.redPool.transform.localScale.x, 3);
			// Placing blue bottle 1 shows it and hides bottle 0, so blue moves from 0.3 to 0.6 and
			// all three pools reach six tenths.
			mx.SendMessage("AddBlueBottle", 1);
			Assert.True(mx.blueBottle[1].Visible && !mx.blueBottle[0].Visible);
			Engine.Run(0.6f);
		}
		Assert.True(win.Visible && mx.bWon);
		Assert.Equal(1, Chapter("DontDoThat"));
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M23_EverySnapDraggerPlacedWins(bool skip)
	{
		L06_DraggerManager dm = null; ShowHide win = null;
		Chapter(() =>
		{
			dm = Game<L06_DraggerManager>(out _);
			dm.whenPuzzleDone = Act(out win);
			dm.puzzlePieces = new L06_SnappyDraggerPuzzle[3];
			for (int i = 0; i < 3; i++)
			{
				// Three slots at x=3 in rows y=-3, 0 and 3, each two units wide and snapping to
				// itself.
				var slot = Box("Slot" + i, new Vector3(3, i * 3 - 3, 0), 2f, typeof(SnappingHotSpot)).GetComponent<SnappingHotSpot>();
				slot.SnapTo = slot.gameObject;
				// Each piece starts at x=-3 in the same row as its slot.
				var p = dm.puzzlePieces[i] = Box("Piece" + i, new Vector3(-3, i * 3 - 3, 0), 1f, typeof(HotSpot), typeof(L06_SnappyDraggerPuzzle)).GetComponent<L06_SnappyDraggerPuzzle>();
				p.GetComponent<HotSpot>().Type = POINTER_INFO.INPUT_EVENT.DRAG;
				p.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = p, methodName = "StartDrag" };
				p.HotSpots = new[] { slot.gameObject };
				p.ActionOnDrop = new ActionOnHelper { reflectTo = p, methodName = "CheckHotSpot" };
				// Each piece reports to the manager through IsItDone, which is expected to declare
				// the win only once every piece is placed.
				p.doStuff = new ActionOnHelper { reflectTo = dm, methodName = "IsItDone" };
			}
		});
		dm.SendMessage("InitMinigame");
		if (skip) Skip();
		else
		{
			// Pieces 0 and 1 are dropped 1.3 units below their slot centres, and piece 1 is then
			// expected to be spent and locked.
			for (int i = 0; i < 2; i++) Drag(new Vector3(-3, i * 3 - 3, 0), new Vector3(3, i * 3 - 4.3f, 0), 20);
			Assert.True(dm.puzzlePieces[1].imSpent && dm.puzzlePieces[1].Locked);
			Assert.False(win.Visible || dm.bWon);
			// Piece 2 goes last: row y=3, dropped at 1.7.
			Drag(new Vector3(-3, 3, 0), new Vector3(3, 1.7f, 0), 20);
		}
		Assert.True(win.Visible && dm.bWon);
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M24_SwappingTilesIntoPlaceWins(bool skip)
	{
		// A fixed seed makes the tile shuffle the same on every run.
		Random.seed = 7;
		L07_Flashback fb = null; ShowHide win = null;
		Chapter(() =>
		{
			Cam.orthographicSize = 400; Cam.transform.position = new Vector3(0, 0, -1000);
			fb = Game<L07_Flashback>(out _);
			fb.ActionsOnWin = Act(out win);
			fb.Tiles = new L07_FBObjects[12]; fb.TilePositions = new GameObject[12];
			for (int i = 0; i < 12; i++)
			{
				// A 4 by 3 grid: column i%4 gives x of -330, -110, 110 or 330, and row i/4 gives y
				// of 200, 0 or -200; for example, tile 5 is at (-110, 0).
				var at = new Vector3(i % 4 * 220 - 330, 200 - i / 4 * 200, -35);
				fb.TilePositions[i] = Make("Pos" + i, at);
				fb.Tiles[i] = Box("Tile" + i, at, 1f, typeof(L07_FBObjects)).GetComponent<L07_FBObjects>();
				fb.Tiles[i].transform.localScale = new Vector3(200, 180, 1);
			}
		});
		// At least one tile must start away from its home, so the game really shuffled.
		Assert.Contains(fb.Tiles, t => t.transform.position != fb.TilePositions[System.Array.IndexOf(fb.Tiles, t)].transform.position);
		if (skip) Skip();
		else
			for (int i = 0; i < 12; i++)
			{
				Vector3 home = fb.TilePositions[i].transform.position;
				if (fb.Tiles[i].transform.position == home) continue;
				Assert.False(win.Visible);
				// Tapping a misplaced tile and then its home is expected to move that tile home;
				// the win must not appear before the last such move.
				Tap(fb.Tiles[i].transform.position); Engine.Run(0.3f);
				Tap(home); Engine.Run(0.3f);
				Assert.Equal(home, fb.Tiles[i].transform.position);
			}
		Assert.True(win.Visible && fb.bWon);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Builds the typing game used by both M26 tests: three passwords that are all "bike", tryCount
	/// 2, and one key for each letter of "frankiebz".
	/// </summary>
	L07_Typing Typing(out ShowHide win)
	{
		L07_Typing tp = null; ShowHide w = null;
		Chapter(() =>
		{
			tp = Game<L07_Typing>(out _);
			tp.passwords = new[] { "bike", "bike", "bike" }; tp.tryCount = 2;
			tp.ActionsOnWin = Act(out w);
			tp.theTypeWriter = Make("TypeWriter", Vector3.zero, typeof(TypeWriter)).GetComponent<TypeWriter>();
			tp.theTypeWriter.singleLetterOnly = true;
			tp.displayPass = Make("Pass", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
			tp.displayFail = Make("Fail", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
			tp.textScreen = Sh("TextScreen"); tp.searchTextHeader = Sh("Search"); tp.passwordTextHeader = Sh("PassHeader", true);
			tp.GameTutScreen = Make("GameTut", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();
			tp.SearchTutScreen = Make("SearchTut", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();
			string keys = "frankiebz";
			for (int i = 0; i < keys.Length; i++)
			{
				// Each key object is named by its single letter, which is how the typing tests
				// find it with GameObject.Find.
				var k = Box(keys[i].ToString(), new Vector3(i - 4, 0, 0), 0.9f, typeof(TypeWriterKeys)).GetComponent<TypeWriterKeys>();
				k.TheTypeWriter = tp.theTypeWriter;
				k.ActionsOnClick = new ActionOnHelper { reflectTo = tp, methodName = "GetLetter" };
			}
		});
		win = w;
		return tp;
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M26_GuessThePasswordThenTypeIt(bool skip)
	{
		var tp = Typing(out var win);
		tp.SendMessage("BeginGame");
		// "bike" starts as four stars.
		Assert.Equal("****", tp.displayPass.Text);
		void Type(string s) { foreach (char c in s) Tap(GameObject.Find(c.ToString())); }
		if (skip) Skip();
		else
		{
			// After "zz" the fail display is still empty; after the next "z" it reads "z", while b
			// and k are revealed in place.
			Type("zz");
			Assert.Equal("", tp.displayFail.Text);
			Type("bkz");
			Assert.Equal("b*k*", tp.displayPass.Text);
			Assert.Equal("z", tp.displayFail.Text);
			// "ie" completes "bike"; the headers switch from password to search.
			Type("ie");
			Assert.True(tp.searchTextHeader.Visible && !tp.passwordTextHeader.Visible);
			Type("frankie");
		}
		Assert.True(win.Visible && tp.textScreen.Visible && tp.bWon);
		// The a11 achievement is recorded only on the skip path.
		Assert.Equal(skip, GameCircle.AchievementProgress.ContainsKey("a11"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M28_ThePaintingShakesInPlaceAndKeepsShakingOnReload()
	{
		L09_PaintingShake ps = null;
		Chapter(() => ps = Make("Painting", new Vector3(1, 2, 0), typeof(MeshRenderer), typeof(L09_PaintingShake)).GetComponent<L09_PaintingShake>());
		Engine.Run(0.5f);
		// Without a Shake message the painting stays at its start position.
		Assert.Equal(new Vector3(1, 2, 0), ps.transform.position);
		ps.SendMessage("Shake");
		Assert.Equal(1, Chapter("paintingShake"));
		float maxX = 0;
		// Over 120 frames the painting moves only along x; y stays exactly 2.
		for (int i = 0; i < 120; i++) { Engine.Step(); maxX = Mathf.Max(maxX, Mathf.Abs(ps.transform.position.x - 1)); Assert.Equal(2, ps.transform.position.y); }
		// The peak sideways offset must show real movement but stay under 3 units.
		Assert.InRange(maxX, 0.01f, 3f);
		// A new instance created after the shake starts shaking on its first frame.
		var again = Make("Painting2", Vector3.zero, typeof(MeshRenderer)).AddComponent<L09_PaintingShake>();
		Engine.Step();
		Assert.True(again.startShakin);
		ps.SendMessage("HideStupid");
		Assert.False(ps.renderer.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M26_SpaceForfeitsTheGuessAndClearsTheTypingAndFatsoOpens()
	{
		var tp = Typing(out var win);
		tp.SendMessage("BeginGame");
		// Feeds a key to the typewriter directly and then asks the game to read it, bypassing the
		// key hotspots.
		void Key(string k) { tp.theTypeWriter.inputCharacter(k); tp.SendMessage("GetLetter"); }
		// Space after a wrong letter leaves the password display at four stars.
		Key("b"); Key("Space");
		Assert.Equal("****", tp.displayPass.Text);
		foreach (char c in "bike") Key(c.ToString());
		// After "bike" has been typed, "f" followed by Space clears the password display
		// completely.
		Key("f"); Key("Space");
		Assert.Equal("", tp.displayPass.Text);
		foreach (char c in "fatso") Key(c.ToString());
		Assert.True(win.Visible && tp.bWon);
		// This path records no achievements at all.
		Assert.Empty(GameCircle.AchievementProgress);
	}

	[Fact]
	public void M22_TheHoleCountSurvivesAReloadAndFiresOnlyOnTheLastHole()
	{
		L06_Lights_Out a = null, b = null; ShowHide done = null;
		Chapter(() => a = Make("Holes", Vector3.zero, typeof(L06_Lights_Out)).GetComponent<L06_Lights_Out>());
		// Two holes are fixed on the first instance before the reload.
		a.SendMessage("FixedHole"); a.SendMessage("FixedHole");
		Engine.Build(() =>
		{
			b = Make("HolesReloaded", Vector3.zero, typeof(L06_Lights_Out)).GetComponent<L06_Lights_Out>();
			// Sharing the first instance's GUID means the second instance starts from the saved
			// count of two out of three.
			b.objGUID = a.objGUID; b.numberOfThings = 3; b.whenHolesAreFixed = Act(out done);
		});
		Engine.Step();
		// The third hole reaches numberOfThings and fires the action.
		b.SendMessage("FixedHole");
		Assert.True(done.Visible);
		done.Hide();
		// A fourth hole must not fire it again.
		b.SendMessage("FixedHole");
		Assert.False(done.Visible);
		Assert.Empty(Engine.Errors);
	}
}
