using UnityEngine;

/// <summary>
/// Six word slots share index order across RoundInts, WordStore, WinWords and RoundsWon: 0 Across2,
/// 1 Across3, 2 Across5, 3 Down1, 4 Down2, 5 Down4. Each array needs at least six entries.
/// </summary>
public class L11_Crossword : MiniGame 
{
	public TypeWriter theTypeWriter;
	public SpriteText[] Across2;
	public SpriteText[] Across3;
	public SpriteText[] Across5;
	public SpriteText[] Down1;
	public SpriteText[] Down2;
	public SpriteText[] Down4;
	public int[] RoundInts;
	public string[] WinWords;
	public string[] WordStore;
	private bool across2Active;
	private bool across3Active;
	private bool across5Active;
	private bool down1Active;
	private bool down2Active;
	private bool down4Active;
	public bool[] RoundsWon;
	public GameObject[] WordHints;
	public ActionOnHelper ActionsOnWin;
	
	/// <summary>
	/// Only Across2 is made active here, so typing goes to that word until one of the Active
	/// methods below switches it.
	/// </summary>
	public void BeginGame() //Call this through a playmaker event.
	{
		MiniGame_Initialize(gameObject);
		across2Active = true;
	}
	
	/// <summary>
	/// Reads whatever the typewriter currently holds, so each call should carry exactly one typed
	/// key or the "&amp;" backspace marker.
	/// </summary>
	public void GetLetter()
	{
		//This is just to simplify it a bit.
		//Grab a string from the typewriter to figure out what happens next.
		string letter = theTypeWriter.CurrentString;
		Debug.Log(letter);
		AssignLetter(letter);//Takes the string and runs it through the algorithm to figure out what happens.
	}
	
	//This part is huge. If anyone familiar with this kind of stuff can think of a quick way to clean this up, that would be amazing. 
	//This is basically just checking what word is "active" and filling in the letters based on the string being typed in.
	private void AssignLetter(string letter)
	{
		//Start by checking the currently active word.
		if(across2Active)
		{
			// Backspace steps back one cell before clearing, so with the cursor at 3 it clears
			// cell 2 and leaves the cursor at 2. At 0 it clears cell 0 and stays there.
			if(letter == "&")//This is actually backspace.
			{
				if(RoundInts[0] >= 0)
				{
					if(RoundInts[0] != 0)
					{
						RoundInts[0] -= 1;//"Backs up" the current spot in the word by one.
					}
					// The cursor can equal the word length once the word is full, but the step
					// back above brings it in range before this index is used.
					Across2[RoundInts[0]].Text = string.Empty;//Clears the current spot and stops at the last spot.
				}
			}
			else if(RoundInts[0] <= Across2.Length-1)//Adds letters to the current spot if it is valid.
			{
				Across2[RoundInts[0]].Text = letter;
				RoundInts[0] += 1;//Increments the current spot by one.
			}
			
			// Rebuilt from every cell on each key so the stored word always matches the grid,
			// including cleared cells.
			WordStore[0] = string.Empty;
			for(int i = 0; i < Across2.Length; i++)//This just unscrambles the word if things get added chronologically.
			{
				WordStore[0] += Across2[i].Text;
			}
			
			// The comparison is exact and case sensitive, so WinWords must match how the
			// typewriter spells each letter.
			if(WordStore[0] == WinWords[0])//Checks if the words are correct.
			{
				// This is re-evaluated on every key in the active word, so a solved word becomes
				// unsolved again if it is edited.
				RoundsWon[0] = true;
			}
			else
			{
				RoundsWon[0] = false;
			}
		}
		
		//Rest of these follow as such. They are basically the same as the above.
		if(across3Active)
		{
			if(letter == "&")
			{
				if(RoundInts[1] >= 0)
				{
					if(RoundInts[1] != 0)
					{
						RoundInts[1] -= 1;
					}
					Across3[RoundInts[1]].Text = string.Empty;
				}
			}
			else if(RoundInts[1] <= Across3.Length-1)
			{
				Across3[RoundInts[1]].Text = letter;
				RoundInts[1] += 1;
			}
			
			WordStore[1] = string.Empty;
			for(int i = 0; i < Across3.Length; i++)
			{
				WordStore[1] += Across3[i].Text;
			}
			
			if(WordStore[1] == WinWords[1])
			{
				RoundsWon[1] = true;
			}
			else
			{
				RoundsWon[1] = false;
			}
		}
		
		if(across5Active)
		{
			if(letter == "&")
			{
				if(RoundInts[2] >= 0)
				{
					if(RoundInts[2] != 0)
					{
						RoundInts[2] -= 1;
					}
					Across5[RoundInts[2]].Text = string.Empty;
				}
			}
			else if(RoundInts[2] <= Across5.Length-1)
			{
				Across5[RoundInts[2]].Text = letter;
				RoundInts[2] += 1;
			}
			
			WordStore[2] = string.Empty;
			for(int i = 0; i < Across5.Length; i++)
			{
				WordStore[2] += Across5[i].Text;
			}
			
			if(WordStore[2] == WinWords[2])
			{
				RoundsWon[2] = true;
			}
			else
			{
				RoundsWon[2] = false;
			}
		}
		
		if(down1Active)
		{
			if(letter == "&")
			{
				if(RoundInts[3] >=0)
				{
					if(RoundInts[3] != 0)
					{
						RoundInts[3] -= 1;
					}
					Down1[RoundInts[3]].Text = string.Empty;
				}
			}
			else if(RoundInts[3] <= Down1.Length-1)
			{
				Down1[RoundInts[3]].Text = letter;
				RoundInts[3] += 1;
			}
			
			WordStore[3] = string.Empty;
			for(int i = 0; i < Down1.Length; i++)
			{
				WordStore[3] += Down1[i].Text;
			}
			
			if(WordStore[3] == WinWords[3])
			{
				RoundsWon[3] = true;
			}
			else 
			{
				RoundsWon[3] = false;
			}
		}
		
		if(down2Active)
		{
			if(letter == "&")
			{
				if(RoundInts[4] >= 0)
				{
					if(RoundInts[4] != 0)
					{
						RoundInts[4] -= 1;
					}
					Down2[RoundInts[4]].Text = string.Empty;
				}
			}
			else if(RoundInts[4] <= Down2.Length-1)
			{
				Down2[RoundInts[4]].Text = letter;
				RoundInts[4] += 1;
			}
			
			WordStore[4] = string.Empty;
			for(int i = 0; i < Down2.Length; i++)
			{
				WordStore[4] += Down2[i].Text;
			}
			
			if(WordStore[4] == WinWords[4])
			{
				RoundsWon[4] = true;
			}
			else 
			{
				RoundsWon[4] = false;
			}
		}
		
		if(down4Active)
		{
			if(letter == "&")
			{
				if(RoundInts[5] >= 0)
				{
					if(RoundInts[5] != 0)
					{
						RoundInts[5] -= 1;
					}
					Down4[RoundInts[5]].Text = string.Empty;
				}
			}
			else if(RoundInts[5] <= Down4.Length-1)
			{
				Down4[RoundInts[5]].Text = letter;
				RoundInts[5] += 1;
			}
			
			WordStore[5] = string.Empty;
			for(int i = 0; i < Down4.Length; i++)
			{
				WordStore[5] += Down4[i].Text;
			}
			
			if(WordStore[5] == WinWords[5])
			{
				RoundsWon[5] = true;
			}
			else 
			{
				RoundsWon[5] = false;
			}
		}
		
		// Runs after every key, so the win fires on the keystroke that completes the last correct
		// word.
		CheckWin();
	}

