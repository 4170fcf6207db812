/*
 * Checks the store, platform-configuration and achievement code by building scenes on the test
 * engine and driving them with taps, scene loads and sent messages, then reading what the fake
 * services and PlayerPrefs recorded. Managers builds the VersionManager, AchievementManager and
 * GameSave that each scene here needs. MainMenu registers and loads a Main_Menu scene holding the
 * title buttons, and PickupChapter builds a chapter whose one-item pickup win runs the pay wall
 * check. The generated platform CSV gives every cell a distinct value, so a test can tell exactly
 * which column a platform read.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J15 platform configuration and links, J16 pay wall and unlock, J17 achievements.
public class StoreTests : GameTest
{
	/// <summary>
	/// Row names of the platform CSV, in the same order as the VersionManager fields compared in
	/// the column test; the IAPPurchaseID row is the one that lands in ProductUpgrade.
	/// </summary>
	static readonly string[] Keys = { "ProductID", "SupportPage", "PrivacyPolicy", "MoreGames", "IAPPurchaseID", "FlurryID", "TermsOfService" };

	// The platform CSV: a header row, then one row per key whose cell in column n reads key+n.
	static TextAsset PlatformCsv() => Csv("PlatformCSV", new[] { string.Join(",", Enum.GetNames(typeof(Platform_t))) }
		.Concat(Keys.Select(k => k + string.Concat(Enumerable.Range(1, 10).Select(i => "," + k + i)))).ToArray());

	// The persistent managers and the scene's GameSave (inside a Build or a scene builder).
	static VersionManager Managers(Platform_t p)
	{
		// Inside a Build, fields set right after Make are in place before the components wake, so
		// the platform and its CSV are already set when the managers start.
		var vm = Make("VersionManager", Vector3.zero, typeof(VersionManager)).GetComponent<VersionManager>();
		vm.CurrentPlatform = p;
		vm.PlatformCSV = PlatformCsv();
		var am = Make("Achievements", Vector3.zero, typeof(AchievementManager)).GetComponent<AchievementManager>();
		am.PlayPhoneMgr = Engine.CreatePrefab("PlayPhoneMgr");
		am.GameCircleMgr = Engine.CreatePrefab("GameCircleMgr");
		// Fourteen achievement names, a0 to a13; with the edition prefixes below, the recorded
		// keys read like "free.a8" on a free edition or "full.a1" on a full one.
		am.GameCircleAchievements = Enumerable.Range(0, 14).Select(i => "a" + i).ToArray();
		am.AmazonFreePrefix = "free.";
		am.AmazonFullPrefix = "full.";
		Make("GameSave", Vector3.zero, typeof(GameSave));
		return vm;
	}

	static HotSpot Button(string name, float x, float y = 0) => Box(name, new Vector3(x, y, 0), 1f, typeof(HotSpot)).GetComponent<HotSpot>();
	static ShowHide Panel(string name, bool visible)
	{
		// The panel sits at z = 50; the tests only ever read its Visible flag.
		var s = Make(name, new Vector3(0, 0, 50), typeof(ShowHide)).GetComponent<ShowHide>();
		s.Visible = visible;
		s.Positional = false;
		return s;
	}

	// Loads Main_Menu as the loader does: the managers, the title menu with its buttons, the upsell screen.
	static TitleManager MainMenu(Platform_t p, Action<VersionManager> setup = null)
	{
		TitleManager tm = null;
		// The builder runs again on every load of Main_Menu, which is what lets the return-to-menu
		// test load the scene twice.
		Engine.RegisterScene("Main_Menu", () =>
		{
			UI(MainCamera());
			var vm = Managers(p);
			// The optional setup runs after the managers exist but before the title manager is
			// made, so it can change the VersionManager first.
			setup?.Invoke(vm);
			tm = Make("TitleManager", Vector3.zero, typeof(TitleManager)).GetComponent<TitleManager>();
			var b = tm.LORVOZAButtons = new LORVOZAItems();
			b.TellAFriend = Button("TellAFriend", -4);
			b.MoreGames = Button("MoreGames", -2);
			b.Support = Button("Support", 0);
			b.PrivacyPolicy = Button("Privacy", 2);
			b.ToS = Button("ToS", 4);
			b.PurchaseGame = Button("Buy", 0, -3);
			b.UpgradeButton = Panel("Upgrade", true);
			b.TrophiesButton = Box("Trophies", new Vector3(0, 3, 0));
			tm.UpsellScreen = Panel("Upsell", true);
		});
		Application.LoadLevel("Main_Menu");
		// Running 0.2 s lets the start-up work (launch counting, store and analytics start) finish
		// before the caller asserts.
		Engine.Run(0.2f);
		return tm;
	}

	[Theory]
	[InlineData(Platform_t.Google_Free)]
	[InlineData(Platform_t.Amazon_Free)]
	public void FirstLaunchOnAFreeEditionBuysNothingAndStaysLocked(Platform_t p)
	{
		var tm = MainMenu(p);
		Assert.Equal(1, PlayerPrefs.GetInt("launch_count"));
		Assert.Equal(1, PlayerPrefs.GetInt("firstLaunch"));
		Assert.Equal(1, HasOffers.StartCount);
		// The session key is this platform's cell in the FlurryID row, which reads "FlurryID"
		// followed by the enum's number.
		Assert.Equal("FlurryID" + (int)p, FlurryAndroid.SessionKey);
		Assert.Contains("FirstLaunch", FlurryAndroid.Events);
		// Only the Google free edition restores purchases, and only the Amazon free edition
		// requests item data.
		Assert.Equal(p == Platform_t.Google_Free ? 1 : 0, IABAndroid.RestoreCount);
		Assert.Equal(p == Platform_t.Amazon_Free ? 1 : 0, AmazonIAP.ItemDataRequests.Count);
		// Both fake stores are joined so that one assertion holds on either platform.
		Assert.Empty(IABAndroid.Purchases.Concat(AmazonIAP.PurchaseRequests));
		Assert.False(tm.UpsellScreen.Visible);
		Assert.True(tm.LORVOZAButtons.UpgradeButton.Visible);

		Tap(tm.LORVOZAButtons.PurchaseGame.gameObject);
		// The buy tap sends exactly one purchase, but with nothing marked paid GAMEUNLOCKED stays
		// 0 and the upgrade button stays visible.
		Assert.Single(IABAndroid.Purchases.Concat(AmazonIAP.PurchaseRequests));
		Assert.Equal(0, PlayerPrefs.GetInt("GAMEUNLOCKED", 0));
		Assert.True(tm.LORVOZAButtons.UpgradeButton.Visible);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFullEditionUnlocksAtTheTitle()
	{
		var tm = MainMenu(Platform_t.Google_Full);
		Assert.Equal(1, PlayerPrefs.GetInt("GAMEUNLOCKED", 0));
		Assert.False(tm.LORVOZAButtons.UpgradeButton.Visible);
		Assert.Empty(IABAndroid.InitKeys);
		// Pausing ends the analytics session, and quitting stops the HasOffers tracker once.
		Engine.Pause(true);
		Assert.False(FlurryAndroid.SessionActive);
		Application.Quit();
		Assert.Equal(1, HasOffers.StopCount);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(Platform_t.Google_Free, 1)]
	[InlineData(Platform_t.iPad_Full, 10)]
	[InlineData(Platform_t.NONE, 6)] // left unset: read as Nook_Full
	public void ThePlatformReadsItsOwnColumnOfTheCsv(Platform_t p, int column)
	{
		VersionManager vm = null;
		// No Step follows, so the column values are already read by the time the Build finishes.
		Engine.Build(() => vm = Managers(p));
		Assert.Equal(new[] { vm.ProductID, vm.SupportPage, vm.PrivacyPolicy, vm.MoreGames, vm.ProductUpgrade, vm.FlurryID, vm.TermsOfService },
			Keys.Select(k => k + column).ToArray());
	}

	[Fact]
	public void TitleLinksOpenPagesMailAndLogEvents()
	{
		// Marking the first launch as done keeps a FirstLaunch entry out of the exact event list
		// asserted below.
		PlayerPrefs.SetInt("firstLaunch", 1);
		var tm = MainMenu(Platform_t.Amazon_Free);
		var b = tm.LORVOZAButtons;
		Assert.True(b.TrophiesButton.active);
		HotSpot logged = null;
		Engine.Build(() =>
		{
			logged = Button("Options", 4, -3);
			var fl = logged.gameObject.AddComponent<FlurryLogger>();
			fl.EventName = "Opened options";
			// The options button calls LogClickEvent on its FlurryLogger by reflection, which logs
			// the last event, "Opened options".
			logged.ActionsOnClick = new ActionOnHelper { reflectTo = fl, methodName = "LogClickEvent" };
		});
		// The tap order sets the order of the opened URLs and of the logged events; TellAFriend
		// composes an email rather than opening a URL, which is why six taps give four URLs.
		foreach (var h in new[] { b.TellAFriend, b.MoreGames, b.Support, b.PrivacyPolicy, b.ToS, logged }) Tap(h.gameObject);

		Assert.Single(EtceteraAndroid.EmailsComposed);
		Assert.Equal(4, Engine.OpenedUrls.Count);
		Assert.StartsWith("amzn://apps/android?s=", Engine.OpenedUrls[0]);
		Assert.EndsWith("rn=1873", Engine.OpenedUrls[1]);
		Assert.EndsWith("privacy.html", Engine.OpenedUrls[2]);
		Assert.EndsWith("terms.html", Engine.OpenedUrls[3]);
		Assert.Equal(new[] { "Tell a friend email activated", "Clicked on More Games", "Showed Support Page", "Showed Privacy Policy Page", "Showed Terms of Service", "Opened options" }, FlurryAndroid.Events);
		Assert.Equal(100f, GameCircle.AchievementProgress["free.a8"]);
		tm.SendMessage("ShowAchievements");
		Assert.Equal(1, GameCircle.OverlayShown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MoreGamesOfflineShowsAnAlertInstead()
	{
		PlayerPrefs.SetInt("firstLaunch", 1);
		var tm = MainMenu(Platform_t.Google_Full);
		// Reachability is cut only after the menu has loaded, so only the tap sees the offline
		// state.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap(tm.LORVOZAButtons.MoreGames.gameObject);
		Assert.Empty(Engine.OpenedUrls);
		Assert.Single(EtceteraAndroid.Alerts);
		Assert.Empty(GameCircle.AchievementProgress); // only Amazon submits
	}

	// A chapter scene with a one-item SequencePickup whose win runs FreemiumCheck.CheckPurchase, the
	// pay wall "upsell" and its buy button, and the story sequence "Blocker_EndScene" waiting for the signal.
	class Chapter { public GameObject item, buy; public ShowHide payWall, story; }
	/// <summary>
	/// After the build, one Step lets the scene start; the item tap then completes the pickup, and
	/// the 0.5 s run lets the win's CheckPurchase show either the pay wall or the story before
	/// returning.
	/// </summary>
	static Chapter PickupChapter(Platform_t p)
	{
		var c = new Chapter();
		Engine.Build(() =>
		{
			UI(MainCamera());
			Managers(p);
			var nh = Make("NoHint", Vector3.zero, typeof(NoHint)).GetComponent<NoHint>();
			nh.noHintCover = Make("Cover", Vector3.zero).transform;
			var inv = Make("InventoryController", Vector3.zero, typeof(InventoryController)).GetComponent<InventoryController>();
			inv.enabled = false;
			inv.InventoryBar = Panel("InvBar", true); inv.TextBar = Panel("TextBar", false);
			inv.ObjectiveText = Make("Objective", Vector3.zero, typeof(MeshRenderer), typeof(SpriteText)).GetComponent<SpriteText>();
			c.item = Box("Item", new Vector3(-3, 0, 0), 1f, typeof(SequencePickupObject), typeof(ShowHide));
			var sh = c.item.GetComponent<ShowHide>();
			// The item shows at its own position and hides far off at x = 100.
			sh.Visible = true; sh.ShowPos = new Vector3(-3, 0, 0); sh.HidePos = new Vector3(100, 0, 0);
			var game = Make("Pickup", Vector3.zero, typeof(SequencePickup), typeof(FreemiumCheck));
			var sp = game.GetComponent<SequencePickup>();
			sp.OrderedItems = new[] { c.item };
			sp.ActiveOnStart = true;
			sp.dontShowText = true;
			var fc = game.GetComponent<FreemiumCheck>();
			// A win calls CheckPurchase on the FreemiumCheck by reflection.
			sp.ActionsOnWin = new ActionOnHelper { reflectTo = fc, methodName = "CheckPurchase" };
			c.payWall = fc.PayWall = Panel("upsell", false);
			c.buy = Box("BuyButton", new Vector3(3, 0, 0), 1f, typeof(HotSpot));
			fc.PurchaseButton = c.buy.GetComponent<HotSpot>();
			c.story = Panel("Comic1", false);
			var seq = Make("Blocker_EndScene", Vector3.zero, typeof(Talk_Bubble_Sequences)).GetComponent<Talk_Bubble_Sequences>();
			seq.showComicPieces = new[] { c.story };
			// The sequence holds its comic piece hidden until signalled, so story.Visible tells
			// whether FreemiumCheck let the chapter go on.
			seq.waitForTheSignal = true;
			fc.theSequence = seq;
		});
		Engine.Step();
		Tap(c.item);
		Engine.Run(0.5f);
		return c;
	}

	[Theory]
	[InlineData(Platform_t.Google_Free, "nc_full_google_unlock")]
	[InlineData(Platform_t.Amazon_Free, "nc_full_amazon_unlock")]
	public void PayWallAfterAWinThenAPaidPurchaseUnlocksAndTheStoryGoesOn(Platform_t p, string sku)
	{
		var c = PickupChapter(p);
		Assert.True(c.payWall.Visible);
		Assert.False(c.story.Visible);

		// This first tap runs before anything is marked paid, so the store answers with a failure
		// and nothing changes.
		Tap(c.buy); // not paid: the store answers with its failure event
		Engine.Run(0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("GAMEUNLOCKED", 0));
		Assert.True(c.payWall.Visible);
		Assert.False(c.story.Visible);

		// Both fakes are marked paid so the same lines work for either platform; only the
		// platform's own store is used.
		IABAndroid.SetPaid(sku);
		AmazonIAP.SetPaid(sku);
		Tap(c.buy);
		Engine.Run(0.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("GAMEUNLOCKED", 0));
		Assert.False(c.payWall.Visible);
		Assert.True(c.story.Visible);
		// Two purchase attempts in total: the failed one and the paid one.
		Assert.Equal(2, IABAndroid.Purchases.Count + AmazonIAP.PurchaseRequests.Count);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// A full edition (unlock flag 0) and a free edition already bought (flag 1) both skip the
	/// wall.
	/// </summary>
	[Theory]
	[InlineData(Platform_t.Google_Full, 0)]
	[InlineData(Platform_t.Google_Free, 1)] // bought before
	public void AFullOrUnlockedEditionSkipsThePayWall(Platform_t p, int unlocked)
	{
		PlayerPrefs.SetInt("GAMEUNLOCKED", unlocked);
		var c = PickupChapter(p);
		Assert.False(c.payWall.Visible);
		Assert.True(c.story.Visible);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BuyingOfflineShowsAnAlertAndKeepsThePayWall()
	{
		var c = PickupChapter(Platform_t.Google_Free);
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap(c.buy);
		Assert.Single(EtceteraAndroid.Alerts);
		// Offline, the buy shows an alert before the Google store is ever initialised.
		Assert.Empty(IABAndroid.InitKeys);
		Assert.True(c.payWall.Visible);
		Assert.Equal(0, PlayerPrefs.GetInt("GAMEUNLOCKED", 0));
	}

	[Fact]
	public void ReturningToTheMenuKeepsOneVersionManagerAndOneBuy()
	{
		PlayerPrefs.SetInt("firstLaunch", 1);
		MainMenu(Platform_t.Google_Free);
		Engine.RegisterScene("Chapter_01", () => { });
		Application.LoadLevel("Chapter_01");
		Engine.Run(0.2f);
		Application.LoadLevel("Main_Menu");
		Engine.Run(0.2f);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(VersionManager)));
		Assert.Equal(1, PlayerPrefs.GetInt("launch_count"));
		Assert.Equal(1, HasOffers.StartCount);
		// Looks the button up by name, since the scene has been rebuilt by the second load.
		Tap(GameObject.Find("Buy"));
		Assert.Single(IABAndroid.Purchases);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KindleTabletsGetTheirOrientationFlipped()
	{
		Engine.Build(() => Managers(Platform_t.Amazon_Full));
		BuildAndroid.MANUFACTURER = "Amazon"; BuildAndroid.MODEL = "KFTT";
		// The try/finally resets the static device identity so later tests don't run as this
		// tablet.
		try
		{
			Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
			Engine.Step();
			// On this model a LandscapeLeft device gives a LandscapeRight screen; once the
			// identity is cleared, the next step gives LandscapeLeft again.
			Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		}
		finally { BuildAndroid.MANUFACTURER = BuildAndroid.MODEL = null; }
		Engine.Step();
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	// J17: the ending scene submits 1, then 3 without a hint and 2 (a second later) without a skip.
	[Theory]
	[InlineData(false, "full.a1,full.a2,full.a3")]
	[InlineData(true, "full.a1")]
	public void TheEndingSubmitsItsAchievements(bool skippedAndHinted, string expected)
	{
		Engine.Build(() => Managers(Platform_t.Amazon_Full));
		// One Step initialises GameCircle and instantiates its manager prefab, which appears as
		// "GameCircleMgr(Clone)".
		Engine.Step();
		Assert.True(GameCircle.Initialized);
		Assert.NotNull(GameObject.Find("GameCircleMgr(Clone)"));
		if (skippedAndHinted)
		{
			PlayerPrefs.SetInt("_Default_skipused", 1);
			PlayerPrefs.SetInt("_Default_hintused", 1);
		}
		Engine.Build(() => Make("Ending", Vector3.zero, typeof(EndingAchievements)));
		// 1.2 s covers the achievement sent a second after the others.
		Engine.Run(1.2f);
		Assert.Equal(expected, string.Join(",", GameCircle.AchievementProgress.Keys.OrderBy(k => k)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TwoTvsAndTheVacuumSubmitTheirAchievements()
	{
		GameObject tv1 = null, tv2 = null, vac = null;
		Engine.Build(() =>
		{
			Managers(Platform_t.Amazon_Free);
			tv1 = Make("TV1", Vector3.zero, typeof(Tvs));
			tv2 = Make("TV2", Vector3.zero, typeof(Tvs));
			vac = Make("Vacuum", Vector3.zero, typeof(Vaccum));
		});
		Engine.Step();
		tv1.SendMessage("TVTapped");
		// Two taps on the same TV submit nothing; a tap on the second TV brings the saved total to
		// 2.
		tv1.SendMessage("TVTapped");
		Assert.Empty(GameCircle.AchievementProgress);
		tv2.SendMessage("TVTapped");
		Assert.Equal(2, PlayerPrefs.GetInt("_Default_tvtotals"));
		vac.SendMessage("VaccumeStarted");
		// Both achievements are recorded once the vacuum has started.
		Assert.Equal(new[] { "free.a12", "free.a13" }, GameCircle.AchievementProgress.Keys.OrderBy(k => k));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BulletAndHintCountersReachTheirThresholds()
	{
		Engine.Build(() => Managers(Platform_t.Amazon_Full));
		Engine.Step();
		// Seeds the saved total at 58, then SetupVariables reloads the counters before the checks
		// run.
		PlayerPrefs.SetInt("_Default_totalbullets", 58);
		var am = AchievementManager.instance;
		am.SetupVariables();
		am.BulletCount = 2;
		am.Checkbullets();
		// With 2 bullets added, the first check submits only a7; the second adds a4 and leaves the
		// saved total at 60.
		Assert.Equal(new[] { "full.a7" }, GameCircle.AchievementProgress.Keys);
		am.Checkbullets();
		Assert.True(GameCircle.AchievementProgress.ContainsKey("full.a4"));
		Assert.Equal(60, PlayerPrefs.GetInt("_Default_totalbullets"));
		// Five hints are not enough; the sixth submits a0.
		for (int i = 0; i < 5; i++) am.UpdateHints();
		Assert.False(GameCircle.AchievementProgress.ContainsKey("full.a0"));
		am.UpdateHints();
		Assert.True(GameCircle.AchievementProgress.ContainsKey("full.a0"));
	}
}
