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
}
