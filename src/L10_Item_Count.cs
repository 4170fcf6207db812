/*
 * Counts the mismatches the player has found, saves the count as the chapter value "compareItems",
 * and shows "n of total" in the inventory's objective text. The text is cleared once every
 * mismatch is found. Start restores the count and starts two coroutines that each act 0.25 s
 * later: one shows an extra object and rewrites the count text, and the other clears the text when
 * the count is complete.
 */
using UnityEngine;
using System.Collections;

public class L10_Item_Count : MonoBehaviour 
{
	public int itemsFound;
	public int totalItems;
	
	public ShowHide showThisStupidThingToo;
	
	public bool unlessThisThingIsFalse;
	
	IEnumerator AnnoyingBadHacks(float d)
	{
		yield return new WaitForSeconds(d);
		
		showThisStupidThingToo.Show(true, true);
		
		InventoryController.instance.ObjectiveText.Text = itemsFound + " of " + totalItems + " mismatches are found";
	}
	
	IEnumerator IHateYouGame(float d)
	{
		yield return new WaitForSeconds(d);
		
		if(itemsFound == totalItems)
		{
			InventoryController.instance.ObjectiveText.Text = string.Empty;
		}
	}
	
	void Start()
	{
		StartCoroutine(AnnoyingBadHacks(0.25f));
		InventoryController.instance.ObjectiveText.Text = itemsFound + " of " + totalItems + " mismatches are found";
		
		
		// The default of -1 tells a value that was never saved apart from a saved 0, and the
		// never-saved case starts at zero.
		if(GameSave.GetChapterInt("compareItems", -1) == -1)
		{
			itemsFound = 0;
			InventoryController.instance.ObjectiveText.Text = itemsFound + " of " + totalItems + " mismatches are found";
		}
		else
		{
			itemsFound = GameSave.GetChapterInt("compareItems", 0);
		}
		
		// Example: with totalItems 5, a saved 3 shows "3 of 5", while a saved 0 or 5 clears the
		// text. The delayed coroutine started above still rewrites the count text after 0.25 s.
		if(GameSave.GetChapterInt("compareItems", 0) < totalItems && GameSave.GetChapterInt("compareItems", 0) > 0)
		{
			InventoryController.instance.ObjectiveText.Text = itemsFound + " of " + totalItems + " mismatches are found";
		}
		else
		{
			InventoryController.instance.ObjectiveText.Text = string.Empty;	
		}
		
		
		StartCoroutine(IHateYouGame(0.25f));
	}
	
	public void ChangeItemsRemaining()
	{
		// Caps the count at totalItems, so extra calls neither raise it nor save it again.
		if(itemsFound < totalItems)
		{
			itemsFound = itemsFound + 1;
		
			GameSave.SetChapterInt("compareItems", itemsFound);
			
			InventoryController.instance.ObjectiveText.Text = itemsFound + " of " + totalItems + " mismatches are found";
		}
		
		if(itemsFound == totalItems)
		{
			InventoryController.instance.ObjectiveText.Text = string.Empty;	
		}
	}
}
