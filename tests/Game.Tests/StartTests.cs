using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The start (J1 loader, J2 downloader) on the example's scene builders, and the text cut-scene player (J3).
public class StartTests : GameTest
{
	const string Url = "https://acdn.gamestudio.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d";

	// Runs frames until the scene has loaded (or max seconds), collecting each new caption text shown.
	static List<string> RunTo(string scene, float max = 60, List<string> seen = null)
	{
		seen = seen ?? new List<string>();
		Engine.RunUntil(() =>
		{
			var text = StartScenes.Caption;
			// A caption is recorded only when it is non-empty and differs from the last one, so a
			// caption held over many frames counts once.
			if (text && text.Text.Length > 0 && (seen.Count == 0 || seen.Last() != text.Text)) seen.Add(text.Text);
			return Engine.LoadedScenes.Contains(scene);
		}, max);
		return seen;
	}

	// The loader built in place (not loaded as `loader`, so it goes on to the main menu) with these captions.
	static LoaderSetup Loader(params string[] csv)
	{
		StartScenes.Register();
		var setup = StartScenes.BuildLoader();
		// With no rows given, the builder keeps its own captions.
		if (csv.Length > 0) setup.CutSceneFile = Csv("captions", csv);
		return setup;
	}

	// A cut-scene scene: CutSceneController over two CutScene pages read from its CSV, then `Chapter_01`.
	static CutSceneController CutScenes(out ShowHide done)
	{
		CutSceneController cc = null;
		ShowHide shown = null;
		Engine.RegisterScene("Chapter_01", () => { });
		Engine.Build(() =>
		{
			new GameObject("GameSave", typeof(GameSave));
			shown = new GameObject("Done", typeof(ShowHide)).GetComponent<ShowHide>();
			var text = StartScenes.Obj("Text", null, typeof(HeadsUpText), typeof(SpriteText), typeof(MeshRenderer));
			StartScenes.Caption = text.GetComponent<SpriteText>();
			cc = new GameObject("CutScenes", typeof(CutSceneController)).GetComponent<CutSceneController>();
			cc.buttonController = new GameObject("Buttons", typeof(ShowHide));
			cc.loadScreen = StartScenes.FadeScreen("LoadScreen", cc, "fadeInCompletion");
			cc.nextLevelLoad = "Chapter_01";
			// Each row is a page name followed by text and seconds pairs, so "One" holds two
			// captions.
			cc.CutSceneFile = Csv("cs", "Scene,Text,Seconds", "One,Hello there,2.0,Second page,2", "Two,Goodbye,2");
			cc.Scenes = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				var cs = StartScenes.Obj("Page" + i, null, typeof(ShowHide), typeof(CutScene)).GetComponent<CutScene>();
				cs.ShowAtStart = false;
				cs.TextObject = text;
				cs.ActionsOnFinish = new ActionOnHelper { ShowObjects = new[] { shown } };
				cc.Scenes[i] = cs.gameObject;
			}
		});
		done = shown;
		return cc;
	}

	[Theory]
	[InlineData(SystemLanguage.English, "The city sleeps. Not everyone does.")]
	[InlineData(SystemLanguage.German, "Die Stadt schläft. Nicht alle schlafen.")]
	[InlineData(SystemLanguage.French, "La ville dort. Pas tout le monde.")]
	public void J1_LoaderShowsItsCaptionPanelsThenTheDownloader(SystemLanguage language, string first)
	{
		Application.systemLanguage = language;
		StartScenes.Register();
		Application.LoadLevel(StartScenes.Loader);
		var seen = RunTo(StartScenes.Downloader);
		Assert.Equal(6, seen.Count);
		Assert.Equal(first, seen[0]);
		// Three panels of 1 s delay, 22 s of captions, 1 s of load-screen fade.
		Assert.InRange(Time.time, 26f, 27f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J2_DownloaderShowsProgressThenTheTitle_TheNextLaunchSkipsIt()
	{
		StartScenes.Register();
		// The first download fails with a 503.
		WWW.nextError = "503 Service Unavailable";
		Application.LoadLevel(StartScenes.Downloader);
		Engine.Step(); Engine.Step();
		var loader = (sideLoader)Object.FindObjectOfType(typeof(sideLoader));
		// A failed download stays on the downloader with its info box; proceeding again downloads anew.
		loader.infoBox.Hide(true, true);
		loader.SendMessage("proccedToDownload");
		Engine.Run(1.5f);
		Assert.Equal(StartScenes.Downloader, Application.loadedLevelName);
		Assert.True(loader.infoBox.Visible);
		Assert.False(Caching.IsVersionCached(Url, 3));
		WWW.nextError = null;
		loader.SendMessage("proccedToDownload");
		Engine.Run(0.5f);
		Assert.InRange(loader.progressBar.Value, 0.4f, 0.6f);
		// The label is the bar as a whole percent, so 0.5 reads "50".
		Assert.Equal(((int)(loader.progressBar.Value * 100)).ToString(), StartScenes.Progress.Text);
		RunTo(StartScenes.MainMenu, 2);
		Assert.Equal(StartScenes.MainMenu, Application.loadedLevelName);
		Assert.True(Caching.IsVersionCached(Url, 3));

		Application.LoadLevel(StartScenes.Loader);
		Engine.Step();
		// On this launch the loader goes straight to the main menu, and the downloader is not
		// loaded again.
		GameObject.Find("LoaderSetup").SendMessage("Skip");
		Engine.Run(2);
		Assert.Equal(new[] { "packageDownloader", "Main_Menu", "loader", "Main_Menu" }, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}

	// Durations are read with a decimal point on a German device as well.
	[Fact]
	public void J3_CutScenePagesOnNextThenLoadsTheNextLevel()
	{
		OnGermanDevice(J3);
	}

	void J3()
	{
		var cc = CutScenes(out ShowHide done);
		Engine.Step();
		// "2.0" has to read as 2 under the German number format, which uses a comma as the decimal
		// separator.
		Assert.Equal(2f, cc.Scenes[0].GetComponent<CutScene>().theText[0].duration);
		var seen = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			// Each caption gets up to 2.5 s before Next moves on.
			RunTo("Chapter_01", 2.5f, seen);
			cc.SendMessage("Next");
		}
		RunTo("Chapter_01", 5, seen);
		Assert.Equal(new[] { "Hello there", "Second page", "Goodbye" }, seen);
		Assert.Equal(2, cc.Index);
		Assert.True(done.Visible);
		Assert.Contains("Chapter_01", Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("a,\"b, c\",d", "a|b, c|d")]
	[InlineData("\"say \"\"hi\"\"\",x", "say \"hi\"|x")]
	[InlineData("a,,b,", "a||b|")]
	[InlineData("", "")]
	public void CsvLine_SplitsQuotedAndEmptyCells(string line, string cells)
	{
		Assert.Equal(cells, string.Join("|", CSVParser.ParseLine(line).Cast<string>()));
	}

	// A duration with a decimal point reads the same on a German device.
	[Fact]
	public void CaptionRows_ShortOfAPair_DropTheDanglingCellAndStopAtAnEmptyOne()
	{
		LoaderSetup setup = null;
		OnGermanDevice(() => { setup = Loader("Panel,Text,Seconds", "P1,Hello,2.0,Dangling", "P2,Short", "P3,One,2,,Two,2"); Engine.Step(); });
		// "Hello,2.0,Dangling" keeps one pair, "Short" has none, and "One,2,,Two,2" stops at the
		// empty cell after one pair.
		Assert.Equal(new[] { 1, 0, 1 }, setup.Scenes.Select(s => s.GetComponent<LoaderController>().theText.Length));
		Assert.Equal(2f, setup.Scenes[0].GetComponent<LoaderController>().theText[0].duration);
		Assert.Equal(new[] { "Hello", "One" }, RunTo(StartScenes.MainMenu));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Loader_NextShowsTheNextCaptionAtOnce_SkipPartWayGoesOn()
	{
		var setup = Loader();
		Engine.Run(1.5f);
		// At 1.5 s, Next shows the second caption at once; Skip two frames later goes on to the
		// main menu.
		setup.SendMessage("Next");
		Engine.Step(); Engine.Step();
		setup.SendMessage("Skip");
		Assert.Equal(new[] { "Somewhere, a door has been left open." }, RunTo(StartScenes.MainMenu, 2));
		Assert.Equal(StartScenes.MainMenu, Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CutScene_SkipPartWayLoadsTheNextLevel()
	{
		var cc = CutScenes(out _);
		Engine.Run(1);
		cc.SendMessage("Skip");
		Assert.Equal(new[] { "Hello there" }, RunTo("Chapter_01", 1.5f));
		Assert.Equal(new[] { "Chapter_01" }, Engine.LoadedScenes);
		// Skipping during the first page leaves the index at 0.
		Assert.Equal(0, cc.Index);
	}
}
