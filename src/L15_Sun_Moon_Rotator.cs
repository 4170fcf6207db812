/*
 * Wraps a ring-rotation puzzle as a MiniGame. CheckWin or Skip runs the win actions and then marks
 * the game won.
 */
using UnityEngine;

public class L15_Sun_Moon_Rotator : MiniGame {
	
	public ActionOnHelper ActionsOnWin;
	public Rotator[] Circle;
    public int[] finalRotations;
	
	public void StartGame()//Call this from your default play state.
	{
		MiniGame_Initialize(gameObject);
	}
	
	public void Skip()
	{
		ActionsOnWin.RunAction(gameObject);
		MiniGame_Win();
	}
	
	public void CheckWin()
	{
		// Only the first three Circle entries are checked, and each must be at step 6.
		if(Circle[0].currentStep == 6 && Circle[1].currentStep == 6 && Circle[2].currentStep == 6)
		{
			ActionsOnWin.RunAction(gameObject);
			MiniGame_Win();
		}
	}
}
