/*
 * Runs an eight-stroke tracing puzzle in which each stroke has its own set of node objects and a
 * counter that starts at that set's size. Some other caller reports each node reached through
 * UpdateNodeCount(step) and then asks CheckNodeCount to judge the current stroke. A stroke whose
 * counter is at zero advances the puzzle, and any other count resets that stroke for another try.
 * Finishing the eighth stroke, or calling Skip, saves the "alreadySigned" flag, bumps the saved
 * "sig" counter, re-enables camera controls and runs the win actions. Start restores the saved
 * state and always reopens the puzzle at stroke 1.
 */
using UnityEngine;

public class L06_Signature : MiniGame 
{
	public ShowHide mainPuzzleWindow;
	
	public ShowHide sigHotSpot;
	
	public CanvasTextureScript[] redLetters;
	
	public ShowHide[] smallLetters;
	
	/// <summary>
	/// One-based stroke number from 1 to 8, while puzzleSteps, smallLetters and redLetters use
	/// index currentPuzzleStep - 1.
	/// </summary>
	public int currentPuzzleStep;
	public ShowHide[] puzzleSteps;
	
	/// <summary>
	/// Nodes of stroke 1 still unreached; Start and each failed check set it back to
	/// nodesStep1.Length, and counters 2 to 8 below work the same way.
	/// </summary>
	public int nodeCount1;
	public ShowHide[] nodesStep1;
	
	public int nodeCount2;
	public ShowHide[] nodesStep2;	
	
	public int nodeCount3;
	public ShowHide[] nodesStep3;
	
	public int nodeCount4;
	public ShowHide[] nodesStep4;
	
	public int nodeCount5;
	public ShowHide[] nodesStep5;
	
	public int nodeCount6;
	public ShowHide[] nodesStep6;	
	
	public int nodeCount7;
	public ShowHide[] nodesStep7;
	
	public int nodeCount8;
	public ShowHide[] nodesStep8;
	
	public ActionOnHelper ActionsOnWin;
	
	/// <summary>
	/// Mirrors the chapter value "sig", read in Start and written back on each PuzzleCompletion.
	/// </summary>
	public int itemsCompleted;
	
	public ShowHide penKiller;
	
	public void PuzzleCompletion()
	{
		// Adds one per completion and saves it at once, so the count survives a scene reload.
		itemsCompleted = itemsCompleted + 1;
		
		GameSave.SetChapterInt("sig", itemsCompleted);
		
		if(itemsCompleted == 3)
		{
		}
	}

	//these next two functions should be paired together for cleanliness sake, but it's a little late for that
	
	public void Skip()
	{
		// Does the same end-of-puzzle work as the final branch of CheckNodeCount, and also reveals
		// every small letter, because the strokes that would have shown them were never drawn.
		penKiller.Show(true, true);
		
		GameSave.SetChapterInt("alreadySigned", 1);

		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = false;
		
		ActionsOnWin.RunAction(this.gameObject, null);
		
		for(int i = 0; i < smallLetters.Length; i++)
		{
			smallLetters[i].Show(true, true);
		}
		
		mainPuzzleWindow.Hide(true, true);
		
		PuzzleCompletion();
	
		MiniGame_Win();
	}
	
	public void YouWon()
	{
		penKiller.Show(true, true);
		// Gives control back to the camera, which StartGame disabled while the puzzle was open.
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = false;
		
		ActionsOnWin.RunAction(this.gameObject, null);
		
		MiniGame_Win();
	}

	public void StartGame()
	{
		// Camera controls stay off until YouWon or Skip turns them back on.
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;

		MiniGame_Initialize(this.gameObject);
	}

	void Start()
	{
		itemsCompleted = GameSave.GetChapterInt("sig", 0);
		
		// A signature finished in an earlier session reappears as all small letters, but the code
		// below still resets the puzzle itself to stroke 1.
		if(GameSave.GetChapterInt("alreadySigned", 0) == 1)
		{
			for(int i = 0; i < smallLetters.Length; i++)
			{
				smallLetters[i].Show(true, true);
			}
		}
		
		// Each counter starts full, for example 6 when nodesStep3 holds six nodes.
		nodeCount1 = nodesStep1.Length;
		nodeCount2 = nodesStep2.Length;
		nodeCount3 = nodesStep3.Length;
		nodeCount4 = nodesStep4.Length;
		nodeCount5 = nodesStep5.Length;
		nodeCount6 = nodesStep6.Length;
		nodeCount7 = nodesStep7.Length;
		nodeCount8 = nodesStep8.Length;
		
		currentPuzzleStep = 1;
		
		// Only the first stroke's object stays visible and every later one is hidden, which
		// matches currentPuzzleStep = 1.
		puzzleSteps[0].Show(true, true);
		
		for(int i = 1; i < puzzleSteps.Length; i++)
		{
			puzzleSteps[i].Hide(true, true);
		}
	}
	
	public void UpdateNodeCount(int step)
	{
		Debug.Log("mode count 1 is " + nodeCount1);
		Debug.Log("mode count 2 is " + nodeCount2);
		Debug.Log("mode count 3 is " + nodeCount3);
		Debug.Log("mode count 4 is " + nodeCount4);
		Debug.Log("mode count 5 is " + nodeCount5);
		Debug.Log("mode count 6 is " + nodeCount6);
		Debug.Log("mode count 7 is " + nodeCount7);
		Debug.Log("mode count 8 is " + nodeCount8);
		
		// A step outside 1 to 8 changes no counter. Extra calls can push a counter below zero, and
		// CheckNodeCount treats that as unfinished.
		if(step == 1)
		{
			nodeCount1--;
		}
		if(step == 2)
		{
			nodeCount2--;
		}
		if(step == 3)
		{
			nodeCount3--;
		}
		if(step == 4)
		{
			nodeCount4--;
		}
		if(step == 5)
		{
			nodeCount5--;
		}
		if(step == 6)
		{
			nodeCount6--;
		}
		if(step == 7)
		{
			nodeCount7--;
		}
		if(step == 8)
		{
			nodeCount8--;
		}
	}
	
