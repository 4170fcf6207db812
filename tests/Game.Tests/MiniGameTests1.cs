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
		for (int i = 0; i < n; i++)
		{
			var sq = Box("Square" + i, new Vector3(-4 + (i % 6) * 1.5f, (i / 6) * 1.5f, 0), 1f, typeof(HotSpot), typeof(Rotator));
			r[i] = sq.GetComponent<Rotator>();
			r[i].NumSteps = steps; r[i].Loop = true; r[i].duration = 0.1f; r[i].Final = new Vector3(0, 0, 360);
			r[i].ActionsAfter = Calls(game, "CheckWin");
			sq.GetComponent<HotSpot>().ActionsOnClick = Calls(r[i], "Rotate");
			sq.transform.parent = game.transform;
		}
		return r;
	}
	static void Turn(Rotator r, int times) { for (int k = 0; k < times; k++) { Tap(r.gameObject); Engine.Run(0.2f); } }

	// Builds a game in the chapter frame; won is the marker its win action shows.
	static T Game<T>(out ShowHide won, Action<T, ActionOnHelper> setup) where T : MonoBehaviour
	{
		T game = null; ShowHide w = null;
		Engine.Build(() =>
		{
			Frame();
			game = Make(typeof(T).Name, Vector3.zero, typeof(T)).GetComponent<T>();
			Owner(game.gameObject);
			w = Hidden("Won");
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
		foreach (var r in game.puzzleSquares.Skip(1)) Turn(r, 2);
		Turn(game.puzzleSquares[0], 1);
		Assert.False(won.Visible);
		Turn(game.puzzleSquares[0], 1);
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}

	[Theory]
	[InlineData("M14")]
	public void Skip_TappedGlobalSkipButton_WinsTheShownGame(string job)
	{
		ShowHide won = null;
		MiniGame game = job switch
		{
			"M14" => Flashback(out won),
			_ => null
		};
		TapSkip();
		Assert.True(won.Visible && game.WinGame_HasWon);
		NoErrors();
	}
}
