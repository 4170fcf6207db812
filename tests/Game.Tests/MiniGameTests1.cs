/*
 * Plays each part-1 mini-game through taps, drags and elapsed time inside the chapter frame from
 * MiniGameTest1, checking its win, lose and reset rules. Each builder (Flashback, Gate, Princess
 * and so on) goes through Game<T>, which builds the frame, parents the game under a shown owner
 * and passes setup a win action that shows a hidden marker. A visible marker together with
 * WinGame_HasWon is what the tests treat as won. Pieces sit at fixed world positions so taps can
 * aim by coordinate, and the closing theory reuses every builder to check that the global skip
 * button wins each game.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests1 : MiniGameTest1
{
	// Rotating squares: a tap turns the square one step (HotSpot -> Rotator.Rotate), the turn's end asks the game CheckWin.
	static Rotator[] Squares(MonoBehaviour game, int n, int steps)
	{
		var r = new Rotator[n];
		// Squares lie six to a row, 1.5 apart from x = -4; square 7, for example, sits at (-2.5,
		// 1.5).
		for (int i = 0; i < n; i++)
		{
			var sq = Box("Square" + i, new Vector3(-4 + (i % 6) * 1.5f, (i / 6) * 1.5f, 0), 1f, typeof(HotSpot), typeof(Rotator));
			r[i] = sq.GetComponent<Rotator>();
			// Loop lets turns wrap past the last step; a 0.1 s turn finishes inside the 0.2 s that
			// Turn waits after each tap.
			r[i].NumSteps = steps; r[i].Loop = true; r[i].duration = 0.1f; r[i].Final = new Vector3(0, 0, 360);
			r[i].ActionsAfter = Calls(game, "CheckWin");
			sq.GetComponent<HotSpot>().ActionsOnClick = Calls(r[i], "Rotate");
			sq.transform.parent = game.transform;
		}
		return r;
	}
	/// <summary>
	/// Each tap is followed by 0.2 s so the turn ends and its CheckWin runs before the next tap.
	/// </summary>
	static void Turn(Rotator r, int times) { for (int k = 0; k < times; k++) { Tap(r.gameObject); Engine.Run(0.2f); } }

	// Builds a game in the chapter frame; won is the marker its win action shows.
	static T Game<T>(out ShowHide won, Action<T, ActionOnHelper> setup) where T : MonoBehaviour
	{
		// Locals are filled inside the Build callback; the out value and return are set only after
		// the build and one Step, so Awake and Start have run on every object.
		T game = null; ShowHide w = null;
		Engine.Build(() =>
		{
			Frame();
			game = Make(typeof(T).Name, Vector3.zero, typeof(T)).GetComponent<T>();
			Owner(game.gameObject);
			w = Hidden("Won");
			// Setup gets the action that shows the won marker and stores it in whichever win field
			// the game has.
			setup(game, Shows(w));
		});
		Engine.Step();
		won = w;
		return game;
	}

	static L02_Flashback Flashback(out ShowHide won) =>
		Game<L02_Flashback>(out won, (g, win) => { g.ActionsOnWin = win; g.puzzleSquares = Squares(g, 12, 4); });

	[Fact]
	public void M14_FlashbackRotators_WinWhenAllTwelveAtStepTwo()
	{
		var game = Flashback(out var won);
		// Every other square gets two turns, and the first gets one; the marker stays hidden until
		// that square's second turn completes the set.
		foreach (var r in game.puzzleSquares.Skip(1)) Turn(r, 2);
		Turn(game.puzzleSquares[0], 1);
		Assert.False(won.Visible);
		Turn(game.puzzleSquares[0], 1);
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	// Started by name (StartGame) when the player reaches it.
	static L01_Gate_Puzzle Gate(out ShowHide won)
	{
		var game = Game<L01_Gate_Puzzle>(out won, (g, win) => { g.ActionsOnWin = win; g.gate = Make("Gate", Vector3.zero); g.puzzleSquares = Squares(g, 5, 4); });
		// The Gate game starts only when StartGame arrives by name, so the builder sends it after
		// the build.
		game.SendMessage("StartGame");
		return game;
	}

	[Fact]
	public void M13_GateRotator_StartedByName_WinWhenFiveSquaresAtStepFour()
	{
		var game = Gate(out var won);
		foreach (var r in game.puzzleSquares.Skip(1)) Turn(r, 4);
		// Three turns leave square 0 one short, and the win comes only with its fourth.
		Turn(game.puzzleSquares[0], 3);
		Assert.False(won.Visible);
		Turn(game.puzzleSquares[0], 1);
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	// One handle: its trigger turns picture pairs (0,1), (1,2), (2,0) by ItemStep; the handle's step must reach WinValues.
	static PrincessPuzzle Princess(out ShowHide won) => Game<PrincessPuzzle>(out won, (g, win) =>
	{
		// A single handle with WinValues {2} means the game is won once that handle has been
		// triggered twice.
		g.ActionOnWin = win; g.WinValues = new[] { 2 };
		var h = Make("Handle", Vector3.zero, typeof(PrincessPuzzleHandles), typeof(Rotator)).GetComponent<PrincessPuzzleHandles>();
		h.GetComponent<Rotator>().NumSteps = 1; h.GetComponent<Rotator>().duration = 0.1f;
		h.GameController = g; h.ButtonSteps = 3;
		h.Pictures = Squares(g, 3, 4);
		// The pictures lose their colliders and CheckWin actions, so only the trigger moves them
		// and the handle alone decides the win.
		foreach (var p in h.Pictures) { p.ActionsAfter = new ActionOnHelper(); p.GetComponent<Collider>().enabled = false; }
		h.RotateTrigger = Box("Trigger", new Vector3(0, -3, 0), 2f, typeof(HotSpot)).GetComponent<HotSpot>();
		h.RotateTrigger.ActionsOnClick = Calls(h, "HandleRotation");
		g.GameHandles = new[] { h };
	});

	[Fact]
	public void M6_PrincessRotators_TriggerTurnsPicturePairs_WinAtHandleStep()
	{
		var game = Princess(out var won);
		var h = game.GameHandles[0];
		Tap(h.RotateTrigger.gameObject); Engine.Run(0.3f);
		// The first trigger turns pair (0,1), giving steps 1,1,0; the second turns pair (1,2),
		// giving 1,2,1.
		Assert.Equal(new[] { 1, 1, 0 }, h.Pictures.Select(p => p.currentStep));
		Assert.False(won.Visible);
		Tap(h.RotateTrigger.gameObject); Engine.Run(0.3f);
		Assert.Equal(new[] { 1, 2, 1 }, h.Pictures.Select(p => p.currentStep));
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	// 2x2 tiles A B / C _ ; the solution is A B / _ C.
	static SliderGame Slider(out ShowHide won) => Game<SliderGame>(out won, (g, win) =>
	{
		g.ActionOnWin = win; g.nRows = 2; g.nColumns = 2;
		var c = new SliderChit[3];
		for (int i = 0; i < 3; i++)
		{
			// Chit i sits at (i%2*2, -(i/2)*2) in grid cell (i/2, i%2), so chit 2 is at (0,-2) and
			// the gap at cell (1,1), world (2,-2).
			c[i] = Box("Chit" + i, new Vector3(i % 2 * 2, -(i / 2) * 2, 0), 1.8f, typeof(SliderChit)).GetComponent<SliderChit>();
			c[i].Game = g; c[i].Position = new ChitPosition(i / 2, i % 2);
			c[i].transform.parent = g.transform;
		}
		// A null entry in Chits marks the gap; Solution moves that gap one cell to the left.
		g.Chits = new[] { c[0], c[1], c[2], null };
		g.Solution = new[] { c[0], c[1], null, c[2] };
	});

	[Fact]
	public void M7_SlidingTiles_OnlyANeighbourOfTheGapSlides_WinOnSolution()
	{
		var game = Slider(out var won);
		// Chit 0 at (0,0) is diagonal to the gap and does not move.
		Tap(game.Chits[0].gameObject); Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, game.Chits[0].transform.position);
		var c = game.Chits[2];
		Tap(c.gameObject); Engine.Run(0.5f);
		Assert.Equal(new Vector3(2, -2, 0), c.transform.position);
		// Chit 2 slides into the gap, its slot in Chits is index 3, and the board then matches
		// Solution, so the game is won.
		Assert.Same(c, game.Chits[3]);
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	// Five spring buttons (PressSpring by name with their index), a pick and springs that move out and back.
	static LockPickGame LockPick(out ShowHide won) => Game<LockPickGame>(out won, (g, win) =>
	{
		g.ActionOnWin = win;
		g.LockPick = Make("Pick", Vector3.zero, typeof(Mover)).GetComponent<Mover>();
		// Toggle makes a second move return the mover to where it started; the tests read bMoved
		// to tell out from back.
		g.LockPick.position = new Vector3(0, 1, 0); g.LockPick.Toggle = true; g.LockPick.duration = 0.2f;
		g.Springs = new Mover[5];
		for (int i = 0; i < 5; i++)
		{
			var b = Box("Spring" + i, new Vector3(-4 + 2 * i, -2, 0), 1f, typeof(HotSpot), typeof(Mover));
			// Each spring's hotspot sends PressSpring with its own index as an int argument.
			b.GetComponent<HotSpot>().ActionsOnClick = Calls(g, "PressSpring", i.ToString());
			g.Springs[i] = b.GetComponent<Mover>();
			g.Springs[i].Toggle = true; g.Springs[i].position = b.transform.position + Vector3.up;
		}
	});
	/// <summary>
	/// Taps by position, matching where spring i was placed; 0.4 s lets its move finish.
	/// </summary>
	static void Press(LockPickGame g, int i) { Tap(new Vector3(-4 + 2 * i, -2, 0)); Engine.Run(0.4f); }

	[Fact]
	public void M4_LockPicking_FourthWrongPressResetsSprings_Then241Wins()
	{
		var game = LockPick(out var won);
		// After three presses spring 3 is out; the fourth press (2) resets all springs, and then
		// 2, 4, 1 win.
		foreach (int i in new[] { 0, 1, 3 }) Press(game, i);
		Assert.True(game.Springs[3].bMoved);
		Press(game, 2);
		Assert.All(game.Springs, s => Assert.False(s.bMoved));
		Assert.False(won.Visible);
		foreach (int i in new[] { 2, 4, 1 }) Press(game, i);
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	// 5x5 flippers under FlipperPuzzle_Minigame; the win needs pieces 6, 11, 12, 13 and 18 flipped.
	static FlipperPuzzleGame Flipper(out ShowHide won)
	{
		var game = Game<FlipperPuzzleGame>(out won, (g, win) =>
		{
			// The game object has to carry this exact name.
			g.name = "FlipperPuzzle_Minigame"; g.ActionOnWin = win;
			g.GameOver = Make("GameOver", Vector3.zero, typeof(Mover)).GetComponent<Mover>();
			g.GameOver.position = Vector3.up; g.GameOver.Toggle = true;
			// Only pieces 6, 11, 12, 13 and 18 need to end flipped; on the 5x5 board these form a
			// plus around centre piece 12.
			g.WinConditions = new int[25];
			foreach (int i in new[] { 6, 11, 12, 13, 18 }) g.WinConditions[i] = 1;
			g.FlipperPieces = Enumerable.Range(0, 25).Select(i =>
			{
				var p = Box("Flip" + i, FlipAt(i), 0.9f, typeof(FlipperPuzzlePiece), typeof(PackedSprite));
				// Each piece gets two named animations, flip and back; CurrentAnim 0 is read as
				// not flipped.
				p.GetComponent<PackedSprite>().textureAnimations = new[] { new UVAnimation { name = "flip" }, new UVAnimation { name = "back" } };
				return p.GetComponent<FlipperPuzzlePiece>();
			}).ToArray();
		});
		return game;
	}
	/// <summary>
	/// Five pieces to a row from (-4, 2) downward; piece 6 is at (-3, 1).
	/// </summary>
	static Vector3 FlipAt(int i) => new Vector3(-4 + (i % 5), 2 - i / 5, 0);

	[Fact]
	public void M5_Flipper_FifthFailedFlipBlocksTheBoard_ResetRestores_ThenWins()
	{
		var game = Flipper(out var won);
		// None of pieces 0 to 4 is in the win set; after the fifth such flip the board blocks by
		// shrinking colliders to zero and shows GameOver.
		foreach (int i in new[] { 0, 1, 2, 3, 4 }) Tap(FlipAt(i));
		Assert.Equal(Vector3.zero, game.FlipperPieces[0].GetComponent<BoxCollider>().size);
		Assert.True(game.GameOver.bMoved);
		Tap(FlipAt(6));
		Assert.Equal(0, game.FlipperPieces[6].CurrentAnim);
		// Reset is sent by name, and it must restore every collider to its 0.9 size and unflip
		// every piece.
		game.SendMessage("Reset");
		Assert.True(game.FlipperPieces.All(p => p.CurrentAnim == 0 && p.GetComponent<BoxCollider>().size.x == 0.9f));
		foreach (int i in new[] { 6, 11, 12, 13, 18 }) Tap(FlipAt(i));
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	// Row 2 of the coin board: king (2,1), gap (2,2), queen (2,3); the win swaps them round the empty centre.
	static CoinPuzzleGame Coins(out ShowHide won) => Game<CoinPuzzleGame>(out won, (g, win) =>
	{
		g.ActionOnWin = win; g.ParentForPieces = g.gameObject;
		g.King = Engine.CreatePrefab("King"); g.Queen = Engine.CreatePrefab("Queen");
		g.GameOver = Make("GameOver", Vector3.zero, typeof(Mover)).GetComponent<Mover>();
		g.GameOver.position = Vector3.up; g.GameOver.Toggle = true;
		var digits = Enumerable.Range(0, 10).Select(d => Engine.CreatePrefab("Digit" + d)).ToArray();
		// Each counter gets its own copy of the ten digit prefabs and a start digit; hundreds 1,
		// tens 0 and ones 1 give 101 moves.
		CoinPuzzleCounter Counter(int v) { var c = Make("Counter", Vector3.zero, typeof(CoinPuzzleCounter)).GetComponent<CoinPuzzleCounter>(); c._0to9 = (GameObject[])digits.Clone(); c.val = v; return c; }
		g.HundredsCounter = Counter(1); g.TensCounter = Counter(0); g.OnesCounter = Counter(1);
		var states = new[] { CoinPuzzlePieceState.king, CoinPuzzlePieceState.empty, CoinPuzzlePieceState.queen };
		// Only row 2, columns 1 to 3, is built, enough for the king to swap with the queen around
		// the gap.
		g.PuzzlePieces = Enumerable.Range(1, 3).Select(c =>
		{
			var p = Box("Coin" + c, CoinAt(c), 1f, typeof(CoinPuzzlePiece)).GetComponent<CoinPuzzlePiece>();
			p.State = states[c - 1]; p.Pos = new CoinPosition { row = 2, column = c };
			return p;
		}).ToArray();
	});
	static Vector3 CoinAt(int column) => new Vector3(-4 + 2 * column, 0, 0);
	/// <summary>
	/// Reads the three digit counters back as a number, e.g. 0, 9, 8 gives 98.
	/// </summary>
	static int Moves(CoinPuzzleGame g) => g.HundredsCounter.Value * 100 + g.TensCounter.Value * 10 + g.OnesCounter.Value;

	[Fact]
	public void M3_CoinPuzzle_SlideAndJump_Win()
	{
		var game = Coins(out var won);
		// King slides into the gap, queen jumps over it, king slides on; three moves take 101 down
		// to 98.
		Tap(CoinAt(1)); Tap(CoinAt(3)); Tap(CoinAt(2));
		Assert.Equal(new[] { CoinPuzzlePieceState.queen, CoinPuzzlePieceState.empty, CoinPuzzlePieceState.king }, game.PuzzlePieces.Select(p => p.State));
		Assert.Equal(98, Moves(game));
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	[Fact]
	public void M3_CoinPuzzle_OutOfMoves_ShowsGameOverThenResets()
	{
		var game = Coins(out var won);
		// 101 taps alternate between columns 1 and 2, sliding a coin back and forth until the
		// count reaches 0 and GameOver shows.
		for (int i = 0; i < 101; i++) Tap(CoinAt(1 + i % 2));
		Assert.Equal(0, Moves(game));
		Assert.True(game.GameOver.bMoved);
		// 3.1 s later GameOver has moved back, the board has reset with the king on column 1
		// again, and the count is back at 101.
		Engine.Run(3.1f);
		Assert.False(game.GameOver.bMoved);
		Assert.Equal(CoinPuzzlePieceState.king, game.PuzzlePieces[0].State);
		Assert.Equal(101, Moves(game));
		Assert.False(won.Visible);
		NoErrors();
	}

	/// <summary>
	/// Runs once with Ordered and once without; in both cases three items found in reverse order
	/// must win.
	/// </summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void M1_SequencePickup_StartedByName_ThreeItemsFound_WinUnlocksHints(bool ordered)
	{
		SequencePickup seq = null; ShowHide won = null;
		Engine.Build(() =>
		{
			Frame();
			seq = Make("Sequence", Vector3.zero, typeof(SequencePickup)).GetComponent<SequencePickup>();
			seq.Ordered = ordered; seq.ActionsOnWin = Shows(won = Hidden("Won"));
			seq.OrderedItems = Enumerable.Range(0, 3).Select(i =>
			{
				var item = Box("Item" + i, new Vector3(-3 + 3 * i, 0, 0), 1f, typeof(SequencePickupObject), typeof(ShowHide));
				item.GetComponent<ShowHide>().Visible = true; item.GetComponent<ShowHide>().Positional = false;
				return item;
			}).ToArray();
		});
		Engine.Step();
		// InitSceneItems is sent by name to start the game, which turns no-hint on.
		seq.SendMessage("InitSceneItems");
		Assert.Equal(1, GameSave.GetChapterInt("noHint"));
		var text = InventoryController.instance.ObjectiveText;
		Tap(seq.OrderedItems[2]); Engine.Run(1f);
		Assert.Equal("1 of 3 items found", text.Text);
		Assert.False(seq.OrderedItems[2].GetComponent<ShowHide>().Visible);
		Tap(seq.OrderedItems[1]); Tap(seq.OrderedItems[0]);
		Assert.True(won.Visible && seq.GameWon);
		// The game's stored sequence key ends at 2, and no-hint is lifted once it is won.
		Assert.Equal(2, GameSave.GetChapterInt(seq.objGUID + "Sequenceseqgame"));
		Assert.Equal(0, GameSave.GetChapterInt("noHint"));
		Assert.Equal("", text.Text);
		NoErrors();
	}

	[Fact]
	public void M2_MatchTwo_WrongPartnerKeepsSelection_TapDuringFadeIgnored_PairsMatched_Win()
	{
		MatchTwoGame game = null; ShowHide won = null;
		Engine.Build(() =>
		{
			Frame();
			game = Make("MatchTwo", Vector3.zero, typeof(MatchTwoGame)).GetComponent<MatchTwoGame>();
			game.ActionsOnWin = Shows(won = Hidden("Won"));
			MatchTwoObject Obj(string n, float x, float y) => Box(n, new Vector3(x, y, 0), 1f, typeof(MatchTwoObject)).GetComponent<MatchTwoObject>();
			game.ObjectSetA = new[] { Obj("A0", -3, 2), Obj("A1", -3, -2) };
			game.ObjectSetB = new[] { Obj("B0", 3, 2), Obj("B1", 3, -2) };
		});
		Engine.Step();
		var text = InventoryController.instance.ObjectiveText;
		Assert.Equal("2 Related pairs to find", text.Text);
		// A0 paired with the wrong partner B1 keeps A0 selected and still waiting for B0.
		Tap(game.ObjectSetA[0].gameObject); Tap(game.ObjectSetB[1].gameObject);
		Assert.Same(game.ObjectSetB[0], game.LookingFor);
		// A1 is tapped while the matched pair fades, so it is ignored: A1 stays active and nothing
		// is selected.
		Tap(game.ObjectSetB[0].gameObject); Tap(game.ObjectSetA[1].gameObject); Engine.Run(1.5f);
		Assert.Equal("1 Related pairs to find", text.Text);
		Assert.True(game.ObjectSetA[1].gameObject.active && game.ActiveSelection == null);
		Assert.False(game.ObjectSetA[0].gameObject.active || game.ObjectSetB[0].gameObject.active);
		Tap(game.ObjectSetB[1].gameObject); Tap(game.ObjectSetA[1].gameObject); Engine.Run(1.5f);
		Assert.True(won.Visible);
		Assert.Equal("", text.Text);
		// The stored score key reads 0 after the win; -1 would mean it was never written.
		Assert.Equal(0, GameSave.GetChapterInt(game.objGUID + "Match2Score", -1));
		// A second game sharing the objGUID and the same objects must come up already finished:
		// none remaining, empty objective text, inventory bar shown.
		var again = Make("Reloaded", Vector3.zero, typeof(MatchTwoGame)).GetComponent<MatchTwoGame>();
		again.objGUID = game.objGUID; again.ObjectSetA = game.ObjectSetA; again.ObjectSetB = game.ObjectSetB;
		Engine.Step();
		Assert.True(again.Remaining == 0 && text.Text == "" && InventoryController.instance.InventoryBar.Visible);
		NoErrors();
	}

	// The 10x8 road grid, stored column-major (index x*8+y), and road pieces tagged with their street type.
	static HotSpot[] Grid(MonoBehaviour game) => Enumerable.Range(0, 80).Select(i =>
	{
		var h = Box("Space" + i, Cell(i), 0.9f, typeof(HotSpot)).GetComponent<HotSpot>();
		h.transform.parent = game.transform;
		return h;
	}).ToArray();
	/// <summary>
	/// Column-major: index i is column i/8 and row i%8, so cell 27 is column 3, row 3, at (-1.5,
	/// 0.5).
	/// </summary>
	static Vector3 Cell(int i) => new Vector3(-4.5f + i / 8, 3.5f - i % 8, 0);
	static GameObject Road(string tag = "StreetHorizontal", Vector3? at = null)
	{
		// Without a position it makes a prefab copy named Road(Clone); with one it makes a queued
		// piece in the side column at x = 5.5.
		var go = at == null ? Engine.CreatePrefab("Road", typeof(MeshRenderer)) : Make("Queued", at.Value, typeof(MeshRenderer));
		go.tag = tag;
		return go;
	}
	static GameObject[] Blocks() => new[] { Road("Block"), Road("Block"), Road("Block") };

	// Player's road (0,3)-(1,3) heading right, the enemy's car on (3,4)-(4,4) or the given cell and the one right of it;
	// three straight pieces queued.
	static ChaseMiniGame Chase(out ShowHide won, out ShowHide wrong, int enemy = 28)
	{
		ShowHide w = null;
		var game = Game<ChaseMiniGame>(out won, (g, win) =>
		{
			g.m_winCondition = win; g.m_incorrectRoadAction = Shows(w = Hidden("Wrong"));
			g.m_gridSpaces = Grid(g); g.m_roadPieces = new[] { Road(), Road("StreetVertical") }; g.m_blockPieces = Blocks();
			g.m_destroyButton = Box("Destroy", new Vector3(5.5f, -4, 0), 1f, typeof(HotSpot)).GetComponent<HotSpot>();
			g.m_startingRoadPiece = Road();
			// Cells 3 and 11 are the player's road at (0,3) and (1,3); enemy and enemy + 8 put the
			// enemy's car in the same row, one column apart.
			g.m_startingRoadPlaces = new[] { 3, 11, enemy, enemy + 8 }.Select(i => g.m_gridSpaces[i].gameObject).ToArray();
			g.m_startingBlockPlaces = new[] { g.m_gridSpaces[70].gameObject };
			g.initPieces = Enumerable.Range(0, 3).Select(i => Road(at: new Vector3(5.5f, 3 - i, 0))).ToArray();
			g.car = Make("Car", Vector3.zero); g.badcar = Make("BadCar", Vector3.zero);
		});
		wrong = w;
		return game;
	}

	[Fact]
	public void M8_Chase_RoadMustJoinTheCurrentTile_WinOnReachingTheEnemy()
	{
		var game = Chase(out var won, out var wrong);
		// Cell 27 at (3,3) does not join the current tile (1,3), so the incorrect-road action
		// shows.
		Tap(Cell(27));
		Assert.True(wrong.Visible);
		// Cell 19 at (2,3) joins; laying it disables its collider, while the starting cell 3 stays
		// tappable.
		Tap(Cell(19));
		Assert.False(game.m_gridSpaces[19].collider.enabled);
		Assert.True(game.m_gridSpaces[3].collider.enabled);
		Assert.False(won.Visible);
		// Cell 27 now joins (2,3) and touches the enemy at (3,4), which wins; the car ends halfway
		// between cells 19 and 27, 10 units toward the camera.
		Tap(Cell(27)); Engine.Run(1f);
		Assert.True(won.Visible && game.WinGame_HasWon);
		Assert.Equal((Cell(19) + Cell(27)) / 2 - Vector3.forward * 10, game.car.transform.position);
		NoErrors();
	}

	// The road runs from (0,0) along row 0 to the exit at (9,0); four straight pieces queued. A random layout carves
	// its path and covers it with a thousand starting pieces.
	static DrivingMiniGame Driving(out ShowHide won, out ShowHide lost, int block = 70, string[] types = null, bool random = false)
	{
		ShowHide l = null;
		var game = Game<DrivingMiniGame>(out won, (g, win) =>
		{
			g.m_winCondition = win; g.m_loseCondition = Shows(l = Hidden("Lost"));
			// Every road piece gets the given tags, one piece each, defaulting to a single
			// horizontal straight; block 70 is cell (8,6), away from row 0.
			g.m_gridSpaces = Grid(g); g.m_roadPieces = (types ?? new[] { "StreetHorizontal" }).Select(t => Road(t)).ToArray(); g.m_blockPieces = Blocks();
			g.m_destroyButton = Box("Destroy", new Vector3(5.5f, -4, 0), 1f, typeof(HotSpot)).GetComponent<HotSpot>();
			g.m_startingRoadPiece = Road();
			g.m_startingBlockPlaces = new[] { g.m_gridSpaces[block].gameObject };
			g.initPieces = Enumerable.Range(0, 4).Select(i => Road(at: new Vector3(5.5f, 3 - i, 0))).ToArray();
			g.car = Make("Car", Vector3.zero); g.m_entrance = Make("Entrance", Vector3.zero); g.m_exit = Make("Exit", Vector3.zero);
			g.timerObj = Make("Timer", Vector3.zero);
			// A random layout places a thousand starting road pieces and no random blocks.
			g.m_randomize = random; g.m_randomRoadPieceCount = 1000; g.m_randomBlockPieceCount = 0;
		});
		lost = l;
		return game;
	}

	[Fact]
	public void M9_Driving_RoadDoneWithFourSecondsLeft_CarDrivesThrough_WinNotLose()
	{
		var game = Driving(out var won, out var lost);
		Engine.Run(25f);
		// After 25 s, row 0 is laid from x = 0 to 9 (cells 0, 8, ..., 72); the car drives it in
		// the next 10.5 s and reaches the exit before the timer ends.
		for (int x = 0; x < 10; x++) Tap(Cell(x * 8));
		Assert.False(won.Visible);
		Engine.Run(10.5f);
		Assert.Equal(game.m_exit.transform.position, game.car.transform.position);
		Assert.True(won.Visible && game.WinGame_HasWon);
		Assert.False(lost.Visible);
		NoErrors();
	}

	[Fact]
	public void M9_Driving_TimeRunsOut_Lose()
	{
		var game = Driving(out var won, out var lost);
		Tap(Cell(0));
		// The lose marker is still hidden at 29 s and visible by 30.5 s; the timer dial's z angle,
		// taken minus 360, is then -138 to two decimal places.
		Engine.Run(29f);
		Assert.False(lost.Visible);
		Engine.Run(1.5f);
		Assert.True(lost.Visible);
		Assert.Equal(-138f, game.timerObj.transform.eulerAngles.z - 360, 2);
		lost.Hide(); Engine.Run(0.5f);
		Assert.False(lost.Visible);
		NoErrors();
	}

	// A draggable piece (HotSpot pressed -> StartDrag on its Dragger) with a child trigger spot at its local x.
	static GameObject Piece(string name, Vector3 at, float spotX, out AttachingTriggerSpot spot)
	{
		var piece = Box(name, at, 1f, typeof(HotSpot), typeof(Dragger));
		var h = piece.GetComponent<HotSpot>();
		// A DRAG hotspot starts the Dragger as soon as it is pressed, so the test's Drag moves the
		// piece with the pointer.
		h.Type = POINTER_INFO.INPUT_EVENT.DRAG; h.ActionsOnClick = Calls(piece.GetComponent<Dragger>(), "StartDrag");
		var s = Box(name + "Spot", at + new Vector3(spotX, 0, 0), 0.4f, typeof(AttachingTriggerSpot));
		s.transform.parent = piece.transform;
		spot = s.GetComponent<AttachingTriggerSpot>();
		return piece;
	}

	// Two card halves; the game is started by name (StartCardGame) and installs itself 0.1 s later.
	static BusinessCardPickup Card(out ShowHide won)
	{
		var game = Game<BusinessCardPickup>(out won, (g, win) =>
		{
			g.m_winCondition = win;
			Piece("Left", new Vector3(-3, 0, 0), 0.5f, out var a).transform.parent = g.transform;
			Piece("Right", new Vector3(2, 0, 0), -0.5f, out var b).transform.parent = g.transform;
			a.target = b; b.target = a;
		});
		// StartCardGame arrives by name; 0.2 s covers the 0.1 s delay before the game installs
		// itself.
		game.SendMessage("StartCardGame"); Engine.Run(0.2f);
		return game;
	}

	[Fact]
	public void M10_BusinessCard_DragHalfOntoItsPartner_Attaches_Win()
	{
		var game = Card(out var won);
		// Dropped at (-1,1), the left half's spot is too far from the right half's, so nothing
		// attaches.
		Drag(new Vector3(-3, 0, 0), new Vector3(-1, 1, 0));
		Assert.False(won.Visible);
		Near(new Vector3(-1, 1, 0), GameObject.Find("Left").transform.position);
		// Dropped at (0.9, 0.1), the left spot at (1.4, 0.1) reaches the right spot at (1.5, 0);
		// the left half snaps to (1,0), both halves share a parent, every spot is removed and
		// cardPuzzleFinished is set to 1.
		Drag(new Vector3(-1, 1, 0), new Vector3(0.9f, 0.1f, 0));
		Near(new Vector3(1, 0, 0), GameObject.Find("Left").transform.position);
		Assert.Same(GameObject.Find("Left").transform.parent, GameObject.Find("Right").transform.parent);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(AttachingTriggerSpot)));
		Assert.True(won.Visible && game.WinGame_HasWon);
		Assert.Equal(1, GameSave.GetChapterInt(game.objGUID + "cardPuzzleFinished"));
		NoErrors();
	}

	// Two tickets, each with its slot (SnappingHotSpot) whose drop asks the game CheckTicketGame by name.
	static TicketGame Tickets(out ShowHide won, bool persist = false) => Game<TicketGame>(out won, (g, win) =>
	{
		// TicketGame reports its win through a separate MiniGame on the same object, which is why
		// the tests read Game.WinGame_HasWon.
		g.ActionOnWin = win; g.Game = g.gameObject.AddComponent<MiniGame>(); g.TicketGroup = Hidden("Tickets");
		g.Tickets = new Dragger[2];
		for (int i = 0; i < 2; i++)
		{
			var t = Piece("Ticket" + i, new Vector3(-4, 2 - 3 * i, 0), 0, out var spot);
			// Tickets need no trigger spot, so Piece's spot is removed at once.
			UnityEngine.Object.DestroyImmediate(spot.gameObject);
			var slot = Box("Slot" + i, new Vector3(3, 2 - 3 * i, 0), 1.5f, typeof(SnappingHotSpot));
			slot.GetComponent<SnappingHotSpot>().SnapTo = slot;
			slot.GetComponent<SnappingHotSpot>().ActionOnDrop = Calls(g, "CheckTicketGame");
			g.Tickets[i] = t.GetComponent<Dragger>();
			// objGUID is the ticket's name, so a rebuilt ticket finds its saved state when Persist
			// is true.
			g.Tickets[i].HotSpots = new[] { slot }; g.Tickets[i].Persist = persist; g.Tickets[i].objGUID = t.name;
		}
	});

	[Fact]
	public void M11_Tickets_MissedDropFliesBack_EachSnappedAndLocked_Win()
	{
		var game = Tickets(out var won);
		// A drop at (0,0) misses both slots, and within 1 s the ticket flies back to (-4, 2).
		Drag(new Vector3(-4, 2, 0), new Vector3(0, 0, 0)); Engine.Run(1f);
		Near(new Vector3(-4, 2, 0), game.Tickets[0].transform.position);
		// A drop at (3.3, 2.3) lands inside the 1.5-wide slot, so the ticket snaps to its centre
		// (3,2) and locks.
		Drag(new Vector3(-4, 2, 0), new Vector3(3.3f, 2.3f, 0)); Engine.Step();
		Near(new Vector3(3, 2, 0), game.Tickets[0].transform.position);
		Assert.True(game.Tickets[0].Locked);
		Assert.False(won.Visible);
		// A locked ticket cannot be dragged out; it stays at (3,2).
		Drag(new Vector3(3, 2, 0), new Vector3(0, 2, 0));
		Near(new Vector3(3, 2, 0), game.Tickets[0].transform.position);
		Drag(new Vector3(-4, -1, 0), new Vector3(3, -1, 0)); Engine.Step();
		Assert.True(won.Visible && game.Game.WinGame_HasWon);
		NoErrors();
	}

	// A chapter reload (every object destroyed and built again) keeps a snapped ticket in its slot, locked.
	[Fact]
	public void M11_Tickets_SnappedTicketStaysLockedAfterReload()
	{
		Tickets(out _, true);
		Drag(new Vector3(-4, 2, 0), new Vector3(3, 2, 0)); Engine.Step();
		// Every root object is destroyed; the copied array keeps the loop from walking a list that
		// shrinks as it goes.
		foreach (var t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).ToArray()) UnityEngine.Object.DestroyImmediate(t.gameObject);
		// Errors logged during the teardown are cleared so that only the rebuild is checked.
		Engine.Errors.Clear();
		var game = Tickets(out var won, true);
		Near(new Vector3(3, 2, 0), game.Tickets[0].transform.position);
		Assert.True(game.Tickets[0].Locked);
		Drag(new Vector3(-4, -1, 0), new Vector3(3, -1, 0)); Engine.Step();
		Assert.True(won.Visible);
		NoErrors();
	}

	// The tank brush (a trigger) wipes nine pieces of scum, one per contact and at most one per 0.25 s, when the player
	// moves it away and onto a piece. The fish food is fed and killed by name.
	[Fact]
	public void M12_TankCleaning_NineScumWipedAddsState_OnePerQuarterSecond_FishFed()
	{
		L00_DraggerSwipingThing brush = null; Collider[] scum = null; L00_FishFood food = null;
		Engine.Build(() =>
		{
			Frame();
			brush = Box("Brush", new Vector3(0, -3, 0), 0.5f, typeof(L00_DraggerSwipingThing)).GetComponent<L00_DraggerSwipingThing>();
			brush.collider.isTrigger = true;
			brush.stateName = States_t.Comic_01;
			scum = Enumerable.Range(0, 9).Select(i =>
			{
				var go = Box("Scum" + i, new Vector3(i - 4, 0, 0), 1f, typeof(HotSpot), typeof(ShowHide));
				go.tag = "scum"; go.GetComponent<ShowHide>().Visible = true; go.GetComponent<ShowHide>().Positional = false;
				return go.collider;
			}).ToArray();
			food = Make("Food", Vector3.zero, typeof(L00_FishFood), typeof(ParticleSystem)).GetComponent<L00_FishFood>();
			food.fishFood = food.GetComponent<ParticleSystem>();
		});
		Engine.Step();
		// Moving the brush off to (0,-3) and back, one Step each, makes a fresh contact every
		// time.
		void Wipe(Vector3 at) { brush.transform.position = new Vector3(0, -3, 0); Engine.Step(); brush.transform.position = at; Engine.Step(); }
		Wipe(new Vector3(-3.5f, 0, 0));
		Assert.False(scum[0].GetComponent<ShowHide>().Visible);
		Assert.True(scum[1].GetComponent<ShowHide>().Visible);
		// Nine pieces of scum, one wiped, leaves scumCount at 8.
		Assert.Equal(8, GameSave.GetChapterInt("scumCount"));
		// 0.3 s between wipes clears the 0.25 s gap; the state is set only once the ninth piece is
		// gone.
		foreach (var c in scum.Skip(1)) { Engine.Run(0.3f); Assert.False(ChapterData.instance.HasState(States_t.Comic_01)); Wipe(c.transform.position); }
		Assert.True(ChapterData.instance.HasState(States_t.Comic_01));
		Assert.Equal(0, brush.scumCount);
		Assert.False(food.fishFood.isPlaying);
		food.SendMessage("FeedFish");
		Assert.True(food.fishFood.isPlaying);
		food.SendMessage("KillFood");
		Assert.False(food.fishFood.IsAlive());
		NoErrors();
	}

	[Fact]
	public void M9_Driving_RoadRunsIntoABlock_Lose()
	{
		// Block 16 is cell (2,0), so after (0,0) and (1,0) the road runs into it and loses.
		Driving(out var won, out var lost, 16);
		Tap(Cell(0));
		Assert.False(lost.Visible);
		Tap(Cell(8));
		Assert.True(lost.Visible);
		Assert.False(won.Visible);
	}

	// Discarding the queue hides the destroy button for a second; an empty queue gives the enemy its three moves
	// and three new pieces. Taps on the destroy button or the grid while the enemy moves do nothing.
	[Fact]
	public void M8_Chase_DiscardedQueue_EnemyMovesThenQueueRefills()
	{
		// Enemy cell 44 puts the enemy's car at (5,4) and (6,4); a fixed seed makes its moves
		// repeatable.
		var game = Chase(out _, out _, 44);
		UnityEngine.Random.seed = 4;
		Tap(game.m_destroyButton.gameObject);
		Assert.False(game.m_destroyButton.gameObject.active);
		Engine.Run(1.1f);
		Tap(game.m_destroyButton.gameObject); Engine.Run(1.1f);
		var enemyAt = game.badcar.transform.position;
		Tap(game.m_destroyButton.gameObject); Engine.Run(1.1f);
		// The fourth discard and the grid tap come while the enemy moves, so both are ignored.
		Tap(game.m_destroyButton.gameObject); Tap(Cell(19)); Engine.Run(0.9f);
		Assert.NotEqual(enemyAt, game.badcar.transform.position);
		// Three fresh Road(Clone) pieces are queued in the side column at x = 5.5.
		Assert.Equal(3, GameObject.FindObjectsOfType(typeof(Transform)).Count(t => t.name == "Road(Clone)" && ((Transform)t).position.x == 5.5f));
		// Five disabled grid colliders: the four starting road cells and the one block cell, with
		// nothing laid at 19.
		Assert.Equal(5, game.m_gridSpaces.Count(h => !h.collider.enabled));
		NoErrors();
	}

	// The player discards queued pieces until one tagged tag is in front, then lays it at (x,y).
	static void Lay(DrivingMiniGame game, int x, int y, string tag)
	{
		// Gives up after 20 discards; each waits 1.1 s for the hidden destroy button to come back.
		for (int n = 0; n < 20 && GameObject.FindGameObjectsWithTag(tag).All(g => (g.transform.position - new Vector3(5.5f, 3, 0)).magnitude > 0.01f); n++) { Tap(game.m_destroyButton.gameObject); Engine.Run(1.1f); }
		// Lays at column x, row y (index x*8+y), then waits 0.6 s.
		Tap(Cell(x * 8 + y)); Engine.Run(0.6f);
	}

	// A road closed into a loop through the start, or one that ends on the exit cell turned up, loses.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void M9_Driving_LoopThroughStartOrExitPieceTurnedAway_Lose(bool loop)
	{
		var game = Driving(out var won, out var lost, types: new[] { "StreetCornerLB", "StreetCornerLT", "StreetCornerTR", "StreetCornerBR", "StreetHorizontal" });
		// A 600 s timer keeps time from running out; seed 3 fixes which pieces the queue deals.
		game.gameTimer = 600; UnityEngine.Random.seed = 3;
		// The loop case closes (0,0)-(1,0)-(1,1)-(0,1) back on the start; the other lays row 0 and
		// ends at (9,0) on a corner turned up.
		var road = loop ? new[] { (1, 0, "StreetCornerLB"), (1, 1, "StreetCornerLT"), (0, 1, "StreetCornerTR"), (0, 0, "StreetCornerBR") }
			: Enumerable.Range(0, 9).Select(x => (x, 0, "StreetHorizontal")).Append((9, 0, "StreetCornerLT")).ToArray();
		foreach (var (x, y, tag) in road) Lay(game, x, y, tag);
		Assert.True(lost.Visible);
		Engine.Run(10.5f);
		Assert.False(won.Visible);
		NoErrors();
	}

	// A random layout puts the exit beside its row, and CheckWin follows its starting pieces: (0,0) and (1,0) are
	// always on the carved path, so a turned piece at (2,0) breaks the road.
	[Fact]
	public void M9_Driving_RandomLayout_ExitOnItsRow_StartingPiecesAreRoad()
	{
		var game = Driving(out _, out var lost, types: new[] { "StreetVertical" }, random: true);
		// The exit is one cell right of column 9 (index 72 + exitYPos), and the entrance one cell
		// left of (0,0); both are 10 units toward the camera.
		Near(Cell(72 + game.exitYPos) + new Vector3(1, 0, -10), game.m_exit.transform.position);
		Near(Cell(0) - new Vector3(1, 0, 10), game.m_entrance.transform.position);
		// A vertical piece at (2,0) cannot carry on from the horizontal start, so the road breaks
		// and loses.
		Lay(game, 2, 0, "StreetVertical");
		Assert.True(lost.Visible);
		NoErrors();
	}

	// A winding road of twenty pieces earns achievement 10 (Amazon build); the player discards queued pieces until the
	// one needed is in front.
	[Fact]
	public void M9_Driving_LongRoad_Achievement10()
	{
		const string H = "StreetHorizontal", V = "StreetVertical", LB = "StreetCornerLB", TR = "StreetCornerTR", LT = "StreetCornerLT", BR = "StreetCornerBR";
		Engine.Build(() =>
		{
			// Built in its own pass before the driving game so the achievement manager is in place
			// when the game wins.
			var am = Make("AchievementManager", Vector3.zero, typeof(AchievementManager)).GetComponent<AchievementManager>();
			am.GameCircleAchievements = Enumerable.Range(0, 11).Select(i => "a" + i).ToArray(); am.GameCircleMgr = Engine.CreatePrefab("GC");
		});
		var game = Driving(out var won, out _, types: new[] { H, V, TR, LT, LB, BR });
		VersionManager.instance.CurrentPlatform = Platform_t.Amazon_Full;
		game.gameTimer = 600; UnityEngine.Random.seed = 3;
		// Twenty pieces: right, up column 1, across, down column 3, then along row 0 to the exit.
		var road = new (int x, int y, string tag)[] { (0, 0, H), (1, 0, LB), (1, 1, V), (1, 2, V), (1, 3, V), (1, 4, V), (1, 5, TR), (2, 5, H), (3, 5, LT),
			(3, 4, V), (3, 3, V), (3, 2, V), (3, 1, V), (3, 0, BR), (4, 0, H), (5, 0, H), (6, 0, H), (7, 0, H), (8, 0, H), (9, 0, H) };
		foreach (var (x, y, tag) in road) Lay(game, x, y, tag);
		Engine.Run(10.5f);
		Assert.True(won.Visible);
		// Winning with this road must set achievement a10 (index 10) to 100 on the Amazon
		// platform.
		Assert.Equal(100f, GameCircle.AchievementProgress["a10"]);
		NoErrors();
	}

	[Theory]
	[InlineData("M14")]
	[InlineData("M13")]
	[InlineData("M6")]
	[InlineData("M7")]
	[InlineData("M4")]
	[InlineData("M5")]
	[InlineData("M3")]
	[InlineData("M8")]
	[InlineData("M9")]
	[InlineData("M10")]
	[InlineData("M11")]
	public void Skip_TappedGlobalSkipButton_WinsTheShownGame(string job)
	{
		ShowHide won = null;
		// Every listed game must resolve to a MiniGame; Tickets supplies its inner Game, and any
		// other job gives null.
		MiniGame game = job switch
		{
			"M14" => Flashback(out won),
			"M13" => Gate(out won),
			"M6" => Princess(out won),
			"M7" => Slider(out won),
			"M4" => LockPick(out won),
			"M5" => Flipper(out won),
			"M3" => Coins(out won),
			"M8" => Chase(out won, out _),
			"M9" => Driving(out won, out _),
			"M10" => Card(out won),
			"M11" => Tickets(out won).Game,
			_ => null
		};
		// TapSkip waits until the ready marker shows (at most 35 s), then taps; one more Step lets
		// the win actions run.
		TapSkip(); Engine.Step();
		Assert.True(won.Visible && game.WinGame_HasWon);
		// The slider's skip must also leave the board in its solution, with the last chit at
		// (2,-2).
		if (game is SliderGame slider) Near(new Vector3(2, -2, 0), slider.Chits[3].transform.position);
		// The gate's skip must raise it to gateUp within 1.2 s.
		if (game is L01_Gate_Puzzle gate) { Engine.Run(1.2f); Assert.Equal(gate.gateUp, gate.gate.transform.position); }
		NoErrors();
	}
}