	/// <summary>
	/// Only the current stroke is checked, so a finished stroke does not run the next stroke's
	/// check (and its reset) in the same call.
	/// </summary>
	public void CheckNodeCount()
	{
		
		Debug.Log("Resetting current puzzle step...or trying to at least");
		
		Debug.Log("the current puzzle step is " + currentPuzzleStep);
		
		// Example: with four nodes in stroke 1, four UpdateNodeCount(1) calls bring nodeCount1 to
		// 0, so this check moves to stroke 2, swaps puzzleSteps[0] for [1] and shows
		// smallLetters[0].
		if(currentPuzzleStep == 1)
		{
			Debug.Log(nodeCount1 + " nodes remaining");
			
			if(nodeCount1 == 0)
			{
				currentPuzzleStep = 2;
				
				puzzleSteps[0].Hide(true, true);
				puzzleSteps[1].Show(true, true);
				smallLetters[0].Show(true, true);
			}
			else
			{
				// The stroke was left unfinished, so the counter is refilled and all its nodes are
				// shown again, letting the player redraw it from scratch.
				redLetters[0].FallingBack();
				nodeCount1 = nodesStep1.Length;
				for(int i = 0; i < nodesStep1.Length; i++)
					nodesStep1[i].Show(true, true);
			}
		}
		
		else if(currentPuzzleStep == 2)
		{
			if(nodeCount2 == 0)
			{
				currentPuzzleStep = 3;
				
				puzzleSteps[1].Hide(true, true);
				puzzleSteps[2].Show(true, true);
				smallLetters[1].Show(true, true);
			}
			else
			{
				redLetters[1].FallingBack();
				nodeCount2 = nodesStep2.Length;
				for(int i = 0; i < nodesStep2.Length; i++)
					nodesStep2[i].Show(true, true);
			}
		}

		else if(currentPuzzleStep == 3)
		{
			if(nodeCount3 == 0)
			{
				currentPuzzleStep = 4;
				
				puzzleSteps[2].Hide(true, true);
				puzzleSteps[3].Show(true, true);
				smallLetters[2].Show(true, true);
			}
			else
			{
				redLetters[2].FallingBack();
				nodeCount3 = nodesStep3.Length;
				for(int i = 0; i < nodesStep3.Length; i++)
					nodesStep3[i].Show(true, true);
			}
		}

		else if(currentPuzzleStep == 4)
		{
			if(nodeCount4 == 0)
			{
				currentPuzzleStep = 5;
				
				puzzleSteps[3].Hide(true, true);
				puzzleSteps[4].Show(true, true);
				smallLetters[3].Show(true, true);
			}
			else
			{
				redLetters[3].FallingBack();
				nodeCount4 = nodesStep4.Length;
				for(int i = 0; i < nodesStep4.Length; i++)
					nodesStep4[i].Show(true, true);
			}
		}

		else if(currentPuzzleStep == 5)
		{
			if(nodeCount5 == 0)
			{
				currentPuzzleStep = 6;
				
				puzzleSteps[4].Hide(true, true);
				puzzleSteps[5].Show(true, true);
				smallLetters[4].Show(true, true);
			}
			else
			{
				redLetters[4].FallingBack();
				nodeCount5 = nodesStep5.Length;
				for(int i = 0; i < nodesStep5.Length; i++)
					nodesStep5[i].Show(true, true);
			}
		}

		else if(currentPuzzleStep == 6)
		{
			if(nodeCount6 == 0)
			{
				currentPuzzleStep = 7;
				
				puzzleSteps[5].Hide(true, true);
				puzzleSteps[6].Show(true, true);
				smallLetters[5].Show(true, true);
			}
			else
			{
				redLetters[5].FallingBack();
				nodeCount6 = nodesStep6.Length;
				for(int i = 0; i < nodesStep6.Length; i++)
					nodesStep6[i].Show(true, true);
			}
		}

		else if(currentPuzzleStep == 7)
		{
			if(nodeCount7 == 0)
			{
				currentPuzzleStep = 8;
				
				puzzleSteps[6].Hide(true, true);
				puzzleSteps[7].Show(true, true);
				smallLetters[6].Show(true, true);
			}
			else
			{
				redLetters[6].FallingBack();
				nodeCount7 = nodesStep7.Length;
				for(int i = 0; i < nodesStep7.Length; i++)
					nodesStep7[i].Show(true, true);
			}
		}
		
		else if(currentPuzzleStep == 8)
		{
			// The last stroke has no puzzleSteps[8] to show, so finishing it closes the window and
			// the hotspot instead.
			if(nodeCount8 == 0)
			{
				Debug.Log("YOU WON YAY!@!#!@#!~@!@#!@$!@$@#!%lkjsdflkn");
				
				smallLetters[7].Show(true, true);
				
				mainPuzzleWindow.Hide(true, true);
				
				sigHotSpot.Hide(true, true);
				
				// The flag is saved before YouWon runs, so a reload during the win actions still
				// shows the signature as done.
				GameSave.SetChapterInt("alreadySigned", 1);
				
				PuzzleCompletion();
				
				YouWon();
			}
			else
			{
				redLetters[7].FallingBack();
				nodeCount8 = nodesStep8.Length;
				for(int i = 0; i < nodesStep8.Length; i++)
					nodesStep8[i].Show(true, true);
			}
			
		}
		
	}//end CheckNodeCount
	
}
