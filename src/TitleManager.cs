/*
 * Sets up the title screen. Start restores GameSave's current player and runs one-shot
 * first-launch and upsell checks from PlayerPrefs. InitMenuItems points each LORVOZAItems button
 * at a handler, on VersionManager or on this object, by method name. signUpRequest and
 * startNewsletter drive the newsletter sign-up, recorded in the hasSignedUp key that Awake checks
 * to hide the sign-up button. Other scripts reach this component through the lazily found instance
 * property, and Update quits on the escape key.
 */
using UnityEngine;

/// <summary>
/// Serializable so the button set shows as one group in the inspector.
/// </summary>
[System.Serializable]
public class LORVOZAItems
{
	public ShowHide iSplash;
	public HotSpot TellAFriend;
	public HotSpot Rating;
	public ShowHide RateGameMain;
	public HotSpot MoreGames;
	public HotSpot Support;
	public HotSpot PrivacyPolicy;
	public HotSpot ToS;
	public HotSpot About;
	public HotSpot GetHelp;
	public ShowHide UpgradeButton;
	public HotSpot PurchaseGame;
	public GameObject TrophiesButton;
}

public class TitleManager : MonoBehaviour
{	
	public LORVOZAItems LORVOZAButtons;
	
	public ShowHide UpsellScreen;
	
	private static TitleManager s_TInstance = null;
	/// <summary>
	/// Looks up the scene's TitleManager on first use and caches it. While none is found, it
	/// returns null and searches again on each access.
	/// </summary>
	public static TitleManager instance {
	get {
		if (s_TInstance == null) {
			s_TInstance = FindObjectOfType (typeof(TitleManager)) as TitleManager;
			if (s_TInstance == null && Application.isEditor) {
				Debug.Log ("Could not locate a TitleManager Manager object. You have to have exactly one Version Manager in the scene.");
			}   
		}
		return s_TInstance;
	}
}
	
	public string CurrentPlayerGUID;
	
	public string CurrentPlayerName;
	
	public SkipDialogManager NewsletterRequest = null;
	
	public ShowHide Concepts = null;

    void Awake()
	{
		// hasSignedUp reads -1 when never set and 1 after startNewsletter.
		if (PlayerPrefs.GetInt("hasSignedUp", -1) == 1)
		{
			LORVOZAButtons.iSplash.Hide(false, true);
		}
	}

	// Use this for initialization
	void Start ()
	{
		//Check to see if there is anything to setup for the version check
		EtceteraAndroid.hideProgressDialog();

		if (VersionManager.instance != null)
		{
		    VersionManager.instance.CheckVersion();
        }

	    // Passes GameSave's own current GUID back to SetCurrentPlayer when the title scene starts.
	    CurrentPlayerGUID = GameSave.instance.PlayerGUID;
	    GameSave.instance.SetCurrentPlayer(CurrentPlayerGUID);
		
		EtceteraAndroid.hideProgressDialog();
		
		StartAds ();
		
		// firstLaunch is set to 1 right away, so this block runs once per saved PlayerPrefs.
		if (PlayerPrefs.GetInt("firstLaunch", 0) == 0)
		{
			if ((bool)VersionManager.instance)
			{
				VersionManager.instance.bFirstLaunch = true;
			}
			VersionManager.instance.MakePurchase();
			PlayerPrefs.SetInt("firstLaunch", 1);
			VersionManager.instance.SubmitFlurryEvent("FirstLaunch");
		}
		
		InitMenuItems();
		
		// requireupsell is a one-shot flag, cleared once the upsell screen is shown.
		if(PlayerPrefs.GetInt("requireupsell", 0) == 1)
		{
			UpsellScreen.Show(true, true);
			PlayerPrefs.SetInt("requireupsell", 0);
		}
		
		//Check to see if rating has been done properly, if so, then we remove the rate game button
		if (PlayerPrefs.GetInt("game_rated", 0) == 1)
		{
			LORVOZAButtons.RateGameMain.Hide(true, true);
		}
		
		AchievementManager.instance.SetupVariables();
	}
	
	void Update()
	{
		// On Android the back button is reported as escape.
		if (Input.GetKey("escape"))
		{  
			Application.Quit();  
		}  
	}
	
	void Load()
	{
		string playerName = "temp";
		GameSave.instance.AddPlayer(playerName, true);
    	CurrentPlayerGUID = GameSave.instance.PlayerGUID;
    	Debug.Log("We've changed players to " + CurrentPlayerGUID);
		Application.LoadLevel ("Chapter_01");
	}

	void Continue()
	{
		string chapter = GameSave.instance.GetCurrentChapter();
        // A null or empty chapter falls back to Chapter_01.
        if (chapter != null && chapter.Length > 0)
         	Application.LoadLevel(chapter);
		else
			Application.LoadLevel ("Chapter_01");
	}
	
