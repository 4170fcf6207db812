using System;
using UnityEngine;

// The start: loads the scene `loader` and runs frames until the main menu is up, printing the game's log,
// the captions shown and each scene loaded.
static class Program
{
	static int Main()
	{
		Engine.Reset();
		StartScenes.Register();
		Application.LoadLevel(StartScenes.Loader);
		string caption = "", percent = "";
		int scenes = 0;
		float menuUp = -1;
		int downloaderFrames = 0;
		while (Time.time < 120)
		{
			Engine.Step();
			for (; scenes < Engine.LoadedScenes.Count; scenes++)
				Console.WriteLine("=== {0,5:0.0}s scene loaded: {1}", Time.time, Engine.LoadedScenes[scenes]);
			if (StartScenes.Caption && StartScenes.Caption.Text != caption && (caption = StartScenes.Caption.Text).Length > 0)
				Console.WriteLine("--- {0,5:0.0}s caption: {1}", Time.time, caption);
			if (StartScenes.Progress && StartScenes.Progress.Text != percent && ((percent = StartScenes.Progress.Text) == "0" || percent == "50"))
				Console.WriteLine("--- {0,5:0.0}s download {1}%", Time.time, percent);
			// The downloader waits for its button: the player taps it once the screen is up (its first frame has run).
			if (Application.loadedLevelName == StartScenes.Downloader && ++downloaderFrames == 2)
			{
				Console.WriteLine("--- {0,5:0.0}s player taps the download button", Time.time);
				GameObject.Find("SideLoader").SendMessage("proccedToDownload");
			}
			if (Application.loadedLevelName == StartScenes.MainMenu && menuUp < 0) menuUp = Time.time;
			if (menuUp >= 0 && Time.time > menuUp + 1)
			{
				Console.WriteLine("=== main menu up: player \"{0}\", {1} error(s)", GameSave.instance.PlayerName, Engine.Errors.Count);
				return Engine.Errors.Count == 0 ? 0 : 1;
			}
		}
		Console.WriteLine("=== the main menu did not come up");
		return 1;
	}
}
