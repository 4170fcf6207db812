/*
 * Plays mini-games through their input paths and asserts on the visible result, the saved value or
 * the win. Each test builds a scene inside Engine.Build, steps or runs the engine so the
 * components start, sends the game its start message where it has one, and then feeds taps, drags,
 * dial sweeps or object moves. After each input it checks shown panels, fields and texts. The
 * local helpers Gear, DragTo, Sweep, MoveOnto and Pipes build pieces or turn a gesture into
 * pointer frames. Every test ends by requiring that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;


// Mini-games, part 3 (M29-M40): each played from the player's moves to its win, and through its Skip.
public class MiniGame3Tests : MiniGameTest3
{
	[Fact]
	public void M35_SunMoonRotatorWinsWhenAllThreeCirclesReachStepSix()
	{
		// The three circles are eight-step turners. The door is asserted hidden before each of the
		// eighteen taps, so the win can only come from the very last one.
		L15_Sun_Moon_Rotator game = null; ShowHide door = null;
		Engine.Build(() =>
		{
			game = Frame<L15_Sun_Moon_Rotator>();
			door = Make("Door", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.ActionsOnWin = new ActionOnHelper { ShowObjects = new[] { door } };
			game.Circle = new[] { Turner(game, "Sun", new Vector3(-2, 0, 0), 8), Turner(game, "Moon", Vector3.zero, 8), Turner(game, "Stars", new Vector3(2, 0, 0), 8) };
		});
		Engine.Step();
		game.SendMessage("StartGame");
		Owner.Show(false);
		// Each round taps every circle once, so after six rounds all three sit at step six.
		for (int i = 0; i < 6; i++) foreach (var c in game.Circle) { Assert.False(door.Visible); Tap(c.gameObject); }
		Assert.True(door.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M39_BombRotatorWinsWithAllTilesAtStepFourAndSkips()
	{
		L17_Bomb_Rotator game = null; ShowHide defused = null;
		Engine.Build(() =>
		{
			game = Frame<L17_Bomb_Rotator>();
			defused = Make("Defused", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.ActionsOnWin = new ActionOnHelper { ShowObjects = new[] { defused } };
			// Twenty-five four-step tiles on a 5 by 5 grid. Tile i sits at x = i % 5 - 2 and y = i
			// / 5 - 2. For example, tile 7 lands at (0, -1).
			game.tilePieces = new Rotator[25];
			for (int i = 0; i < 25; i++) game.tilePieces[i] = Turner(game, "Tile" + i, new Vector3(i % 5 - 2, i / 5 - 2, 0), 4);
		});
		Engine.Step();
		game.SendMessage("StartRotatorGame");
		Owner.Show(false);
		// Four full passes bring every tile round to step four, and the test checks the win only
		// after the last pass.
		for (int turn = 0; turn < 4; turn++) foreach (var t in game.tilePieces) Tap(t.gameObject);
		Assert.True(defused.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M38_BombClockMatchesEachNumeralPairWithAllHands()
	{
		L17_Bomb_Clock game = null; ShowHide open = null;
		GameObject[] hands = null;
		Engine.Build(() =>
		{
			game = Frame<L17_Bomb_Clock>();
			open = Make("Open", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.winCondition = new ActionOnHelper { ShowObjects = new[] { open } };
			// Numeral i sits at (4i, 2) with its roman partner below at (4i, -2). A pair is told
			// apart by its x: 0, 4, 8 or 12.
			game.glow = Box("Glow", new Vector3(0, 0, 5));
			game.numerals = new GameObject[4]; game.romanNumerals = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				game.numerals[i] = Box("N" + i, new Vector3(i * 4, 2, 0));
				game.romanNumerals[i] = Box("R" + i, new Vector3(i * 4, -2, 0));
			}
			// Both hands start at x 20, past every numeral, so they touch nothing until they are
			// moved.
			hands = new[] { Box("Hand0", new Vector3(20, 0, 0)), Box("Hand1", new Vector3(20, 0, 0)) };
			game.hands = hands;
		});
		Engine.Step();
		game.SendMessage("BeginGame");
		Owner.Show(false);
		// A hand long enough to cross both rings: on pair 0 alone, with the other hand on nothing, it completes nothing.
		void Long(GameObject h, float x) { h.GetComponent<BoxCollider>().size = new Vector3(1, 4.5f, 1); h.transform.position = new Vector3(x, 0, 0); }
		// The long collider spans y -2.25 to 2.25 around y 0, so it covers numeral 0 and roman
		// numeral 0 at once. The test expects that this alone does not count as a match.
		Long(hands[0], 0);
		game.SendMessage("CheckHands");
		Assert.False(game.numerals[0] == null);
		// Back to a unit box so that later each hand covers only the one numeral it is placed on.
		hands[0].GetComponent<BoxCollider>().size = Vector3.one;
		// Pairs are matched out of order (2, 0, 1). For each pair, hand 0 first rests on numeral n
		// while hand 1 rests on a numeral eight units to the right. For n = 2 that is x 16, which
		// holds no numeral. The numeral must survive that check, and then hand 1 moves onto roman
		// numeral n.
		foreach (int n in new[] { 2, 0, 1 })
		{
			hands[0].transform.position = new Vector3(n * 4, 2, 0);
			hands[1].transform.position = new Vector3(n * 4 + 8, 2, 0);
			game.SendMessage("CheckHands");
			Assert.NotNull(game.numerals[n]);
			hands[1].transform.position = new Vector3(n * 4, -2, 0);
			game.SendMessage("CheckHands");
		}
		// Both long hands on pair 3 complete it.
		Long(hands[0], 12); Long(hands[1], 12);
		game.SendMessage("CheckHands");
		// Counts every transform in the scene named "Glow(Clone)"; the test expects eight once all
		// four pairs are done.
		Assert.Equal(8, System.Array.FindAll(GameObject.FindObjectsOfType(typeof(Transform)), t => t.name == "Glow(Clone)").Length);
		Assert.True(game.numerals[2] == null);
		Assert.True(open.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M36_ElevatorBoardPlaysItsThreeRoundsToTheWin(bool skip)
	{
		L16_Elevator game = null; ShowHide lift = null; SpriteText task = null;
		Engine.Build(() =>
		{
			game = Frame<L16_Elevator>();
			// The CSV gives the three objective keys their texts. The cut-scene sequence starts
			// with NONE, so the first text shown is the one for L00_task_01.
			ChapterData.instance.ChapterCinemaCSV = Csv("cinema", "key,text", "L00_task_01,Cover the board", "L00_task_02,Match the pieces", "L00_task_03,Light them all");
			Inv.taskBlink = Make("Blink", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			task = Make("Task", Vector3.zero, typeof(MeshRenderer), typeof(SpriteText)).GetComponent<SpriteText>();
			Make("TaskManager", Vector3.zero, typeof(TaskManager)).GetComponent<TaskManager>().textObject = task;
			game.objective = Make("Objective", Vector3.zero, typeof(ShowHide), typeof(CutScene)).GetComponent<CutScene>();
			game.objective.ShowAtStart = false;
			game.objective.CurrentSequence = new[] { CinemaSquences_t.NONE, CinemaSquences_t.L00_task_01, CinemaSquences_t.L00_task_02, CinemaSquences_t.L00_task_03 };
			lift = Make("Lift", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.winCondition = new ActionOnHelper { ShowObjects = new[] { lift } };
			game.beginGameHS = Box("Begin", new Vector3(4, 4, 0));
			game.buttons = new GameObject[25];
			// Button i sits at x = (i % 5) * 1.2 - 2.4 and y = 2.4 - (i / 5) * 1.2. Button 0 is
			// top left at (-2.4, 2.4), and button 12 is the centre at (0, 0). Each button is
			// parented to the game.
			for (int i = 0; i < 25; i++) { game.buttons[i] = Box("B" + i, new Vector3(i % 5 * 1.2f - 2.4f, 2.4f - i / 5 * 1.2f, 0), 1, typeof(HotSpot)); game.buttons[i].transform.parent = game.transform; }
			game.kingPieces = new[] { Make("K0", Vector3.zero), Make("K1", Vector3.zero), Make("K2", Vector3.zero) };
			game.chessPieces = new GameObject[24];
			// The 24 chess pieces start far off the board at y 50.
			for (int i = 0; i < 24; i++) game.chessPieces[i] = Box("C" + i, new Vector3(0, 50, 0));
		});
		// Fixes the random seed before the first frame, so the shuffle read back through
		// buttonToChess is the same on every run.
		UnityEngine.Random.seed = 3;
		Engine.Step();
		game.SendMessage("BeginGame");
		Owner.Show(false);
		// Gives the objective time to show, so the task manager holds the first task text before
		// any tap.
		Engine.Run(1.5f);
		Assert.Equal("Cover the board", task.Text);
		if (skip)
		{
			TapSkip();
			Assert.True(lift.Visible && Won(game));
			return;
		}
		// Two taps finish round 0. King piece 2 is then expected at button 3's position moved ten
		// units along -z.
		Tap(game.buttons[1]); Tap(game.buttons[3]);
		Assert.Equal(1, game.round);
		Assert.Equal(game.buttons[3].transform.position - Vector3.forward * 10, game.kingPieces[2].transform.position);
		// Chess pieces are matched in pairs 0 and 1, 2 and 3, up to 22 and 23. Each piece is found
		// by its index in buttonToChess. When that first index is 12, the centre button, the last
		// index holding the piece is tapped instead.
		for (int pair = 0; pair < 12; pair++)
			foreach (int c in new[] { 2 * pair, 2 * pair + 1 })
				Tap(game.buttons[System.Array.IndexOf(game.buttonToChess, c, 0) == 12 ? System.Array.LastIndexOf(game.buttonToChess, c) : System.Array.IndexOf(game.buttonToChess, c)]);
		Assert.Equal(2, game.round);
		// In round 2 the first tap on button 0 hides button 5's renderer (the button just below
		// it) without winning. The second tap on button 0 wins.
		Tap(game.buttons[0]);
		Assert.False(game.buttons[5].renderer.enabled);
		Assert.False(lift.Visible);
		Tap(game.buttons[0]);
		Assert.True(lift.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	// A gear the player drags by its hotspot (the prefab wires the press to Dragger.StartDrag).
	GearPiece Gear(Vector3 pos, Transform pivot, int auto = 0)
	{
		var go = Box("Gear", pos, 45, typeof(HotSpot), typeof(Dragger), typeof(GearPiece));
		go.GetComponent<HotSpot>().Type = POINTER_INFO.INPUT_EVENT.DRAG;
		go.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = go.GetComponent<Dragger>(), methodName = "StartDrag" };
		// With DropBackOnFail off, the piece stays wherever it is dropped unless the game itself
		// moves it.
		go.GetComponent<Dragger>().DropBackOnFail = false;
		var g = go.GetComponent<GearPiece>();
		g.winningPiece = pivot; g.autoRotationDirection = auto;
		return g;
	}

	void DragTo(GameObject go, Vector3 world)
	{
		// Both points are taken in screen space. The target's y is lowered by Inv.GetXOffset()
		// before use.
		var from = Cam.WorldToScreenPoint(go.transform.position);
		var to = Cam.WorldToScreenPoint(world) - new Vector3(0, Inv.GetXOffset(), 0);
		// A press, four evenly spaced moves at quarters of the way, and a release. Each is one
		// frame, so one drag takes six frames and ends exactly on the target.
		Input.SetPointer(0, from, true); Engine.Step();
		for (int i = 1; i <= 4; i++) { Input.SetPointer(0, Vector3.Lerp(from, to, i / 4f), true); Engine.Step(); }
		Input.SetPointer(0, to, false); Engine.Step();
	}

	[Fact]
	public void M29_GearsDraggedOntoTheirPivotsTurnTogetherAndWin()
	{
		DraggerManager game = null; ShowHide done = null;
		Engine.Build(() =>
		{
			game = Frame<DraggerManager>(typeof(ShowHide));
			game.GetComponent<ShowHide>().Visible = true;
			Cam.orthographicSize = 100;
			done = Make("Done", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.whenPuzzleDone = new ActionOnHelper { ShowObjects = new[] { done } };
			// Pivots lie at x -40, 0 and 40 on y 0. The driver gear starts at (-80, 0). Gears 1 to
			// 3 start at (-60, -60), (0, -60) and (60, -60), and gear k + 1 belongs to pivot k.
			game.validPivots = new[] { Make("P0", new Vector3(-40, 0, 0)), Make("P1", Vector3.zero), Make("P2", new Vector3(40, 0, 0)) };
			game.gearPieces = new[] { Gear(new Vector3(-80, 0, 0), null, 1) }
				.Concat(game.validPivots.Select((p, i) => Gear(new Vector3(i * 60 - 60, -60, 0), p.transform))).ToArray();
		});
		Engine.Run(0.5f);
		var g = game.gearPieces;
		// Gear 2's pivot is at the origin, so a drop at (30, 40) misses it. The gear does not
		// attach and, after 0.6 s, is back within 0.01 of its start at (0, -60).
		DragTo(g[2].gameObject, new Vector3(30, 40, 0));
		Assert.False(g[2].attached);
		Engine.Run(0.6f);
		Assert.True(Vector3.Distance(new Vector3(0, -60, 0), g[2].transform.position) < 0.01f);
		// Dropped five units off pivot 0, gear 1 snaps exactly onto (-40, 0, 0) and starts
		// turning.
		DragTo(g[1].gameObject, new Vector3(-35, 5, 0));
		Assert.True(new Vector3(-40, 0, 0) == g[1].transform.position);
		Assert.True(g[1].rotating);
		// Gear 2 seated on the middle pivot still leaves pivot 2 empty, so the puzzle must not
		// finish yet.
		DragTo(g[2].gameObject, new Vector3(5, 5, 0));
		Assert.False(done.Visible);
		// Filling the last pivot starts gear 3 turning and finishes the puzzle in the same drag.
		DragTo(g[3].gameObject, new Vector3(45, 5, 0));
		Assert.True(g[3].rotating);
		Assert.True(done.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M34_AlleyGearChainTurnsOnceEveryPointHoldsAPiece()
	{
		L14_DraggerManager game = null; ShowHide done = null;
		Engine.Build(() =>
		{
			Chapter();
			Cam.orthographicSize = 100;
			game = Make("Alley", Vector3.zero, typeof(L14_DraggerManager)).GetComponent<L14_DraggerManager>();
			done = Make("Done", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.whenPuzzleDone = new ActionOnHelper { ShowObjects = new[] { done } };
			// Two points at x -40 and 0 on y 0.
			game.validPoints = new[] { Make("P0", new Vector3(-40, 0, 0)), Make("P1", new Vector3(0, 0, 0)) };
			// Pieces start at x -80, -60 and 60. Only the one at -80 sits on y 0 and has
			// autoRotation on; the other two wait at y -60. Each drop is reported to the game's
			// OnDrop.
			game.otherPieces = new[] { -80, -60, 60 }.Select(x =>
			{
				var go = Box("Piece", new Vector3(x, x == -80 ? 0 : -60, 0), 45, typeof(HotSpot), typeof(Dragger), typeof(L14_Construction_Site_Alley));
				go.GetComponent<HotSpot>().Type = POINTER_INFO.INPUT_EVENT.DRAG;
				go.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = go.GetComponent<Dragger>(), methodName = "StartDrag" };
				go.GetComponent<Dragger>().DropBackOnFail = false;
				go.GetComponent<Dragger>().ActionOnDrop = new ActionOnHelper { reflectTo = game, methodName = "OnDrop" };
				var p = go.GetComponent<L14_Construction_Site_Alley>();
				p.autoRotation = x == -80;
				return p;
			}).ToArray();
		});
		Engine.Step();
		var pieces = game.otherPieces;
		// Piece 1 on the first point turns, but the second point is still empty, so the puzzle is
		// not done.
		DragTo(pieces[1].gameObject, new Vector3(-35, 5, 0));
		Assert.True(pieces[1].rotating);
		Assert.False(done.Visible);
		DragTo(pieces[2].gameObject, new Vector3(5, 5, 0));
		Assert.True(pieces[2].rotating);
		Assert.True(done.Visible);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M30_MismatchCounterSavesProgressAndClearsWhenAllAreFound()
	{
		L10_Item_Count count = null;
		// The scene is built twice through this closure, once fresh and once after a reset with a
		// stored count. This shows the counter resumes from what was saved.
		System.Action build = () => Engine.Build(() =>
		{
			Chapter();
			Inv.ObjectiveText = Make("Objective", Vector3.zero, typeof(MeshRenderer), typeof(SpriteText)).GetComponent<SpriteText>();
			count = Make("Compare", Vector3.zero, typeof(L10_Item_Count)).GetComponent<L10_Item_Count>();
			count.totalItems = 2;
			count.showThisStupidThingToo = Make("Panel", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			var diff = Box("Mismatch", Vector3.zero, 1, typeof(HotSpot));
			// A single mismatch hotspot at the origin. Every tap on it calls ChangeItemsRemaining.
			diff.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = count, methodName = "ChangeItemsRemaining" };
		});
		build();
		Engine.Run(0.5f);
		Assert.Equal("0 of 2 mismatches are found", Inv.ObjectiveText.Text);
		Tap(Vector3.zero);
		Assert.Equal("1 of 2 mismatches are found", Inv.ObjectiveText.Text);
		// The reset drops the scene. The stored value 1 under "_DefaultCh11compareItems" is then
		// what the second build has to start from.
		Engine.Reset();
		PlayerPrefs.SetInt("_DefaultCh11compareItems", 1);
		build();
		Engine.Run(0.5f);
		Assert.Equal(1, count.itemsFound);
		Assert.Equal("1 of 2 mismatches are found", Inv.ObjectiveText.Text);
		// The second find reaches totalItems (2). The objective text is cleared, and the chapter
		// value "compareItems" reads back as 2.
		Tap(Vector3.zero);
		Assert.Equal("", Inv.ObjectiveText.Text);
		Assert.Equal(2, GameSave.GetChapterInt("compareItems"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M40_DressUpAddsTheWornStateAndTheGuardSeesTheDisguise()
	{
		ScreenToDressup screen = null; ShowHide item = null, right = null, worn = null, old = null;
		Engine.Build(() =>
		{
			Chapter();
			screen = Make("Dressup", new Vector3(0, 20, 0), typeof(ShowHide), typeof(ScreenToDressup)).GetComponent<ScreenToDressup>();
			// The screen and the item are shown and hidden with Positional set to false.
			screen.GetComponent<ShowHide>().Positional = false;
			item = Box("Hat", new Vector3(-2, 0, 0), 1, typeof(ShowHide), typeof(ScreenToDressupItem)).GetComponent<ShowHide>();
			item.Visible = true; item.Positional = false;
			item.transform.parent = Level.transform;
			ShowHide Panel(string n) => Make(n, Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			right = Panel("HatRight"); worn = Panel("HatWorn"); old = Panel("OldCoat"); old.Visible = true;
			screen.Items = new[] { Dressup_Items_t.NONE };
			screen.RightSideItem = new[] { right }; screen.DressupItem = new[] { worn }; screen.HideItems = new[] { old };
			screen.DressedStates = new[] { States_t.Comic_03 };
			Box("Wear", new Vector3(2, 0, 0), 1, typeof(HotSpot)).GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = screen, methodName = "DressUp" };
			Box("Close", new Vector3(2, 2, 0), 1, typeof(HotSpot)).GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = screen, methodName = "CloseWindow" };
		});
		Engine.Step();
		// Tapping the hat hides it from the level and opens the dress-up screen with its
		// right-side panel.
		Tap(item.gameObject);
		Assert.False(item.Visible);
		Assert.True(screen.GetComponent<ShowHide>().Visible && right.Visible);
		// The Wear hotspot at (2, 0) shows the worn panel, hides the old coat and adds Comic_03 to
		// the chapter states.
		Tap(new Vector3(2, 0, 0));
		Assert.True(worn.Visible);
		Assert.False(old.Visible);
		Assert.True(ChapterData.instance.HasState(States_t.Comic_03));
		Tap(new Vector3(2, 2, 0));
		Assert.False(screen.GetComponent<ShowHide>().Visible || right.Visible);

		ShowHide[] arms = null;
		// The second build adds a guard to the same scene, so the Comic_03 state added above is
		// already present when the guard starts.
		Engine.Build(() =>
		{
			var guard = Make("Guard", Vector3.zero, typeof(GuardChecker)).GetComponent<GuardChecker>();
			guard.WearableStates = new[] { States_t.Comic_03 };
			arms = new[] { "Bare0", "Bare1", "Armored0", "Armored1" }.Select(n => Make(n, Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>()).ToArray();
			guard.GuardArms = arms;
			guard.PlayerPrefName = "guardFooled";
			guard.Guards = new[] { "G0", "G1" }.Select(n => Make(n, Vector3.zero, typeof(StateMachineHotSpot)).GetComponent<StateMachineHotSpot>()).ToArray();
			guard.Guards[1].scene_item = (Scene_Items_t)5;
		});
		Engine.Step();
		// Arms 2 and 3 shown and arm 0 hidden is the guard's response to a worn state. The guard
		// also stores 1 under its PlayerPrefName.
		Assert.True(arms[2].Visible && arms[3].Visible && !arms[0].Visible);
		Assert.Equal(1, PlayerPrefs.GetInt("guardFooled"));
		Assert.Equal("It is a brush", Heads.Text);
		Assert.Empty(Engine.Errors);
	}

	// The crossword's keyboard (each key named by the letter it types, "&" the backspace, its tap wired to GetLetter)
	// and a button per word that makes it the active one.
	[Fact]
	public void M31_CrosswordWinsOnTheKeyThatCompletesTheSixthWord()
	{
		L11_Crossword game = null; ShowHide solved = null;
		// Word i is entered after tapping the select button named select[i], which calls that name
		// plus "Active".
		string[] words = { "AB", "BA", "CAB", "AC", "CA", "BC" }, select = { "Across2", "Across3", "Across5", "Down1", "Down2", "Down4" };
		Engine.Build(() =>
		{
			game = Frame<L11_Crossword>();
			solved = Make("Solved", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.ActionsOnWin = new ActionOnHelper { ShowObjects = new[] { solved } };
			game.theTypeWriter = Make("TypeWriter", Vector3.zero, typeof(TypeWriter)).GetComponent<TypeWriter>();
			game.theTypeWriter.singleLetterOnly = true;
			for (int i = 0; i < 4; i++)
			{
				// Key i is the i-th character of "ABC&" and sits at x = 1.5i - 3 on y -3. That
				// gives A at -3, B at -1.5, C at 0 and & at 1.5.
				var key = Box("ABC&".Substring(i, 1), new Vector3(i * 1.5f - 3, -3, 0), 1, typeof(TypeWriterKeys)).GetComponent<TypeWriterKeys>();
				key.TheTypeWriter = game.theTypeWriter;
				key.ActionsOnClick = new ActionOnHelper { reflectTo = game, methodName = "GetLetter" };
			}
			var cells = words.Select(w => w.Select(c => Make("Cell", Vector3.zero, typeof(MeshRenderer), typeof(SpriteText)).GetComponent<SpriteText>()).ToArray()).ToArray();
			game.Across2 = cells[0]; game.Across3 = cells[1]; game.Across5 = cells[2]; game.Down1 = cells[3]; game.Down2 = cells[4]; game.Down4 = cells[5];
			game.RoundInts = new int[6]; game.WordStore = new string[6]; game.RoundsWon = new bool[6]; game.WinWords = words;
			for (int i = 0; i < 6; i++)
				Box(select[i], new Vector3(i * 1.5f - 4, 3, 0), 1, typeof(HotSpot)).GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = game, methodName = select[i] + "Active" };
		});
		Engine.Step();
		game.SendMessage("BeginGame");
		Owner.Show(false);
		// Finds a letter's key by its index in "ABC&", so the character '&' taps the backspace
		// key.
		void Type(string s) { foreach (var c in s) Tap(new Vector3("ABC&".IndexOf(c) * 1.5f - 3, -3, 0)); }
		// No select button is tapped before the first word, so the first word being edited is
		// Across2, which must read "AB". "AC" leaves it unsolved.
		Type("AC");
		Assert.False(game.RoundsWon[0]);
		// The backspace removes the C and B completes "AB", which marks round 0 won.
		Type("&B");
		Assert.Equal("AB", game.WordStore[0]);
		Assert.True(game.RoundsWon[0]);
		for (int i = 1; i < 6; i++)
		{
			Assert.False(solved.Visible);
			// Select button i is at x = 1.5i - 4 on y 3.
			Tap(new Vector3(i * 1.5f - 4, 3, 0));
			Type(words[i]);
		}
		// Down4 holds "BC", so its second cell shows C once the last key is typed.
		Assert.Equal("C", game.Down4[1].Text);
		Assert.True(solved.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	// The dial turns about its centre after the finger: pressed at `a` degrees round it, swept in 10-degree moves to
	// `b` (the first move only seeds the dragger's direction, so the dial turns b - a less one move).
	static void Sweep(float a, float b)
	{
		// Maps an angle to the screen point 1.5 units from the origin in that direction.
		Vector3 At(float d) => ScreenOf(new Vector3(Mathf.Cos(d * Mathf.Deg2Rad), Mathf.Sin(d * Mathf.Deg2Rad), 0) * 1.5f);
		Input.SetPointer(0, At(a), true); Engine.Step();
		// Steps d by 10 toward b until it equals b, so b - a must be a multiple of 10. Sweep(0,
		// 100) makes ten moves after the press.
		for (float d = a; d != b; ) { d += b > a ? 10 : -10; Input.SetPointer(0, At(d), true); Engine.Step(); }
		Input.SetPointer(0, At(b), false); Engine.Step();
	}

	[Fact]
	public void M32_MotelDialHeldOnEachNumberDropsTheLockUntilItOpens()
	{
		L11_Motel_Room game = null; ShowHide open = null;
		Engine.Build(() =>
		{
			game = Frame<L11_Motel_Room>();
			open = Make("Open", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.winCondition = new ActionOnHelper { ShowObjects = new[] { open } };
			var dial = Box("Dial", Vector3.zero, 4, typeof(HotSpot), typeof(PivottedDragger));
			dial.GetComponent<HotSpot>().Type = POINTER_INFO.INPUT_EVENT.DRAG;
			dial.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = dial.GetComponent<PivottedDragger>(), methodName = "StartDrag" };
			game.rotaterObj = dial.GetComponent<PivottedDragger>();
			game.rotaterObj.DropBackOnFail = false;
			// The combination is 90 then 30. The lock starts at y 40 and its open position is y
			// -40.
			game.rotationValues = new[] { 90, 30 };
			game.lockObj = Make("Lock", new Vector3(0, 40, 0));
			game.winPosition = Make("LockOpen", new Vector3(0, -40, 0)).transform;
		});
		Engine.Step();
		game.SendMessage("StartGame");
		Owner.Show(false);
		// Traced with the one-move loss: 0 to 100 leaves the dial at 90. Going straight on to 70
		// leaves it at 70 without holding on 90, and the lock stays at y 40.
		Sweep(0, 100);
		Sweep(100, 70);
		Engine.Run(1.5f);
		Assert.Equal(40, game.lockObj.transform.position.y);
		// From 70 the sweep to 100 returns the dial to 90. Held there for 1.5 s, the lock drops 15
		// units to y 25 and a click prefab clone appears.
		Sweep(70, 100);
		Assert.Equal(90, game.rotaterObj.transform.eulerAngles.z, 1);
		Engine.Run(1.5f);
		Assert.Equal(25, game.lockObj.transform.position.y, 3);
		Assert.NotNull(GameObject.Find("clickPrefab(Clone)"));
		// Seven moves after the first turn the dial by -60, from 90 to 30, the second number. Held
		// there, the lock ends on winPosition.
		Sweep(100, 30);
		Engine.Run(1.5f);
		Assert.True(game.lockObj.transform.position == game.winPosition.position);
		Assert.True(open.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	// An object moves onto another; the next frame's physics sends the contact to both.
	static void MoveOnto(GameObject mover, GameObject target) { mover.transform.position = target.transform.position; Engine.Step(); }

	[Fact]
	public void M33_NickRunsBushToBushIsSentBackByWallsAndLightsAndFallsIntoTheSewer()
	{
		// Nick is a trigger tagged "nick". The wall, scissors and hole are told apart by their
		// tags "wall", "scissors" and "holeInTheGround".
		L12_Construction_Site site = null; GameObject nick = null, wall = null, scissors = null, hole = null;
		ShowHide Panel(string n) => Make(n, Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Engine.Build(() =>
		{
			Chapter();
			Cam.orthographicSize = 100;
			Inv.taskBlink = Panel("Blink");
			Make("TaskManager", Vector3.zero, typeof(TaskManager)).GetComponent<TaskManager>().textObject = Make("Task", Vector3.zero, typeof(MeshRenderer), typeof(SpriteText)).GetComponent<SpriteText>();
			site = Make("PuzzleManager", Vector3.zero, typeof(L12_Construction_Site)).GetComponent<L12_Construction_Site>();
			site.puzzleManager = site.gameObject;
			site.objective = Make("Objective", Vector3.zero, typeof(ShowHide), typeof(CutScene)).GetComponent<CutScene>();
			site.objective.ShowAtStart = false;
			site.objective.CurrentSequence = new[] { CinemaSquences_t.L00_task_01 };
			ChapterData.instance.ChapterCinemaCSV = Csv("cinema", "key,text", "L00_task_01,Sneak past the lights");
			nick = Box("Nick", Vector3.zero, 2, typeof(AnimScript), typeof(L12_Nick_Hit_Something));
			nick.tag = "nick"; nick.collider.isTrigger = true;
			nick.GetComponent<L12_Nick_Hit_Something>().puzzleController = site;
			site.nick = nick; site.nickAnim = nick.GetComponent<AnimScript>();
			site.bushes = new Transform[6]; site.bushHotSpots = new ShowHide[6];
			for (int i = 0; i < 6; i++)
			{
				// Bush i is at x = 40i - 100 on y 0, from -100 to 100. Its hotspot sits 20 above
				// and calls BushClick(i).
				site.bushes[i] = Make("Bush" + i, new Vector3(i * 40 - 100, 0, 0)).transform;
				var hs = Box("BushSpot" + i, new Vector3(i * 40 - 100, 20, 0), 10, typeof(ShowHide), typeof(HotSpot));
				hs.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = site, methodName = "BushClick", arg = i.ToString(), isInt = true };
				site.bushHotSpots[i] = hs.GetComponent<ShowHide>(); site.bushHotSpots[i].Visible = true; site.bushHotSpots[i].ShowPos = hs.transform.position; site.bushHotSpots[i].HidePos = new Vector3(0, -1000, 0);
			}
			site.spotLight = new GameObject[5]; site.spotLightStartPos = new Transform[5]; site.spotLightDestPos = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				// Light i starts at x = 40i - 80, y 80, and its destination is 20 lower at y 60.
				site.spotLight[i] = Box("Light" + i, new Vector3(i * 40 - 80, 80, 0), 10, typeof(L12_Light_Hit_Something));
				site.spotLight[i].GetComponent<L12_Light_Hit_Something>().puzzleController = site;
				site.spotLight[i].GetComponent<L12_Light_Hit_Something>().myNumber = i;
				site.spotLightStartPos[i] = Make("From" + i, site.spotLight[i].transform.position).transform;
				site.spotLightDestPos[i] = Make("To" + i, new Vector3(i * 40 - 80, 60, 0)).transform;
			}
			// A wall at the origin, between bush 1 (-60) and bush 5 (100).
			wall = Box("Wall", Vector3.zero, 10); wall.tag = "wall";
			scissors = Box("Scissors", new Vector3(0, -150, 0)); scissors.tag = "scissors";
			hole = Box("Hole", new Vector3(50, -150, 0)); hole.tag = "holeInTheGround";
			site.sewerHatches = new[] { Panel("HatchOpen"), Panel("HatchShut") };
			site.scissorHotSpot = Panel("ScissorSpot"); site.giveScissors = Panel("GiveScissors");
			site.loadSewer = Panel("LoadSewer"); site.sewerHole = Panel("SewerHole"); site.blackScreen = Panel("Black"); site.failScreen = Panel("Fail");
		});
		Engine.Step();
		Assert.True(nick.transform.position == site.bushes[0].position);
		// Tapping bush 1's hotspot moves Nick there within a second and records 1 in bushNum[0].
		Tap(new Vector3(-60, 20, 0));
		Engine.Run(1);
		Assert.Equal("Sneak past the lights", TaskManager.instance.textObject.Text);
		Assert.True(nick.transform.position == site.bushes[1].position);
		Assert.Equal(1, site.bushNum[0]);
		Engine.Run(1);
		// Sent toward bush 5, Nick is caught between -60 and 0 while running, where the wall
		// stands. He then ends back on bush 1 with his animation stopped.
		Tap(new Vector3(100, 20, 0));
		Engine.Run(0.5f);
		Assert.True(site.nickAnim.playing && nick.transform.position.x > -60 && nick.transform.position.x < 0);
		Engine.Run(1.5f);
		Assert.True(nick.transform.position == site.bushes[1].position);
		Assert.False(site.nickAnim.playing);

		// The light reaching Nick shows the fail screen and clears bushNum[1]. ResetNick puts Nick
		// on bush 0 and turns light 2's collider back on.
		MoveOnto(site.spotLight[2], nick);
		Engine.Run(1.2f);
		Assert.True(site.spotLight[2].transform.position == nick.transform.position);
		Assert.True(site.failScreen.Visible);
		Assert.Equal(0, site.bushNum[1]);
		site.SendMessage("ResetNick");
		Assert.True(nick.transform.position == site.bushes[0].position && site.spotLight[2].collider.enabled);

		MoveOnto(scissors, nick);
		Assert.True(site.giveScissors.Visible);
		Engine.Run(1.1f);
		// After the hole contact, the chapter value "constructionSite" becomes 1 and the sewer
		// panels switch. A later ResetNick places Nick on the last bush.
		MoveOnto(hole, nick);
		Engine.Run(2.3f);
		Assert.Equal(1, GameSave.GetChapterInt("constructionSite"));
		Assert.True(site.blackScreen.Visible && site.sewerHatches[0].Visible && site.loadSewer.Visible);
		Assert.False(site.sewerHole.Visible || site.sewerHatches[1].Visible);
		site.SendMessage("ResetNick");
		Assert.True(nick.transform.position == site.bushes[5].position);
		Assert.Empty(Engine.Errors);
	}

	// The nine pipes: steam, needle and valve animations, a valve hotspot per pipe (its tap wired to ValveHit(i)), open
	// for steamDelays (3 s) once the steam has faded; the lift button and the elevator board the pipes start.
	static L16_Pipe_Puzzle Pipes(L16_Pipe_Puzzle g)
	{
		// Builds nine values, one per pipe index.
		T[] Nine<T>(System.Func<int, T> f) => Enumerable.Range(0, 9).Select(f).ToArray();
		// Creates a component on its own object named by the prefix and index.
		T One<T>(string n, int i) where T : Component => Make(n + i, Vector3.zero, typeof(T)).GetComponent<T>();
		g.steamDelays = Nine(i => 3f); g.steamIsOff = new bool[9]; g.steamIsReallyOff = new bool[9]; g.steamIsSputter = new bool[9];
		g.steamParticles = Nine(i => One<ParticleSystem>("Steam", i));
		g.itsHot = Nine(i => One<ShowHide>("Hot", i));
		g.valveAnims = Nine(i => One<AnimScript>("Valve", i)); g.needleAnims = Nine(i => One<AnimScript>("Needle", i));
		g.valveHotSpots = Nine(i =>
		{
			var v = Box("ValveSpot" + i, new Vector3(i * 1.2f - 4.8f, 0, 0), 1, typeof(ShowHide), typeof(HotSpot));
			v.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = g, methodName = "ValveHit", arg = i.ToString(), isInt = true };
			v.GetComponent<ShowHide>().Positional = false;
			return v.GetComponent<ShowHide>();
		});
		g.liftButton = One<ShowHide>("Lift", 0);
		g.elevatorPuzzle = One<L16_Elevator>("Elevator", 0);
		return g;
	}

	[Fact]
	public void M37_ValvesClosedInTheirQuietWindowsWinAndTenBurnsGiveOuch()
	{
		L16_Pipe_Puzzle game = null; ShowHide open = null;
		Engine.Build(() =>
		{
			game = Pipes(Frame<L16_Pipe_Puzzle>());
			open = Make("Open", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			game.ActionsOnWin = new ActionOnHelper { ShowObjects = new[] { open } };
			Box("Steam", new Vector3(0, 3, 0), 1, typeof(HotSpot)).GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = game, methodName = "TouchHotThing" };
			((VersionManager)Object.FindObjectOfType(typeof(VersionManager))).CurrentPlatform = Platform_t.Amazon_Full;
			var am = Make("Achievements", Vector3.zero, typeof(AchievementManager)).GetComponent<AchievementManager>();
			am.GameCircleMgr = Engine.CreatePrefab("GameCircleMgr");
			am.AmazonFullPrefix = "full_"; am.GameCircleAchievements = new[] { "a", "b", "c", "d", "e", "ouch" };
		});
		Engine.Run(0.3f);
		Owner.Show(false);
		Tap(game.valveHotSpots[0].gameObject);
		// Nine touches of the steam report no achievement progress at all.
		for (int i = 0; i < 9; i++) Tap(new Vector3(0, 3, 0));
		Assert.Empty(GameCircle.AchievementProgress);
		// The tenth touch reports "full_ouch" at 100. Valve 0, tapped before the touches, is still
		// not really off.
		Tap(new Vector3(0, 3, 0));
		Assert.Equal(100, GameCircle.AchievementProgress["full_ouch"]);
		Assert.False(game.steamIsReallyOff[0]);
		Engine.Run(1.5f);
		// After 1.5 s, valves 0 to 7 tapped in turn are really off.
		for (int i = 0; i < 8; i++) Tap(game.valveHotSpots[i].gameObject);
		Assert.True(game.steamIsReallyOff[7]);
		// 3.5 s later, valve 8's tap does not close it and the puzzle stays unsolved. The test
		// then waits up to 15 s for valve 8's hotspot to show again.
		Engine.Run(3.5f);
		Tap(game.valveHotSpots[8].gameObject);
		Assert.False(game.steamIsReallyOff[8] || open.Visible);
		Assert.True(Engine.RunUntil(() => game.valveHotSpots[8].Visible, 15));
		// By then pipe 0's steam has zero emission and is not playing. Valve 8 tapped while its
		// hotspot is shown wins, shows the lift button and saves "pipesDone" as 1.
		Assert.True(game.steamParticles[0].emissionRate == 0 && !game.steamParticles[0].isPlaying);
		Tap(game.valveHotSpots[8].gameObject);
		Assert.True(open.Visible && game.liftButton.Visible);
		Assert.Equal(1, GameSave.GetChapterInt("pipesDone"));
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	// The player taps the global skip button once the game is shown: its Skip runs the win (key set, win action run).
	[Theory]
	[InlineData("DraggerManager", null)]
	[InlineData("L11_Crossword", "BeginGame")]
	[InlineData("L11_Motel_Room", "StartGame")]
	[InlineData("L15_Sun_Moon_Rotator", "StartGame")]
	[InlineData("L16_Pipe_Puzzle", null)]
	[InlineData("L17_Bomb_Clock", "BeginGame")]
	[InlineData("L17_Bomb_Rotator", "StartRotatorGame")]
	public void SkipTappedOnAShownGameWinsIt(string name, string start)
	{
		MiniGame g = null; ShowHide done = null;
		Engine.Build(() =>
		{
			// Any name not matched above, here only "L17_Bomb_Rotator", falls to the default arm.
			g = name switch
			{
				"DraggerManager" => Frame<DraggerManager>(typeof(ShowHide)),
				"L11_Crossword" => Frame<L11_Crossword>(),
				"L11_Motel_Room" => Frame<L11_Motel_Room>(),
				"L15_Sun_Moon_Rotator" => Frame<L15_Sun_Moon_Rotator>(),
				"L16_Pipe_Puzzle" => Pipes(Frame<L16_Pipe_Puzzle>()),
				"L17_Bomb_Clock" => Frame<L17_Bomb_Clock>(),
				_ => Frame<L17_Bomb_Rotator>()
			};
			if (g.GetComponent<ShowHide>()) g.GetComponent<ShowHide>().Visible = true;
			done = Make("Done", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			// Fills the game type's one public ActionOnHelper field, whatever it is named. Single
			// throws if a type has none or more than one.
			g.GetType().GetFields().Single(f => f.FieldType == typeof(ActionOnHelper)).SetValue(g, new ActionOnHelper { ShowObjects = new[] { done } });
			// The motel room gets a dial and one value.
			if (g is L11_Motel_Room m) { m.rotaterObj = Make("Dial", Vector3.zero, typeof(PivottedDragger)).GetComponent<PivottedDragger>(); m.rotationValues = new[] { 90 }; }
		});
		Engine.Step();
		if (start != null) g.SendMessage(start);
		Engine.Run(0.3f);
		Owner.Show(false);
		Engine.Run(1);
		// Neither the done panel nor bWon may be set before the skip, so the win comes from the
		// skip.
		Assert.False(done.Visible || g.bWon);
		TapSkip();
		Assert.True(done.Visible);
		Assert.True(Won(g));
		Assert.Empty(Engine.Errors);
	}
}
