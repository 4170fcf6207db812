/*
 * Runs a lock mini-game: a big key slides the bottom lock open, and three top locks open only when
 * the handle is turned with the deadbolt at positions 1, 4 and 3, in that order. TurnDeadbolt
 * steps deadboltPosition through 1 to 4. TurnHandle checks the position through CheckLock, which
 * either advances deadboltStage or resets every top lock. CheckWin sets lockPuzzleDone once all
 * four lock flags are true. A win then starts DelayedHandleTurn, which replays the handle before
 * firing the win actions.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class L04_Lock_Puzzle : MiniGame
{
	#region public properties
	
	public ActionOnHelper ActionsOnWin;
	public Talk_Bubble_Sequences endingSequence;

	// parameters
   	public PackedSprite animatedLock;	// Wire up
   	public PackedSprite animatedHandle;	// Wire up
   	public int deadboltPosition;
   	public int deadboltStage;
 	private bool bottomLock_open;
  	private bool topLock_01_open;
   	private bool topLock_02_open;
   	private bool topLock_03_open;
	/// <summary>
	/// Start fills each pair with two targets. Index 0 is the starting spot and index 1 the
	/// slid-open spot, and both add 1000 to y.
	/// </summary>
	private Vector3[] bigKey_pos;
	private Vector3[] bottomLock_pos;
	private Vector3[] topLock_01_pos;
	private Vector3[] topLock_02_pos;
	private Vector3[] topLock_03_pos;
	public GameObject bigKey;
	public GameObject bottomLock;
	public GameObject theLock_01;
	public GameObject theLock_02;
	public GameObject theLock_03;
	private bool lockPuzzleDone;
	public RemoveInventory blowUpKey;
	
	#endregion
	
	#region private methods
	
	/// <summary>
	/// Waits delayTime, turns the handle again, waits delayTime once more, then runs the win
	/// actions and ends the mini-game. With 1.0 this takes two seconds in all.
	/// </summary>
	IEnumerator DelayedHandleTurn(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		animatedHandle.PlayAnim(0);
		
		yield return new WaitForSeconds(delayTime);
		
		ActionsOnWin.RunAction(gameObject);
		MiniGame_Win();
	}								  

	/// <summary>
	/// Sets the bottom flag without calling CheckWin, so it counts toward a win on the next
	/// CheckLock.
	/// </summary>
	void GotBottomLock()
	{
		iTween.MoveTo(bottomLock, iTween.Hash("position", bottomLock_pos[1], "time", 1.0f, "islocal", true, "delay", 1.0f));
		iTween.MoveTo(bigKey, iTween.Hash("position", bigKey_pos[1], "time", 0.75f, "islocal", true));
		bottomLock_open = true;
	}
	
	void TurnHandle()
	{
		if (lockPuzzleDone == false)
		{
		animatedHandle.PlayAnim(0);
		CheckLock();
		}
	}
	
	void TurnDeadbolt()
	{
		// Ignores turns while the deadbolt animation is playing, so the position and the sprite
		// stay in step.
		if (animatedLock.IsAnimating() == false)
		{
		// Position starts at 0. Turns go 0→1, 1→2, 2→3 and 3→4, and at 4 the next turn wraps to 1,
		// each time playing animation position-1.
		if (deadboltPosition < 4)
		{
		deadboltPosition += 1;
		animatedLock.PlayAnim(deadboltPosition-1);
		}
		else
		{
		deadboltPosition = 1;
		animatedLock.PlayAnim(0);
		}
		}
	}
	
	void Start()
	{
		lockPuzzleDone = false;
		bigKey_pos = new Vector3[2];
		bottomLock_pos = new Vector3[2];
		topLock_01_pos = new Vector3[2];
		topLock_02_pos = new Vector3[2];
		topLock_03_pos = new Vector3[2];
		bigKey_pos[0] = new Vector3(bigKey.transform.position.x, bigKey.transform.position.y+1000, bigKey.transform.position.z);
		bottomLock_pos[0] = new Vector3(bottomLock.transform.position.x, bottomLock.transform.position.y+1000, bottomLock.transform.position.z);
		topLock_01_pos[0] = new Vector3(theLock_01.transform.position.x, theLock_01.transform.position.y+1000, theLock_01.transform.position.z);
		topLock_02_pos[0] = new Vector3(theLock_02.transform.position.x, theLock_02.transform.position.y+1000, theLock_02.transform.position.z);
		topLock_03_pos[0] = new Vector3(theLock_03.transform.position.x, theLock_03.transform.position.y+1000, theLock_03.transform.position.z);
		// The open targets shift x left by 631 for the key and by 25 for each lock.
		bigKey_pos[1] = new Vector3(bigKey.transform.position.x-631, bigKey.transform.position.y+1000, bigKey.transform.position.z);
		bottomLock_pos[1] = new Vector3(bottomLock.transform.position.x-25, bottomLock.transform.position.y+1000, bottomLock.transform.position.z);
		topLock_01_pos[1] = new Vector3(theLock_01.transform.position.x-25, theLock_01.transform.position.y+1000, theLock_01.transform.position.z);
		topLock_02_pos[1] = new Vector3(theLock_02.transform.position.x-25, theLock_02.transform.position.y+1000, theLock_02.transform.position.z);
		topLock_03_pos[1] = new Vector3(theLock_03.transform.position.x-25, theLock_03.transform.position.y+1000, theLock_03.transform.position.z);
		deadboltPosition = 0;
		deadboltStage = 1;
		MiniGame_Initialize(gameObject);
	}
	
	#endregion
	
	#region public methods
	public void Skip()
   	{
		// If the bottom lock was never opened and the hall key is still held, the key is removed
		// before winning.
		if ((bottomLock_open == false) && InventoryController.instance.HasInventoryItem(Inventory_Items_t.hall_key))
		{
		blowUpKey.processRemove();
		}
		ActionsOnWin.RunAction(gameObject);
		MiniGame_Win();
   	}
   	
   	public void CheckLock()
	{
		// Checked first, so a bottom lock opened after the third top lock still counts on the next
		// turn. Once the puzzle is done, every branch below is skipped.
		CheckWin();
		// Stage 1 needs position 1, stage 2 needs 4 and stage 3 needs 3. Each match slides one top
		// lock open and moves to the next stage.
		if ((deadboltPosition == 1) && (deadboltStage==1) && (lockPuzzleDone == false))
   		{
   		iTween.MoveTo(theLock_01, iTween.Hash("position", topLock_01_pos[1], "time", 1.0f, "islocal", true));
		topLock_01_open = true;
		deadboltStage = 2;
   		}
   		else if ((deadboltPosition == 4) && (deadboltStage == 2) && (lockPuzzleDone == false))
   	{
   		iTween.MoveTo(theLock_02, iTween.Hash("position", topLock_02_pos[1], "time", 1.0f, "islocal", true));
   		topLock_02_open = true;
   		deadboltStage = 3;
   	}
   		else if ((deadboltPosition == 3) && (deadboltStage == 3) && (lockPuzzleDone == false))
   	{
   		iTween.MoveTo(theLock_03, iTween.Hash("position", topLock_03_pos[1], "time", 1.0f, "islocal", true));
   		topLock_03_open = true;
   		deadboltStage = 4;
   	}
		else if (lockPuzzleDone == false)
   	{
   		// Any other combination resets to stage 1 and returns all three top locks. This includes a
   		// wrong position at any stage, or a turn at stage 4 while the bottom lock is still shut.
   		deadboltStage = 1;
		iTween.MoveTo(theLock_01, topLock_01_pos[0], 1.0f);
		iTween.MoveTo(theLock_02, topLock_02_pos[0], 1.0f);
		iTween.MoveTo(theLock_03, topLock_03_pos[0], 1.0f);
		topLock_01_open = false;
   		topLock_02_open = false;
   		topLock_03_open = false;
   	}
   	// Checked again, so the turn that opens the last lock wins at once.
   	CheckWin();
			if (lockPuzzleDone)
			{
			StartCoroutine(DelayedHandleTurn(1.0f));
	  		}
	}
	
	public void CheckWin()
	{
		if ((bottomLock_open == true) && (topLock_01_open == true) && (topLock_02_open == true) && (topLock_03_open==true))
		{
	  		lockPuzzleDone = true;
		}
	}
	
	#endregion
}
