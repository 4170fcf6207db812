/*
 * Drives the mini-game frame through a small scene in which a door hotspot shows the owner panel
 * and the FrameGame under it becomes the chapter's current mini-game. The global skip button then
 * turns in and fills its slider, and a tap once it is ready wins the game through Skip. Scene must
 * run first in each test because it rebuilds the whole chapter; it can also preset the game's won
 * key or a state the skip button waits for.
 */
using UnityEngine;
using Xunit;

public class FrameGame : MiniGame
{
	public int skips;
	/// <summary>
	/// Registers the game with its own object on Start, so the frame can find it once the owner is
	/// shown.
	/// </summary>
	void Start() { MiniGame_Initialize(gameObject); }
	/// <summary>
	/// The tests count calls here to check that a skip tap reaches the game exactly once, and only
	/// after the slider has filled.
	/// </summary>
	void Skip() { skips++; MiniGame_Win(); }
}

public class MiniGameFrameTests : StoryTest
{
	ShowHide owner; FrameGame game; SkipButton skip; GameObject door;

	/// <summary>
	/// wonGuid writes the game's won key before the level wakes, as a replayed chapter would have
	/// it. need attaches a SkipRequiredAction on the owner whose single precondition is that state.
	/// </summary>
	void Scene(string wonGuid = null, States_t need = States_t.NONE) => Chapter(() =>
	{
		owner = SH("Puzzle");
		game = Add<FrameGame>("Game");
		game.transform.parent = owner.transform;
		// A one-step rotator to 90 degrees stands for the button turning in; the tests read its
		// currentStep as 1 for shown and 0 for kept out.
		skip = Box("GlobalSkipButton", new Vector3(3, -3, 0), 1, typeof(Rotator), typeof(HotSpot)).AddComponent<SkipButton>();
		skip.GetComponent<Rotator>().NumSteps = 1;
		skip.GetComponent<Rotator>().Final = new Vector3(0, 0, 90);
		skip.SkipSlider = new GameObject("Slider");
		skip.skipReady = SH("Ready");
		skip.SkipDialog = Add<SkipDialogManager>("SkipDialog", d => d.PosTopScreen = new Vector3(0, 9, 0));
		door = Box("Door", new Vector3(-2, 0, 0), 1, typeof(HotSpot));
		door.GetComponent<HotSpot>().ActionsOnClick = new ActionOnHelper { ShowObjects = new[] { owner } };
		if (wonGuid != null) GameSave.SetChapterInt((game.objGUID = wonGuid) + "won", 1);
		if (need != States_t.NONE) owner.gameObject.AddComponent<SkipRequiredAction>().SkipAction = new ConditionHelper
			{ Preconditions = new[] { new Precondition { State = new StatePrecondition { State = need } } } };
	});

	[Fact]
	public void SkipAfterTheSliderFillsWinsTheGame()
	{
		Scene();
		// Showing the owner through the door starts the game and turns no-hint on (key noHint =
		// 1).
		Tap(door);
		Assert.True(owner.Visible);
		Assert.Same(game, ChapterData.instance.m_CurrentMiniGame);
		Assert.Equal(1, GameSave.GetChapterInt("noHint"));
		Engine.Run(1);
		Assert.Equal(1, skip.GetComponent<Rotator>().currentStep);
		// After 1 + 15 = 16 s the slider is part-filled and the ready marker is still hidden;
		// after a further 16 s (32 s in all) it shows.
		Engine.Run(15);
		Assert.InRange(skip.SkipSlider.transform.localScale.x, 100, 170);
		Assert.False(skip.skipReady.Visible);
		Engine.Run(16);
		Assert.True(skip.skipReady.Visible);
		Tap(skip.gameObject);
		Assert.Equal(1, game.skips);
		Assert.True(game.WinGame_HasWon);
		Assert.Equal(1, GameSave.GetChapterInt(game.objGUID + "won"));
		Assert.Equal(1, PlayerPrefs.GetInt(GameSave.instance.CurrentPlayerGUID + "_skipused"));
		Assert.Equal(0, GameSave.GetChapterInt("noHint"));
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(0, 9, 0), skip.SkipDialog.transform.position);
		Assert.False(skip.skipReady.Visible);
		// Hiding the owner must clear the chapter's current mini-game, so no stale game survives
		// the level.
		owner.Hide(true, true);
		Assert.Null(ChapterData.instance.m_CurrentMiniGame);
		Engine.RegisterScene("Main_Menu", () => { });
		// Loading the main menu afterwards must log no engine errors while the skipped game is
		// torn down.
		Application.LoadLevel("Main_Menu");
		Engine.Step();
		Assert.Empty(Engine.Errors);
	}

	// A tap before the slider has filled skips nothing; once it has filled, a tap skips.
	// A won game stays won when the chapter is played again, and offers no skip button.
	[Fact]
	public void EarlyTapSkipsNothing_LaterSkipWinsAndTheWinIsKept()
	{
		Scene();
		Tap(door);
		Engine.Run(5);
		Tap(skip.gameObject);
		// At 5 s the slider has not filled, so the tap does nothing; 26 s more (31 s) lets the
		// next tap skip.
		Assert.Equal(0, game.skips);
		Engine.Run(26);
		Tap(skip.gameObject);
		Assert.Equal(1, game.skips);
		Engine.Run(1);
		Assert.Equal(0, skip.GetComponent<Rotator>().currentStep);
		Assert.Empty(Engine.Errors);
		// Rebuilds from nothing; Scene("g1") presets g1's won key to 1, standing for a second play
		// of the chapter.
		Engine.Reset();
		Scene("g1");
		Assert.True(game.WinGame_HasWon);
		Tap(door);
		Engine.Run(1);
		// The button stays out for a game already won, yet it still names that game.
		Assert.Equal(0, skip.GetComponent<Rotator>().currentStep);
		Assert.Same(game.gameObject, skip.Game);
	}

	// A game whose owner never installed it (started later by name) is torn down with its level.
	[Fact]
	public void UnstartedGameLeavesWithItsLevel()
	{
		Chapter(() => Add<MiniGame>("Unstarted").transform.parent = SH("Puzzle").transform);
		Object.Destroy(GameObject.Find("Puzzle"));
		Engine.Step();
		Assert.Empty(Engine.Errors);
	}

	// With a SkipRequiredAction the skip button waits for its conditions; a state change mid-game brings it in.
	[Fact]
	public void SkipButtonWaitsForItsRequiredState()
	{
		Scene(need: States_t.InScene);
		Tap(door);
		Engine.Run(1);
		Assert.Equal(0, skip.GetComponent<Rotator>().currentStep);
		// Adding the state is expected to bring the button in at once, without another frame.
		ChapterData.instance.AddState(States_t.InScene);
		Assert.Equal(1, skip.GetComponent<Rotator>().currentStep);
		Assert.Empty(Engine.Errors);
	}
}
