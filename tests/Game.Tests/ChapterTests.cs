/*
 * These tests check the chapter layer on top of the Chapter_01 scene that ChapterTest builds. They
 * cover the save keys for each player, mode and game; level restore and travel; hotspot actions
 * and listeners; localisation; and story states that must survive a chapter reload. Most tests
 * build the chapter with Chapter and Controller, add their own objects in Engine.Build, and drive
 * them with taps or SendMessage by name. The final checks read saved values back through GameSave
 * and PlayerPrefs. Tests that reload the chapter register their own builder as the Chapter_01
 * scene, so a reload rebuilds the same objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterTests : ChapterTest
{
	// J18: states and chapter flags land under GUID+chapter+mode+count; another mode or player starts clean, and
	// switching players or starting a new game uses that player's game count.
	[Fact]
	public void J18_SaveStore_KeysPerPlayerModeAndChapter()
	{
		var data = Chapter();
		var save = GameSave.instance;
		// Adding a player makes that player current, so PlayerGUID now holds Ann's GUID.
		save.AddPlayer("Ann", true);
		string ann = save.PlayerGUID;
		data.AddState(States_t.InScene);
		GameSave.SetChapterInt("click", 1);
		// The states key is GUID + chapter name + game count + "States", here Ann's GUID followed
		// by "Chapter_01", "1" and "States".
		Assert.Equal(((int)States_t.InScene).ToString(), PlayerPrefs.GetString(ann + "Chapter_01" + "1" + "States"));
		// A chapter int key is GUID + chapter + game count + name: Ann's GUID followed by
		// "Chapter_01", "1" and "click".
		Assert.Equal(1, PlayerPrefs.GetInt(ann + "Chapter_011click"));

		GameSave.GamePlayMode = GameMode.HardMode;
		// Hard mode adds "hard" before the game count, so the value saved in normal mode is not
		// seen here.
		Assert.Equal(0, GameSave.GetChapterInt("click"));
		Assert.Null(save.ReadStates());
		GameSave.SetChapterInt("click", 2);
		Assert.Equal(2, PlayerPrefs.GetInt(ann + "Chapter_01hard1click"));

		GameSave.GamePlayMode = GameMode.Normal;
		// The count is set while Ann is still current, so it becomes Ann's game count.
		save.PlayerGameCount = 2;
		save.AddPlayer("Bob", true);
		string bob = save.PlayerGUID;
		// A newly added player starts at game count 1, even though the count was just set to 2.
		Assert.Equal(bob + "1", GameSave.PlayerKey);
		Assert.Equal(0, GameSave.GetChapterInt("click"));
		save.SetCurrentPlayer(ann);
		// Switching back to Ann brings back her game count of 2 in PlayerKey.
		Assert.Equal(ann + "2", GameSave.PlayerKey);
		save.PlayerGameCount = 1;
		// Back at game 1, Ann reads the click value saved at the start of the test.
		Assert.Equal(1, GameSave.GetChapterInt("click"));
		save.SetCurrentPlayer(bob); save.PlayerGameCount = 2;
		save.NewGameForPlayer();
		// After NewGameForPlayer, the key ends in game count 1, even though Bob's count was set to
		// 2 just before.
		Assert.Equal(save.PlayerGUID + "1", GameSave.PlayerKey);
		Assert.Equal(new[] { "Ann", "Bob" }, GameDataSaver.ReadStringArray("Players"));
		Engine.Step();
		Assert.Equal("Chapter_01", save.GetCurrentChapter());
		NoErrors();
	}

	// J19: the saved level is restored behind the loading picture, the inventory scene loads first, the level's
	// setup runs (first-launch text, music, hints, Flurry); a hotspot's LevelToLoad fades over to the next level.
	[Fact]
	public void J19_ChapterScene_RestoresLevelAndTravels()
	{
		Chapter();
		// The saved level is written before the controller is built, so the controller starts from
		// L01_Gate_Puzzle instead of its StartingLevel.
		GameSave.instance.WriteLevel("L01_Gate_Puzzle");
		var sc = Controller("L03_Lab_Scene");
		Managers();
		var music = new AudioClip { length = 60 };
		Engine.RegisterScene("L01_Gate_Puzzle", () =>
		{
			var lv = C<Level>("L01_Gate_Puzzle");
			lv.LevelStartText = Scene_Items_t.L01_ENV01;
			lv.LevelMusic = music;
			Child(lv, Box("Door", new Vector3(2, 0, 0), 1f, typeof(HotSpot)));
			lv.GetComponentInChildren<HotSpot>().ActionsOnClick = new ActionOnHelper { LevelToLoad = Levels_t.L03_Lab_Scene };
		});
		Engine.Run(1);
		// After one second only the inventory scene has loaded; the level follows behind the
		// loading picture.
		Assert.Equal(new[] { "InventoryControllerAndroid" }, Engine.LoadedScenes);
		Assert.True(Engine.RunUntil(() => GameObject.Find("/L01_Gate_Puzzle") != null, 3));
		Engine.Run(1);
		// The level's start text comes from the shipped strings CSV row for L01_ENV01.
		Assert.Equal("A rusty gate.", Hud);
		Assert.True(sc.musicAudioSource.isPlaying);
		// -1 is the default, so reading 0 shows that the level setup wrote the noHint value.
		Assert.Equal(0, GameSave.GetChapterInt("noHint", -1));
		Assert.Contains("STARTED LEVEL : L01_Gate_Puzzle", FlurryAndroid.Events);
		// The controller's own ShowHide is hidden once the level is in, after the fade.
		Assert.False(sc.GetComponent<ShowHide>().Visible);
		Assert.True(sc.ChapterLogo.ShownOnce && !sc.ChapterLogo.Visible);
		Assert.Equal(1, PlayerPrefs.GetInt("CH1PlayedOnce"));

		// The door hotspot at x 2 carries LevelToLoad L03_Lab_Scene.
		Tap(new Vector3(2, 0, 0));
		Assert.True(Engine.RunUntil(() => GameObject.Find("/L03_Lab_Scene") != null, 5));
		Assert.Null(GameObject.Find("/L01_Gate_Puzzle"));
		// The loading picture switches to the texture for the level being loaded.
		Assert.Equal("L03_BW", sc.LoadImage.renderer.material.mainTexture.name);
		Engine.Run(1);
		// The new level is saved, so a later restore would start at L03_Lab_Scene.
		Assert.Equal("L03_Lab_Scene", GameSave.instance.ReadLevel(""));
		Assert.Equal("L03_Lab_Scene", SceneController.LevelIndex);
		NoErrors();
	}

	// J20: a hotspot tap shows its text and runs its actions: state, SendMessage by name, show (fade) / hide /
	// move / rotate, sound, particle, popup, kill; a state listener runs its own action after its delay; a persistent
	// toggle, once disabled, shows no image after a reload.
	[Fact]
	public void J20_HotspotTap_RunsActions()
	{
		Chapter(); var sc = Controller("L00_Opening_Scene");
		// The popup prefab is registered under okPopup's resource name, so the hotspot's okPopup
		// setting can create it.
		Engine.RegisterResource("okPrefab", Engine.CreatePrefab("ok", typeof(Popups), typeof(MeshRenderer)));
		HotSpot gate = null; ShowHide lamp = null, crate = null, note = null; Mover cart = null; Rotator wheel = null;
		MultiStateToggle sign = null; AudioSource speaker = null;
		Engine.Build(() =>
		{
			gate = Spot<HotSpot>("Gate", Vector3.zero);
			gate.scene_item = Scene_Items_t.L01_ENV01; gate.okPopup = true;
			lamp = Spot<ShowHide>("Lamp", new Vector3(0, 3, 0)); lamp.Positional = false;
			lamp.gameObject.AddComponent<GroupFader>().Duration = 0.5f;
			// The crate starts visible so that hiding it visibly moves it to HidePos.
			crate = C<ShowHide>("Crate"); crate.Visible = true; crate.ShowPos = new Vector3(1, 1, 0); crate.HidePos = new Vector3(-99, 0, 0);
			note = C<ShowHide>("Note"); note.ShowPos = new Vector3(2, 2, 0);
			cart = C<Mover>("Cart"); cart.duration = 1; cart.position = new Vector3(3, 0, 0);
			wheel = C<Rotator>("Wheel"); wheel.NumSteps = 4; wheel.Final = new Vector3(0, 0, 360);
			// Persist with objGUID "sign" saves the toggle position under the chapter int "sign".
			sign = C<MultiStateToggle>("Sign"); sign.Persist = true; sign.objGUID = "sign";
			sign.theImageList = new[] { Make("Img0", new Vector3(5, 5, 1)), Make("Img1", new Vector3(6, 6, 2)) };
			speaker = C<AudioSource>("Speaker");
			var sparks = C<ShowParticle>("Sparks"); sparks.particle = Engine.CreatePrefab("Spark", typeof(ParticleEmitter));
			gate.ActionsOnClick = new ActionOnHelper
			{
				AddState = new StatePrecondition { State = States_t.InScene }, reflectTo = sign, methodName = "Toggle", arg = "1", isInt = true,
				ShowObjects = new[] { lamp }, HideObjects = new[] { crate }, MoveObjects = new[] { cart }, RotateObjects = new[] { wheel },
				playSound = new AudioClip { length = 1 }, audioSource = speaker.gameObject, showParticles = new[] { sparks },
				TheHotSpot = new[] { gate.gameObject.AddComponent<HotSpotIsDone>() },
			};
			// The listener waits one second after InScene is added before it shows the note.
			var listener = C<ActionOnStateChange>("Listener"); listener.Delay = 1;
			listener.Conds = new ConditionHelper { Preconditions = new[] { new Precondition { State = new StatePrecondition { State = States_t.InScene } } } };
			listener.theAction = new ActionOnHelper { ShowObjects = new[] { note } };
		});
		Engine.Run(0.2f);
		// The lamp's ShowHide starts hidden, so its renderer is off until the tap shows it.
		Assert.False(lamp.renderer.enabled);

		Tap(gate.gameObject);
		Assert.Equal("A rusty gate.", Hud);
		Assert.True(ChapterData.instance.HasState(States_t.InScene));
		Assert.True(speaker.isPlaying);
		Assert.Equal(1, sign.TogglePosition);
		// The clone of the chosen image Img1 keeps its z of 2 but takes x and y 0, while the
		// source image sits at (6, 6).
		Assert.Equal(new Vector3(0, 0, 2), GameObject.Find("Img1(Clone)").transform.position);
		// Four steps toward 360 degrees make one step 90 degrees.
		Assert.Equal(90f, wheel.transform.localEulerAngles.z, 3);
		Assert.Equal(new Vector3(-99, 0, 0), crate.transform.localPosition);
		// The HotSpotIsDone kill shrinks the gate's collider to zero, so it no longer takes taps.
		Assert.Equal(Vector3.zero, gate.GetComponent<BoxCollider>().size);
		Assert.Equal(new Vector3(0, 0, -150), GameObject.Find("ok(Clone)").transform.position);
		Assert.True(lamp.renderer.enabled);
		// The listener's one-second delay has not passed yet.
		Assert.False(note.Visible);
		Engine.Run(1.2f);
		Assert.NotNull(GameObject.Find("Spark(Clone)"));
		// By 1.2 seconds the lamp's 0.5-second fade has reached full alpha, and the cart's
		// one-second move has finished.
		Assert.Equal(1f, lamp.renderer.material.color.a);
		Assert.Equal(new Vector3(3, 0, 0), cart.transform.localPosition);
		Assert.True(note.Visible);
		Assert.Equal(new Vector3(2, 2, 0), note.transform.localPosition);
		Engine.Run(5);
		// Five more seconds pass, after which the popup and spark clones are gone.
		Assert.Null(GameObject.Find("ok(Clone)"));
		Assert.Null(GameObject.Find("Spark(Clone)"));
		bool moved; GameSave.instance.ReadMovedState(cart.objGUID, out moved); Assert.True(moved);
		bool shown; GameSave.instance.ReadShowHideState(crate.objGUID, out shown); Assert.False(shown);
		// The kill is saved under the HotSpotIsDone's objGUID followed by "hotspotkilled".
		Assert.Equal(1, GameSave.GetChapterInt(gate.GetComponent<HotSpotIsDone>().objGUID + "hotspotkilled"));
		Assert.Equal(1, GameSave.GetChapterInt("sign"));
		sign.DisableToggle();
		Engine.Build(() =>
		{
			// This second toggle shares the GUID "sign", so it reads the saved position written by
			// the first.
			var again = C<MultiStateToggle>("Sign2"); again.Persist = true; again.objGUID = "sign";
			again.theImageList = new[] { Make("Pic0", new Vector3(5, 5, 1)), Make("Pic1", new Vector3(6, 6, 2)) };
		});
		Engine.Step();
		// Here the clone of Pic1 appears at the image's own position (6, 6, 2), unlike the first
		// toggle's (0, 0, 2).
		Assert.Equal(new Vector3(6, 6, 2), GameObject.Find("Pic1(Clone)").transform.position);
		NoErrors();
	}

	// J20: a state-machine hotspot runs its precondition (text in its dialog box) until its state is met, then its
	// postcondition; a one-shot hotspot acts once; a failed EnabledWhen shows its text; all survive a chapter reload.
	[Fact]
	public void J20_StoryStates_SurviveChapterReload()
	{
		StateMachineHotSpot safe = null; OneShotHotSpot memo = null; HotSpot fountain = null; DialogBox box = null;
		// The builder assigns the outer variables each time it runs, so after a reload safe, memo
		// and box point to the rebuilt objects.
		System.Action scene = () =>
		{
			Chapter(); Controller("L00_Opening_Scene");
			Engine.Build(() =>
			{
				box = C<DialogBox>("Box", typeof(ShowHide)); box.ShowSeconds = 2;
				Child(box, Make("BoxText", Vector3.zero, typeof(SpriteText)));
				safe = Spot<StateMachineHotSpot>("Safe", new Vector3(-2, 0, 0)); safe.objGUID = "safe"; safe.TextBox = box;
				safe.States = new[] { new EZSimpleState { State = States_t.L05_Puzzle_done,
					Precondition = new ActionOnHelper { Show_String = new ShowString { scene_item = Scene_Items_t.L01_ENV02, StringAction = StringAction_t.look1 } },
					Postcondition = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_Start } } } };
				memo = Spot<OneShotHotSpot>("Memo", new Vector3(2, 0, 0)); memo.objGUID = "memo";
				memo.ActionsOnClick = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.L05_Puzzle_done } };
				fountain = Spot<HotSpot>("Fountain", new Vector3(0, 2, 0)); fountain.scene_item = Scene_Items_t.L01_ENV02;
				fountain.EnabledWhen = new ConditionHelper { Preconditions = new[] { new Precondition {
					State = new StatePrecondition { State = States_t.Comic_01, StringAction = StringAction_t.look } } } };
				fountain.ActionsOnClick = new ActionOnHelper { GoToChapter = "Chapter_01" };
				C<ActionOnStateChange>("Listener");
			});
		};
		// Registering the builder as Chapter_01 lets the fountain's GoToChapter rebuild the same
		// scene.
		Engine.RegisterScene("Chapter_01", scene);
		scene();
		Engine.Run(0.5f);
		Tap(safe.gameObject);
		// L05_Puzzle_done is not met yet, so the safe runs its precondition: the look1 text for
		// L01_ENV02 shown in its dialog box.
		Assert.Equal("The water is murky.", box.GetComponentInChildren<SpriteText>().Text);
		Assert.True(box.GetComponent<ShowHide>().Visible);
		Tap(fountain.gameObject);
		// The fountain's EnabledWhen needs Comic_01, which is missing, so the tap shows its look
		// text in the HUD instead of acting.
		Assert.Equal("An old fountain.", Hud);
		Tap(memo.gameObject); Tap(memo.gameObject);
		// A second tap on the one-shot memo does nothing; its click count stays 1 under objGUID
		// "memo" + "click".
		Assert.Equal(1, GameSave.GetChapterInt("memoclick"));
		// ShowSeconds is 2, so the dialog box is hidden after 2.5 seconds.
		Engine.Run(2.5f);
		Assert.False(box.GetComponent<ShowHide>().Visible);
		// The memo has added L05_Puzzle_done, so this tap runs the safe's postcondition and saves
		// 1 under "safe".
		Tap(safe.gameObject);
		Assert.True(ChapterData.instance.HasState(States_t.Comic_Start));
		Assert.Equal(1, GameSave.GetChapterInt("safe"));

		ChapterData.instance.AddState(States_t.Comic_01);
		Tap(fountain.gameObject);
		// With Comic_01 present, the fountain's GoToChapter reloads Chapter_01, and the checks
		// below read the rebuilt objects.
		Engine.Run(0.5f);
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		// After the reload, the rebuilt safe is already past its only state, with index 1 and the
		// state marked done.
		Assert.Equal(1, safe.StateIndex);
		Assert.True(safe.States[0].Done);
		Assert.Equal(Vector3.zero, memo.GetComponent<BoxCollider>().size);
		Assert.True(ChapterData.instance.HasState(States_t.L05_Puzzle_done));
		// One more tap on the finished safe must not log any error.
		Tap(safe.gameObject);
		NoErrors();
	}

	// A float argument reaches the method named (ShowHide.HideWithDelay), read alike on a German device; an action
	// after an animation runs once; a random spin from a turned start lands on the angle of its step; an object
	// loaded hidden runs no hide actions.
	[Fact]
	public void J20_ActionWiring_FloatArgAndAfterAnimation()
	{
		Chapter(); Controller("L00_Opening_Scene");
		ShowHide door = null; Rotator wheel = null; GameObject anim = null;
		Engine.Build(() =>
		{
			door = C<ShowHide>("Door"); door.Visible = true;
			// Shade is never shown, so its ActionsOnHide should not add Comic_03.
			C<ShowHide>("Shade").ActionsOnHide = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_03 } };
			Spot<HotSpot>("Knob", Vector3.zero).ActionsOnClick = new ActionOnHelper { reflectTo = door, methodName = "HideWithDelay", arg = "0.5", isFloat = true };
			wheel = C<Rotator>("Wheel"); wheel.NumSteps = 8; wheel.Final = new Vector3(0, 0, 370); wheel.transform.localEulerAngles = new Vector3(0, 0, 10);
			anim = Make("Anim", Vector3.zero, typeof(Animation), typeof(ActionAfterAnimation));
			anim.animation.clip = new AnimationClip { length = 1 };
			anim.GetComponent<ActionAfterAnimation>().AnimationComplete = new ActionOnHelper { RotateObjects = new[] { wheel } };
		});
		// German number formats use a comma as the decimal separator, so this checks that "0.5"
		// still reaches HideWithDelay as half a second.
		OnGermanDevice(() => Tap(Vector3.zero));
		Engine.Run(2);
		Assert.False(ChapterData.instance.HasState(States_t.Comic_03));
		Assert.False(door.Visible);
		// The one-second clip finishes within the two seconds run, and the after-animation action
		// turns the wheel once, to step 1.
		Assert.Equal(1, wheel.currentStep);
		wheel.SendMessage("RandomRotate");
		Engine.Run(4);
		// Eight steps make each step 45 degrees, counted from the 10-degree start. For example,
		// step 3 gives (10 + 135) % 360 = 145.
		Assert.Equal((10 + 45 * wheel.currentStep) % 360f, wheel.transform.localEulerAngles.z, 1);
		NoErrors();
	}

	// J21: on a German device the chapter reads de_ CSVs, and texts, journal pages, textures, bubbles and the
	// objective pick their German versions.
	[Fact]
	public void J21_German_LocalisesTextsAndTextures()
	{
		Application.systemLanguage = SystemLanguage.German;
		var data = Chapter(); Controller("L00_Opening_Scene");
		Engine.Run(0.2f);
		// The German page and texture are registered before the objects that load them are built.
		Engine.RegisterResource("JournalPages/german/page1", new TextAsset("Seite eins"));
		Engine.RegisterResource("textures/de/sign", new Texture2D(1, 1) { name = "sign_de" });
		SpriteText page = null, bubble = null; GameObject sign = null;
		Engine.Build(() =>
		{
			Spot<HotSpot>("Gate", Vector3.zero).scene_item = Scene_Items_t.L01_ENV01;
			page = C<SpriteText>("Page", typeof(SpriteTextlLocalized));
			page.GetComponent<SpriteTextlLocalized>().BaseFile = new TextAsset("Page one") { name = "page1" };
			sign = Make("Sign", Vector3.zero, typeof(MeshRenderer));
			sign.renderer.material.mainTexture = new Texture2D(1, 1) { name = "sign" };
			C<LocalizedTextures>("Loc").SourceObjects = new[] { sign };
			var mb = C<Modular_Bubbles>("Bubble");
			mb.textInput = "Hello"; mb.locInput = new LocalizedStrings { German = "Hallo" };
			mb.pieces = new Transform[12]; for (int i = 0; i < 12; i++) mb.pieces[i] = Make("P" + i, Vector3.one).transform;
			mb.spurs = new GameObject[4]; for (int i = 0; i < 4; i++) mb.spurs[i] = Make("S" + i, Vector3.zero, typeof(MeshRenderer));
			Child(mb, Make("A1", Vector3.zero));
			bubble = mb.textObject = C<SpriteText>("BubbleText");
			var ot = C<ObjectiveText>("Objective"); ot.StartupText = "Open the gate"; ot.GermanText = "Oeffne das Tor";
		});
		Tap(Vector3.zero);
		Assert.Equal("Ein rostiges Tor.", Hud);
		// FindMovieLine returns the row's cells; index 1 holds the German text read from the de_
		// cinema CSV.
		Assert.Equal("Finde den Laborschluessel.", data.FindMovieLine("L03_task_02")[1]);
		Assert.Equal("Seite eins", page.Text);
		Assert.Equal("sign_de", sign.renderer.material.mainTexture.name);
		// Two seconds give the bubble and objective time to set their texts.
		Engine.Run(2);
		Assert.Equal("Hallo", bubble.Text);
		Assert.Equal("Oeffne das Tor", InventoryController.instance.ObjectiveText.Text);
		NoErrors();
	}

	// Time mode records every key it writes and deletes them when a timed game starts again; normal keys stay.
	[Fact]
	public void J18_TimeMode_StartsEachGameClean()
	{
		var data = Chapter();
		GameSave.SetChapterInt("click", 1);
		// The first value of 1 was saved in normal mode, and this normal key must survive the
		// timed game.
		GameSave.GamePlayMode = GameMode.TimeMode;
		GameSave.SetChapterInt("click", 2);
		data.AddState(States_t.InScene);
		GameSave.instance.SetChapterStringList("found", new System.Collections.Generic.List<string> { "key" });
		Assert.Equal(2, GameSave.GetChapterInt("click"));
		// Setting TimeMode again starts a new timed game, which deletes the keys saved in the
		// earlier timed game.
		GameSave.GamePlayMode = GameMode.TimeMode;
		Assert.Equal(0, GameSave.GetChapterInt("click"));
		Assert.Empty(GameSave.instance.GetChapterStringList("found"));
		Assert.Null(GameSave.instance.ReadStates());
		GameSave.GamePlayMode = GameMode.Normal;
		Assert.Equal(1, GameSave.GetChapterInt("click"));
	}

	// SimpleChestOpener and PrisonerWantList set their scene up from the chapter's saved states.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void J20_ChestAndPrisoner_FollowStates(bool done)
	{
		var data = Chapter();
		if (done) { data.AddState(States_t.L05_Puzzle_done); data.AddState(States_t.Comic_01); }
		ShowHide closed = null, open = null, hand = null, helmet = null, horn = null;
		Engine.Build(() =>
		{
			var chest = C<SimpleChestOpener>("Chest"); chest.OpenState = States_t.L05_Puzzle_done;
			chest.ClosedChest = closed = C<ShowHide>("Closed"); closed.Visible = true;
			chest.OpenChest = open = C<ShowHide>("Open");
			var p = C<PrisonerWantList>("Prisoner"); p.FirstObjectState = States_t.L05_Puzzle_done; p.WantsItemState = States_t.Comic_01;
			p.HandOut = hand = C<ShowHide>("HandOut"); p.Helmet = helmet = C<ShowHide>("Helmet"); p.UnicornHorn = horn = C<ShowHide>("Horn");
		});
		Engine.Step();
		// The expected pattern: when done, the chest is open and the horn shown; when not done,
		// the chest is closed and the helmet shown. The hand is shown in both cases.
		Assert.Equal(new[] { !done, done, true, !done, done }, new[] { closed, open, hand, helmet, horn }.Select(x => x.Visible));
		NoErrors();
	}

	// J19: a comic LevelToLoad saves the comic as the level, fades out and reloads the chapter, which opens it.
	[Fact]
	public void J19_ComicTravel_ReloadsChapterIntoComic()
	{
		System.Action scene = () =>
		{
			Chapter();
			// The Fader object is given to the controller for the comic fade-out.
			Controller("L00_Opening_Scene", "L01_Comic").Fader = Make("Fader", Vector3.zero, typeof(MeshRenderer));
			Engine.Build(() => Spot<HotSpot>("Panel", Vector3.zero).ActionsOnClick = new ActionOnHelper { LevelToLoad = Levels_t.L01_Comic, isComic = true });
		};
		Engine.RegisterScene("Chapter_01", scene);
		scene();
		Engine.Run(3);
		Tap(Vector3.zero);
		Assert.True(Engine.RunUntil(() => GameObject.Find("/L01_Comic") != null, 3));
		// The chapter loads inventory and then the opening. The comic tap reloads Chapter_01,
		// which loads inventory again and then the comic.
		Assert.Equal(new[] { "InventoryControllerAndroid", "L00_Opening_Scene", "Chapter_01", "InventoryControllerAndroid", "L01_Comic" }, Engine.LoadedScenes);
		NoErrors();
	}

	// A toggling Mover (also one starting from its current position) runs its after-actions going out and reverts them
	// coming back; a row of toggles steps on each action and runs its completion at the last.
	[Fact]
	public void J20_MoverToggleAndToggleRow()
	{
		var data = Chapter(); Controller("L00_Opening_Scene");
		Mover lid = null, flap = null; ListOfMultiStateToggles row = null; HotSpot key = null;
		Engine.Build(() =>
		{
			lid = C<Mover>("Lid"); lid.Toggle = true; lid.position = new Vector3(0, 2, 0);
			lid.ActionsAfter = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_02 } };
			// UseCurrentPosAsStartPos makes the flap return to where it stood when the move began.
			flap = C<Mover>("Flap"); flap.Toggle = flap.UseCurrentPosAsStartPos = true; flap.position = new Vector3(0, 3, 0);
			flap.ActionsAfter = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_04 } };
			row = C<ListOfMultiStateToggles>("Row");
			row.Toggles = new[] { C<MultiStateToggle>("T0"), C<MultiStateToggle>("T1") };
			foreach (var t in row.Toggles) t.theImageList = new[] { Make(t.name + "a", Vector3.one), Make(t.name + "b", Vector3.one) };
			row.ActionOnComplete = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_03 } };
			key = Spot<HotSpot>("Key", Vector3.zero);
			// TogleIndex 1 steps the row one toggle on each tap.
			key.ActionsOnClick = new ActionOnHelper { MoveObjects = new[] { lid, flap }, Toggle = row, TogleIndex = 1 };
		});
		Engine.Run(0.2f);
		Tap(key.gameObject);
		Assert.True(data.HasState(States_t.Comic_02) && data.HasState(States_t.Comic_04));
		// After the first tap, only the first toggle has moved, to position 1; the second is still
		// at -1.
		Assert.Equal(new[] { 1, -1 }, row.Toggles.Select(t => t.TogglePosition));
		Tap(key.gameObject);
		// The second tap moves both back, and the after-actions added on the way out are removed.
		Assert.False(data.HasState(States_t.Comic_02) || data.HasState(States_t.Comic_04));
		Assert.Equal(Vector3.zero, lid.transform.localPosition);
		Assert.Equal(Vector3.zero, flap.transform.localPosition);
		// The second tap reaches the last toggle in the row, so the row runs its completion and
		// adds Comic_03.
		Assert.True(data.HasState(States_t.Comic_03));
		NoErrors();
	}

	// J21: the label of an item dragged out of the bar (BeginDragInv1 by name) is in the device language.
	[Fact]
	public void J21_InventoryLabel_Italian()
	{
		Application.systemLanguage = SystemLanguage.Italian;
		Chapter();
		Engine.Build(() =>
		{
			var brush = Make("Brush", Vector3.zero, typeof(InventoryItem), typeof(MeshRenderer)).GetComponent<InventoryItem>();
			// The item sits under an InventoryItems parent so the controller can look it up by its
			// enum value.
			Child(Make("InventoryItems", Vector3.zero).transform, brush.gameObject);
			brush.Item = Inventory_Items_t.NONE + 1; brush.Name = new ItemName { Name = "Brush", Italian = "Pennello" };
			Make("UICamera", Vector3.zero, typeof(Camera));
		});
		Controller("L00_Opening_Scene");
		Engine.Run(0.5f);
		var ic = InventoryController.instance;
		// The label prefab and slider are set after the inventory scene has loaded, because that
		// scene creates the controller.
		ic.ItemLabel = Engine.CreatePrefab("Label", typeof(SpriteText));
		ic.InventorySlider = C<UIScrollList>("Slider");
		ic.AddToInventory(Inventory_Items_t.NONE + 1, 1);
		ic.SendMessage("BeginDragInv1");
		// The label clone shows the Italian name because the device language is Italian.
		Assert.Equal("Pennello", GameObject.Find("Label(Clone)").GetComponent<SpriteText>().Text);
		NoErrors();
	}

	// Look texts of a row are shown in turn and wrap; look2 cells join the look1 texts; hint shows the hint cell.
	[Fact]
	public void J20_StringsCsv_LookTextsRotate()
	{
		Chapter(); Controller("L00_Opening_Scene");
		Engine.Build(() =>
		{
			Spot<HotSpot>("Gate", Vector3.zero).scene_item = Scene_Items_t.L01_ENV01;
			var f = Spot<HotSpot>("Fountain", new Vector3(2, 0, 0)); f.scene_item = Scene_Items_t.L01_ENV02; f.clickStringAction = StringAction_t.look2;
		});
		Engine.Run(0.2f);
		var seen = new System.Collections.Generic.List<string>();
		// Three taps on the gate cycle through its two look texts and then wrap around. The two
		// taps on the fountain read its look2 texts.
		foreach (var x in new[] { 0, 0, 0, 2, 2 }) { Tap(new Vector3(x, 0, 0)); seen.Add(Hud); }
		ChapterData.instance.ShowString(null, Scene_Items_t.L01_ENV01, StringAction_t.hint, Inventory_Items_t.NONE);
		seen.Add(Hud);
		Assert.Equal(new[] { "A rusty gate.", "It will not open by hand.", "A rusty gate.", "The water is murky.", "Nothing glints in it.",
			"Something could pry the gate open." }, seen);
	}

	// J20: a DRAG hotspot acts when the drag starts on it: sprite animation (its own and additional sprites) and
	// its Animation play.
	[Fact]
	public void J20_DragHotspot_PlaysSpriteAndAnimation()
	{
		Chapter(); Controller("L00_Opening_Scene");
		PackedSprite curtain = null, rope = null;
		Engine.Build(() =>
		{
			curtain = Box("Curtain", Vector3.zero, 1f, typeof(HotSpot), typeof(PackedSprite), typeof(Animation)).GetComponent<PackedSprite>();
			rope = C<PackedSprite>("Rope");
			foreach (var ps in new[] { curtain, rope })
			{
				// With playAnimOnStart off, the only thing that can start the sprites is the drag.
				ps.playAnimOnStart = false;
				// The open animation has 30 frames, so it is still running when the checks below
				// read it.
				ps.textureAnimations = new[] { new UVAnimation { name = "shut" }, new UVAnimation { name = "open", frameCount = 30 } };
			}
			// playAutomatically is off, so isPlaying shows that the hotspot started the Animation.
			curtain.animation.clip = new AnimationClip { length = 2 }; curtain.animation.playAutomatically = false;
			var h = curtain.GetComponent<HotSpot>(); h.Type = POINTER_INFO.INPUT_EVENT.DRAG;
			h.ActionsOnClick = new ActionOnHelper { PlayAnimation = 1, PlayAnimatedSequence = 0, AdditionalSprites = new[] { rope } };
		});
		Engine.Run(0.2f);
		// The drag starts on the curtain, which is the start the DRAG-type hotspot reacts to.
		Drag(Vector3.zero, new Vector3(3, 0, 0));
		Assert.Equal(new[] { "open", "open" }, new[] { curtain, rope }.Select(p => p.GetCurAnim().name));
		Assert.True(curtain.IsAnimating() && rope.IsAnimating());
		Assert.True(curtain.animation.isPlaying);
		NoErrors();
	}
}
