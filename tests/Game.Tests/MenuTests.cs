using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : MenuTest
{
	// J4: New (Load) makes a "temp" player and loads Chapter_01; a later chapter's GameSave records itself;
	// back in the menu, Continue loads that chapter; Escape quits.
	[Fact]
	public void TitleNewContinueQuit()
	{
		var m = MainMenu();
		Engine.RegisterScene("Chapter_03", () =>
		{
			var save = Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>();
			save.ChapterName = "Chapter_03"; save.SaveChapterOnLoad = true;
		});
		m.Title.SendMessage("Load");
		Engine.Step();
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		new GameObject("LevelLoader", typeof(LevelLoader)).SendMessage("loadChapter03");
		Engine.Step(); Engine.Step();
		new GameObject("native", typeof(LORVOZACallbackScript)).SendMessage("HandleMainMenuButtonClicked", "menu");
		Engine.Step(); Engine.Step();
		Assert.Equal("temp", m.Save.PlayerName);
		Input.SetKey("escape", true); Engine.Step();
		Assert.True(Engine.QuitCalled);
		m.Title.SendMessage("Continue");
		Engine.Step();
		new GameObject("Back", typeof(TEMP_ToMainMenuAgain)).SendMessage("ToMainMenu");
		Engine.Step();
		Assert.Equal(new[] { "Main_Menu", "Chapter_01", "Chapter_03", "Main_Menu", "Chapter_03", "Main_Menu" }, Engine.LoadedScenes);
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
		Assert.Single(m.Save.GetPlayers());
		EtceteraAndroidManager.ClickAlertButton("OK"); Engine.Step();
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		Assert.Equal(2, GameDataSaver.ReadStringArray("Players").Length);
		Application.LoadLevel("Main_Menu"); Engine.Step(); Engine.Step();
		m.Buttons.SendMessage("GoContinue"); // nothing saved to continue: one more "temp" player, Chapter_01
		Engine.Step();
		Assert.Equal(new[] { "temp", "temp", "temp" }, GameDataSaver.ReadStringArray("Players"));
		Assert.Equal("Chapter_01", Application.loadedLevelName);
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

	// J7: Normal loads Chapter_01; Timed and Hard show the upgrade screen while upgradeDone is 0 (the gate
	// stays) and keep the mode.
	[Fact]
	public void GameModes()
	{
		var m = MainMenu();
		m.Profiles.SendMessage("onTimedClick");
		m.Profiles.SendMessage("onHardClick");
		Assert.True(m.Profiles.upgradeScreen.Visible);
		Assert.Equal(GameMode.Normal, GameSave.GamePlayMode);
		m.Profiles.SendMessage("onNormalClick");
		Engine.Step();
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		NoErrors();
	}

	// J7 rules: the hard check box switches the save prefix to "hard" and back; entering time mode deletes
	// the keys recorded in an earlier time-mode game and leaves normal-mode keys alone.
	[Fact]
	public void ModePrefixesAndTimedReset()
	{
		var m = MainMenu();
		m.Save.AddPlayer("Ann", true);
		string guid = m.Save.PlayerGUID;
		GameSave.SetChapterInt("score", 5);
		m.Loader.SendMessage("hardCheatClick");
		Assert.Equal(guid + "hard1", GameSave.PlayerKey);
		Assert.True(m.Loader.HardCheck.Visible);
		Assert.Equal(0, GameSave.GetChapterInt("score"));
		m.Loader.SendMessage("hardCheatClick");
		Assert.Equal(guid + "1", GameSave.PlayerKey);
		GameSave.GamePlayMode = GameMode.TimeMode;
		GameSave.SetChapterInt("score", 7);
		Assert.Equal(1, PlayerPrefs.GetInt(guid + "timed1num_active_keys"));
		m.Loader.resetGameMode();
		Assert.Equal(5, GameSave.GetChapterInt("score"));
		GameSave.GamePlayMode = GameMode.TimeMode;
		Assert.Equal(0, GameSave.GetChapterInt("score"));
		Assert.Equal(0, PlayerPrefs.GetInt(guid + "timed1num_active_keys"));
		NoErrors();
	}

	// J8: each loader method loads its chapter or cut-scene; the last cut-scene records the win.
	[Fact]
	public void ChapterLoader()
	{
		var names = new[] { "Chapter_01", "Chapter_02", "Chapter_03", "Chapter_04", "chapter_05", "chapter_06", "chapter_07",
			"chapter_01_cs", "chapter_02_cs", "chapter_02a_cs", "chapter_03_cs", "chapter_04_cs", "chapter_05_cs", "chapter_06_cs",
			"chapter_06b_cs", "chapter_07_cs", "chapter_07b_cs", "chapter_07c_cs", "title" };
		var calls = new[] { "loadChapter01", "loadChapter02", "loadChapter03", "loadChapter04", "loadChapter05", "loadChapter06",
			"loadChapter07", "loadCineChapter01", "loadCineChapter02", "loadCineChapter02a", "loadCineChapter03", "loadCineChapter04",
			"loadCineChapter05", "loadCineChapter06", "loadCineChapter06b", "loadCineChapter07", "loadCineChapter07b", "loadCineChapter07c", "loadTitle" };
		Scenes(names);
		foreach (var c in calls) { new GameObject("LevelLoader", typeof(LevelLoader)).SendMessage(c); Engine.Step(); }
		Assert.Equal(names, Engine.LoadedScenes);
		Assert.Equal(1, PlayerPrefs.GetInt("BeatGame"));
		NoErrors();
	}

	// J9: the cheat button turns cheats on (cross and level select shown) and off; a level-select button
	// starts a "cheatertemp" player at its level, which Chapter_01's GameSave reads back.
	[Fact]
	public void CheatsAndLevelSelect()
	{
		var m = MainMenu();
		m.Profiles.SendMessage("cheaters");
		Assert.True(PlayerPrefs.GetInt("cheats_on") == 1 && m.Profiles.cheatX.Visible && m.Profiles.levelSelectButton.Visible);
		m.Profiles.SendMessage("cheaters");
		Assert.True(PlayerPrefs.GetInt("cheats_on") == 0 && !m.Profiles.cheatX.Visible && !m.Profiles.levelSelectButton.Visible);
		var pick = Box("L05", new Vector3(2, 2, 0), 1, typeof(LevelSelect)).GetComponent<LevelSelect>();
		pick.LSLevelToLoad = Levels_t.L05_Scribblers_Apartment_Scene;
		GameSave chapter = null;
		Engine.RegisterScene("Chapter_01", () => (chapter = Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>()).ChapterName = "Chapter_01");
		Tap(pick.gameObject);
		Assert.Equal("Chapter_01", Application.loadedLevelName);
		Assert.Equal("cheatertemp", chapter.PlayerName);
		Assert.Equal("L05_Scribblers_Apartment_Scene", chapter.ReadLevel(""));
		NoErrors();
	}

	// J11: with no saved volume the knob shows the volume the music plays at; each button steps the saved
	// volume by 0.1 within 0..1, the music follows and the knob slides; the handedness box toggles the key.
	[Fact]
	public void OptionsVolumeAndHandedness()
	{
		var o = MainMenu().Options;
		var knob = o.MusicVolumeIndicator.transform;
		Assert.Equal(-0.6f + 1.2f * o.MusicVolumeReader.audio.volume, knob.localPosition.x, 3);
		o.SendMessage("MusicVolumeDown");
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("MusicVolume"), 3);
		Assert.Equal(0.9f, o.MusicVolumeReader.audio.volume, 3);
		Assert.Equal(0.48f, knob.localPosition.x, 3);
		for (int i = 0; i < 10; i++) o.SendMessage("MusicVolumeDown");
		o.SendMessage("MusicVolumeUp");
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("MusicVolume"), 3);
		for (int i = 0; i < 10; i++) o.SendMessage("MusicVolumeUp");
		Assert.Equal(1f, o.MusicVolumeReader.audio.volume);
		o.SendMessage("setHandidness");
		Assert.True(GameSave.Handidness && o.HandidnessCheck.Visible);
		o.SendMessage("setHandidness");
		Assert.True(!GameSave.Handidness && !o.HandidnessCheck.Visible);
		NoErrors();
	}

	// J11 rules: the sound slider stores 0.7 when nothing is saved; dragging it previews the volume and
	// the release stores it.
	[Fact]
	public void VolumeSlider()
	{
		MainMenu();
		VolumeReader sound = null;
		UISlider slider = null;
		Engine.Build(() =>
		{
			sound = Make("Sfx", Vector3.zero, typeof(AudioSource), typeof(VolumeReader)).GetComponent<VolumeReader>();
			sound.VolumeName = "SoundVolume";
			slider = Box("Slider", new Vector3(0, -3, 0), 2, typeof(UISlider), typeof(VolumeController)).GetComponent<UISlider>();
			slider.defaultValue = 0.7f;
			slider.GetComponent<VolumeController>().VolumeItem = sound;
		});
		Engine.Step();
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("SoundVolume"));
		Input.SetPointer(0, ScreenOf(new Vector3(0, -3, 0)), true); Engine.Step();
		Input.SetPointer(0, ScreenOf(new Vector3(-0.5f, -3, 0)), true); Engine.Step();
		Assert.Equal(0.25f, sound.Volume, 2);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("SoundVolume"));
		Input.SetPointer(0, ScreenOf(new Vector3(-0.5f, -3, 0)), false); Engine.Step();
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundVolume"), 2);
		NoErrors();
	}

	// J13: the rate prompt shows while the game is unrated; RateGame opens the edition's store page and
	// marks the game rated, so the next menu hides its rate button.
	[Fact]
	public void RateTheGame()
	{
		var m = MainMenu();
		GameObject prompt = null;
		Engine.Build(() => prompt = Make("RatePrompt", Vector3.zero, typeof(ShowHide), typeof(InGameRating)));
		Engine.Step();
		Assert.True(prompt.GetComponent<ShowHide>().Visible);
		prompt.SendMessage("RateGame");
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", Assert.Single(Engine.OpenedUrls));
		Assert.Equal(1, PlayerPrefs.GetInt("game_rated"));
		Application.LoadLevel("Main_Menu"); Engine.Step(); Engine.Step();
		Assert.False(m.Title.LORVOZAButtons.RateGameMain.Visible);
		NoErrors();
	}

	// J13 rules: offline, the player is told and the game stays unrated; Amazon opens the store page of the
	// platform CSV's ProductID.
	[Fact]
	public void RateOfflineAndAmazon()
	{
		var m = MainMenu(Platform_t.Amazon_Full);
		Application.internetReachability = NetworkReachability.NotReachable;
		m.Version.ShowRating();
		Assert.Equal("No Network Access", Assert.Single(EtceteraAndroid.Alerts).title);
		Assert.Equal(0, PlayerPrefs.GetInt("game_rated"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		m.Version.ShowRating();
		Assert.Equal("amzn://apps/android?p=amzn.full", Assert.Single(Engine.OpenedUrls));
		NoErrors();
	}

	// J14: the sign-up button (TitleManager wires it to signUpRequest) slides in the newsletter dialog; its
	// "yes" (startNewsletter) opens the mail composer, records the sign-up, shows the concept art and hides
	// the button; on Amazon achievement 9 goes to GameCircle. The next menu keeps the button hidden.
	[Fact]
	public void NewsletterUnlocksConcepts()
	{
		var m = MainMenu(Platform_t.Amazon_Full);
		Tap(m.Title.LORVOZAButtons.iSplash.gameObject);
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(0, 1, 0), m.Title.NewsletterRequest.transform.position);
		Assert.Equal(100f, GameCircle.AchievementProgress["ach9"]);
		m.Title.SendMessage("startNewsletter");
		Assert.Single(EtceteraAndroid.EmailsComposed);
		Assert.Equal(1, PlayerPrefs.GetInt("hasSignedUp"));
		Assert.Equal("concept", GameObject.Find("concepts_text").renderer.material.mainTexture.name);
		Assert.False(m.Title.LORVOZAButtons.iSplash.Visible);
		Application.LoadLevel("Main_Menu"); Engine.Step(); Engine.Step();
		Assert.False(m.Title.LORVOZAButtons.iSplash.Visible);
		Assert.Equal("concept", GameObject.Find("concepts_text").renderer.material.mainTexture.name);
		m.Title.signUpRequest();
		Assert.True(m.Title.Concepts.Visible);
		NoErrors();
	}

	// J12: the menu button hides the rate prompt and opens the in-game menu; PauseGame stops time and the
	// camera, ResumeGame restarts them; Escape opens it too; the close button resumes and hides it;
	// ReturnToMain loads Main_Menu with time running.
	[Fact]
	public void PauseMenu()
	{
		var c = ChapterScene();
		var menu = c.Menu.GetComponent<ShowHide>();
		var cam = c.Scene.GameCamera.GetComponent<CameraControls>();
		ShowHide rate = null;
		Engine.Build(() => { rate = Make("FOCUS_CTRL_RATE", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>(); rate.Visible = true; });
		Tap(c.MenuButton);
		Assert.True(menu.Visible);
		Assert.False(rate.Visible);
		c.Menu.SendMessage("PauseGame");
		Assert.True(Time.timeScale == 0 && cam.bDisabled);
		c.Menu.SendMessage("ResumeGame");
		Assert.True(Time.timeScale == 1 && !cam.bDisabled);
		menu.Hide();
		Input.SetKey("escape", true); Engine.Step(); Input.SetKey("escape", false);
		Assert.True(menu.Visible);
		c.Menu.SendMessage("PauseGame");
		Tap(c.CloseButton);
		Assert.True(Time.timeScale == 1 && !cam.bDisabled && !menu.Visible);
		c.Menu.SendMessage("PauseGame");
		c.Menu.SendMessage("ReturnToMain");
		Engine.Step();
		Assert.Equal("Main_Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		NoErrors();
	}

	// J10: the cheat box tints the level's sequence items magenta and reads "on"; pressed again it grays them
	// and reads "off"; the choice is kept for the next chapter load.
	[Fact]
	public void CheatBoxTints()
	{
		var c = ChapterScene();
		Assert.Equal("Cheats off", c.Cheats.GetComponent<SpriteText>().Text);
		c.Cheats.SendMessage("ShowColliders");
		Assert.Equal(Color.magenta, c.Sequence.OrderedItems[1].renderer.material.color);
		Assert.Equal("Cheats on", c.Cheats.GetComponent<SpriteText>().Text);
		c.Cheats.SendMessage("ShowColliders");
		Assert.Equal(Color.gray, c.Sequence.OrderedItems[0].renderer.material.color);
		Assert.Equal("Cheats off", c.Cheats.GetComponent<SpriteText>().Text);
		NoErrors();
	}

	// J10 rules: a chapter opened with the cheat tint saved on reads "on" and is on, so the next press turns
	// it off.
	[Fact]
	public void CheatBoxSavedOn()
	{
		PlayerPrefs.SetInt("cheats_enabled", 1);
		var c = ChapterScene();
		Assert.Equal("Cheats on", c.Cheats.GetComponent<SpriteText>().Text);
		Assert.True(c.Cheats.CheatsEnabled);
		c.Cheats.SendMessage("ShowColliders");
		Assert.Equal("Cheats off", c.Cheats.GetComponent<SpriteText>().Text);
		Assert.Equal(0, PlayerPrefs.GetInt("cheats_enabled"));
		NoErrors();
	}

	// J12 rules: in a comic level the menu button and Escape open the menu at the comic's position.
	[Fact]
	public void PauseMenuInComic()
	{
		var c = ChapterScene("L01_Comic");
		Tap(c.MenuButton);
		Assert.Equal(new Vector3(-6000f, 0, -450f), c.Menu.transform.localPosition);
		c.Menu.GetComponent<ShowHide>().Hide();
		Input.SetKey("escape", true); Engine.Step();
		Assert.Equal(new Vector3(-6000f, 0, -450f), c.Menu.transform.localPosition);
		NoErrors();
	}

	// J9 rules: with cheats on the hint button gives a hint with no hints left; with cheats off it does not.
	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void CheatHints(int cheatsOn, bool hinted)
	{
		PlayerPrefs.SetInt("cheats_on", cheatsOn);
		ChapterScene();
		HintButton hint = null;
		Engine.Build(() => { Managers(Platform_t.Google_Full); hint = Box("HintButton", Vector3.zero, 1, typeof(HintButton)).GetComponent<HintButton>(); });
		Engine.Step();
		hint.checkHintState();
		Assert.Equal(hinted, FlurryAndroid.Events.Contains("USED HINT"));
		NoErrors();
	}
}
