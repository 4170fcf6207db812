using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterTests : ChapterTest
{
	// J18: states and chapter flags land under GUID+chapter+mode+count; another mode or player starts clean.
	[Fact]
	public void J18_SaveStore_KeysPerPlayerModeAndChapter()
	{
		var data = Chapter();
		var save = GameSave.instance;
		save.AddPlayer("Ann", true);
		string ann = save.PlayerGUID;
		data.AddState(States_t.InScene);
		GameSave.SetChapterInt("click", 1);
		Assert.Equal(((int)States_t.InScene).ToString(), PlayerPrefs.GetString(ann + "Chapter_01" + "1" + "States"));
		Assert.Equal(1, PlayerPrefs.GetInt(ann + "Chapter_011click"));

		GameSave.GamePlayMode = GameMode.HardMode;
		Assert.Equal(0, GameSave.GetChapterInt("click"));
		Assert.Null(save.ReadStates());
		GameSave.SetChapterInt("click", 2);
		Assert.Equal(2, PlayerPrefs.GetInt(ann + "Chapter_01hard1click"));

		GameSave.GamePlayMode = GameMode.Normal;
		save.AddPlayer("Bob", true);
		Assert.Equal(0, GameSave.GetChapterInt("click"));
		save.SetCurrentPlayer(ann);
		Assert.Equal(1, GameSave.GetChapterInt("click"));
		Assert.Equal(new[] { "Ann", "Bob" }, GameDataSaver.ReadStringArray("Players"));
		NoErrors();
	}

	// J19: the saved level is restored behind the loading picture, the inventory scene loads first, the level's
	// setup runs (first-launch text, music, hints, Flurry); a hotspot's LevelToLoad fades over to the next level.
	[Fact]
	public void J19_ChapterScene_RestoresLevelAndTravels()
	{
		Chapter();
		GameSave.instance.WriteLevel("L01_Gate_Puzzle");
		Engine.RegisterResource("LoadingImages/L01_BW", new Texture2D(1, 1));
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
		Assert.Equal(new[] { "InventoryControllerAndroid" }, Engine.LoadedScenes);
		Assert.True(Engine.RunUntil(() => GameObject.Find("/L01_Gate_Puzzle") != null, 3));
		Engine.Run(1);
		Assert.Equal("A rusty gate.", Hud);
		Assert.Equal(1, GameSave.GetChapterInt("_firstlaunch"));
		Assert.True(sc.musicAudioSource.isPlaying);
		Assert.Equal(0, GameSave.GetChapterInt("noHint", -1));
		Assert.Contains("STARTED LEVEL : L01_Gate_Puzzle", FlurryAndroid.Events);
		Assert.False(sc.GetComponent<ShowHide>().Visible);

		Tap(new Vector3(2, 0, 0));
		Assert.True(Engine.RunUntil(() => GameObject.Find("/L03_Lab_Scene") != null, 5));
		Assert.Null(GameObject.Find("/L01_Gate_Puzzle"));
		Engine.Run(1);
		Assert.Equal("L03_Lab_Scene", GameSave.instance.ReadLevel(""));
		Assert.Equal("L03_Lab_Scene", SceneController.LevelIndex);
		NoErrors();
	}
}
