/*
 * These tests check the camera on a 1024 by 768 background at z -500. They cover pinch zoom,
 * one-finger panning clamped to the background, the scroll wheel, a two-finger tap, and the
 * scripted moves. Scene builds the chapter scene, attaches CameraControls to the level camera,
 * optionally adds a script object named CamScript, and then runs one frame. Fingers plays back a
 * two-finger gesture. The later tests build their own variations: a comic camera, a glass-case
 * camera and the L01 opening.
 */
using UnityEngine;
using Xunit;

public class CameraTests : InventoryTest
{
	/// <summary>
	/// Set by Scene and by the glass-case test, so the tests can read bDisabled afterwards.
	/// </summary>
	CameraControls Controls;

	// The level camera at z -500 over a 1024 x 768 background (pixel units), so the widest view is ortho 384.
	void Scene(params System.Type[] extra)
	{
		Engine.Build(() =>
		{
			Make("Background", Vector3.zero, typeof(BackgroundScript)).transform.localScale = new Vector3(1024, 768, 1);
			Chapter();
			Cam.transform.position = new Vector3(0, 0, -500);
			Controls = Cam.gameObject.AddComponent<CameraControls>();
			if (extra.Length > 0) Make("CamScript", Vector3.zero, extra);
		});
		Engine.Step();
	}

	/// <summary>
	/// Presses both fingers, moves them in four even steps from the start points to the end points,
	/// then lifts them and runs two frames so the gesture's release is handled.
	/// </summary>
	static void Fingers(Vector3 a0, Vector3 b0, Vector3 a1, Vector3 b1)
	{
		Input.SetPointer(0, a0, true); Input.SetPointer(1, b0, true); Engine.Step();
		for (int i = 1; i <= 4; i++) { Input.SetPointer(0, Vector3.Lerp(a0, a1, i / 4f), true); Input.SetPointer(1, Vector3.Lerp(b0, b1, i / 4f), true); Engine.Step(); }
		Input.SetPointer(0, a1, false); Input.SetPointer(1, b1, false); Engine.Step(); Engine.Step();
	}

	[Fact]
	public void J24_PinchZoomsPanFollowsFingerClampedToBackgroundTwoFingerTapShowsMagnifier()
	{
		Scene();
		Assert.Equal(384f, Cam.orthographicSize, 2);
		// The fingers spread from 200 to 400 pixels apart, which zooms in to ortho 200.
		Fingers(new Vector3(412, 384), new Vector3(612, 384), new Vector3(312, 384), new Vector3(712, 384));
		Assert.Equal(200f, Cam.orthographicSize, 2);
		Assert.False(Inv.MagnifyingGlass.Visible);

		// The fingers press and lift without moving, which counts as a two-finger tap.
		Fingers(new Vector3(500, 400), new Vector3(600, 400), new Vector3(500, 400), new Vector3(600, 400));
		Assert.True(Inv.MagnifyingGlass.Visible);

		var before = Cam.transform.position;
		Input.SetPointer(0, new Vector3(600, 400), true); Engine.Step();
		// Three steps of (-20, -10) move the finger (-60, -30) pixels. At ortho 200 over a
		// 768-pixel-high view, one pixel spans 400/768 ≈ 0.52 units, so the camera should move
		// about (+31.25, +15.62), opposite to the finger.
		for (int i = 1; i <= 3; i++) { Input.SetPointer(0, new Vector3(600 - 20 * i, 400 - 10 * i), true); Engine.Step(); }
		Engine.Step();
		var moved = Cam.transform.position - before;
		Assert.Equal(31.25f, moved.x, 1f);
		Assert.Equal(15.62f, moved.y, 1f);
		// This long drag toward the lower left pushes the camera to its upper-right limit. At
		// ortho 200 the view is 200 units high and 266.67 wide, so the clamp is y = 384 - 200 =
		// 184 and x = 512 - 266.67 = 245.33, which is 4/3 × 184.
		for (int i = 1; i <= 5; i++) { Input.SetPointer(0, new Vector3(500 - 150 * i, 300 - 150 * i), true); Engine.Step(); }
		Input.SetPointer(0, new Vector3(0, 0), false); Engine.Run(1f);
		Assert.Equal(4f / 3 * 184, Cam.transform.position.x, 0.01f);
		Assert.Equal(184f, Cam.transform.position.y, 0.01f);

		Input.SetAxis("Mouse ScrollWheel", -100); Engine.Step();
		// Scrolling out zooms back to ortho 384, where the view covers the whole background, so
		// the only allowed position is the centre.
		Assert.Equal(384f, Cam.orthographicSize, 2);
		Assert.Equal(new Vector3(0, 0, -500), Cam.transform.position);

		// The second finger lifts and comes down again with the same id: the pinch goes on.
		Input.SetAxis("Mouse ScrollWheel", 0);
		// Pointer 1 is pressed, lifted and then pressed again at the same spot before Fingers
		// runs.
		Input.SetPointer(0, new Vector3(412, 384), true); Input.SetPointer(1, new Vector3(612, 384), true); Engine.Step();
		Input.SetPointer(1, new Vector3(612, 384), false); Engine.Step();
		Fingers(new Vector3(412, 384), new Vector3(612, 384), new Vector3(312, 384), new Vector3(712, 384));
		Assert.Equal(200f, Cam.orthographicSize, 2);
		Assert.Empty(Engine.Errors);
	}

