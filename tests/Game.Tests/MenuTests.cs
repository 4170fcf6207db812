using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : MenuTest
{
	// J4: New (Load) makes a "temp" player and loads Chapter_01, whose GameSave records the chapter; back in
	// the menu, Continue loads it; Escape quits.
	[Fact]
	public void TitleNewContinueQuit()
	{
		var m = MainMenu();
		Engine.RegisterScene("Chapter_01", () => Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>().SaveChapterOnLoad = true);
		m.Title.SendMessage("Load");
		Engine.Step();
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		Engine.Step();
		new GameObject("native", typeof(LORVOZACallbackScript)).SendMessage("HandleMainMenuButtonClicked", "menu");
		Engine.Step(); Engine.Step();
		Assert.Equal("temp", m.Save.PlayerName);
		Input.SetKey("escape", true); Engine.Step();
		Assert.True(Engine.QuitCalled);
		m.Title.SendMessage("Continue");
		Engine.Step();
		Assert.Equal(new[] { "Main_Menu", "Chapter_01", "Main_Menu", "Chapter_01" }, Engine.LoadedScenes);
		NoErrors();
	}
}
