/*
 * Tracks a set of drag pieces and wins once enough of them report imSpent. IsItDone recounts from
 * scratch on each call.
 */
using UnityEngine;

public class L06_DraggerManager : MiniGame
{
	#region public properties

	public L06_SnappyDraggerPuzzle[] puzzlePieces;
	public ActionOnHelper whenPuzzleDone;
	private int piecesCompleted;
	#endregion
	
	#region public methods
	public void InitMinigame()
	{
		MiniGame_Initialize(gameObject);
	}
	
	public void Skip()
	{
		MiniGame_Win();
		
		whenPuzzleDone.RunAction(gameObject);
	}
	
	public void IsItDone()
	{
		// The count starts at 1, so with 3 pieces the win fires when two are spent. The check runs
		// inside the loop.
		piecesCompleted = 1;
		for (int i = 0; i < puzzlePieces.Length; ++i)
        {
		if (puzzlePieces[i].imSpent == true)
		{
			Debug.Log("I'm steppin through this stupid thing. " + puzzlePieces[i].ToString());
			piecesCompleted+=1;
		if (piecesCompleted == puzzlePieces.Length)
			{
				whenPuzzleDone.RunAction(gameObject);
				MiniGame_Win();
			}
		}
		Debug.Log (piecesCompleted);
  		}
	}
	#endregion
}
