using UnityEngine;

public class PrincessPuzzle : MiniGame
{
	// This game is based off of picture rotators. There are three
	// pictures that will need to be rotated to be in the proper
	// configuration. 
	//
	// Each handle counts the steps it has been turned. The game is won
	// when the step of every handle matches its value in WinValues.
	
	// Rotator game
	public PrincessPuzzleHandles[] GameHandles;
	
	// Array to hold all the win values
	public int[] WinValues;
	
	// Action to perform, once game has been won
	public ActionOnHelper ActionOnWin;
	
	// Boolean to check if the state of the puzzle is won or not
	public bool bAligned;
		
	// Use this for initialization
	void Start ()
	{
		MiniGame_Initialize(this.gameObject);
	}
	
	public void CheckWin()
	{
		// GameHandles and WinValues are matched by index; WinValues must be at least as long.
		for (int i = 0; i < GameHandles.Length; ++i)
		{
			// Any handle off its target ends the check with no effect.
			if (GameHandles[i].ItemStep != WinValues[i])
			{
				return;
			}
		}
		
		Debug.Log ("We've won!!!");
		// Nothing stops a second win if CheckWin runs again after winning.
		MiniGame_Win();
		ActionOnWin.RunAction(this.gameObject, null);
	}
	
	// Hook up to a button that will run actions on whenever the player needs help
	private void Skip()
	{
		MiniGame_Win();
		ActionOnWin.RunAction(this.gameObject, null);
	}
}
