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
		// The case adds its own camera while it exists; destroying it takes the count back to 2.
		Assert.Equal(3, UIManager.instance.uiCameras.Length);
		// The tap at screen centre reaches the lid at x = 100 only through the case camera.
		Tap(Vector3.zero);
		Assert.True(open.Visible);
		open.Hide();
		gc.SendMessage("FinalMove");
		Engine.Run(0.3f);
		// FinalMove turns the case camera off, so the same tap no longer reaches the lid.
		Assert.False(gc.AdditionalCamera.enabled);
		Tap(Vector3.zero);
		Assert.False(open.Visible);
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
		// Each fixed hole adds one to this chapter counter.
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
			// Each switch shows only its own faded light. Switches 0 and 2 leave one of three
			// dark, so there is no win yet.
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
		// The asserts read numbers as digit*10 + value: 70 is digit 7 at 0, 79 is the same digit
		// at 9.
		Assert.True(sp.numbers[70].Visible);
		if (skip) Skip();
		else
		{
			Tap(new Vector3(2, 0, 0)); Tap(new Vector3(2, 0, 0));
			// The back-to-back second Decrease leaves 79, not 78. That matches solution[7] = 9.
			Assert.True(sp.numbers[79].Visible && !sp.numbers[78].Visible);
			Engine.Run(0.3f);
			// One Increase on digit 0 gives 1, which completes the solution; the other digits stay
			// 0.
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
			// Parts sit at y - 1000 under a root at -1000, so each local y equals the given y (L1
			// has local y 1). Moving the root at the start of the test keeps those local
			// positions.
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
			// After one turn, lock 1 is shifted 25 to the left. After the second turn it is back
			// at x = 0.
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

	[Theory, InlineData(false), InlineData(true)]
	public void M18_PowerCircuitLightsAllLampsAndWins(bool skip)
	{
		int[] sol = { 2, 3, 2, 3, 2, 3, 4, 2, 1, 1, 4, 1, 2, 4, 1, 1, 3, 2, 1, 2, 1, 2, 4, 1 };
		L05_Power_Puzzle pp = null; ShowHide win = null;
		Chapter(() =>
		{
			pp = Game<L05_Power_Puzzle>(out _);
			pp.ActionsOnWin = Act(out win);
			pp.lights = Shs("Lamp", 4);
			pp.puzzleCircles = new Rotator[24];
			for (int i = 0; i < 24; i++)
			{
				// Six columns with 1.5 spacing: piece 7 sits at (1.5 - 4, 1.5 - 2) = (-2.5, -0.5).
				var r = pp.puzzleCircles[i] = Box("Piece" + i, new Vector3(i % 6 * 1.5f - 4, i / 6 * 1.5f - 2, 0), 1f, typeof(HotSpot), typeof(Rotator)).GetComponent<Rotator>();
				r.NumSteps = 4; r.Loop = true; r.Final = new Vector3(0, 0, 360);
				// Every piece starts on its solved step except 0 and 7, which sit on 1. With
				// sol[0] = sol[7] = 2, one Rotate each completes the circuit.
				r.currentStep = i == 0 || i == 7 ? 1 : sol[i];
				r.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { reflectTo = r, methodName = "Rotate" };
				r.ActionsAfter = new ActionOnHelper { reflectTo = pp, methodName = "CheckWin" };
			}
		});
		pp.SendMessage("BeginPuzzle");
		Assert.Equal(1, Chapter("powerPuzzleStarted"));
		if (skip) Skip();
		else
		{
			Tap(pp.puzzleCircles[7].gameObject);
			// With piece 0 still wrong, no lamp may light yet.
			Assert.False(pp.lights[0].Visible || win.Visible);
			Tap(pp.puzzleCircles[0].gameObject);
			Assert.True(pp.lights[0].Visible && pp.lights[1].Visible && pp.lights[2].Visible && pp.lights[3].Visible);
		}
		Assert.True(win.Visible && pp.bWon);
		Assert.Empty(Engine.Errors);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void M19_CasePiecesDroppedInTheirSlotsWin(bool skip)
	{
		L05_Case_Puzzle cp = null; ShowHide win = null;
		Chapter(() =>
		{
			cp = Game<L05_Case_Puzzle>(out _);
			cp.ActionOnWin = Act(out win);
			var all = Make("AllPlaced", Vector3.zero, typeof(ActionOnStateChange)).GetComponent<ActionOnStateChange>();
			all.Conds = new ConditionHelper { Preconditions = new Precondition[2] };
			all.theAction = new ActionOnHelper { reflectTo = cp, methodName = "CheckWin" };
			for (int i = 0; i < 2; i++)
			{
				// Slot i adds state i + 1 on drop. CheckWin runs only once both states are
				// present.
				var st = new StatePrecondition { State = (States_t)(i + 1) };
				all.Conds.Preconditions[i] = new Precondition { State = st };
				var slot = Box("Slot" + i, new Vector3(3, i * 3 - 1.5f, 0), 2f, typeof(SnappingHotSpot)).GetComponent<SnappingHotSpot>();
				slot.SnapTo = slot.gameObject;
				slot.ActionOnDrop = new ActionOnHelper { AddState = st };
				var p = Box("Piece" + i, new Vector3(-3, i * 3 - 1.5f, 0), 1f, typeof(Dragger), typeof(L05_Case_Pieces)).GetComponent<L05_Case_Pieces>();
				p.Type = POINTER_INFO.INPUT_EVENT.DRAG; p.GameManager = cp;
				p.GetComponent<Dragger>().HotSpots = new[] { slot.gameObject };
			}
		});
		if (skip) Skip();
		else
		{
			Drag(new Vector3(-3, -1.5f, 0), new Vector3(3, -2.8f, 0), 20);
			// Released off-centre, the piece must snap to its slot position.
			Assert.Equal(new Vector3(3, -1.5f, 0), GameObject.Find("Piece0").transform.position);
			Assert.False(win.Visible);
			Drag(new Vector3(-3, 1.5f, 0), new Vector3(3, 0.2f, 0), 20);
		}
		Assert.True(win.Visible && cp.bWon);
		Assert.Equal(0, Chapter("noHint"));
		Assert.Empty(Engine.Errors);
	}

	// slip: one wrong memory switch, which restarts the panel and forfeits achievement 7.
	[Theory, InlineData(false, false), InlineData(false, true), InlineData(true, false)]
	public void M16_LabMachineFourStagesFillTheVial(bool skip, bool slip)
	{
		L03_Lab_Puzzle lab = null;
		Chapter(() =>
		{
			lab = Game<L03_Lab_Puzzle>(out _);
			lab.machineBack = Make("MachineBack", Vector3.zero); lab.gaugeArrow = Make("Arrow", Vector3.zero).transform;
			lab.gaugeRedLight = lab.liquidFill = lab.woosh = Make("Fx", Vector3.zero, typeof(MeshRenderer));
			lab.greenTicks = Shs("Tick", 7); lab.gaugePuzzleLights = Shs("GaugeLight", 4);
			// Both buttons share one position. A tap there reaches whichever one is visible, so
			// Needle waits until only button b shows.
			lab.gaugePuzzleButton = new[] { HotSh("Miss", new Vector3(-5, 3, 0), lab, "NeedleMiss"), HotSh("Hit", new Vector3(-5, 3, 0), lab, "NeedleHit") };
			lab.switchLights_01 = Shs("SL1_", 4); lab.switchLights_02 = Shs("SL2_", 4); lab.switchLights_03 = Shs("SL3_", 4);
			lab.screenGroup_01 = Shs("SG1_", 4); lab.screenGroup_02 = Shs("SG2_", 4); lab.screenGroup_03 = Shs("SG3_", 4);
			lab.rotatorSwitches = new Rotator[3]; lab.switchHotSpots = new ShowHide[3];
			for (int i = 0; i < 3; i++)
			{
				// reflectTo is set once the Rotator has been added to the same object.
				var d = lab.switchHotSpots[i] = HotSh("Dial" + i, new Vector3(i * 2 - 2, 3, 0), null, "Rotate");
				var r = lab.rotatorSwitches[i] = d.gameObject.AddComponent<Rotator>();
				d.Visible = false; d.GetComponent<HotSpot>().ActionsOnClick.reflectTo = r;
				r.NumSteps = 4; r.Loop = true; r.ActionsAfter = new ActionOnHelper { reflectTo = lab, methodName = "UpdateLights" };
			}
			lab.memorySwitchHotSpots = new ShowHide[11];
			// Switch i passes 2*i, so the 11 switches address the even indices of the 22
			// memorySwitches.
			for (int i = 0; i < 11; i++) lab.memorySwitchHotSpots[i] = HotSh("Mem" + i, new Vector3(i - 5, -1, 0), lab, "CheckSwitch", (2 * i).ToString());
			lab.memorySwitches = Shs("MemSprite", 22); lab.memoryLights = Shs("MemLight", 4); lab.memoryLightGlow = Shs("Glow", 3); lab.memoryLightFail = Sh("Fail");
			lab.cheatBox = Make("Cheat", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
			lab.ValveHotSpot = HotSh("Valve", new Vector3(0, -3, 0), lab, "FillBottle"); lab.ValveHotSpot.Visible = false;
			lab.animValve = Make("Valve", Vector3.zero, typeof(AnimScript)).GetComponent<AnimScript>();
			lab.liquidDown = Sh("Liquid"); lab.showWoosh = Sh("Woosh"); lab.grabVial = Sh("Vial");
		});
		lab.SendMessage("BeginGame");
		Assert.Equal(1, Chapter("L03machine"));
		if (skip) Skip();
		else
		{
			// The needle: tap the gauge button while it shows a hit (or a miss) until the press counts.
			void Needle(int b, System.Func<bool> counted)
			{
				// Capped at 20 presses so a press that never counts ends the loop instead of
				// hanging the test.
				for (int n = 0; n < 20 && !counted(); n++)
				{
					Engine.RunUntil(() => lab.gaugePuzzleButton[b].Visible && !lab.gaugePuzzleButton[1 - b].Visible);
					Tap(new Vector3(-5, 3, 0)); Engine.Run(0.3f);
				}
			}
			Needle(1, () => lab.gaugePuzzleLights[1].Visible);
			Needle(0, () => lab.gaugePuzzleLights[0].Visible);
			// A miss lights gaugePuzzleLights[0] and clears the hit already shown in [1]. Three
			// more hits are then needed to reach state 1.
			Assert.False(lab.gaugePuzzleLights[1].Visible);
			Needle(1, () => lab.gaugePuzzleLights[1].Visible); Needle(1, () => lab.gaugePuzzleLights[2].Visible); Needle(1, () => lab.thePuzzleState == 1);
			Assert.Equal(1, lab.thePuzzleState);
			// Each dial is a 4-step loop. Dial 2 is tapped four times, which brings it back to its
			// first step.
			foreach (var (d, n) in new[] { (0, 3), (1, 2), (2, 4) })
				for (int k = 0; k < n; k++) { Tap(lab.switchHotSpots[d].gameObject); Engine.Run(0.4f); }
			Engine.Run(3f);
			Assert.Equal(2, lab.thePuzzleState);
			// The memory panel: the cheat box shows each sequence while it plays.
			if (slip)
			{
				Assert.True(Engine.RunUntil(() => lab.cheatBox.Text.StartsWith("3 switch") && lab.memorySwitchHotSpots[0].Visible, 20));
				// Adding one to the fifth word of the cheat text, wrapped into 0..10, always taps
				// a different switch from the one that word names (10 becomes 0, at x = -5).
				Tap(new Vector3((int.Parse(lab.cheatBox.Text.Split(' ')[4]) + 1) % 11 - 5, -1, 0));
				Engine.Step();
				Assert.True(lab.memoryLightFail.Visible);
			}
			foreach (int len in new[] { 3, 4, 5 })
			{
				Assert.True(Engine.RunUntil(() => lab.cheatBox.Text.StartsWith(len + " switch") && lab.memorySwitchHotSpots[0].Visible, 20));
				var seq = lab.cheatBox.Text.Split(':')[1].Trim().Split(' ');
				for (int k = 0; k < len; k++)
				{
					Tap(new Vector3(int.Parse(seq[k]) - 5, -1, 0));
					// The next switch pressed while this one still lights (input closed) is ignored, not failed.
					if (len == 3 && k == 0) { Tap(new Vector3(int.Parse(seq[1]) - 5, -1, 0)); Assert.False(lab.memoryLightFail.Visible); }
					Engine.Run(0.4f);
				}
			}
		}
		Assert.True(Engine.RunUntil(() => lab.ValveHotSpot.Visible, 5));
		Tap(lab.ValveHotSpot.gameObject); Engine.Run(3.5f);
		Assert.True(lab.grabVial.Visible && lab.bWon && lab.thePuzzleState == 3);
		// A clean run records two achievement updates, a slip only one, and a skip none.
		Assert.Equal(skip ? 0 : slip ? 1 : 2, GameCircle.AchievementProgress.Count);
		Assert.Empty(Engine.Errors);
	}
}
