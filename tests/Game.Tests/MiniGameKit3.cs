using System;
using UnityEngine;

// The chapter scene plus what the mini-game frame touches: camera controls, the magnifier, the no-hint cover, the
// global skip button and the version manager; then a game inside its owner panel on the level.
public abstract class MiniGameTest3 : InventoryTest
{
	protected SkipButton SkipBtn;
	protected ShowHide Owner;

	// Inside Engine.Build.
	protected T Frame<T>(params Type[] more) where T : MiniGame
	{
		Chapter();
		Cam.gameObject.AddComponent<CameraControls>().enabled = false;
		Inv.MagnifyingGlass = Make("Magnifier", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Make("NoHint", Vector3.zero, typeof(NoHint)).GetComponent<NoHint>().noHintCover = Make("Cover", Vector3.zero).transform;
		SkipBtn = Box("GlobalSkipButton", new Vector3(104, 4, 0), 1, typeof(HotSpot), typeof(Rotator), typeof(SkipButton)).GetComponent<SkipButton>();
		SkipBtn.GetComponent<Rotator>().NumSteps = 1;
		SkipBtn.SkipDialog = Make("SkipDialog", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();
		Make("VersionManager", Vector3.zero, typeof(VersionManager)).GetComponent<VersionManager>().PlatformCSV = Csv("platform", "key");
		Owner = Make("GameOwner", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Owner.Positional = false;
		Owner.transform.parent = Level.transform;
		var g = Make(typeof(T).Name, Vector3.zero, more);
		g.transform.parent = Owner.transform;
		return g.AddComponent<T>();
	}

	// The won key and the skip count the frame keeps for the game.
	protected static bool Won(MiniGame g) => g.bWon && GameSave.GetChapterInt(g.objGUID + "won") == 1;

	// A tappable piece of the game: its hotspot turns the rotator one step, and the rotator then calls `method` on the
	// game, as the prefab wires it.
	protected Rotator Turner(MiniGame game, string name, Vector3 pos, int steps, string method = "CheckWin")
	{
		var go = Box(name, pos, 1, typeof(HotSpot), typeof(Rotator));
		go.transform.parent = game.transform;
		var r = go.GetComponent<Rotator>();
		r.NumSteps = steps; r.Loop = true; r.Final = new Vector3(0, 0, 360);
		r.ActionsAfter = new ActionOnHelper { reflectTo = game, methodName = method };
		go.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { RotateObjects = new[] { r } };
		return r;
	}

	// The player taps the global skip button once it has come in and its slider has filled (30 s).
	protected void TapSkip()
	{
		Engine.Run(30.5f);
		var p = UICam.WorldToScreenPoint(SkipBtn.transform.position);
		Input.SetPointer(0, p, true); Engine.Step();
		Input.SetPointer(0, p, false); Engine.Step();
	}
}
