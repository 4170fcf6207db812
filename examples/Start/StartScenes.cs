using System;
using UnityEngine;

// The objects the start's scenes hold, with the Inspector fields the game reads; registered as scene builders.
public static class StartScenes
{
	public const string Loader = "loader", Downloader = "packageDownloader", MainMenu = "Main_Menu";

	// The text the loader's captions are shown in, and the downloader's percentage.
	public static SpriteText Caption, Progress;

	public static void Register()
	{
		Engine.RegisterScene(Loader, () => BuildLoader());
		Engine.RegisterScene(Downloader, () => BuildDownloader());
		Engine.RegisterScene(MainMenu, BuildMainMenu);
	}

	public static GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

	// A fading screen: ShowHide and GroupFader over one child renderer; the fade-in calls method on target.
	public static GameObject FadeScreen(string name, MonoBehaviour target, string method)
	{
		var go = Obj(name, null, typeof(ShowHide), typeof(GroupFader));
		var fader = go.GetComponent<GroupFader>();
		fader.Duration = 1;
		fader.FadeInCompletionMethod = method;
		fader.reflectTo = target;
		Obj("Backdrop", go, typeof(MeshRenderer));
		return go;
	}

	// HeadsUpText with its SpriteText child (a text renderer).
	public static HeadsUpText CaptionText()
	{
		var hud = Add<HeadsUpText>("HeadsUpText");
		Caption = Obj("Text", hud.gameObject, typeof(SpriteText), typeof(MeshRenderer)).GetComponent<SpriteText>();
		return hud;
	}

	// loader: LoaderSetup steps through the caption panels read from LoaderCaptions, then fades in the load screen.
	public static LoaderSetup BuildLoader()
	{
		LoaderSetup setup = null;
		Engine.Build(() =>
		{
			var strings = Obj("Strings_Loader", null, typeof(SpriteText), typeof(SpriteTextlLocalized)).GetComponent<SpriteTextlLocalized>();
			strings.en = "Loading...";
			strings.Persist = true;
			var hud = CaptionText();
			setup = Add<LoaderSetup>("LoaderSetup");
			setup.buttonController = Obj("NextSkipButtons", null, typeof(ShowHide));
			setup.loadScreen = FadeScreen("LoadScreen", setup, "fadeInCompletion");
			setup.AndroidMainMenu = MainMenu;
			setup.packageDownloader = Downloader;
			setup.CutSceneFile = (TextAsset)Resources.Load("LoaderCaptions", typeof(TextAsset));
			setup.Scenes = new GameObject[3];
			for (int i = 0; i < setup.Scenes.Length; i++)
			{
				var panel = Obj("Panel" + (i + 1), null, typeof(ShowHide), typeof(LoaderController));
				var lc = panel.GetComponent<LoaderController>();
				lc.theScene = panel;
				lc.TextObject = hud.gameObject;
				lc.Delay = 1;
				setup.Scenes[i] = panel;
			}
		});
		return setup;
	}

	// The downloader: sideLoader shows the download's progress, then loads the title.
	public static sideLoader BuildDownloader()
	{
		sideLoader loader = null;
		Engine.Build(() =>
		{
			loader = Add<sideLoader>("SideLoader");
			loader.progressPercentage = Progress = Add<SpriteText>("Percent");
			loader.progressBar = Add<UIProgressBar>("ProgressBar");
			loader.infoBox = Add<ShowHide>("InfoBox");
			loader.availableSpace = Add<SpriteText>("AvailableSpace");
			loader.TitleScreen = new UnityEngine.Object { name = MainMenu };
		});
		return loader;
	}

	// Main_Menu: the persistent managers, the save store, the title screen and its menus.
	public static void BuildMainMenu()
	{
		Engine.Build(() =>
		{
			var vm = Add<VersionManager>("VersionManager");
			vm.CurrentPlatform = Platform_t.Google_Free;
			vm.PlatformCSV = (TextAsset)Resources.Load("Platforms", typeof(TextAsset));
			Add<GameSave>("GameSave").ChapterName = "Chapter_01";
			var am = Add<AchievementManager>("AchievementManager");
			am.PlayPhoneMgr = Engine.CreatePrefab("PlayPhoneMgr");
			am.GameCircleMgr = Engine.CreatePrefab("GameCircleMgr");

			var tm = Add<TitleManager>("TitleManager");
			tm.LORVOZAButtons = new LORVOZAItems
			{
				RateGameMain = Add<ShowHide>("RateGame"),
				UpgradeButton = Add<ShowHide>("Upgrade"),
				TrophiesButton = Obj("Trophies", null, typeof(MeshRenderer), typeof(BoxCollider)),
			};
			tm.UpsellScreen = Add<ShowHide>("upsell");

			var tc = Obj("TitleController", null, typeof(ShowHide), typeof(TitleController)).GetComponent<TitleController>();
			tc.PlayerSlotList = new SpriteText[7];
			tc.playerHighlights = new ShowHide[7];
			for (int i = 0; i < 7; i++)
			{
				tc.PlayerSlotList[i] = Add<SpriteText>("slot0" + i, tc.gameObject);
				tc.playerHighlights[i] = Add<ShowHide>("slot0" + i + "_H", tc.gameObject);
			}
			tc.CurrentPlayer = Add<SpriteText>("CurrentPlayer", tc.gameObject);
			tc.loadingController = Obj("Loading", null, typeof(ShowHide));

			var menu = Add<TEMP_menuScript>("Menu");
			menu.newOrContinue = new[] { Add<ShowHide>("New", menu.gameObject), Add<ShowHide>("Continue", menu.gameObject) };
			Add<LevelLoader>("LevelLoader");
			Add<LevelSelect>("LevelSelect");
			Add<OptionsMenu>("Options");
		});
	}
}
