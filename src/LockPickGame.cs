using UnityEngine;
using System.Collections.Generic;
public class LockPickGame : MiniGame
{
	// The lock pick object, should move when player finds a spring
	public Mover LockPick;
	
	// All of the springs
	// 0: Spring 1 Mover
	// 1: Spring 2 Mover
	// 2: Spring 3 Mover
	// 3: Spring 4 Mover
	// 4: Spring 5 Mover
	public Mover[] Springs;
	
	// Bool to see what direction the lock pick is traveling	
	private bool MovingSpring;
	
	// Action on helper, goes off when the chain lock has been solved
	public ActionOnHelper ActionOnWin;
	
	// List of spring moves. Size of the list will update based on how many springs the player 
	// It will remove all the elements if the list size is greater than 3, which is a mistake
	private List<int> Moves = new List<int>();	
	
	// Use this for initialization
	void Start () 
	{
		MiniGame_Initialize(this.gameObject);
	}
	
	// Bound to a button, takes in the index of the spring you want to select.
	public void PressSpring(int i)
	{
		// A spring already pushed is ignored, so each spring can be added to Moves at most once
		// per round.
		if (!Springs[i].bMoved)
		{
			// Move the selected item out from it's position
            Springs[i].Move();
			LockPick.Move ();
			
			// Add the spring to the lock
			Moves.Add(i);		
			
			// Update waits for the pick to finish moving before moving it back and checking the
			// sequence.
			MovingSpring = true;
		}
	}	
	
	// Hook up to a button that will run actions on whenever the player needs help
	private void Skip()
	{
		MiniGame_Win();
		ActionOnWin.RunAction(this.gameObject, null);
	}
	
	// Function to check if the lock pick spring sequence is valid
	private void CheckWin()
	{
		// The only winning sequence is springs 2, 4, 1, in that order.
		if (Moves.Count == 3 && Moves[0] == 2 && Moves[1] == 4 && Moves[2] == 1)
		{
			Debug.Log ("Win");
			MiniGame_Win();
			ActionOnWin.RunAction(this.gameObject, null);
		}
		else if (Moves.Count >= 4)
		{
			Moves.Clear();
			
			foreach (Mover mover in Springs)
			{
				if (mover.bMoved)
				{
					mover.Move();	
				}
			}
		}
	}
	
	// The main running functin of the game
	void Update () 
	{
		// Runs once per press, when the pick's outward move ends.
		if (MovingSpring == true && LockPick.IsMoving() == false)
		{
			LockPick.Move ();
			MovingSpring = false;
			CheckWin ();
		}
	}
}
