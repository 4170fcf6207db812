/*
 * Runs the first gate puzzle. GateControl(1) raises the gate, and GateControl(0) drops it; a
 * second later the clang plays, the objective updates, the gate shakes and the trap text shows.
 * The puzzle is won when five rotating squares all reach step 4, and Skip raises the gate and wins
 * outright.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class L01_Gate_Puzzle : MiniGame {
	
	public ActionOnHelper ActionsOnWin;
	
	public Rotator[] puzzleSquares;
	
	public int[] finalRotations;
	
	public GameObject gate;
	
	public Vector3 gateUp, gateDown;
	
	public Flavor_Text itsATrap;
	
	public ShowHide clang;
	
	public CutScene objective;
	
	public void GateControl(int g)
	{
		// Any value other than 0 or 1 does nothing.
		if (g == 0)
		{
			iTween.MoveTo(gate, iTween.Hash("position", gateDown, "time", 1f, "easetype", "linear"));
			StartCoroutine(JiggleJiggle(1.0f));
		}
		if (g == 1)
		{
			iTween.MoveTo(gate, iTween.Hash("position", gateUp, "time", 1f, "easetype", "linear"));
		}
	}
	
	IEnumerator JiggleJiggle(float d)
	{
		// The one-second wait matches the length of the drop tween.
		yield return new WaitForSeconds (d);
		clang.Show (true, true);
		objective.UpdateObjective (0);
		
		iTween.PunchPosition(gate, new Vector3(0f, 20f, 0f), 0.5f);
		yield return new WaitForSeconds (0.25f);
		itsATrap.FlavorText ();
	}
	
	void Start()
	{
		gateUp = new Vector3(0, 1228.178f, -3f);
		gateDown = new Vector3(0, 0.178f, -3f);
	}
	
	public void StartGame()
	{
		MiniGame_Initialize (this.gameObject);
	}
	
	public void Skip()
	{
		GateControl (1);
		ActionsOnWin.RunAction(this.gameObject, null);
		MiniGame_Win ();
	}
	
	public void CheckWin()
	{
		// puzzleSquares needs at least five entries.
		if (puzzleSquares[0].currentStep == 4 && 
		    puzzleSquares[1].currentStep == 4 &&
		    puzzleSquares[2].currentStep == 4 &&
		    puzzleSquares[3].currentStep == 4 &&
		    puzzleSquares[4].currentStep == 4 )
		{
			ActionsOnWin.RunAction(this.gameObject, null);
			MiniGame_Win ();
		}
	}
}
