/*
 * Runs a rotation puzzle that is won when the first twelve squares all sit at step 2; Skip turns
 * every square to step 2 before running the win actions.
 */
using UnityEngine;

public class L02_Flashback : MiniGame {

	public ActionOnHelper ActionsOnWin;

	public Rotator[] puzzleSquares;
	public int[] finalRotations;

	void Start()
	{
		MiniGame_Initialize (this.gameObject);
	}

	public void Skip()
	{
		for (int i = 0; i < puzzleSquares.Length; i++)
		{
			puzzleSquares[i].RotateTo (2);
		}
		ActionsOnWin.RunAction(this.gameObject, null);
		MiniGame_Win ();
	}

	public void CheckWin()
	{
		Debug.Log ("I did it damn't!!");
		// Reads indices 0 to 11, so puzzleSquares must hold at least twelve squares.
		if (puzzleSquares[0].currentStep == 2 &&
		    puzzleSquares[1].currentStep == 2 &&
		    puzzleSquares[2].currentStep == 2 &&
		    puzzleSquares[3].currentStep == 2 &&
		    puzzleSquares[4].currentStep == 2 &&
		    puzzleSquares[5].currentStep == 2 &&
		    puzzleSquares[6].currentStep == 2 &&
		    puzzleSquares[7].currentStep == 2 &&
		    puzzleSquares[8].currentStep == 2 &&
		    puzzleSquares[9].currentStep == 2 &&
		    puzzleSquares[10].currentStep == 2 &&
		    puzzleSquares[11].currentStep == 2 )
			{
				ActionsOnWin.RunAction(this.gameObject, null);
				MiniGame_Win ();
			}
	}
}
