using UnityEngine;
using Xunit;


// Mini-games, part 3 (M29-M40): each played from the player's moves to its win, and through its Skip.
public class MiniGame3Tests : MiniGameTest3
{
	[Fact]
	public void M35_SunMoonRotatorWinsWhenAllThreeCirclesReachStepSix()
	{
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
			game.tilePieces = new Rotator[25];
			for (int i = 0; i < 25; i++) game.tilePieces[i] = Turner(game, "Tile" + i, new Vector3(i % 5 - 2, i / 5 - 2, 0), 4);
		});
		Engine.Step();
		game.SendMessage("StartRotatorGame");
		Owner.Show(false);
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
			game.glow = Box("Glow", new Vector3(0, 0, 5));
			game.numerals = new GameObject[3]; game.romanNumerals = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				game.numerals[i] = Box("N" + i, new Vector3(i * 4, 2, 0));
				game.romanNumerals[i] = Box("R" + i, new Vector3(i * 4, -2, 0));
			}
			hands = new[] { Box("Hand0", new Vector3(20, 0, 0)), Box("Hand1", new Vector3(20, 0, 0)) };
			game.hands = hands;
		});
		Engine.Step();
		game.SendMessage("BeginGame");
		Owner.Show(false);
		foreach (int n in new[] { 2, 0, 1 })
		{
			hands[0].transform.position = new Vector3(n * 4, 2, 0);
			hands[1].transform.position = new Vector3(n * 4 + 8, 2, 0);
			game.SendMessage("CheckHands");
			Assert.NotNull(game.numerals[n]);
			hands[1].transform.position = new Vector3(n * 4, -2, 0);
			game.SendMessage("CheckHands");
		}
		Assert.Equal(6, System.Array.FindAll(GameObject.FindObjectsOfType(typeof(Transform)), t => t.name == "Glow(Clone)").Length);
		Assert.True(game.numerals[2] == null);
		Assert.True(open.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M36_ElevatorBoardPlaysItsThreeRoundsToTheWin()
	{
		L16_Elevator game = null; ShowHide lift = null; SpriteText task = null;
		Engine.Build(() =>
		{
			game = Frame<L16_Elevator>();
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
			for (int i = 0; i < 25; i++) { game.buttons[i] = Box("B" + i, new Vector3(i % 5 * 1.2f - 2.4f, 2.4f - i / 5 * 1.2f, 0), 1, typeof(HotSpot)); game.buttons[i].transform.parent = game.transform; }
			game.kingPieces = new[] { Make("K0", Vector3.zero), Make("K1", Vector3.zero), Make("K2", Vector3.zero) };
			game.chessPieces = new GameObject[24];
			for (int i = 0; i < 24; i++) game.chessPieces[i] = Box("C" + i, new Vector3(0, 50, 0));
		});
		UnityEngine.Random.seed = 3;
		Engine.Step();
		game.SendMessage("BeginGame");
		Owner.Show(false);
		Engine.Run(1.5f);
		Assert.Equal("Cover the board", task.Text);
		Tap(game.buttons[1]); Tap(game.buttons[3]);
		Assert.Equal(1, game.round);
		Assert.Equal(game.buttons[3].transform.position - Vector3.forward * 10, game.kingPieces[2].transform.position);
		for (int pair = 0; pair < 12; pair++)
			foreach (int c in new[] { 2 * pair, 2 * pair + 1 })
				Tap(game.buttons[System.Array.IndexOf(game.buttonToChess, c, 0) == 12 ? System.Array.LastIndexOf(game.buttonToChess, c) : System.Array.IndexOf(game.buttonToChess, c)]);
		Assert.Equal(2, game.round);
		Tap(game.buttons[0]);
		Assert.False(game.buttons[5].renderer.enabled);
		Assert.False(lift.Visible);
		Tap(game.buttons[0]);
		Assert.True(lift.Visible);
		Assert.True(Won(game));
		Assert.Empty(Engine.Errors);
	}
}
