/*
 * Runs an eight-digit combination lock. individualSlots holds one digit from 0 to 9 per slot, and
 * numbers is a flat list of digit sprites where index slot * 10 + digit is the sprite for that
 * digit in that slot. Increase and Decrease wrap the digit, swap the visible sprite, lock input
 * through TesterProofing, and then compare all eight digits with solution, calling
 * CongratsYoureDone on a match.
 */
using UnityEngine;
using System.Collections;

public class L07_Safe_Puzzle : MiniGame 
{
	public int[] solution;
	public int[] combination;
	public int[] individualSlots;

	public ShowHide[] numbers;
	public ShowHide[] allButtons;
	
	public ShowHide[] safeDone;

	public ShowHide safeOpen;

	public bool canTakeInput = true;
	
	/// <summary>
	/// Hides every button for d seconds and then shows them again and reopens input, spacing out
	/// presses.
	/// </summary>
	IEnumerator TesterProofing(float d)
	{
		for(int i = 0; i < allButtons.Length; i++)
		{
			allButtons[i].Hide(true, true);
		}
		
		yield return new WaitForSeconds(d);
		
		for(int i = 0; i < allButtons.Length; i++)
		{
			allButtons[i].Show(true, true);
		}
		
		canTakeInput = true;
	}
	
	void StartSafePuzzle()
	{
		MiniGame_Initialize(this.gameObject);
		
		individualSlots = new int[8];
		
		for(int i = 0; i < allButtons.Length; i++)
		{
			allButtons[i].Show(true, true);
		}
		
		for(int i = 0; i < individualSlots.Length; i++)
		{
			individualSlots[i] = 0;
		}
		
		for(int i = 0; i < numbers.Length; i++)
		{
			numbers[i].Hide(true, true);
		}
		
		for(int i = 0; i < individualSlots.Length; i++)
		{
			// Shows digit 0 in each slot: slot 0 uses index 0, slot 3 uses index 30, and slot 7
			// uses index 70.
			numbers[Mathf.Clamp(i * 10, 0, 79)].Show(true, true);
		}
	}
	
	public void Skip()
	{
		CongratsYoureDone();
	}

	void Increase(int slot)
	{
		if(canTakeInput == true)
		{
			canTakeInput = false;
		
			// Example: slot 2 at 9 hides sprite 29, wraps to 0 and shows sprite 20.
			numbers[(slot * 10) + individualSlots[slot]].Hide(true, true);
			individualSlots[slot]++;
			
			if(individualSlots[slot] > 9)
			{
				individualSlots[slot] = 0;
			}
			
			numbers[(slot * 10) + individualSlots[slot]].Show(true, true);
			
			StartCoroutine(TesterProofing(0.1f));
		}
		
		// This comparison runs even when input is locked, so a press during the lock can still
		// confirm a combination that was already set.
		if(individualSlots[0] == solution[0] &&
			individualSlots[1] == solution[1] &&
			individualSlots[2] == solution[2] &&
			individualSlots[3] == solution[3] &&
			individualSlots[4] == solution[4] &&
			individualSlots[5] == solution[5] &&
			individualSlots[6] == solution[6] &&
			individualSlots[7] == solution[7])
		{
			CongratsYoureDone();
		}
	}
	
	void Decrease(int slot)
	{
		
		if(canTakeInput == true)
		{
			canTakeInput = false;
		
			numbers[(slot * 10) + individualSlots[slot]].Hide(true, true);
			individualSlots[slot]--;
			
			if(individualSlots[slot] < 0)
			{
				individualSlots[slot] = 9;
			}
			
			numbers[(slot * 10) + individualSlots[slot]].Show(true, true);
			
			// Decreasing locks input for 0.25 s, while increasing locks it for 0.1 s.
			StartCoroutine(TesterProofing(0.25f));
		}
		
		if(individualSlots[0] == solution[0] &&
			individualSlots[1] == solution[1] &&
			individualSlots[2] == solution[2] &&
			individualSlots[3] == solution[3] &&
			individualSlots[4] == solution[4] &&
			individualSlots[5] == solution[5] &&
			individualSlots[6] == solution[6] &&
			individualSlots[7] == solution[7])
		{
			CongratsYoureDone();
		}
		
	}
	
	void CongratsYoureDone()
	{
		MiniGame_Win();
		
		safeDone[0].Hide(true, true);
		safeDone[1].Hide(true, true);
		safeDone[2].Hide(true, true);
		
		safeOpen.Show(true, true);
	}
	
	
}
