/*
 * Keeps one manager alive across scenes for per-platform settings, analytics, screen orientation,
 * store links and the full-game unlock. Awake destroys any copy that is not the instance, counts
 * launches, loads settings for CurrentPlatform from the CSV and starts tracking; OnEnable then
 * subscribes to that platform's billing events. MakePurchase starts a store-specific flow whose
 * callbacks end in UnlockFullGame, which stores the unlock in PlayerPrefs under GAMEUNLOCKED,
 * updates the UI and unsubscribes from billing. CheckVersion reapplies a stored unlock or unlocks
 * the full-edition platforms outright.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

public class VersionManager : MonoBehaviour
{
    public Platform_t CurrentPlatform;
    public TextAsset PlatformCSV;
    public string ProductID;
    public string ProductUpgrade;
    public string FlurryID;
    public string SupportPage;
    public string TermsOfService;
    public string MoreGames;
    public string PrivacyPolicy;
    public string iSplash;
    public string TellAFriend;
    /// <summary>
    /// Has two roles: it sends the FirstLaunch event after the CSV is read, and in the billing
    /// callbacks it makes the next Google or Amazon reply restore or skip instead of buying; those
    /// callbacks then clear it.
    /// </summary>
    public bool bFirstLaunch;
    public bool bShowUpsell;
    private CutSceneController Controller;
    private bool checkingForPreviousPurchase;
    public string ChapterToLoad;
    public bool isGameCircleActive = true;

    #region Singelton code - Do Not Touch!!!
    /// <summary>
    /// Returns the instance (Singleton) of VersionManager.
    /// </summary>
    private static VersionManager s_VInstance = null;

    /// <summary>
    /// Looked up once with FindObjectOfType and cached; without a manager in the scene it returns
    /// null, logging an error only in the editor.
    /// </summary>
    public static VersionManager instance {
        get {
            if(s_VInstance == null) {
                s_VInstance = FindObjectOfType(typeof(VersionManager)) as VersionManager;
                if(s_VInstance == null && Application.isEditor) {
                    Debug.LogError("Could not locate a Version Manager object. You have to have exactly " +
                        "one Version Manager in the scene.");
                }
            }
            return s_VInstance;
        }
    }

    private void Awake()
    {
        useGUILayout=false;
        // A copy from loading Main_Menu again goes at once, so store events and launch counts are not doubled.
        if(instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        //Increment the number of times that the app has
        //been loaded
        if(PlayerPrefs.GetInt("launch_count")<7)
            PlayerPrefs.SetInt("launch_count", PlayerPrefs.GetInt("launch_count") + 1);

        // The count stops at 7: a missing key reads 0 and each launch adds one only while below 7,
        // so the eighth and later launches all log 7.
        Debug.Log("Launch count = " + PlayerPrefs.GetInt("launch_count"));

        // Runs after the duplicate check, so only the surviving instance persists between scenes.
        DontDestroyOnLoad(this.gameObject);

        // The default must be set before ReadPlatformCSV, which uses the enum's integer value as
        // the CSV column.
        if(CurrentPlatform == Platform_t.NONE)
            CurrentPlatform = Platform_t.Nook_Full;
        ReadPlatformCSV();

        //Initialize hasoffers
        HasOffers.trackStart();

        // Off Android both values are null and print as empty text.
        Debug.Log("******** The device is " + BuildAndroid.MANUFACTURER + " and the model is " + BuildAndroid.MODEL + "**************");

    }
#endregion

    void Update() {
        // every 30 frames, ask the os to garbage collect.
        // see http://docs.unity3d.com/Documentation/Manual/MobileOptimizationPracticalScriptingOptimizations.html ("Garbage Collection Spikes")
        if(Time.frameCount % 30 == 0)
            System.GC.Collect();

        // Devices whose manufacturer and model match these strings get the screen set to the
        // opposite landscape side from the sensor; all others follow it directly. Portrait, flat
        // or unknown readings leave the orientation unchanged, and off Android the null values
        // send every frame to the else branch.
        if (BuildAndroid.MANUFACTURER == "Amazon" && (BuildAndroid.MODEL == "KFTT" || BuildAndroid.MODEL == "WFJWI" || BuildAndroid.MODEL == "WFJWA"))
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
                Screen.orientation = ScreenOrientation.LandscapeRight;
            else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }

    /// <summary>
    /// Either a stored GAMEUNLOCKED of 1 or a full-edition platform unlocks; a full-edition
    /// platform that already has the stored flag runs UnlockFullGame twice.
    /// </summary>
    public void CheckVersion()
    {
        if(PlayerPrefs.GetInt("GAMEUNLOCKED", 0) == 1)
        UnlockFullGame();

        if(CurrentPlatform == Platform_t.Amazon_Full || CurrentPlatform == Platform_t.Google_Full || CurrentPlatform == Platform_t.Nook_Full || CurrentPlatform == Platform_t.iPad_Full || CurrentPlatform == Platform_t.iPhone_Full)
        {
            Debug.Log("Unlocking game as full purchase");

            UnlockFullGame();
        }

    }

    /// <summary>
    /// Reads key/value rows: the first line is skipped as a header, with Chars used only as a
    /// first-line marker, then column 0 is the key and column (int)CurrentPlatform the value.
    /// Example: a platform whose enum value is 3 takes each key's value from the fourth field. Rows
    /// with fewer than two fields are skipped, unknown keys are ignored, a repeated key keeps its
    /// last value, and every other row must reach the platform's column.
    /// </summary>
    void  ReadPlatformCSV () {

        int column = (int)CurrentPlatform;

        StringReader reader = new StringReader(PlatformCSV.text);
        
        string line = string.Empty;
        Dictionary<int,string> Chars = null;
        while((line = reader.ReadLine())!=null) {
            if(Chars == null)
            {
                Chars = new Dictionary<int, string>();
                continue;
            }
            //Parse out the Beginning Identifier
            ArrayList Lines = CSVParser.ParseLine(line);
            
            if (Lines.Count >= 2)
            {

                string val1 = (string)Lines[0];
                string val2 = (string)Lines[column];

                if (val1 == "ProductID")
                {
                    ProductID = val2;
                }
                if (val1 == "SupportPage")
                {
                    SupportPage = val2;
                }
                if (val1 == "PrivacyPolicy")
                {
                    PrivacyPolicy = val2;
                }
                if (val1 == "MoreGames")
                {
                    MoreGames = val2;
                }
                if (val1 == "IAPPurchaseID")
                {
                    ProductUpgrade = val2;
                }
                if (val1 == "FlurryID")
                {
                    FlurryID = val2;

                }
                if (val1 == "TermsOfService")
                {
                    TermsOfService = val2;
                }

            }

        }

        //Submit to flurry, should only occur if the app has been loaded
        FlurryAndroid.onStartSession(FlurryID);

        // The session start above follows the loop so it gets the CSV's FlurryID. FirstLaunch is
        // sent only when bFirstLaunch was already set on the component before Awake.
        if(bFirstLaunch)
        {
            SubmitFlurryEvent("FirstLaunch");
        }

    }

    public void SubmitFlurryEvent(string flurryEventName)
    {
        //Submit the event
        FlurryAndroid.logEvent(flurryEventName);
        Debug.Log("Submitting event named " + flurryEventName);
    }

    /// <summary>
    /// Ends the analytics session only when the app is paused, not when it resumes.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            FlurryAndroid.onEndSession();
        }
    }

    /// <summary>
    /// On quit both the analytics session and HasOffers tracking stop, pairing with the starts in
    /// ReadPlatformCSV and Awake.
    /// </summary>
    void OnApplicationQuit()
    {
        FlurryAndroid.onEndSession();
        HasOffers.trackStop();
    }

    /// <summary>
    /// Opens the help page for the Google, Amazon or Nook edition; other platforms open nothing,
    /// but the event is still logged.
    /// </summary>
    public void ShowSupportPage()
    {
        if (CurrentPlatform == Platform_t.Google_Free || CurrentPlatform == Platform_t.Google_Full)
        {
            Application.OpenURL("http://www.gamestudio.example/help/index.html?rn=1801");
        }

        if (CurrentPlatform == Platform_t.Amazon_Free || CurrentPlatform == Platform_t.Amazon_Full)
        {
            Application.OpenURL("http://www.gamestudio.example/help/index.html?rn=1873");
        }

        if (CurrentPlatform == Platform_t.Nook_Free || CurrentPlatform == Platform_t.Nook_Full)
        {
            Application.OpenURL("http://www.gamestudio.example/help/index.html?rn=1898");
        }

        SubmitFlurryEvent("Showed Support Page");
    }

    public void ShowPrivacyPage()
    {
        Application.OpenURL("http://www.gamestudio.example/company/privacy.html");
        SubmitFlurryEvent("Showed Privacy Policy Page");
    }

    public void ShowTermsOfServicePage()
    {
        Application.OpenURL("http://www.gamestudio.example/company/terms.html");
        SubmitFlurryEvent("Showed Terms of Service");
    }

    public void TellFriend()
    {
        SubmitFlurryEvent("Tell a friend email activated");
        LaunchEmail(String.Empty,"Tell your friends about Nick Chase for Android!","Enjoying The Nick Chase on Android? Then tell your friends about it!",true);
    }

    public void NewsLetterSignUp()
    {
        LORVOZAAndroid.StartNewsletter();
        SubmitFlurryEvent("Started the Newsletter Signup");
    }

    /// <summary>
    /// The event is logged before the reachability check, so offline attempts count too. Online,
    /// game_rated is set to 1 even when CurrentPlatform matches none of the branches.
    /// </summary>
    public void ShowRating()
    {
        SubmitFlurryEvent("Started the rating screen");
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (CurrentPlatform == Platform_t.Amazon_Free || CurrentPlatform == Platform_t.Amazon_Full)
            {
                Application.OpenURL("amzn://apps/android?p=" + ProductID);
            }

            if (CurrentPlatform == Platform_t.Google_Free)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + "com.pellaragames.google.ncfree");
            }

            if (CurrentPlatform == Platform_t.Google_Full)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + "com.pellaragames.google.ncfull");
            }

            if (CurrentPlatform == Platform_t.Nook_Free || CurrentPlatform == Platform_t.Nook_Full)
            {
                Nook.Show();
            }

            PlayerPrefs.SetInt("game_rated", 1);

        }
        else
        {
            NetworkNotReachable();
        }
    }

    /// <summary>
    /// Submits achievement 8 on every call, before the offline check. The branches are exclusive,
    /// so offline only the alert shows and no store opens.
    /// </summary>
    public void ShowMoreGames()
    {
        SubmitFlurryEvent("Clicked on More Games");

        AchievementManager.instance.SubmitAchievement(8);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("No network connection", "You appear to be offline. You need an internet connection to browse games in the App", "Continue");

        } else if (CurrentPlatform == Platform_t.Amazon_Free || CurrentPlatform == Platform_t.Amazon_Full)
        {
            Application.OpenURL("amzn://apps/android?s=big%20fish%20games");
        }
        else if (CurrentPlatform == Platform_t.Google_Free || CurrentPlatform == Platform_t.Google_Full)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Big+Fish+Games");
        }
        else if (CurrentPlatform == Platform_t.Nook_Free || CurrentPlatform == Platform_t.Nook_Full)
        {
            Application.OpenURL("http://www.barnesandnoble.com/c/pellara-games");
        }

    }

    /// <summary>
    /// In the editor it unlocks at once, even offline, and online it unlocks a second time. On a
    /// device only the free editions start a flow, each finished by a callback: Google_Free
    /// initializes IABAndroid and buys in billingSupportedEvent, Amazon_Free requests item data and
    /// buys in itemDataRequestFinishedEvent, and Nook_Free calls Nook.Show. The upsell screen is
    /// hidden right after the flow starts, before any result arrives.
    /// </summary>
    public void MakePurchase()
    {
        if(Application.isEditor)
        UnlockFullGame();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NetworkNotReachable();
        }else {
            SubmitFlurryEvent("Initiated a purchase");

            if (Application.isEditor)
            {
                UnlockFullGame();
            }else{

                if (CurrentPlatform == Platform_t.Google_Free)
                {
                    Debug.Log("**************Running GOOGLE Marketplace Purchase******************");
                    
                    string _lorvozaID = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

                    IABAndroid.init(_lorvozaID);

                }

                if (CurrentPlatform == Platform_t.Amazon_Free)
                {
                    AmazonIAP.initiateItemDataRequest(new string[] { "nc_full_amazon_unlock", "coinpack.tier.5", "coinpack.tier.10" });
                }

                if (CurrentPlatform == Platform_t.Nook_Free)
                {
                    Nook.Show();
                }

                if (TitleManager.instance != null)
                {
                    TitleManager.instance.UpsellScreen.Hide(true, true);
                }

            }
        }

    }
    
    public void ActivatePreviousPurchase()
    {
    }


    /// <summary>
    /// Initializes Google billing with bFirstLaunch set, so billingSupportedEvent restores earlier
    /// transactions instead of starting a purchase.
    /// </summary>
    public void purchaseCHEAT()
    {
        string _lorvozaID = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        IABAndroid.init(_lorvozaID);

        bFirstLaunch = true;
    }

    /// <summary>
    /// isSupported is only logged. When bFirstLaunch is set it restores and clears the flag, so the
    /// next support reply starts a purchase of the unlock product.
    /// </summary>
    void billingSupportedEvent( bool isSupported )
    {
        Debug.Log("**************** " + isSupported);
        if(bFirstLaunch)
        {

            Debug.Log("*************** Checking for Previous Purchase *********************");
            IABAndroid.restoreTransactions();
           bFirstLaunch = false;
        }else{

            Debug.Log("*************** Initiating a NEW Purchase *********************");
            IABAndroid.purchaseProduct("nc_full_google_unlock");
        }

    }
 
    /// <summary>
    /// Any product ID unlocks the game.
    /// </summary>
    public void purchaseSucceededEvent(string productId)
    {
        Debug.Log("billingSucceededEvent" + productId);
        UnlockFullGame();
    }
 
    /// <summary>
    /// Unlocks and shows the success alert whatever was restored.
    /// </summary>
    public void transactionsRestoredEvent()
    {
        Debug.Log("Transaction Restore Attempted. If successful the application will have unlocked.");
        UnlockFullGame();
        EtceteraAndroid.showAlert("Previous Purchases Restored", "Your previous purchases have been restored to this device", "OK");
    }

   /// <summary>
   /// Shows the error text in an alert and stops the billing service.
   /// </summary>
   public void onCancelled(string error)
    {

        Debug.Log("User cancelled transaction");
        EtceteraAndroid.showAlert("Purchase Cancelled", error, "OK");
        IABAndroid.stopBillingService();
    }

    public void transactionRestoreFailedEvent(string error)
    {
        Debug.Log("Restored failed");
       IABAndroid.stopBillingService();
    }


    /// <summary>
    /// Persists the unlock first, so CheckVersion can reapply it later. On Main_Menu with a
    /// TitleManager it hides the upgrade button; anywhere else the scene must hold objects named
    /// upsell and Blocker_EndScene carrying ShowHide and Talk_Bubble_Sequences, since
    /// GameObject.Find returns null without them. Calling OnDisable removes the billing handlers,
    /// so later store callbacks no longer reach this object.
    /// </summary>
    public void UnlockFullGame()
    {
        Debug.Log("Game is now unlocked");
        PlayerPrefs.SetInt("GAMEUNLOCKED", 1);

        IABAndroid.stopBillingService();

        if(TitleManager.instance != null && Application.loadedLevelName == "Main_Menu")
        {

            TitleManager.instance.LORVOZAButtons.UpgradeButton.Hide(false,true);

        }else{

            Debug.Log("Hiding the upsell screen");
            GameObject upsell = GameObject.Find("upsell");
            upsell.GetComponent<ShowHide>().Hide(true,true);
            GameObject.Find("Blocker_EndScene").GetComponent<Talk_Bubble_Sequences>().letItBegin();

        }

        OnDisable();

    }

   void itemDataRequestFailedEvent()
    {
    Debug.Log("itemDataRequestFailedEvent");
        
    }
 
   /// <summary>
   /// Both SKU lists are ignored. With bFirstLaunch set the reply only clears the flag; otherwise
   /// it starts the purchase of the unlock product.
   /// </summary>
   void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
    {
    	
    	if(!bFirstLaunch)
    	{
    	AmazonIAP.initiatePurchaseRequest("nc_full_amazon_unlock");
    	}
    	if(bFirstLaunch)
    	{
    	bFirstLaunch = false;
	    }
    }
 
   void purchaseFailedEvent( string reason )
    {
    	Debug.Log("purchaseFailedEvent" + reason);
    }
 
   void purchaseSuccessfulEvent( AmazonReceipt receipt )
    {
        UnlockFullGame();
    }
 
   void purchaseUpdatesRequestFailedEvent()
    {
    }
 
   /// <summary>
   /// Unlocks once per receipt for the unlock product; revokedSkus is ignored.
   /// </summary>
   void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
    {
        foreach(AmazonReceipt receipt in receipts)
        {
        	if(receipt.sku == "nc_full_amazon_unlock")
        	{
        		UnlockFullGame();
        	}
        
        }
    }

    void onSdkAvailableEvent(bool isTestMode)
    {
    }
    
     void onGetUserIdResponseEvent(string userId)
    {
    }


    /// <summary>
    /// Runs after Awake, so CurrentPlatform already has its default. Both Google editions subscribe
    /// the Google handlers and only Amazon_Free the Amazon ones; OnDisable removes the same sets
    /// under the same conditions, keeping each += paired with one -= as long as CurrentPlatform is
    /// not changed in between.
    /// </summary>
    void OnEnable()
    {
        if(CurrentPlatform == Platform_t.Google_Free || CurrentPlatform == Platform_t.Google_Full)
        {
            // listen to all the events related to in-app billing
            IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
            IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
            IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
            IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
        }

        if(CurrentPlatform == Platform_t.Amazon_Free)
        {
        	AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
    		AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
    		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
    		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
    		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
    		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
    		AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
        	AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
        }
    }
 
    void OnDisable()
    {
        if(CurrentPlatform == Platform_t.Google_Free || CurrentPlatform == Platform_t.Google_Full)
        {
            IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
            IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
            IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
        }

        if(CurrentPlatform == Platform_t.Amazon_Free)
    	{
    		AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
    		AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
    		AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
    		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
    		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
    		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
    		AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
        	AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
    	}
    }


    public void NetworkNotReachable()
    {
        EtceteraAndroid.showAlert("No Network Access", "The device cannot reach the interet, please try again later","OK");
    }

    public void EmailAccountNotSetup()
    {
        EtceteraAndroid.showAlert("No Network Access", "The device cannot reach the interet, please try again later", "OK");
    }

    /// <summary>
    /// Passes straight to the email composer; TellFriend calls it with an empty recipient and HTML
    /// content.
    /// </summary>
    public void LaunchEmail(string toAddress, string subject, string content, bool bHTML)
    {
        EtceteraAndroid.showEmailComposer(toAddress, subject, content, bHTML);
    }

    public void StartAds()
    {
    }
    public void StopAds()
    {
    }
}
