/*
 * Sets up a hint scene in the test engine and drives the hint revolver, bullets, cover and
 * close-up hints through SendMessage and taps. HintScene builds the revolver (six bullet meshes,
 * `bullets` loaded), the NoHint cover and blocker, the level's hint order and one Hint per item.
 * It runs extra last, inside the build, then steps once. A given hint is found through Fx, which
 * lists every particle system in the scene. No particle system exists until a hint is given, and
 * the tests identify each one by its position: z -100 for level hints, z -30 for a close-up hint.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HintTests : InventoryTest
{
	/// <summary>
	/// NumberOfHints is the loaded bullet count; each hint spends one, and bullets add to it up to
	/// six.
	/// </summary>
	HintButton Gun;
	Hint[] Hints;
	static ParticleSystem[] Fx() => Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>().ToArray();

	// The revolver with six chambers and `bullets` loaded, the no-hint cover, the level's hint order (items 5, 6) with one
	// Hint each (item 5 only once Comic_01 is set), and the managers a hint reports to.
	void HintScene(int bullets, System.Action extra = null)
	{
		Engine.Build(() =>
		{
			Chapter();
			Cam.gameObject.AddComponent<CameraControls>();
			var fx = Engine.CreatePrefab("HintFx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			// A one-shot, one-second effect.
			fx.loop = false; fx.duration = fx.startLifetime = 1f;
			Inv.HintParticle = fx;
			Make("VersionManager", Vector3.zero, typeof(VersionManager)).GetComponent<VersionManager>().PlatformCSV = Csv("platform", "key");
			Make("Achievements", Vector3.zero, typeof(AchievementManager));
			Gun = Box("HintButton", new Vector3(104, 3, 0), 1f, typeof(HintButton)).GetComponent<HintButton>();
			Gun.NumberOfHints = bullets;
			Gun.Bullets = Enumerable.Range(0, 6).Select(i => Make("bullet" + i, Vector3.zero, typeof(MeshRenderer))).ToArray();
			var cover = Make("NoHint", Vector3.zero, typeof(NoHint), typeof(noHintCaller)).GetComponent<NoHint>();
			cover.noHintCover = Make("Cover", Vector3.zero).transform;
			cover.blockWhileReloading = Make("Blocker", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			Level.AddComponent<LevelHints>().HintItemOrder = new[] { (Scene_Items_t)5, (Scene_Items_t)6 };
			// Hint n sits at x = n - 8, so hint5 is at -3 and hint6 at -2.
			Hints = new[] { 5, 6 }.Select(i => Make("hint" + i, new Vector3(i - 8, 2, 0), typeof(Hint)).GetComponent<Hint>()).ToArray();
			// The cast binds before the + 8: hint5 at x -3 gives (Scene_Items_t)(-3) + 8 = item 5.
			foreach (var h in Hints) { h.transform.parent = Level.transform; h.SceneItem = (Scene_Items_t)(int)h.transform.position.x + 8; }
			// Item 5 comes first in the order but is active only once Comic_01 is set.
			Hints[0].ActiveWhen = new ConditionHelper { Preconditions = new[] { new Precondition { State = new StatePrecondition { State = States_t.Comic_01 } } } };
			extra?.Invoke();
		});
		Engine.Step();
	}

	[Fact]
	public void J26_GunSpendsBulletAndMarksNextActiveHint()
	{
		HintScene(2);
		Gun.SendMessage("checkHintState");
		var fx = Fx().Single();
		// Comic_01 is unset, so item 5 is passed over and item 6 (at x -2) is marked, with the
		// effect drawn at z -100.
		Assert.Equal(new Vector3(-2, 2, -100), fx.transform.position);
		Assert.Equal(1, Gun.NumberOfHints);
		Assert.Equal(1, GameSave.GetChapterInt("numberofhints"));
		// With two loaded and one spent, the first bullet mesh stays shown and the second is
		// hidden.
		Assert.Equal(new[] { true, false }, Gun.Bullets.Take(2).Select(b => b.renderer.enabled));
		// The gun cannot be pressed again until the hint has played; after 3 s its collider is
		// back on and the camera is fully zoomed out.
		Assert.False(Gun.collider.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("_Default_hintused"));
		Engine.Run(3f);
		Assert.True(Gun.collider.enabled);
		Assert.Equal(Cam.GetComponent<CameraControls>().CamMaxOrtho, Cam.orthographicSize);

		ChapterData.instance.AddState(States_t.Comic_01);
		Gun.SendMessage("checkHintState");
		Assert.Equal(0, Gun.NumberOfHints);
		// Once Comic_01 is set, item 5 at x -3 becomes the next hint and the last bullet is spent.
		Assert.Equal(-3f, Fx().Last().transform.position.x);
		// With no bullets left, another press gives nothing and the count stays at 0.
		Gun.SendMessage("checkHintState");
		Assert.Equal(0, Gun.NumberOfHints);
		Assert.Empty(Engine.Errors);
	}

	// With no hint particle set, a hint is still given and spends a bullet.
	[Fact]
	public void HintWithoutParticleStillSpendsABullet()
	{
		HintScene(2, () => Inv.HintParticle = null);
		Gun.SendMessage("checkHintState");
		Assert.Equal(1, Gun.NumberOfHints);
		Assert.Empty(Fx());
		Assert.Empty(Engine.Errors);
	}

	// A bullet tapped in the scene swings the cover open and flies to the gun, loading one more (once per save); the
	// bonus three stop at the sixth chamber; a locked cover stays shut.
	[Fact]
	public void BulletsLoadTheGunUpToSixAndTheCoverLocks()
	{
		HintBullet bullet = null;
		// The saved flag read later is "shellb1_bulletfound", the object's name followed by its
		// objGUID.
		HintScene(4, () => { bullet = Box("shell", new Vector3(2, -2, 0), 1f, typeof(HintBullet)).GetComponent<HintBullet>(); bullet.objGUID = "b1"; });
		Tap(bullet.gameObject);
		// The blocker goes up while the bullet flies and reloads, and it is down again 3.5 s after
		// the tap.
		Assert.True(GameObject.Find("Blocker").GetComponent<ShowHide>().Visible);
		Engine.Run(1.5f);
		Assert.Equal(5, Gun.NumberOfHints);
		Assert.False(bullet.renderer.enabled);
		Assert.Equal(1, GameSave.GetChapterInt("shellb1_bulletfound"));
		Engine.Run(2f);
		Assert.False(GameObject.Find("Blocker").GetComponent<ShowHide>().Visible);

		// Five loaded plus three would be eight; the count must stop at 6 with all six meshes
		// shown.
		Gun.gameObject.AddComponent<add_3_bullets>();
		Engine.Step();
		Assert.Equal(6, Gun.NumberOfHints);
		Assert.Equal(1, GameSave.GetChapterInt("add3bullets"));
		Assert.True(Gun.Bullets.All(b => b.renderer.enabled));

		// Argument 1 locks the cover: the save's noHint becomes 1 and within a second the cover
		// turns to 270 degrees on z.
		GameObject.Find("NoHint").SendMessage("ChangeNoHint", 1);
		Engine.Run(1f);
		Assert.Equal(1, GameSave.GetChapterInt("noHint"));
		Assert.Equal(270f, GameObject.Find("Cover").transform.eulerAngles.z, 0.1f);
		// A manual open while locked must not raise the blocker.
		NoHint.instance.ManualOpen();
		Assert.False(GameObject.Find("Blocker").GetComponent<ShowHide>().Visible);
		Assert.Empty(Engine.Errors);
	}

	// In an open close-up its own hints come first, with the hint text; a match-two puzzle marks the first unmatched
	// pair; the glow and the input blocker are switched by name.
	[Fact]
	public void CloseUpHintsMatchPairHintGlowAndBlocker()
	{
		MatchTwoGame match = null;
		HintScene(2, () =>
		{
			var closeUp = Make("CloseUp", Vector3.zero, typeof(ShowHide), typeof(FocusHints));
			closeUp.transform.parent = Level.transform;
			// Visible and not positional, so the close-up counts as open, and its FocusHints order
			// puts its own item 5 ahead of the level's.
			closeUp.GetComponent<ShowHide>().Visible = true; closeUp.GetComponent<ShowHide>().Positional = false;
			closeUp.GetComponent<FocusHints>().HintItemOrder = new[] { (Scene_Items_t)5 };
			var h = Make("closeHint", new Vector3(1, 1, 0), typeof(Hint)).GetComponent<Hint>();
			h.SceneItem = (Scene_Items_t)5; h.transform.parent = closeUp.transform;
			Gun.glow = Make("Glow", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			Make("Helpers", Vector3.zero, typeof(showGlow), typeof(InputBlocker));
			Inv.ObjectiveText = Make("Objective", Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();
			match = Make("Match", Vector3.zero, typeof(MatchTwoGame)).GetComponent<MatchTwoGame>();
			match.ObjectSetA = new[] { 0, 1 }.Select(i => Box("a" + i, new Vector3(-3, i, 0), 1f, typeof(MatchTwoObject)).GetComponent<MatchTwoObject>()).ToArray();
			match.ObjectSetB = new[] { 0, 1 }.Select(i => Box("b" + i, new Vector3(3, i, 0), 1f, typeof(MatchTwoObject)).GetComponent<MatchTwoObject>()).ToArray();
		});
		Gun.SendMessage("checkHintState");
		var fx = Fx();
		// The close-up's own hint at (1, 1) is marked at z -30, and the objective text reads "Look
		// closer".
		Assert.Equal(new Vector3(1, 1, -30), fx.Single().transform.position);
		Assert.Equal("Look closer", Heads.Text);

		// With a0's collider off, the hint skips pair 0 and must mark a1 and b1 at y 1.
		match.ObjectSetA[0].collider.enabled = false;
		match.SendMessage("Match2Hint");
		var marks = Fx().Except(fx).Select(p => p.transform.position);
		Assert.Equal(new[] { new Vector3(-3, 1, 0), new Vector3(3, 1, 0) }, marks);

		var helpers = GameObject.Find("Helpers");
		// Both helpers are reached by message name on the one object; ShowGlow shows the gun's
		// glow and the input calls set UIManager.blockInput.
		helpers.SendMessage("ShowGlow");
		helpers.SendMessage("BlockAllInput");
		Assert.True(Gun.glow.Visible);
		Assert.True(UIManager.instance.blockInput);
		helpers.SendMessage("AllowAllInput");
		Assert.False(UIManager.instance.blockInput);
		Assert.Empty(Engine.Errors);
	}
}