	// MoveCam by name: half a second later the player's camera control is off and the camera glides there while it zooms.
	[Theory]
	[InlineData(typeof(L02_Cam_Move), -36.05577f, -138.51f, 160f)]
	[InlineData(typeof(L07_Cam_Move), -120f, -138.51f, 160f)]
	[InlineData(typeof(L13_Cam_Move), 0f, -114.3f, 210f)]
	public void ScriptedMoveGlidesAndZooms(System.Type script, float x, float y, float zoom)
	{
		Scene(script);
		GameObject.Find("CamScript").SendMessage("MoveCam");
		// Seven seconds covers the half-second delay plus the glide and zoom for all three
		// scripts.
		Engine.Run(7f);
		Assert.True(Controls.bDisabled);
		Assert.Equal(new Vector3(x, y, -500), Cam.transform.position);
		Assert.Equal(zoom, Cam.orthographicSize, 2);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ComicCameraMovesToPanelAndParksUICamera()
	{
		Scene();
		var comic = Cam.gameObject.AddComponent<comic_camera_work>();
		comic.moveUICam = true;
		Engine.Step();
		comic.MoveCam(new Vector3(50, 60, 0), false);
		Engine.Run(3f);
		Assert.Equal(new Vector3(50, 60, -500), Cam.transform.position);
		Assert.Equal(160f, Cam.orthographicSize, 2);
		// With moveUICam set, the UI camera is sent to x -6000 and keeps z -500.
		Assert.Equal(new Vector3(-6000, 0, -500), UICam.transform.position);
		Assert.Empty(Engine.Errors);
	}

	// The glass case adds its own camera to EZ GUI: a hotspot seen only through it takes taps until FinalMove turns it off.
	[Fact]
	public void GlassCaseCameraTakesTapsUntilFinalMove()
	{
		Camera glass = null;
		HotSpot h = null;
		Engine.Build(() =>
		{
			Chapter();
			glass = Make("GlassCam", new Vector3(500, 0, -10), typeof(Camera)).GetComponent<Camera>();
			h = Box("case", new Vector3(500, 0, 0), 1f, typeof(HotSpot)).GetComponent<HotSpot>();
			h.ActionsOnClick = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_03 } };
			Controls = Cam.gameObject.AddComponent<CameraControls>();
			Make("GlassCase", Vector3.zero, typeof(L02_GlassCase)).GetComponent<L02_GlassCase>().AdditionalCamera = glass;
		});
		Engine.Step();
		Assert.True(Controls.bDisabled);
		// A tap at the screen centre (512, 384) hits the case at world x 500, which lies under the
		// glass camera placed there.
		Input.SetPointer(0, new Vector3(512, 384), true); Engine.Step();
		Input.SetPointer(0, new Vector3(512, 384), false); Engine.Step();
		// The tap ran the case hotspot's action, which adds Comic_03.
		Assert.True(ChapterData.instance.HasState(States_t.Comic_03));
		GameObject.Find("GlassCase").SendMessage("FinalMove");
		Engine.Run(0.5f);
		Assert.False(glass.enabled);
		Object.Destroy(GameObject.Find("GlassCase")); Engine.Step();
		// Once the case is destroyed, the UI manager's camera list is back to two entries.
		Assert.Equal(2, UIManager.instance.uiCameras.Length);
		Assert.Empty(Engine.Errors);
	}

	// The L01 opening: four hops to x 0 while zooming to 235, then the blur shows (before the gate lands).
	[Fact]
	public void L01OpeningPansAndZooms()
	{
		Scene();
		L01_Cam_Fancy_Footwork f = null;
		Engine.Build(() =>
		{
			f = Make("FF", Vector3.zero, typeof(L01_Cam_Fancy_Footwork)).GetComponent<L01_Cam_Fancy_Footwork>();
			f.gatePuzzle = Make("Gate", Vector3.zero, typeof(L01_Gate_Puzzle)).GetComponent<L01_Gate_Puzzle>();
			f.gatePuzzle.gate = new GameObject("gate");
			f.blurOut = Make("blur", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		});
		// Running 3.2 seconds covers the four hops, the zoom to 235 and the blur being shown.
		Engine.Run(3.2f);
		Assert.Equal(new Vector3(0, 0, -500), Cam.transform.position);
		Assert.Equal(235f, Cam.orthographicSize);
		Assert.True(f.blurOut.Visible);
		Assert.Empty(Engine.Errors);
	}
}
