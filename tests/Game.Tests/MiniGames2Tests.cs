using UnityEngine;
using Xunit;

public class MiniGames2Tests : MiniGameTest2
{
	[Fact]
	public void M15_GlassCaseCameraTakesTapsUntilFinalMove()
	{
		L02_GlassCase gc = null; HotSpot lid = null; ShowHide open = null;
		Chapter(() =>
		{
			UIManager.instance.AddCamera(Make("UICamera", new Vector3(0, 50, -10), typeof(Camera)).camera, -1, 100f, 1);
			var extra = Make("CaseCamera", new Vector3(100, 0, -10), typeof(Camera)).camera;
			gc = Make("GlassCase", Vector3.zero, typeof(L02_GlassCase)).GetComponent<L02_GlassCase>();
			gc.AdditionalCamera = extra;
			lid = Box("Lid", new Vector3(100, 0, 0), 1f, typeof(HotSpot)).GetComponent<HotSpot>();
			lid.ActionsOnClick = Act(out open);
		});
		Assert.True(Cam.GetComponent<CameraControls>().bDisabled);
		Assert.Equal(3, UIManager.instance.uiCameras.Length);
		gc.SendMessage("FinalMove");
		Engine.Run(0.3f);
		Assert.False(gc.AdditionalCamera.enabled);
		Tap(Vector3.zero);
		Assert.False(open.Visible);
		gc.AdditionalCamera.enabled = true;
		Tap(Vector3.zero);
		Assert.True(open.Visible);
		Object.Destroy(gc.gameObject); Engine.Step();
		Assert.Equal(2, UIManager.instance.uiCameras.Length);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void M22_FixingEveryHoleRunsTheAction()
	{
		L06_Lights_Out lo = null; ShowHide done = null;
		Chapter(() =>
		{
			lo = Make("Holes", Vector3.zero, typeof(L06_Lights_Out)).GetComponent<L06_Lights_Out>();
			lo.numberOfThings = 3;
			lo.whenHolesAreFixed = Act(out done);
			for (int i = 0; i < 3; i++) Hot("Hole" + i, new Vector3(i * 2 - 2, 0, 0), lo, "FixedHole");
		});
		Tap(new Vector3(-2, 0, 0)); Tap(new Vector3(0, 0, 0));
		Assert.False(done.Visible);
		Tap(new Vector3(2, 0, 0));
		Assert.True(done.Visible);
		Assert.Equal(3, Chapter(lo.objGUID + "FixedHole"));
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M27_AllLightsOnWinsOrSkip(bool skip)
	{
		L09_LightPuzzle lp = null; ShowHide win = null;
		Chapter(() =>
		{
			lp = Game<L09_LightPuzzle>(out _);
			lp.Lights = Shs("Light", 3, faded: true);
			lp.ActionsOnWin = Act(out win);
			for (int i = 0; i < 3; i++) Hot("Switch" + i, new Vector3(i * 2 - 2, 0, 0), lp, "").ActionsOnClick.ShowObjects = new[] { lp.Lights[i] };
		});
		lp.SendMessage("StartMinigame");
		Tap(new Vector3(-2, 0, 0)); Tap(new Vector3(2, 0, 0));
		Assert.False(win.Visible);
		if (skip) Skip(); else Tap(new Vector3(0, 0, 0));
		Engine.Run(0.3f);
		Assert.True(win.Visible && lp.bWon);
		Assert.Equal(1, Chapter(lp.objGUID + "won"));
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M25_SafeOpensOnTheCombinationOrSkip(bool skip)
	{
		L07_Safe_Puzzle sp = null; ShowHide open = null;
		Chapter(() =>
		{
			sp = Game<L07_Safe_Puzzle>(out _);
			sp.solution = new[] { 1, 0, 0, 0, 0, 0, 0, 9 };
			sp.numbers = Shs("Digit", 80);
			sp.safeDone = Shs("Closed", 3, true);
			sp.safeOpen = open = Sh("Open");
			sp.allButtons = new[] { HotSh("Up0", new Vector3(-2, 0, 0), sp, "Increase", "0"), HotSh("Down7", new Vector3(2, 0, 0), sp, "Decrease", "7") };
		});
		sp.SendMessage("StartSafePuzzle");
		Assert.True(sp.numbers[70].Visible);
		if (skip) Skip();
		else
		{
			Tap(new Vector3(2, 0, 0)); Tap(new Vector3(2, 0, 0));
			Assert.True(sp.numbers[79].Visible && !sp.numbers[78].Visible);
			Engine.Run(0.3f);
			Tap(new Vector3(-2, 0, 0));
		}
		Assert.True(open.Visible && sp.bWon && !sp.safeDone[0].Visible);
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M17_DeadboltsOneFourThreeOpenTheDoor(bool skip)
	{
		L04_Lock_Puzzle lk = null; ShowHide win = null;
		Chapter(() =>
		{
			var root = Make("LockRoot", new Vector3(0, -1000, 0));
			lk = Game<L04_Lock_Puzzle>(out var w);
			w.transform.parent = root.transform;
			GameObject Part(string n, float y) { var g = Make(n, new Vector3(0, y - 1000, 0)); g.transform.parent = root.transform; return g; }
			lk.bigKey = Part("Key", 0); lk.bottomLock = Part("Bottom", -1); lk.theLock_01 = Part("L1", 1); lk.theLock_02 = Part("L2", 2); lk.theLock_03 = Part("L3", 3);
			lk.animatedLock = Make("Bolt", Vector3.zero, typeof(PackedSprite)).GetComponent<PackedSprite>();
			lk.animatedHandle = Make("Handle", Vector3.zero, typeof(PackedSprite)).GetComponent<PackedSprite>();
			UVAnimation[] Anims(int n) { var a = new UVAnimation[n]; for (int i = 0; i < n; i++) a[i] = new UVAnimation { framerate = 0 }; return a; }
			lk.animatedLock.textureAnimations = Anims(4); lk.animatedHandle.textureAnimations = Anims(1);
			lk.ActionsOnWin = Act(out win);
			Hot("BoltHS", new Vector3(-2, 0, 0), lk, "TurnDeadbolt"); Hot("HandleHS", new Vector3(2, 0, 0), lk, "TurnHandle");
		});
		GameObject.Find("LockRoot").transform.position = Vector3.zero;
		Vector3 bolt = new Vector3(-2, 0, 0), handle = new Vector3(2, 0, 0);
		if (skip) Skip();
		else
		{
			lk.SendMessage("GotBottomLock");
			Tap(bolt); Tap(handle); Engine.Run(1.2f);
			Assert.Equal(new Vector3(-25, 1, 0), lk.theLock_01.transform.localPosition);
			Tap(bolt); Tap(handle); Engine.Run(1.2f);
			Assert.Equal(new Vector3(0, 1, 0), lk.theLock_01.transform.localPosition);
			Taps(bolt, 3); Tap(handle); Taps(bolt, 3); Tap(handle); Taps(bolt, 3); Tap(handle);
			Assert.False(win.Visible);
		}
		Engine.Run(2.5f);
		Assert.True(win.Visible && lk.bWon);
		Assert.Equal(0, Chapter("noHint"));
		Assert.Empty(Engine.Errors);
	}
}
