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

	// J4 rules: deleting the current profile leaves a fresh "temp" one current and the book shows "new";
	// the native alert starts a new game only on "OK".
	[Fact]
	public void DeleteCurrentPlayerAndNewGameAlert()
	{
		var m = MainMenu();
		m.Save.AddPlayer("Ann", true);
		string ann = m.Save.PlayerGUID;
		m.Buttons.newOrContinue[1].Show();
		m.Buttons.SendMessage("DeleteCurrentPlayer");
		Assert.DoesNotContain(m.Save.GetPlayers(), p => p.playerGUID == ann);
		Assert.Equal("temp", m.Save.PlayerName);
		Assert.Equal(m.Save.PlayerGUID, PlayerPrefs.GetString("CurrentPlayerGUID"));
		Assert.True(m.Buttons.newOrContinue[0].Visible && !m.Buttons.newOrContinue[1].Visible);
		EtceteraAndroidManager.ClickAlertButton("Cancel"); Engine.Step();
		Assert.Equal(1, m.Save.GetPlayers().Count);
		EtceteraAndroidManager.ClickAlertButton("OK"); Engine.Step();
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		Assert.Equal(2, GameDataSaver.ReadStringArray("Players").Length);
		NoErrors();
	}

	// J5: a tap opens the book (pages, then its buttons) showing "new"; after a chapter has been played
	// (its Level writes freshGame) the book shows "continue"; a second tap closes it.
	[Fact]
	public void BookShowsNewThenContinue()
	{
		var m = MainMenu();
		Tap(m.Book.gameObject);
		Engine.Run(0.7f);
		Assert.True(m.Book.animBook.buttons.Visible && m.Buttons.newOrContinue[0].Visible && !m.Buttons.newOrContinue[1].Visible);
		Assert.Equal("page4", m.Book.renderer.material.mainTexture.name);
		Engine.RegisterScene("Chapter_01", () =>
		{
			Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>().ChapterName = "Chapter_01";
			Make("L01_Gate_Puzzle", Vector3.zero, typeof(Level)).GetComponent<Level>().enabled = false; // only its Awake here
		});
		m.Title.SendMessage("Continue");
		Engine.Step();
		Application.LoadLevel("Main_Menu"); Engine.Step(); Engine.Step();
		Tap(m.Book.gameObject);
		Engine.Run(0.7f);
		Assert.True(m.Buttons.newOrContinue[1].Visible && !m.Buttons.newOrContinue[0].Visible);
		Tap(m.Book.gameObject);
		Engine.Run(0.8f);
		Assert.False(m.Book.animBook.buttons.Visible);
		Assert.Equal("page0", m.Book.renderer.material.mainTexture.name);
		NoErrors();
	}

	static void Type(string text) { iPhoneKeyboard.current.text = text; iPhoneKeyboard.current.done = true; Engine.Step(); }

	// J6: "new player" opens the keyboard; the typed name (cut to 10 characters) becomes the current profile.
	[Fact]
	public void CreateProfile()
	{
		var m = MainMenu();
		m.Profiles.SendMessage("newPlayer");
		Type("Christopher Robin");
		Assert.Equal("Christophe", m.Save.PlayerName);
		Assert.Equal("Christophe", m.Profiles.PlayerSlotList[0].Text);
		Assert.Equal("Christophe", m.Profiles.CurrentPlayer.Text);
		Assert.Equal(new[] { "Christophe" }, GameDataSaver.ReadStringArray("Players"));
		NoErrors();
	}

	// J6 rules: an empty name adds nobody; seven profiles fill the slots and "new player" then does nothing;
	// remove needs a selected slot; removing the current player makes the last one current, and removing
	// the last asks for a new profile.
	[Fact]
	public void ProfileRules()
	{
		var m = MainMenu();
		m.Profiles.SendMessage("newPlayer");
		Type("");
		Assert.Empty(m.Save.GetPlayers());
		foreach (var n in new[] { "A", "B", "C", "D", "E", "F", "G" }) { m.Profiles.SendMessage("newPlayer"); Type(n); }
		Assert.Equal(7, m.Save.GetPlayers().Count);
		iPhoneKeyboard.current = null;
		m.Profiles.SendMessage("newPlayer");
		Assert.Null(iPhoneKeyboard.current);
		m.Profiles.SendMessage("slot01Remove");
		Assert.Equal(7, m.Save.GetPlayers().Count);
		m.Profiles.SendMessage("slot01Active");
		Assert.Equal("B", m.Save.PlayerName);
		m.Profiles.SendMessage("slotRemove");
		Assert.Equal("A,C,D,E,F,G", string.Join(",", GameDataSaver.ReadStringArray("Players")));
		Assert.Equal("G", m.Profiles.CurrentPlayer.Text);
		for (int i = 0; i < 6; i++) m.Profiles.SendMessage("slotRemove");
		Assert.Empty(m.Save.GetPlayers());
		Assert.False(PlayerPrefs.HasKey("Players"));
		Assert.Equal("Please create a profile", m.Profiles.CurrentPlayer.Text);
		NoErrors();
	}
}
