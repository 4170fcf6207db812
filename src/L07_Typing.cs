/*
 * Runs a two-stage typing puzzle fed with keys through GetLetter. Stage one is a letter-guessing
 * round on a random password shown as asterisks. Each correct letter reveals every position where
 * it appears, and each new wrong letter is listed and costs one try. Running out of tries, or
 * typing "Space", calls GameFail, which starts a fresh password and marks the run as failed. Once
 * every letter is revealed, SetupFrankie switches to stage two, where typed letters build a word,
 * and one of two accepted words wins, with achievement 11 granted only if the run never failed.
 */
using UnityEngine;

public class L07_Typing : MiniGame 
{
	
	public string[] passwords;
	public string[] passwordLetters;
	public string[] displayLetters;
	private int tries;

	public string badLetters;
	public string showTheseLetters;
	
	public TypeWriter theTypeWriter;
	
	public SpriteText displayPass;
	public SpriteText displayFail;
	
	public ShowHide textScreen;
	
	public SkipDialogManager GameTutScreen;
	public SkipDialogManager SearchTutScreen;
	
	bool characterFound;
	bool duplicateFound;
	
	public ActionOnHelper ActionsOnWin;
	
	bool stage01;
	bool stage02;
	
	public ShowHide searchTextHeader;
	public ShowHide passwordTextHeader;

	bool skippedToEnd;

	bool gameFailed;

	/// <summary>
	/// Number of wrong guesses allowed for each password, copied into tries on every
	/// SetNewPassword.
	/// </summary>
	public int tryCount = 8;
	
	void BeginGame()
	{
		GameTutScreen.ShowDialog();
		
		MiniGame_Initialize(this.gameObject);

		SetNewPassword();
	}

	public void SetNewPassword()
	{
		stage01 = true;
		
		Debug.Log("setting up new password");
		displayPass.Text = string.Empty;
		
		tries = tryCount;
		
		// The maximum of the integer Random.Range is exclusive, so only passwords[0] to
		// passwords[2] can be chosen.
		string password = passwords[Random.Range(0, 3)];
		
		passwordLetters = new string[password.Length];
		
		for(int i = 0; i < password.Length; i++)
		{
			passwordLetters[i] = password[i].ToString();
		}
		
		displayLetters = new string[passwordLetters.Length];
		
		for(int i = 0; i < passwordLetters.Length; i++)
		{
			displayLetters[i] = "*";
			displayPass.Text = displayPass.Text + displayLetters[i];
		}
		
		displayFail.Text = string.Empty;
	}
	
	public void GetLetter()
	{
		string currentText = theTypeWriter.CurrentString;
	
		CheckLetters(currentText);
		
		Debug.Log(currentText);
	}
	
	void CheckLetters(string letter)
	{
		
		// The "&" key is ignored in both stages.
		if(letter == "&")
			return;
		
		if(stage01 == true)
		{
		
			if(letter == "Space")
			{
				// Typing a space during the guessing round fails it outright.
				tries = 0;
				GameFail();
				return;
			}
		
			for(int i = 0; i < passwordLetters.Length; i++)
			{
				// Example: for "apple", typing "p" reveals both masked p positions in a single
				// pass.
				if(letter == passwordLetters[i] && displayLetters[i] == "*")
				{
					displayLetters[i] = letter;
					characterFound = true;
				}
				else if(letter == displayLetters[i])
				{
					duplicateFound = true;
				}
			}
		
			if(characterFound == true)
			{
				displayPass.Text = string.Empty;
				for(int i = 0; i < passwordLetters.Length; i++)
				{
					displayPass.Text = displayPass.Text + displayLetters[i];
				}
			}
			else
			{
				if(duplicateFound == true)
				{
					duplicateFound = false;
					return;
				}
				
				displayFail.Text = displayFail.Text + letter;
				tries--;
	
			}
			
			characterFound = false;
			
			if(tries == 0)
			{
				GameFail();
			}
			else
			{
				CheckWin();
			}
		}
		else if(stage02 == true)
		{
			
			if(letter == "Space")
			{
				displayPass.Text = string.Empty;
				return;
			}
			
			// Stage two keeps at most ten characters, and the eleventh letter starts a new string
			// with that letter.
			if(displayPass.Text.Length < 10)
			{	
				displayPass.Text = displayPass.Text + letter;
			}
			else
			{
				displayPass.Text = string.Empty + letter;
			}
			
			CheckWin();
		}
	}

	void GameFail()
	{
		SetNewPassword();

		gameFailed = true;
	}

	void Skip()
	{
		searchTextHeader.Hide(true, true);
		skippedToEnd = true;
		SetupFrankie();
		
		// Putting an accepted word in place after SetupFrankie has cleared stage one sends
		// CheckWin straight into its win branch.
		displayPass.Text = "frankie";
		
		CheckWin();

	}
	
	void CheckWin()
	{
		if(stage01 == true)
		{
			for(int i = 0; i < passwordLetters.Length; i++)
			{
				if(displayLetters[i] == "*")
					return;
			}
			
			displayFail.Text = string.Empty;
			SetupFrankie();
			
			searchTextHeader.Show(true, true);
		}
		else if(displayPass.Text == "frankie" || displayPass.Text == "fatso")
		{
			searchTextHeader.Hide(true, true);
			textScreen.Show(true, true);
			
			displayPass.Text = string.Empty;
			
			MiniGame_Win();
		
			ActionsOnWin.RunAction(this.gameObject, null);

			// The achievement is withheld once GameFail has run at any point in this session.
			if(gameFailed == false)
			{
				AchievementManager.instance.SubmitAchievement(11);
			}
		}
	}
	
	void SetupFrankie()
	{
		passwordTextHeader.Hide(true, true);
		
		stage01 = false;
		stage02 = true;
		
		// The search tutorial is shown only when stage two is reached by play rather than through
		// Skip.
		if(skippedToEnd == false)
		{
			SearchTutScreen.ShowDialog();
		}

		Debug.Log("setting up new password");
		displayPass.Text = string.Empty;
	}
}
