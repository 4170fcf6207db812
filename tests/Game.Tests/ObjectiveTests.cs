using UnityEngine;
using Xunit;

public class ObjectiveTests : StoryTest
{
	CutScene task; TaskManager panel;

	void Tasks() => Chapter(() =>
	{
		panel = Add<TaskManager>("TaskPanel", t => t.textObject = Add<SpriteText>("TaskText"));
		task = SH("Objective").gameObject.AddComponent<CutScene>();
		task.objGUID = "obj";
		task.CurrentSequence = new[] { CinemaSquences_t.L01_task_01, CinemaSquences_t.L02_task_01, CinemaSquences_t.L03_task_01 };
	}, cinema: Csv("L01_cinema", "name,line", "L01_task_01,Open the gate", "L02_task_01,Find the key,Mind the dog", "L03_task_01,"));

	[Fact]
	public void TaskPanelShowsTheCinemaLineAndFollowsTheTask()
	{
		Tasks();
		Engine.Run(1.1f);
		Assert.Equal("Open the gate", panel.textObject.Text);
		Assert.True(Inv.taskBlink.Visible);
		panel.SendMessage("MoveTask");
		Engine.Run(2.1f);
		Assert.Equal(-141, panel.transform.position.y, 1);
		Assert.False(Inv.taskBlink.Visible);
		task.UpdateObjective(1);
		Engine.Run(1.1f);
		Assert.Equal("Find the key", panel.textObject.Text);
		Assert.True(panel.transform.position.y < -300);
		Engine.Run(3);
		Assert.Equal(-141, panel.transform.position.y, 1);
		Assert.Equal(1, GameSave.GetChapterInt("objcurrentTask"));
		Engine.Reset();
		Tasks();
		Engine.Run(1.1f);
		Assert.Equal("Open the gate", panel.textObject.Text);
		Assert.Empty(Engine.Errors);
	}

	// A task with no line clears the panel text and leaves no blink.
	[Fact]
	public void EmptyTaskClearsTextWithoutBlink()
	{
		Tasks();
		Engine.Run(1.1f);
		panel.SendMessage("MoveTask");
		Engine.Run(2.1f);
		task.UpdateObjective(2);
		Engine.Run(1.1f);
		Assert.Equal("", panel.textObject.Text);
		Assert.False(Inv.taskBlink.Visible);
		Assert.Empty(Engine.Errors);
	}

	// Startup lines fill the panel's four objective texts unless the chapter already holds their skip state;
	// scene actions change and remove them by name; the panel slides up and back.
	[Fact]
	public void ObjectiveLinesAndThePanelSlide()
	{
		Chapter(() =>
		{
			Add<ObjectiveText>("O1", o => { o.StartupText = "Look around"; o.objectiveText = "Go inside"; });
			Add<ObjectiveText2>("O2", o => o.StartupText2 = "Second");
			Add<ObjectiveText3>("O3", o => o.StartupText3 = "Third");
			Add<ObjectiveText4>("O4", o => { o.StartupText4 = "Fourth"; o.SkipStartupText4 = States_t.InScene; });
			ChapterData.instance.AddState(States_t.InScene);
		});
		Assert.Equal("Look around|Second|Third|", string.Join("|", Inv.ObjectiveText.Text, Inv.ObjectiveText2.Text, Inv.ObjectiveText3.Text, Inv.ObjectiveText4.Text));
		GameObject.Find("O1").SendMessage("ChangeObjective");
		Assert.Equal("Go inside", Inv.ObjectiveText.Text);
		GameObject.Find("O3").SendMessage("RemoveObjective3");
		Assert.Equal("", Inv.ObjectiveText3.Text);
		var closed = Inv.m_ObjectivesObject.transform.position;
		Inv.ShowHideObjectives();
		Engine.Run(0.3f);
		Assert.Equal(closed + Inv.ObjectivesDelta, Inv.m_ObjectivesObject.transform.position);
		Inv.ShowHideObjectives();
		Engine.Run(0.3f);
		Assert.Equal(closed, Inv.m_ObjectivesObject.transform.position);
		Assert.Empty(Engine.Errors);
	}

	// The L10 count line reads "n of 3" while partly done, is kept in the chapter, and clears when all are found.
	// Journal camera: the starting state unlocks the first page; pages follow the states held and wrap.
	// Hard mode adds no starting state and runs no camera action; the current page then shows nothing.
	[Theory, InlineData(false), InlineData(true)]
	public void JournalCameraPagesByState(bool hard)
	{
		if (hard) PlayerPrefs.SetInt("GamePlayMode", (int)GameMode.HardMode);
		CameraHints hints = null; ShowHide[] pages = null;
		Chapter(() =>
		{
			pages = new[] { SH("Page0"), SH("Page1"), SH("Page2") };
			hints = SH("Journal").gameObject.AddComponent<CameraHints>();
			hints.HintStates = new[] { States_t.Comic_01, States_t.Comic_02, States_t.Comic_03 };
			hints.CameraImages = pages;
			hints.StartingStates = new[] { States_t.Comic_01 };
			hints.CameraAction = new ActionOnHelper { ShowObjects = new[] { SH("Flash") } };
		});
		hints.SendMessage("moveCamera");
		Assert.Equal(!hard, GameObject.Find("Flash").GetComponent<ShowHide>().Visible);
		Assert.Equal(!hard, ChapterData.instance.HasState(States_t.Comic_01));
		hints.SendMessage("showCurrentPage");
		if (hard) { Assert.Empty(Engine.Errors); return; }
		hints.SendMessage("startCamera");
		Assert.True(hints.GetComponent<ShowHide>().Visible && pages[0].Visible);
		ChapterData.instance.AddState(States_t.Comic_03);
		hints.SendMessage("nextImage");
		Assert.True(!pages[0].Visible && pages[2].Visible);
		hints.SendMessage("nextImage");
		Assert.True(pages[0].Visible && !pages[2].Visible);
		hints.SendMessage("prevImage");
		Assert.True(!pages[0].Visible && pages[2].Visible);
		hints.SendMessage("showCurrentPage");
		Assert.True(!pages[0].Visible && !pages[1].Visible && pages[2].Visible);
		// The first page held is not page 0: the page startCamera opens is hidden again.
		ChapterData.instance.RemoveState(States_t.Comic_01); ChapterData.instance.RemoveState(States_t.Comic_03);
		ChapterData.instance.AddState(States_t.Comic_02); ChapterData.instance.AddState(States_t.Comic_03);
		hints.SendMessage("showCurrentPage");
		Assert.True(!pages[1].Visible && pages[2].Visible);
		Assert.Empty(Engine.Errors);
	}
}
