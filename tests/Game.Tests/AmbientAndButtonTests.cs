/*
 * These tests build small scenes of ambient effect components and button widgets, then check what
 * each one visibly does to renderers, transforms and materials. The ambient test wires every
 * effect into one scene, samples the per-frame values it needs while the engine runs, and then
 * checks the end state. The button tests hold pointers down on several widgets at once, check the
 * pressed look and actions, and then release them. The Alpha helper reads the material colour's
 * alpha, which the blink and ring checks use to see whether an object has become fully visible.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// S1 ambient effects and S2 button widgets: run for some frames or pressed, and their visible result read.
public class AmbientAndButtonTests : GameTest
{
	/// <summary>
	/// Reads the alpha of the per-object material, not the shared one, so it sees colour changes
	/// made to that instance.
	/// </summary>
	static float Alpha(GameObject go) => go.renderer.material.color.a;

	[Fact]
	public void S1_AmbientEffectsChangeWhatIsSeenOverFrames()
	{
		GameObject blink = null, spin = null, scroll = null, sprite = null, particle = null, clang = null, ring = null, queued = null;
		// The last frame is kept so the sprite check can compare it by reference after the
		// animation has run through both frames.
		Texture last = new Texture2D(1, 1);
		ShowHide clangPanel = null;
		Engine.Build(() =>
		{
			MainCamera();
			blink = Box("Lightning", Vector3.zero, 1, typeof(Lightening));
			blink.GetComponent<Lightening>().justBlink = true;
			spin = Make("Fan", Vector3.zero, typeof(SimpleSpin));
			spin.GetComponent<SimpleSpin>().rotationRate = 10;
			scroll = Box("Water", Vector3.zero, 1, typeof(uvScroll));
			scroll.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			sprite = Box("Sprite", Vector3.zero, 1, typeof(StupidSprite));
			sprite.GetComponent<StupidSprite>().frames = new Texture[] { new Texture2D(1, 1), last };
			sprite.GetComponent<StupidSprite>().animSpeed = 10;
			var prefab = Engine.CreatePrefab("Sparks", typeof(ParticleEmitter));
			particle = Make("Spark", Vector3.zero, typeof(ShowParticle));
			particle.GetComponent<ShowParticle>().particle = prefab;
			clangPanel = Make("ClangPanel", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			// The panel starts visible so the test can tell that the clang effect has hidden it.
			clangPanel.Visible = true;
			clang = Box("Clang", Vector3.zero, 1, typeof(L01_Clang));
			clang.GetComponent<L01_Clang>().clang = clangPanel;
			ring = Box("Ring", Vector3.zero, 1, typeof(BrinngBrinng));
			var radio = Make("Radio", Vector3.zero, typeof(AudioSource), typeof(AudioRandomizer));
			// Two clips let the check below confirm that the picked clip comes from the list
			// rather than being a fixed one.
			radio.GetComponent<AudioRandomizer>().AudioFiles = new[] { new AudioClip(), new AudioClip() };
			queued = Box("Glass", Vector3.zero, 1, typeof(SetRenderQueue));
			queued.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			queued.GetComponent<SetRenderQueue>().queue = 3000;
			// The single entry 3100 in queues is the value the material ends up with, not the
			// plain queue value of 3000.
			queued.GetComponent<SetRenderQueue>().queues = new[] { 3100 };
		});
		var radioSource = GameObject.Find("Radio").audio;
		// This runs straight after Build and before any Step, so the randomizer has already set
		// loop and a clip by then.
		Assert.True(radioSource.loop && System.Array.IndexOf(radioSource.gameObject.GetComponent<AudioRandomizer>().AudioFiles, radioSource.clip) >= 0);
		Engine.Step();
		sprite.GetComponent<StupidSprite>().Play();
		particle.GetComponent<ShowParticle>().Show(0);
		clang.GetComponent<L01_Clang>().Clang();
		float blinkSeen = 0, ringSeen = 0, ringScale = 0;
		// The predicate always returns false, so the engine runs the full 2.5 seconds while the
		// blink alpha, ring alpha and ring scale are sampled each frame and their peaks kept.
		Engine.RunUntil(() =>
		{
			blinkSeen = Mathf.Max(blinkSeen, Alpha(blink)); ringSeen = Mathf.Max(ringSeen, Alpha(ring));
			ringScale = Mathf.Max(ringScale, ring.transform.localScale.x);
			return false;
		}, 2.5f);
		Assert.Equal(1f, blinkSeen);
		Assert.Equal(1f, ringSeen);
		Assert.True(ringScale > 600f);
		Assert.Equal(3100, queued.renderer.sharedMaterial.renderQueue);
		// With rotationRate 10, the z angle should be about ten times the elapsed game time, give
		// or take one degree.
		Assert.InRange(spin.transform.eulerAngles.z, Time.time * 10 - 1, Time.time * 10 + 1);
		// The texture offset on x grows at about one unit per second, so it should stay within 0.1
		// of Time.time.
		Assert.InRange(scroll.renderer.materials[0].GetTextureOffset("_MainTex").x, Time.time - 0.1f, Time.time + 0.1f);
		Assert.Same(last, sprite.renderer.material.mainTexture);
		Assert.False(sprite.GetComponent<StupidSprite>().testerProofing);
		Assert.NotNull(GameObject.Find("Sparks(Clone)"));
		Assert.True(clang.transform.localScale.x > 1.2f);
		// Four more seconds give the spark clone time to be removed and the clang panel time to be
		// hidden.
		Engine.Run(4);
		Assert.Null(GameObject.Find("Sparks(Clone)"));
		Assert.False(clangPanel.Visible);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void S1_AnimationRandomizerPlaysEveryWeightedAnimation()
	{
		PackedSprite sprite = null;
		Engine.Build(() =>
		{
			var go = Make("Bird", Vector3.zero, typeof(PackedSprite), typeof(AnimationRandomizer));
			sprite = go.GetComponent<PackedSprite>();
			sprite.playAnimOnStart = false;
			sprite.textureAnimations = new[] { new UVAnimation { name = "a", frameCount = 2 }, new UVAnimation { name = "b", frameCount = 2 } };
			go.GetComponent<AnimationRandomizer>().AnimationWeight = new[] { 1, 1 };
		});
		// A fixed seed makes the random sequence repeat from run to run, so the 300-step cap stays
		// reliable.
		UnityEngine.Random.seed = 7;
		var played = new HashSet<string>();
		// The loop stops as soon as both names have been seen, and gives up after 300 frames.
		for (int i = 0; i < 300 && played.Count < 2; i++) { Engine.Step(); if (sprite.IsAnimating()) played.Add(sprite.GetCurAnim().name); }
		Assert.Equal(2, played.Count);
	}

	[Fact]
	public void S2_ButtonsShowTheirPressedLookAndRunTheirActions()
	{
		Texture normal = new Texture2D(1, 1), pressed = new Texture2D(1, 1);
		GameObject button = null, textured = null, superDuper = null, offset = null, pressedImage = null;
		ShowHide shown = null;
		Engine.Build(() =>
		{
			UI(MainCamera());
			pressedImage = Make("ButtonDown", new Vector3(0, -20, 0));
			button = Box("Button", new Vector3(-3, 0, 0), 1, typeof(HotSpot), typeof(Button));
			button.GetComponent<Button>().Pressed = pressedImage;
			textured = Box("Textured", new Vector3(0, 0, 0), 1, typeof(TexturedButton));
			superDuper = Box("SuperDuper", new Vector3(3, 0, 0), 1, typeof(SuperDuperTexturedButton));
			foreach (var go in new[] { textured, superDuper })
				go.renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = normal };
			textured.GetComponent<TexturedButton>().Pressed = pressed;
			superDuper.GetComponent<SuperDuperTexturedButton>().Pressed = pressed;
			shown = Make("Panel", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			offset = Box("Offset", new Vector3(0, 3, 0), 1, typeof(OffsetButton));
			offset.GetComponent<OffsetButton>().destPos = new Vector3(0, 2.8f, 0);
			offset.GetComponent<OffsetButton>().ActionsOnClick = new ActionOnHelper { ShowObjects = new[] { shown } };
		});
		Engine.Step();
		var held = new[] { button, textured, superDuper, offset };
		// Each button gets its own pointer id (0 to 3), and all of them stay pressed, so every
		// widget is held at the same time when the checks below run.
		for (int i = 0; i < held.Length; i++) { Input.SetPointer(i, ScreenOf(held[i].transform.position), true); Engine.Step(); }
		// The held plain button moves its pressed image onto its own x position.
		Assert.Equal(button.transform.position.x, pressedImage.transform.position.x);
		Assert.Same(pressed, textured.renderer.sharedMaterial.mainTexture);
		Assert.Same(pressed, superDuper.renderer.sharedMaterial.mainTexture);
		// While held, the offset button sits at destPos y 2.8, down from its start at y 3.
		Assert.Equal(2.8f, offset.transform.localPosition.y, 3);
		Assert.True(shown.Visible);
		for (int i = 0; i < held.Length; i++) Input.SetPointer(i, ScreenOf(held[i].transform.position), false);
		Engine.Step();
		// Releasing all four pointers moves the offset button back to y 3.
		Assert.Equal(3f, offset.transform.localPosition.y, 3);
		Tap(textured);
		// Waiting 0.3 seconds after the tap is enough for the textured button to go back to its
		// normal texture.
		Engine.Run(0.3f);
		Assert.Same(normal, textured.renderer.sharedMaterial.mainTexture);
		textured.GetComponent<TexturedButton>().ButtonState(0);
		Tap(textured);
		// After ButtonState(0), a tap leaves the material with no texture at all.
		Assert.Null(textured.renderer.sharedMaterial.mainTexture);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void S2_MenuButtonRunsItsActionOnAVerticalDrag()
	{
		ShowHide menuShown = null;
		GameObject item = null;
		Engine.Build(() =>
		{
			UI(MainCamera());
			var list = Make("List", Vector3.zero, typeof(ScrollListController));
			item = Box("Item", Vector3.zero, 2, typeof(MenuButton));
			item.transform.parent = list.transform;
			menuShown = Make("Chosen", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
			item.GetComponent<MenuButton>().ActionOnClick = new ActionOnHelper { ShowObjects = new[] { menuShown } };
		});
		Engine.Step();
		// The drag runs from y 0.8 to y -0.8 with only 0.1 of sideways drift, so it counts as
		// vertical inside the scroll list and still runs the item's action.
		Drag(new Vector3(0, 0.8f, 0), new Vector3(0.1f, -0.8f, 0));
		Assert.True(menuShown.Visible);
		Assert.Empty(Engine.Errors);
	}
}