	public void CheatMode()
	{
	}
	
	public void StopAds()
	{
	}
	
	public void StartAds()
	{
	}
	
	/// <summary>
	/// Handlers are bound by name strings, so each methodName must match a method on its receiver.
	/// iSplash goes to this object, and the rest go to VersionManager's MonoBehaviour.
	/// </summary>
	public void InitMenuItems()
	{
		if (LORVOZAButtons.iSplash != null)
		{
			LORVOZAButtons.iSplash.GetComponent<HotSpot>().ActionsOnClick.reflectTo = this;
			LORVOZAButtons.iSplash.GetComponent<HotSpot>().ActionsOnClick.methodName = "signUpRequest";
		}
		
		if (LORVOZAButtons.TellAFriend != null)
		{
			LORVOZAButtons.TellAFriend.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.TellAFriend.GetComponent<HotSpot>().ActionsOnClick.methodName = "TellFriend";
		}
		
		if (LORVOZAButtons.Rating != null)
		{
			LORVOZAButtons.Rating.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.Rating.ActionsOnClick.methodName = "ShowRating";
		}
		if (LORVOZAButtons.MoreGames != null)
		{
			LORVOZAButtons.MoreGames.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.MoreGames.ActionsOnClick.methodName = "ShowMoreGames";
		}
		if (LORVOZAButtons.Support != null)
		{
			LORVOZAButtons.Support.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.Support.ActionsOnClick.methodName = "ShowSupportPage";
		}
		if (LORVOZAButtons.PurchaseGame != null)
		{
			LORVOZAButtons.PurchaseGame.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.PurchaseGame.ActionsOnClick.methodName = "MakePurchase";
		}
		if (LORVOZAButtons.PrivacyPolicy != null)
		{
			LORVOZAButtons.PrivacyPolicy.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.PrivacyPolicy.ActionsOnClick.methodName = "ShowPrivacyPage";
		}
		if (LORVOZAButtons.ToS != null)
		{
			LORVOZAButtons.ToS.GetComponent<HotSpot>().ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
			LORVOZAButtons.ToS.ActionsOnClick.methodName = "ShowTermsOfServicePage";
		}
		
		// Renderer, collider and active state are set together, so the Trophies button is visible
		// and clickable only on Amazon platforms.
		if (VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Free || VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Full)
		{
			LORVOZAButtons.TrophiesButton.renderer.enabled = true;
			LORVOZAButtons.TrophiesButton.collider.enabled = true;
			LORVOZAButtons.TrophiesButton.active = true;
		}
		else
		{
			LORVOZAButtons.TrophiesButton.renderer.enabled = false;
			LORVOZAButtons.TrophiesButton.collider.enabled = false;
			LORVOZAButtons.TrophiesButton.active = false;
		}
	}
	
	public void signUpRequest()
	{
		AchievementManager.instance.SubmitAchievement(9);
		// -1 means the user never signed up, so the newsletter dialog is offered; otherwise the
		// Concepts screen opens.
		if (PlayerPrefs.GetInt("hasSignedUp", -1) == -1)
		{
			NewsletterRequest.ShowDialog();
		}
		else
		{
			Concepts.Show(true, true);
		}
	}
	
	private void startNewsletter()
	{
		// Needs a scene object named concepts_text with a ConceptsButton. Setting hasSignedUp to 1
		// makes later visits skip the dialog and hide the button in Awake.
		GameObject iSplashText = GameObject.Find ("concepts_text");
		
		NewsletterRequest.HideDialog();
		
		PlayerPrefs.SetInt("hasSignedUp", 1);
		iSplashText.GetComponent<ConceptsButton>().CheckConcepts();
		LORVOZAButtons.iSplash.Hide(true, true);

		EtceteraAndroid.showEmailComposer("androidsplashsignup@studio.example", "I want to try Android Splash!", "With the Android Splash! newsletter, you'll be first to learn about new games, sales, and special promotions exclusively for Android games!", true);
	}
	
	void alertCancelledEvent()
	{
	    Debug.Log("newsletter even cancelled");
	}
	
	public void ShowAchievements()
	{
		if (VersionManager.instance != null)
		{
			// Only Amazon platforms get a response: the achievements overlay when GameCircle is
			// active, otherwise an alert.
			if (VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Free || VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Full)
			{
				if (VersionManager.instance.isGameCircleActive == true)
			    {
					GameCircle.showAchievementsOverlay();
				}
				else
				{
					EtceteraAndroid.showAlert("Game Circle Not Active", "Game Circle is not active on this device. Please check that there is a valid email address setup in the System Settings", "Continue");
				}
			}
		}
	}
}
