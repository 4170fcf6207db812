using UnityEngine;
using Xunit;

public class DialogueTests : StoryTest
{
	// A talk bubble: ShowHide + Modular_Bubbles with its 12 pieces, 4 spurs, the A1 anchor and a text.
	static ShowHide Bubble(string name, string text, float delay)
	{
		var s = SH(name);
		s.CutSceneDelay = delay;
		var b = s.gameObject.AddComponent<Modular_Bubbles>();
		b.textInput = text;
		b.textObject = Add<SpriteText>(name + "Text");
		b.pieces = new Transform[12];
		for (int i = 0; i < 12; i++) (b.pieces[i] = new GameObject("p").transform).parent = s.transform;
		b.spurs = new GameObject[4];
		for (int i = 0; i < 4; i++) b.spurs[i] = Make("spur", Vector3.zero, typeof(MeshRenderer));
		new GameObject("A1").transform.parent = s.transform;
		return s;
	}
	static string Said(ShowHide s) => s.GetComponent<Modular_Bubbles>().textObject.Text;

	ShowHide a, b; Talk_Bubble_Sequences talk;
	void Talk() => Chapter(() =>
	{
		a = Bubble("A", "Hello there", 1); b = Bubble("B", "Hi", 1);
		talk = Add<Talk_Bubble_Sequences>("Talk", t => { t.objGUID = "talk"; t.showComicPieces = new[] { a, b }; });
	});

	[Fact]
	public void BubblesTypeInTurnThenTheTalkIsDone()
	{
		Talk();
		Engine.Run(0.1f);
		Assert.True(a.Visible && !b.Visible);
		Assert.InRange(Said(a).Length, 1, 10);
		Engine.Run(0.8f);
		Assert.Equal("Hello there", Said(a));
		Assert.Equal(1, GameSave.GetChapterInt("talkisActuallyDone"));
		Engine.Run(0.3f);
		Assert.True(!a.Visible && b.Visible);
		Engine.Run(1.2f);
		Assert.Equal(2, GameSave.GetChapterInt("talkisActuallyDone"));
		Assert.Empty(Engine.Errors);
	}

	// Skip ends the wait on the bubble shown; a skipped talk is done, and the next visit waits for letItBegin.
	[Fact]
	public void SkippedTalkWaitsForTheSignalNextTime()
	{
		Talk();
		talk.SendMessage("skipPlease");
		Engine.Run(0.1f);
		Assert.True(!a.Visible && b.Visible);
		Assert.Equal(2, GameSave.GetChapterInt("talkisActuallyDone"));
		Object.Destroy(talk.gameObject); b.Hide();
		Engine.Build(() => talk = Add<Talk_Bubble_Sequences>("Talk2", t => { t.objGUID = "talk"; t.showComicPieces = new[] { a, b }; }));
		Engine.Run(2);
		Assert.False(a.Visible || b.Visible);
		talk.SendMessage("letItBegin");
		Engine.Run(0.1f);
		Assert.True(a.Visible);
		Assert.Empty(Engine.Errors);
	}

	// Each tap on the flavour hotspot shows the next bubble for its delay, with the hotspots hidden; taps within 2 s are ignored.
	// Another spot's line hides the one still showing. KillThis ends a line: the next tap shows the next line.
	[Fact]
	public void FlavourTextShowsEachBubbleInTurn()
	{
		ShowHide x = null, y = null, z = null, spot = null; Flavor_Text f = null, phone = null;
		Chapter(() =>
		{
			x = Bubble("X", "Nice hat", 1); y = Bubble("Y", "Hmm", 1); z = Bubble("Z", "Ring", 1); spot = SH("Spot", true);
			f = Add<Flavor_Text>("Flavor", t => { t.theTalkBubble = new[] { x, y }; t.flavorTextHotSpots = new[] { spot }; });
			phone = Add<Flavor_Text>("Phone", t => { t.theTalkBubble = new[] { z }; t.flavorTextHotSpots = new ShowHide[0]; });
		});
		f.SendMessage("FlavorText");
		Engine.Run(0.1f);
		Assert.True(x.Visible && !spot.Visible);
		f.SendMessage("FlavorText");
		Engine.Run(1);
		Assert.True(!x.Visible && spot.Visible && !y.Visible);
		Engine.Run(1);
		f.SendMessage("FlavorText");
		Engine.Run(0.1f);
		Assert.True(y.Visible);
		phone.SendMessage("FlavorText");
		Engine.Run(0.1f);
		Assert.True(z.Visible && !y.Visible);
		Engine.Run(2.5f); f.SendMessage("FlavorText"); Engine.Run(2.1f);
		f.SendMessage("FlavorText"); Engine.Run(0.1f);
		f.SendMessage("KillThis"); Engine.Run(2);
		f.SendMessage("FlavorText"); Engine.Run(0.1f);
		Assert.True(!x.Visible && y.Visible);
		Assert.Empty(Engine.Errors);
	}
}
