/*
 * Runs a colour-mixing mini-game. Placing or returning bottles changes the red, blue and green
 * pool levels, the pools rescale to match, and the whole puzzle tilts by the green level minus the
 * red level. Red and green add each bottle's percent, while blue holds one bottle at a time and
 * gives the previous one back. CheckWin wins when all three levels equal 0.6. A win or Skip saves
 * the "DontDoThat" flag, so Start stops handing bottles back.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class L06_Mixer_Puzzle : MiniGame {
	#region public properties
	public SequencePickup bottlePickup;
		
	public GameObject redPool;
	public float redPoolScale;
	public GameObject bluePool;
	public float bluePoolScale;
	public GameObject greenPool;
	public float greenPoolScale;

	public float additionalScale;
	public float[] redBottlePercent;
	public float[] blueBottlePercent;
	public float[] greenBottlePercent;
	public float greenTilt;
	public float redTilt;

	public float totalTilt;
	public GameObject entirePuzzle;
	
	public ShowHide[] redBottle;
	public ShowHide[] blueBottle;
	public ShowHide[] greenBottle;
	public GiveInventory[] redBottlesGive;
	public GiveInventory[] blueBottlesGive;
	public GiveInventory[] greenBottlesGive;
	public int previousBlueBottle;
	
	public ActionOnHelper ActionsOnWin;
	public RemoveInventory[] removeSingleBottles;
	
	public Inventory_Items_t[] invBottles;
	#endregion
	
	#region private methods
	
	void StartMinigame()
	{
		MiniGame_Initialize(gameObject);
	}
	
	void Start ()
	{
		redPoolScale = 0;
		bluePoolScale = 0;
		greenPoolScale = 0;
		// While that flag is unset, each listed bottle the player lacks is added back, but only
		// once bottlePickup reports GameWon.
		if (GameSave.GetChapterInt("DontDoThat", -1) == -1)
		{
		for (int i = 0; i < invBottles.Length; ++i)
        {
		if(InventoryController.instance.HasInventoryItem(invBottles[i]) == false && bottlePickup.GameWon)
			{
				InventoryController.instance.AddToInventory(invBottles[i],1);
			}
  		}
  		}
		
		for (int i=0; i < redBottle.Length; ++i)
		{
		redBottle[i].Hide(true,true);
		}
		
		for (int j=0; j < blueBottle.Length; ++j)
		{
		blueBottle[j].Hide(true,true);
		}
				
		for (int k=0; k < greenBottle.Length; ++k)
		{
		greenBottle[k].Hide(true,true);
		}
		
		// Pools start at zero scale. After any bottle change, UpdateSections sets them to at least
		// 0.15.
		redPool.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		bluePool.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		greenPool.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
	}

	#endregion
	
	#region public methods
	
	public void Skip()
   	{
		GameSave.SetChapterInt("DontDoThat", 1);
		removeSingleBottles[4].processRemove();
		ActionsOnWin.RunAction(gameObject);
		MiniGame_Win();
   	}
	
	public void YouWon()
	{
		GameSave.SetChapterInt("DontDoThat", 1);
		StartCoroutine(SlowDown(0.2f));
	}
	
	IEnumerator SlowDown(float d)
	{
		// Removes the item held by the fifth RemoveInventory, waits half a second, then runs the
		// win actions.
		removeSingleBottles[4].processRemove();
		yield return new WaitForSeconds(0.5f);
		ActionsOnWin.RunAction(gameObject);
		MiniGame_Win();
	}
	
	public void AddRedBottle(int b)
	{
		redBottle[b].Show(true,true);
		redPoolScale += redBottlePercent[b];
		StartCoroutine(UpdateSections(0.0f));
		GameSave.SetChapterFloat("redPoolScale", redBottlePercent[b]);
		StartCoroutine(UpdateSections(0.0f));
		CheckWin();
	}
	
	public void AddBlueBottle(int b)
	{
		for (int j=0; j < blueBottle.Length; ++j)
		{
		blueBottle[j].Hide(true,true);
		}
		
		// Only one blue bottle sits in the mixer. The saved flag means one is already placed, so
		// that bottle is given back before the new one replaces it.
		if (GameSave.GetChapterInt("grabbedOneBlueBottle", 0) == 1)
		{
		blueBottlesGive[previousBlueBottle].processGive();
		}
		
		blueBottle[b].Show(true,true);
		// Assigned, not added as red and green are.
		bluePoolScale = blueBottlePercent[b];
		previousBlueBottle = b;
		GameSave.SetChapterInt("grabbedOneBlueBottle", 1);
		GameSave.SetChapterInt("previousBlueBottle", b);
		StartCoroutine(UpdateSections(0.0f));
		GameSave.SetChapterFloat("bluePoolScale", blueBottlePercent[b]);
		StartCoroutine(UpdateSections(0.0f));
		CheckWin();
	}
	
	public void AddGreenBottle(int b)
	{
		greenBottle[b].Show(true,true);
		greenPoolScale += greenBottlePercent[b];
		StartCoroutine(UpdateSections(0.0f));
		GameSave.SetChapterFloat("greenPoolScale", greenBottlePercent[b]);
		StartCoroutine(UpdateSections(0.0f));
		CheckWin();
	}
	
	public void ReturnRedBottle(int b)
	{
		redBottle[b].Hide(true,true);
		redPoolScale -= redBottlePercent[b];
		StartCoroutine(UpdateSections(0.0f));
		GameSave.SetChapterFloat("redPoolScale", redBottlePercent[b]);
		StartCoroutine(UpdateSections(0.0f));
		// The returned bottle goes back to the inventory through its matching GiveInventory.
		redBottlesGive[b].processGive();
		CheckWin();
	}
	
	public void ReturnBlueBottle(int b)
	{
		blueBottle[b].Hide(true,true);
		bluePoolScale -= blueBottlePercent[b];
		StartCoroutine(UpdateSections(0.0f));
		GameSave.SetChapterFloat("bluePoolScale", blueBottlePercent[b]);
		StartCoroutine(UpdateSections(0.0f));
		blueBottlesGive[b].processGive();
		// Clears the blue flag, so the next AddBlueBottle gives nothing back.
		GameSave.SetChapterInt("grabbedOneBlueBottle", 0);
		CheckWin();
	}
	
	public void ReturnGreenBottle(int b)
	{
		greenBottle[b].Hide(true,true);
		greenPoolScale -= greenBottlePercent[b];
		StartCoroutine(UpdateSections(0.0f));
		GameSave.SetChapterFloat("greenPoolScale", greenBottlePercent[b]);
		StartCoroutine(UpdateSections(0.0f));
		greenBottlesGive[b].processGive();
		CheckWin();
	}
	
	IEnumerator UpdateSections(float d)
	{
		yield return new WaitForSeconds (d);
		// Maps a level to a scale of level*0.85+0.15 on x and y, so 0 gives 0.15 and 0.6 gives
		// 0.66. Z stays at 0.1, and the tween takes 0.25 seconds.
		iTween.ScaleTo(redPool, new Vector3(redPoolScale*0.85f+0.15f,redPoolScale*0.85f+0.15f,0.1f), 0.25f);
		iTween.ScaleTo(bluePool, new Vector3(bluePoolScale*0.85f+0.15f,bluePoolScale*0.85f+0.15f,0.1f), 0.25f);
		iTween.ScaleTo(greenPool, new Vector3(greenPoolScale*0.85f+0.15f,greenPoolScale*0.85f+0.15f,0.1f), 0.25f);
	}
	
	void CheckWin()
	{
		// All three pools must reach a level of exactly 0.6.
		if (redPoolScale == 0.6f && bluePoolScale == 0.6f && greenPoolScale == 0.6f)
		{
			Debug.Log("you won?");
			YouWon();
		}
	}
	
	void Update ()
	{
		// Green tilts one way and red the other, at 100 per unit of level. Equal levels, e.g. 0.6
		// and 0.6, give 60 - 60 = 0 tilt, and RotateUpdate eases toward that angle every frame.
		greenTilt = (greenPoolScale * 100);
		redTilt = (redPoolScale * -1 * 100);
		totalTilt = (greenTilt + redTilt);
		iTween.RotateUpdate(entirePuzzle, new Vector3(0.0f,0.0f,totalTilt), 1.0f);
	}
	#endregion
}