	/// <summary>
	/// Needs every entry of RoundsWon to be true. An empty RoundsWon array wins at once.
	/// </summary>
	private void CheckWin()
	{
		for(int i = 0; i < RoundsWon.Length; i++)//Checks if we have won every round above.
		{
			if(RoundsWon[i] == false)//Has not won one of the rounds. Escape function.
			{
				return;
			}
		}
		MiniGame_Win();
		ActionsOnWin.RunAction(gameObject);//ALl were correct, wins.
	}
	
	/// <summary>
	/// Wins without checking any words.
	/// </summary>
	public void Skip()
	{
		MiniGame_Win();
		ActionsOnWin.RunAction(gameObject);
	}
	
	//The methods below are for changing the active words.
	public void Across2Active()
	{
		across2Active = true;
		across3Active = false;
		across5Active = false;
		down1Active = false;
		down2Active = false;
		down4Active = false;
	}
	
	public void Across3Active()
	{
		across2Active = false;
		across3Active = true;
		across5Active = false;
		down1Active = false;
		down2Active = false;
		down4Active = false;
	}
	
	public void Across5Active()
	{
		across2Active = false;
		across3Active = false;
		across5Active = true;
		down1Active = false;
		down2Active = false;
		down4Active = false;
	}
	
	public void Down1Active()
	{
		across2Active = false;
		across3Active = false;
		across5Active = false;
		down1Active = true;
		down2Active = false;
		down4Active = false;
	}
	
	public void Down2Active()
	{
		across2Active = false;
		across3Active = false;
		across5Active = false;
		down1Active = false;
		down2Active = true;
		down4Active = false;
	}
	
	public void Down4Active()
	{
		across2Active = false;
		across3Active = false;
		across5Active = false;
		down1Active = false;
		down2Active = false;
		down4Active = true;
	}
}
