/*
 * Builds the main menu and a chapter scene for the menu tests, each by registering scene builders
 * with Engine, loading a scene by name and stepping frames. Each builder closure writes the
 * objects it creates into a Menu or Chapter record that was made before the load, and the record
 * is returned to the test. Later loads of the same scene run the closure again and overwrite the
 * record's fields. MainMenu creates the persistent managers only when no VersionManager.instance
 * exists. ChapterScene loads Chapter_01 and then waits until a top-level object named after the
 * level appears.
 */
using System;
using System.Linq;
using UnityEngine;

// The Main_Menu objects the menu jobs use, loaded as the scene "Main_Menu" with their Inspector fields.
public abstract class MenuTest : GameTest
{
	/// <summary>
	/// Holds the components from the latest Main_Menu build, so tests can send messages to them and
	/// assert on them.
	/// </summary>
	internal class Menu
	{
		public TitleManager Title; public TitleController Profiles; public TEMP_menuScript Buttons; public GameSave Save;
		public VersionManager Version; public BookOpener Book; public LevelLoader Loader; public OptionsMenu Options;
	}

	/// <summary>
	/// A ShowHide on an otherwise empty object at the origin, used wherever a panel only needs to
	/// be shown or hidden.
	/// </summary>
	protected static ShowHide Panel(string name) => Make(name, Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
	/// <summary>
	/// Names the panels by index, so Panels("highlight", 7) gives highlight0 through highlight6.
	/// </summary>
	protected static ShowHide[] Panels(string name, int n) => Enumerable.Range(0, n).Select(i => Panel(name + i)).ToArray();
	static SpriteText Label(string name) => Make(name, Vector3.zero, typeof(SpriteText)).GetComponent<SpriteText>();

	/// <summary>
	/// Joins every logged engine error with newlines, so a failing test reports all of them and not
	/// just the first.
	/// </summary>
	protected static void NoErrors() { if (Engine.Errors.Count > 0) throw new Xunit.Sdk.XunitException(string.Join("\n", Engine.Errors)); }

	/// <summary>
	/// Registers builders that add nothing, so a load of any of these names succeeds with an empty
	/// scene.
	/// </summary>
	protected static void Scenes(params string[] names) { foreach (var n in names) Engine.RegisterScene(n, () => { }); }

	// The persistent managers of the menu: VersionManager (edition, platform CSV) and AchievementManager.
	protected static void Managers(Platform_t platform)
	{
		var vm = Make("VersionManager", Vector3.zero, typeof(VersionManager)).GetComponent<VersionManager>();
		vm.CurrentPlatform = platform;
		// The ProductID row holds one id per numbered platform column; RateOfflineAndAmazon
		// expects Amazon_Full to read amzn.full.
		vm.PlatformCSV = Csv("platform", "Key,1,2,3,4,5,6,7,8,9,10", "ProductID,gf,gu,amzn.free,amzn.full,nf,nu,if,iu,pf,pu");
		var am = Make("AchievementManager", Vector3.zero, typeof(AchievementManager)).GetComponent<AchievementManager>();
		am.PlayPhoneMgr = Engine.CreatePrefab("PlayPhoneMgr");
		am.GameCircleMgr = Engine.CreatePrefab("GameCircleMgr");
		// Fourteen ids, ach0 to ach13; NewsletterUnlocksConcepts checks the progress stored under
		// ach9.
		am.GameCircleAchievements = Enumerable.Range(0, 14).Select(i => "ach" + i).ToArray();
	}

	// Loads "Main_Menu" (it becomes Application.loadedLevelName) and runs its Start frame.
	internal static Menu MainMenu(Platform_t platform = Platform_t.Google_Full)
	{
		var m = new Menu();
		// Chapter_01 starts empty so that New, Continue and Normal have a scene to load; tests
		// that need its contents register it again afterwards.
		Scenes("Chapter_01");
		Engine.RegisterScene("Main_Menu", () =>
		{
			UI(MainCamera());
			// The platform argument only takes effect on a build that creates the managers here.
			if (VersionManager.instance == null) Managers(platform);
			m.Version = VersionManager.instance;
			// The menu's GameSave reads and writes chapter keys (freshGame, LEVEL) under the first chapter's name.
			m.Save = Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>();
			m.Save.ChapterName = "Chapter_01";

			m.Title = Make("TitleManager", Vector3.zero, typeof(TitleManager)).GetComponent<TitleManager>();
			// The button group is a fresh container each build, filled field by field below.
			var b = m.Title.LORVOZAButtons = new LORVOZAItems();
			b.iSplash = Box("iSplash", new Vector3(3, -3, 0), 1, typeof(ShowHide), typeof(HotSpot)).GetComponent<ShowHide>();
			b.iSplash.Visible = true; b.iSplash.Positional = false;
			b.RateGameMain = Panel("RateGameMain"); b.RateGameMain.Visible = true;
			b.UpgradeButton = Panel("UpgradeButton"); b.UpgradeButton.Visible = true;
			b.TrophiesButton = Box("Trophies", new Vector3(4, 4, 0));
			m.Title.UpsellScreen = Panel("Upsell");
			m.Title.NewsletterRequest = Make("NewsletterRequest", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();
			m.Title.NewsletterRequest.PosMidScreen = new Vector3(0, 1, 0);
			m.Title.Concepts = Panel("Concepts");
			var concept = Make("concepts_text", Vector3.zero, typeof(MeshRenderer), typeof(ConceptsButton)).GetComponent<ConceptsButton>();
			concept.Concept = new Texture2D(4, 4) { name = "concept" };

			m.Profiles = Make("TitleController", Vector3.zero, typeof(ShowHide), typeof(TitleController)).GetComponent<TitleController>();
			m.Profiles.GetComponent<ShowHide>().Visible = true;
			// Seven name labels and seven highlights; ProfileRules fills all seven and expects an
			// eighth newPlayer to open no keyboard.
			m.Profiles.PlayerSlotList = Enumerable.Range(0, 7).Select(i => Label("slot" + i)).ToArray();
			m.Profiles.playerHighlights = Panels("highlight", 7);
			m.Profiles.CurrentPlayer = Label("CurrentPlayer");
			m.Profiles.playerSelectScreen = Panel("PlayerSelect");
			m.Profiles.upgradeScreen = Panel("UpgradeScreen");
			m.Profiles.cheatX = Panel("cheatX");
			m.Profiles.levelSelectButton = Panel("LevelSelectButton");
			m.Profiles.loadingController = Panel("Loading").gameObject;

			m.Buttons = Make("MenuButtons", Vector3.zero, typeof(TEMP_menuScript)).GetComponent<TEMP_menuScript>();
			m.Buttons.newOrContinue = Panels("newOrContinue", 2);
			m.Buttons.DeleteConfirm = Make("DeleteConfirm", Vector3.zero, typeof(SkipDialogManager)).GetComponent<SkipDialogManager>();

			var book = Box("Book", new Vector3(-2, 0, 0), 3, typeof(BestAnimMenu), typeof(BookOpener), typeof(AudioSource));
			m.Book = book.GetComponent<BookOpener>();
			var anim = m.Book.animBook = book.GetComponent<BestAnimMenu>();
			// Nine frames named page0 to page8; the book tests check for page4 after opening and
			// page0 after closing.
			anim.frames = Enumerable.Range(0, 9).Select(i => (Texture)new Texture2D(2, 2) { name = "page" + i }).ToArray();
			anim.animSpeed = 10;
			anim.buttons = Panel("BookButtons");
			// The animation and the menu buttons share one pair of new/continue panels, so a
			// change made by either is seen by both.
			anim.newOrContinue = m.Buttons.newOrContinue;
			m.Book.Speaker = book.GetComponent<AudioSource>();

			m.Loader = Make("LevelLoader", Vector3.zero, typeof(LevelLoader)).GetComponent<LevelLoader>();
			m.Loader.HardCheck = Panel("HardCheck");
			m.Options = Make("Options", Vector3.zero, typeof(OptionsMenu)).GetComponent<OptionsMenu>();
			m.Options.MusicVolumeReader = Make("Music", Vector3.zero, typeof(AudioSource), typeof(VolumeReader)).GetComponent<VolumeReader>();
			m.Options.MusicVolumeReader.VolumeName = "MusicVolume";
			m.Options.MusicVolumeIndicator = Make("MusicKnob", Vector3.zero);
			m.Options.HandidnessCheck = Panel("HandCheck");
		});
		Application.LoadLevel("Main_Menu");
		// Tests that reload Main_Menu later repeat this same load followed by two steps.
		Engine.Step(); Engine.Step();
		return m;
	}

	/// <summary>
	/// Handles to the chapter objects that the in-game menu and cheat tests drive.
	/// </summary>
	internal class Chapter { public SceneController Scene; public GameObject Menu, MenuButton, CloseButton; public CheatBox Cheats; public SequencePickup Sequence; }

	// Chapter_01 as the in-game menu and the cheat box use it: SceneController (its level, the game camera with
	// CameraControls), GameSave, UIManager; the additive InventoryControllerAndroid holds the menu button, the
	// InGameMenu panel with its close button and the cheat box; the level scene holds the level root with a
	// sequence of two items.
	internal static Chapter ChapterScene(string level = "L01_Gate_Puzzle")
	{
		var c = new Chapter();
		Scenes("Main_Menu");
		Engine.RegisterScene("InventoryControllerAndroid", () =>
		{
			c.MenuButton = Box("MenuButton", new Vector3(4, 3, 0), 1, typeof(InvMenuButton));
			c.MenuButton.renderer.sharedMaterial = new Material((Shader)null);
			c.Menu = Make("InGameMenu", Vector3.zero, typeof(ShowHide), typeof(OptionsController), typeof(InGameMenu));
			c.CloseButton = Box("CloseOptions", new Vector3(-4, 3, 0), 1, typeof(OptionsButton));
			// Points the close button at the menu's own ShowHide, so tapping it acts on that
			// panel.
			c.CloseButton.GetComponent<OptionsButton>().thePanel = c.Menu.GetComponent<ShowHide>();
			c.Cheats = Make("CheatBox", Vector3.zero, typeof(SpriteText), typeof(CheatBox)).GetComponent<CheatBox>();
			// The two texts the cheat box shows; CheatBoxTints and CheatBoxSavedOn compare against
			// them.
			c.Cheats.CheatsOn = "Cheats on"; c.Cheats.CheatsOff = "Cheats off";
		});
		Engine.RegisterScene(level, () =>
		{
			var root = Make(level, Vector3.zero);
			c.Sequence = Make("Sequence", Vector3.zero, typeof(SequencePickup)).GetComponent<SequencePickup>();
			// Two ordered items at x = 1 and x = 2; CheatBoxTints reads their material colours
			// after each press.
			c.Sequence.OrderedItems = new[] { Box("item0", new Vector3(1, 0, 0), 1, typeof(ShowHide), typeof(SequencePickupObject)), Box("item1", new Vector3(2, 0, 0), 1, typeof(ShowHide), typeof(SequencePickupObject)) };
			foreach (var item in c.Sequence.OrderedItems) item.transform.parent = root.transform;
			c.Sequence.transform.parent = root.transform;
		});
		Engine.RegisterScene("Chapter_01", () =>
		{
			var cam = MainCamera();
			cam.gameObject.AddComponent<CameraControls>().enabled = false; // its Start and pointer listener need the InventoryController
			UI(cam);
			Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>().ChapterName = "Chapter_01";
			c.Scene = Make("_SceneController", Vector3.zero, typeof(GroupFader), typeof(ShowHide), typeof(SceneController)).GetComponent<SceneController>();
			// Names the level whose builder is registered above; the wait below looks for that
			// level's root.
			c.Scene.currentLevel = level;
			LoadingPicture(c.Scene);
			c.Scene.GameCamera = cam;
		});
		Application.LoadLevel("Chapter_01");
		// "/" + level only matches a top-level object, so this returns once the level scene's root
		// exists, with 5 as the limit; one more step follows.
		Engine.RunUntil(() => GameObject.Find("/" + level) != null, 5);
		Engine.Step();
		return c;
	}
}
