/*
 * Drives the title screen's profile slots and play-mode buttons. populatePlayerList writes
 * GameSave's player names into PlayerSlotList and the current name into CurrentPlayer. changeSlot
 * highlights a slot, then either opens the on-screen keyboard for an empty one (Update polls it to
 * add the player) or commits the player through playerOK. removePlayer deletes a player and
 * selects the last one left. onTimedClick and onHardClick need upgradeDone at 1 and record a
 * modeChangeAlert value. They then send the user to profile creation or swap the title screen for
 * the loading screen. currentPlayerIndex is shared by these methods and is -1 with no slot chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleController : MonoBehaviour
{

    /// <summary>
    /// Found by name in Start. The mode handlers hide its ShowHide to leave the title screen.
    /// </summary>
    GameObject titleController;
	public GameObject loadingController;
	
	public Camera GameCamera;
	private bool canMakePayments;
	
	public TitleController.Version GameVersion = TitleController.Version.iPhone_Free;
	
	/// <summary>
	/// Slot i shows players[i], and playerHighlights is indexed by the same slot number.
	/// </summary>
	public SpriteText [] PlayerSlotList;
	public ShowHide [] playerHighlights;
	public SpriteText CurrentPlayer;
	public string CurrentPlayerAlias;
	string gamecenter_CurrentUser = null;
	
	public ShowHide playerSelectScreen;
	
	public ShowHide ratingButton;
	public ShowHide upgradeButton;
	public ShowHide upgradeScreen;
	
	/// <summary>
	/// -1 means no slot is selected; removePlayer then does nothing and playerOK returns early.
	/// </summary>
	public int currentPlayerIndex = -1;
	public int previousPlayerIndex = -1;
	
	/// <summary>
	/// The mode buttons start play only when upgradeDone is 1; otherwise they show upgradeScreen.
	/// </summary>
	public int upgradeDone = 0;
	public int nagDone = 0;
	public int splashDone = 0;
	
	public enum Version
	{
		iPhone_Free,
		iPhone_Full,
		iPad_Free,
		iPad_Full
	};
	
	public ShowHide cheatX;
	public int cheatMode = 0;
	public ShowHide levelSelectButton;
	
	/// <summary>
	/// Set to 2 by onTimedClick and 3 by onHardClick when they redirect to profile creation.
	/// </summary>
	public int firstRunNoUser = 0;
	public SpriteTextlLocalized ProfileCreate;
	
	// Use this for initialization
	void Start () {
		
		EtceteraAndroid.hideProgressDialog();
		titleController = GameObject.Find("TitleController");
		int oldAlertMode = PlayerPrefs.GetInt("modeChangeAlert");
		Debug.Log("Current Alert Mode" + oldAlertMode);
		populatePlayerList();
	}
	
	public void SetPlatform()
	{
	}
	
	void OnDestroy()
	{
	}
	
	private void checkUpgradeStatus()
	{
	}
	
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			Debug.Log("We're pausing");
		}
		else
		{
			EtceteraAndroid.hideProgressDialog();
		}
	}
	void Awake()
	{
	}
	
	void Update()
	{
		 // While the keyboard opened by newPlayer or changeSlot is up, it is polled each frame.
		 if(keyboardOpen) {
			if (keyboard.text.Length > 10)
			{
				// Names are cut to 10 characters, so a 12-character entry keeps its first 10.
				keyboard.text = keyboard.text.Substring(0, 10);
			}
			// In the editor the test passes on the first frame, and a fixed name is added without
			// waiting for input.
			if ((keyboard.done && keyboard.text != string.Empty && keyboard.text != null) || (Application.isEditor))
			{
				if (Application.isEditor)
				{
					newPlayerInputText = "EditorPlayer";
				}
				else
				{
					newPlayerInputText = keyboard.text;
				}
				GameSave.instance.AddPlayer(newPlayerInputText, true);
				populatePlayerList();
				Debug.Log ("adding player " + newPlayerInputText + " and not setting to default");	
				// Clearing the flag stops the same name from being added again next frame.
				keyboardOpen = false;
		  	}
		}
	}
	
	void TempPlayers()
	{
		newPlayerInputText = "TempPlayer";
		GameSave.instance.AddPlayer(newPlayerInputText, true);
	}
	
	private string newPlayerInputText;
	private iPhoneKeyboard keyboard;
	private bool keyboardOpen;
	
	void cheaters()
	{
		// Toggles cheats_on between 0 and 1 and mirrors it in cheatMode and in the visibility of
		// cheatX and levelSelectButton. A missing key reads 0, so the first call turns cheats on.
		if (PlayerPrefs.GetInt("cheats_on") == 1)
		{
			PlayerPrefs.SetInt("cheats_on", 0);
			cheatMode = 0;
			cheatX.Hide (true, true);
			levelSelectButton.Hide (true, true);
		}
		else
		{
			PlayerPrefs.SetInt("cheats_on", 1);
			cheatMode = 1;
			cheatX.Show (true, true);
			levelSelectButton.Show (true, true);
		}
	}
	
	public void tellAFriend()
	{
	}
	
	private void onNormalClick()
	{
		Application.LoadLevel("Chapter_01");
	}
	
	private void onTimedClick()
	{
		
		if(upgradeDone == 1)
		{
			// A modeChangeAlert of 0, 2 or 4 starts at once. Any other value, such as the 3 left
			// by hard mode, is first rewritten to 4. Both paths then run the same profile check.
			if ((PlayerPrefs.GetInt("modeChangeAlert", 0) == 0) || (PlayerPrefs.GetInt("modeChangeAlert", 0) == 2) || (PlayerPrefs.GetInt("modeChangeAlert", 0) == 4))
			{
				
				if (GameSave.GamePlayMode == GameMode.TimeMode)
				{
					PlayerPrefs.SetInt("modeChangeAlert", 2);
				}
				
				// These match the prompts removePlayer writes in place of a "_Default" name, so a
				// match means no profile has been chosen.
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez cr??er un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show(true, true);	
					firstRunNoUser = 2;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide(true, true);
					loadingController.GetComponent<ShowHide>().Show(true, true);
					GameSave.GamePlayMode = GameMode.TimeMode;
				}
			}
			else
			{
				if(Utils.IsGerman() == true)
				{
				}
				else if(Utils.IsFrench() == true)
				{
				}
				else
				{
				}
				
				PlayerPrefs.SetInt("modeChangeAlert", 4);
				
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez cr??er un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show(true, true);	
					firstRunNoUser = 2;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide(true, true);
					loadingController.GetComponent<ShowHide>().Show(true, true);
					GameSave.GamePlayMode = GameMode.TimeMode;
				}
			}
			
		}
		else
		{
			upgradeScreen.Show(true, true);
		}
	}
	
	private void onHardClick()
	{
		if(upgradeDone == 1)
		{
			// Mirrors onTimedClick, with 3 as this mode's marker value.
			if ((PlayerPrefs.GetInt("modeChangeAlert", 0) == 0) || (PlayerPrefs.GetInt("modeChangeAlert", 0) == 3) || (PlayerPrefs.GetInt("modeChangeAlert", 0) == 4))
			{
				if (GameSave.GamePlayMode == GameMode.HardMode)
				{
					PlayerPrefs.SetInt("modeChangeAlert", 3);
				}
				
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez cr??er un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show(true, true);	
					firstRunNoUser = 3;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide(true, true);
					loadingController.GetComponent<ShowHide>().Show(true, true);
					GameSave.GamePlayMode = GameMode.HardMode;
				}
			}
			else
			{
				if(Utils.IsGerman() == true)
				{
				}
				else if(Utils.IsFrench() == true)
				{
				}
				else
				{
				}
				
				PlayerPrefs.SetInt("modeChangeAlert", 4);
				
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez cr??er un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show(true, true);	
					firstRunNoUser = 3;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide(true, true);
					loadingController.GetComponent<ShowHide>().Show(true, true);
					GameSave.GamePlayMode = GameMode.HardMode;
				}
			}
			
		}
		else
		{
			upgradeScreen.Show(true, true);
		}
	}
	
	public void GameplayChangeNotify()
	{
		if(Utils.IsGerman() == true)
		{
		}
		else if(Utils.IsFrench() == true)
		{
		}
		else
		{
		}
	}
	
	public void titleAchieve()
	{
	}
	
	public void newPlayer()
	{
		List<PlayerData> players = GameSave.instance.GetPlayers();
		int numPlayers = players.Count;
		// With 7 or more players nothing happens. Otherwise the alert value is reset and the
		// keyboard is opened for Update to finish.
		if (numPlayers >= 7)
		{
		}
		else
		{
		PlayerPrefs.SetInt("modeChangeAlert", 0);
		keyboard = iPhoneKeyboard.Open(newPlayerInputText, iPhoneKeyboardType.ASCIICapable, false);
		keyboardOpen = true;
		}
	}
	
	public void removePlayer(int index)
	{
		// Nothing is removed unless a slot is selected, even when index names a filled slot.
		if (currentPlayerIndex == -1)
		{
			return;
		}
		
		List<PlayerData> players = GameSave.instance.GetPlayers();
		// A slot at or past the player count holds nobody, so there is nothing to remove.
		if (index >= players.Count)
		{
			return;
		}
		string guid = players[index].playerGUID;

	    GameSave.instance.RemovePlayer(guid);
	    for(int i = 0; i < playerHighlights.Length; i++)
	    {
	    	playerHighlights[i].Hide(true, true);
	    }
	    
	    currentPlayerIndex = -1;
	    
	    players = GameSave.instance.GetPlayers();
	    if(players.Count != 0)
	    {
	    	// The last remaining player becomes current; for example, removing one of 4 leaves 3
	    	// and selects index 2. With none left, the index stays -1.
	    	currentPlayerIndex = players.Count - 1;
	    	GameSave.instance.SetCurrentPlayer(players[currentPlayerIndex].playerGUID);
	    }
	    
	    populatePlayerList();
	    // A "_Default" name is replaced with a prompt in the device language, which the mode
	    // handlers test for.
	    if(CurrentPlayer.Text == "_Default")
	    {
	    	if(Utils.IsGerman() == true)
	    	{
	    		CurrentPlayer.Text = "Lege ein neues Profil an";
	    	}
	    	else if(Utils.IsFrench() == true)
	    	{
	    		CurrentPlayer.Text = "Veuillez cr??er un profil";
	    	}
	    	else
	    	{
	    		CurrentPlayer.Text = "Please create a profile";
	    	}
	    }
	}
	
	public void playerOK()
	{
		
		List<PlayerData> players = GameSave.instance.GetPlayers();
		// Guards against an index left over after the list shrank.
		if (currentPlayerIndex == -1 || currentPlayerIndex >= players.Count)
		{
			return;
		}
		
		string guid = players[currentPlayerIndex].playerGUID;
		GameSave.instance.SetCurrentPlayer(guid);
		
		playerHighlights[currentPlayerIndex].Hide(true, true);
		populatePlayerList();
		
		if (CurrentPlayer.Text != string.Empty)
		{
			//resetting all of our user preferences from the previous user if any
			Debug.Log("Resetting all user prefs from previous user");
			// nagDone and splashDone are copied to PlayerPrefs only when 1; a 0 leaves any stored
			// flag unchanged.
			if (nagDone == 1)
			{
				PlayerPrefs.SetInt("lorvozaNagDone", 1);
			}
			
			if (splashDone == 1)
			{
				PlayerPrefs.SetInt("lorvozaSplashDone", 1);
			}
			
			// Full versions turn freemium off; free versions leave GameSave.FreemiumEnabled as it
			// is.
			if ((GameVersion == TitleController.Version.iPad_Full) || (GameVersion == TitleController.Version.iPhone_Full))
			{
				GameSave.FreemiumEnabled = false;
			}
			
			CurrentPlayer.Text = GameSave.instance.PlayerName;
        }
	}
	
	public void populatePlayerList()
	{
		List<PlayerData> players = GameSave.instance.GetPlayers();
		int numPlayers = players.Count;
		Debug.Log("Current Player Count is " + numPlayers);
		
		// Example: 3 players and 7 slots name slots 0-2 and blank slots 3-6. Players past the last
		// slot are not shown.
		for(int i = 0; i < PlayerSlotList.Length; i++)
		{
			if(i >= numPlayers)
			{
				PlayerSlotList[i].Text = string.Empty;
			}
			else
			{
				PlayerSlotList[i].Text = players[i].playerName;
			}
		}
		
		CurrentPlayer.Text = GameSave.instance.PlayerName;
		checkUpgradeStatus();
		if(CurrentPlayer.Text != string.Empty)
		{
			if(CurrentPlayer.Text == "_Default")
			{
			}
		}
	}
	
	
	public void changeSlot(int i)
	{
		// i is not range-checked, so it must index both playerHighlights and PlayerSlotList.
		if(currentPlayerIndex != -1)
		{
			playerHighlights[currentPlayerIndex].Hide(true, true);
		}
		
		currentPlayerIndex = i;
		
		Debug.Log ("Changing to player " + currentPlayerIndex);
		playerHighlights[currentPlayerIndex].Show(true, true);
		
		// An empty slot label means no player is there, so a name is asked for; a filled one is
		// confirmed at once.
		if(PlayerSlotList[i].Text == string.Empty)
		{
			keyboard = iPhoneKeyboard.Open(newPlayerInputText);
			keyboardOpen = true;
		}
		else
		{
			Debug.Log("Player name was already set so we're just using it");
			playerOK();
		}
	}
	
	/// <summary>
	/// Parameterless wrappers so buttons can select slots 0 to 6.
	/// </summary>
	public void slot00Active()
	{
		changeSlot(0);
	}
	public void slot01Active()
	{
		changeSlot(1);
	}
	public void slot02Active()
	{
		changeSlot(2);
	}
	public void slot03Active()
	{
		changeSlot(3);
	}
	public void slot04Active()
	{
		changeSlot(4);
	}
	public void slot05Active()
	{
		changeSlot(5);
	}
	public void slot06Active()
	{
		changeSlot(6);
	}
	
	/// <summary>
	/// Removes the selected slot. removePlayer resets currentPlayerIndex, so the log shows the new
	/// selection.
	/// </summary>
	public void slotRemove()
	{
		removePlayer(currentPlayerIndex);
		Debug.Log("Current player index is " + currentPlayerIndex);
    }
	
	/// <summary>
	/// Parameterless wrappers so buttons can remove slots 0 to 5.
	/// </summary>
	public void slot00Remove()
	{
		removePlayer(0);
	}
	public void slot01Remove()
	{
		removePlayer(1);
	}
	public void slot02Remove()
	{
		removePlayer(2);
	}
	public void slot03Remove()
	{
		removePlayer(3);
	}
	public void slot04Remove()
	{
		removePlayer(4);
	}
	public void slot05Remove()
	{
		removePlayer(5);
	}
	
	public void getActiveGCPlayer()
	{
	}
	
	public void purchaseFullGame () 
	{
	}
	
	public void onPurchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{
	}
	
	public void onRestoreSuccessful()
	{
	}
	
	public void onCancelled(string error)
	{
	}
	
	public void onFailed(string error)
	{
	}
	
	public void lorvozaFeedback()
	{
	}
	
	public void lorvozaShowSupport()
	{
	}
	
	public void bfgiSplash()
	{
	}
	
	public void lorvozaRating()
	{
	}
	
	public void lorvozaPrivacyPolicy()
	{
	}

	public void lorvozaMoreGames()
	{
	}
	
	public void turnOffiAds()
	{
	}
	
	public void turnOniAds()
	{
	}
	
	public void showNoEmailAlert()
	{
	}

	public void iSplash()
	{
	}
	

	public void iRating()
	{
	}
	
	public void iFriends()
	{
		EtceteraAndroid.showEmailComposer("", "Tell a Friend DEMO", "This is the body text that will be included", true);
	}
	
	public void iGames()
	{
		EtceteraAndroid.showWebView("https://store.studio.example/more-games?npv1=01&npv6=unknown");
	}
	
	public void iSupport()
	{
		EtceteraAndroid.showWebView("http://www.studio.example/help/index.html?rn=1801");
	}
}
