/*
 * Takes a list of items out of the inventory and later puts them back. RemoveItems removes each
 * held item and saves a flag under its enum name. AddItems re-adds each flagged item, but holds
 * back inv_pen once "alreadySigned" is set. These methods never clear the flags.
 */
using UnityEngine;

public class L06_Remove_Inv : MonoBehaviour {
	public Inventory_Items_t[] itemsToRemove;
	public void RemoveItems()
	{
		foreach (Inventory_Items_t item in itemsToRemove)
        {
		if(InventoryController.instance.HasInventoryItem(item))
			{
			InventoryController.instance.RemoveFromInventory(item, false);
			GameSave.SetChapterInt(item.ToString(), 1);
			}
  		}
	}
	
	public void AddItems()
	{
		foreach (Inventory_Items_t item in itemsToRemove)
		{
		if (GameSave.GetChapterInt(item.ToString(), 0) == 1)
		{
		if (item.ToString() == "inv_pen")
		{
			if (GameSave.GetChapterInt("alreadySigned", -1) == -1)
			{
				Debug.Log("you can have your stupid " + item + " to sign things with");
				InventoryController.instance.AddToInventory(item, 1);
				InventoryController.instance.ScrollMakeVisible(0);
			}
		}
		else
		{
			Debug.Log(item);
			InventoryController.instance.AddToInventory(item, 1);
			InventoryController.instance.ScrollMakeVisible(0);
		}
		}
		}
	}
}
