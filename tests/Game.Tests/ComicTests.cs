using UnityEngine;
using Xunit;

public class ComicTests : StoryTest
{
	ShowHide[] panels;

	// Three panels, 1 s each and 3 s for the first (Comic_Camera adds its caption's 2 s to it); the first and the
	// last are "frame" panels the camera pans to. The last returns to the game. The UI camera is moved aside.
	void Comic(bool camera) => Chapter(() =>
	{
		Engine.RegisterScene("Chapter_01", () => { });
		panels = new ShowHide[3];
		for (int i = 0; i < 3; i++) { panels[i] = SH("Panel" + i); panels[i].CutSceneDelay = 1; }
		panels[0].tag = panels[2].tag = "frame";
		panels[0].ShowPos = new Vector3(100, 50, 0);
		panels[2].ShowPos = new Vector3(-80, 20, 0);
		panels[2].ActionsOnShow = new ActionOnHelper { LevelToLoad = Levels_t.L01_Gate_Puzzle, isComic = true };
		if (!camera) { panels[0].CutSceneDelay = 3; Add<Comic_Cutscenes>("Comic", c => { c.showComicPieces = panels; c.moveUICam = true; }); return; }
		var caption = SH("Caption");
		caption.CutSceneDelay = 2;
		Add<Comic_Camera>("Comic", c => { c.showComicPieces = panels; c.pos1TotalTime = new[] { caption }; c.moveUICam = true; });
	}, "L01_Comic");

	[Theory, InlineData(true), InlineData(false)]
	public void PanelsInTurnWithCameraMovesThenBackToTheGame(bool camera)
	{
		Comic(camera);
		Engine.Run(0.2f);
		Assert.True(panels[0].Visible && !panels[1].Visible);
		Assert.Equal(3, panels[0].CutSceneDelay);
		Assert.Equal(new Vector3(-6000, 0, -500), UIManager.instance.uiCameras[0].camera.transform.position);
		Engine.Run(1.8f);
		var cam = Camera.main;
		Assert.Equal(new Vector3(100, 50, -500), cam.transform.position);
		Assert.InRange(cam.orthographicSize, 159, 161);
		Assert.True(cam.GetComponent<CameraControls>().bDisabled);
		Assert.False(panels[1].Visible);
		Engine.Run(1.3f);
		Assert.True(panels[1].Visible && !panels[2].Visible);
		Engine.Run(1);
		Assert.True(panels[2].Visible);
		Assert.Equal("L01_Gate_Puzzle", GameSave.instance.ReadLevel(""));
		Engine.Run(1);
		Assert.Contains("Chapter_01", Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}
}
