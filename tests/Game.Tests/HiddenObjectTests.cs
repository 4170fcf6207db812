using System.Linq;
using UnityEngine;
using Xunit;

public class HiddenObjectTests : InventoryTest
{
	HiddenObjectGame Game;
	static readonly string[] Names = { "cup", "key", "pen", "hat" };

	// A hidden-object level: four objects (the key grants the brush, the cup must be listed) of which three are listed,
	// labels in the bar, the shadow hint box and a miss-catching backdrop that counts taps when missTaps >= 0.
	void HOScene(int missTaps = -1, System.Action extra = null)
	{
		Engine.Build(() =>
		{
			Chapter(Inventory_Items_t.Brush);
			Cam.gameObject.AddComponent<CameraControls>();
			Inv.ObjectiveText = Make("Objective", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
			Inv.SpamBlocker = Make("Spam", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			Make("HintBox", new Vector3(0, 3, 0), typeof(ShowHide));
			var texts = Make("_TextObjects", Vector3.zero);
			for (int i = 0; i < 3; i++) Box("label" + i, new Vector3(97 + 3 * i, -3, 0), 1f, typeof(SpriteText), typeof(HiddenObjectText)).transform.parent = texts.transform;
			var set = Make("Set0", Vector3.zero);
			set.transform.parent = Level.transform;
			for (int i = 0; i < 4; i++)
			{
				var h = Box(Names[i], new Vector3(-4.5f + 3 * i, 1, 0), 1f, typeof(HiddenObjects)).GetComponent<HiddenObjects>();
				h.transform.parent = set.transform; h.objGUID = Names[i];
				Make(Names[i] + "_U", h.transform.position, typeof(MeshRenderer));
				h.hintObj = Make(Names[i] + "_shadow", Vector3.zero, typeof(MeshRenderer));
				h.hintObj.renderer.material.color = Color.black;
			}
			GameObject.Find("key").GetComponent<HiddenObjects>().InvItem = Inventory_Items_t.Brush;
			GameObject.Find("cup").GetComponent<HiddenObjects>().Required = true;
			Game = Make("HOGame", Vector3.zero, typeof(HiddenObjectGame)).GetComponent<HiddenObjectGame>();
			Game.transform.parent = Level.transform;
			Game.StringsCSV = Csv("ho", "key,en", "cup,Teacup", "key,-", "pen,Pen", "hat,Top hat");
			Game.SceneObjectController = new[] { set };
			Game.ObjectCount = Game.NumberRemaining = 3;
			Game.strikeThrough = Engine.CreatePrefab("Strike", typeof(MeshRenderer));
			Game.ActionOnWin = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_04 } };
			Game.MissedTapCount = missTaps;
			Game.SpamController = Box("backdrop", new Vector3(0, 0, 5), 20f, typeof(HotSpot)).GetComponent<HotSpot>();
			extra?.Invoke();
		});
		Engine.Step();
	}

	HiddenObjectItem Listed(int i) => Game.m_hiddenObjs[i];

	[Fact]
	public void J25_TappedItemsFlyToLabelsStruckThroughAndWin()
	{
		HOScene();
		var listed = Enumerable.Range(0, 3).Select(i => Listed(i).name).ToArray();
		Assert.Contains("cup", listed);
		var shown = new System.Collections.Generic.Dictionary<string, string> { { "cup", "Teacup" }, { "key", "key" }, { "pen", "Pen" }, { "hat", "Top hat" } };
		for (int i = 0; i < 3; i++) Assert.Equal(shown[listed[i]], Listed(i).TextObj.GetComponent<SpriteText>().Text);
		Assert.Equal(listed, GameSave.instance.GetChapterStringList(LevelName + "_list").Take(3));
		for (int i = 0; i < 3; i++)
		{
			var item = Listed(i);
			Tap(item.SceneObj.gameObject);
			Engine.Run(1.5f);
			Assert.True(item.ObjFound);
			Assert.False(item.SceneObj.renderer.enabled);
			Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1), item.TextObj.GetComponent<SpriteText>().color);
			var box = Utils.GetGameObjectBox(item.TextObj.gameObject);
			Assert.Equal((box.xMin + box.xMax) / 2, item.strikeThrough.transform.position.x, 0.01f);
			Assert.Equal(2 - i, GameSave.GetChapterInt(LevelName + "_Remaining"));
			Assert.Equal(i == 2, ChapterData.instance.HasState(States_t.Comic_04));
		}
		Assert.Equal(listed.Contains("key") ? 1 : 0, Inv.GetInventoryItemCount(Inventory_Items_t.Brush));
		Assert.Equal(300, GameSave.GetChapterInt("chapterScore"));
		Assert.Empty(Engine.Errors);
	}
}
