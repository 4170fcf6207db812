/*
 * Adds one of each listed inventory item, either on request or once per chapter at Start, with the
 * chapter flag SaveID marking that the items were given.
 */
using UnityEngine;

public class GiveInventory : MonoBehaviour
{
	public	Inventory_Items_t[]	itemGive;
	public	bool				GiveOnStart;
	public	string				SaveID;
	
	public void Start()
	{
		if (GiveOnStart)
		{
			if (GameSave.GetChapterInt(SaveID, 0) == 0)
			{
				processGive();
				// The flag is set after giving, so later Starts in the same chapter skip the gift.
				GameSave.SetChapterInt(SaveID, 1);
			}
		}
	}
	
	public void processGive()
	{
		for (int i = 0; i < itemGive.Length; i++)
		{
			InventoryController.instance.AddToInventory(itemGive[i] ,1);
			// Scrolls to inventory slot 0 after each added item.
			InventoryController.instance.ScrollMakeVisible(0);  // or what ever object we are giving them	
		}
	}
}
