using System;using UnityEngine;

// If you drop inventory on an item and it wants it...
public class HotSpotInvDrop : HotSpot
{	
	// Keep the dropped item
	public bool bConsumeInv;
	
	// Initalize a single drop target (extend to array as needed)
	public AcceptInventoryData[] Inventory = new AcceptInventoryData[1];				
	
	// Use this for initialization
	void Start () 
	{		
		// Set here because drop hotspots show popups on drop, not on click.
		invDropType = true;
	}	
	
	// Can this state machine component accept this item
	public override bool HitTestWantsInventory( Inventory_Items_t item)
	{		
		return FindValidInventoryItem(item).validInventory != null;						
	}
	
	protected PreconditionAID FindValidInventoryItem(Inventory_Items_t item)
	{
		Precondition prec = null;		
		PreconditionAID returnPrecAID   = new PreconditionAID();
		
		// Search the array til we find an Inventory property definition that references the Item param		
		// Check its Condition helper to confirm we can currently accept the drop
		foreach (AcceptInventoryData iter in Inventory)
		{							
			// The first entry matching the item whose conditions pass is used, so entry order
			// decides between duplicates.
			if (iter.Item == item && iter.WantsInventoryWhen.CheckConditions(ref prec))
			{									
				returnPrecAID.validInventory = iter;
				return returnPrecAID;
			}
			else
			{
				// Keeps the last failed precondition of an entry for this item to explain a
				// refusal; a later failure overwrites an earlier one.
				if (iter.Item == item && prec != null)
				{
					returnPrecAID.prec = prec;
					returnPrecAID.precInventory = iter;
				}
			}
		}		
		
		// It's a no-go
		return returnPrecAID;
	}
	
	// Accept the dropped item	
	// Ultimately returns the count of items consumed. 1 for success, 0 for fail
	public override int OnDropInventoryItem(Inventory_Items_t item)
	{	
		//FindValidInventoryItem is redundant, but we need all items in array that   
		//use the dropped inventory item. FindValidInventory will only return one.
		PreconditionAID returnPreconAID = FindValidInventoryItem(item);
		if (returnPreconAID.validInventory != null)
		{
			//this offsetHotSpotPos is used only to center popups on dropped items.
			offsetHotSpotPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 200);
			
			AcceptInventoryData validInventory = returnPreconAID.validInventory;
			
			Debug.Log("Show inventory drop strings " + this.gameObject.name + " " + scene_item);
			ChapterData.instance.ShowLook1String(TextBox, scene_item);
			
			PopUps(offsetHotSpotPos);						
			validInventory.InvDropAction.RunAction(this.gameObject, TextBox);
			
			// Returns how many items the conditions count, at least 1; with bConsumeInv set it
			// returns 0.
			int iCount = validInventory.WantsInventoryWhen.CountInventory(item);						
			if (iCount == 0) iCount = 1;
			if (bConsumeInv) iCount = 0;
			
			return iCount;
		}
		else 
		{
			//ShowString may "work" even if the passed Precondition is wrong; it will play no messages then.
			if (returnPreconAID.prec == null || returnPreconAID.precInventory.WantsInventoryWhen.ShowString(TextBox, returnPreconAID.prec, scene_item, item) == false)
	 		{
				ChapterData.instance.ShowNegativeString(TextBox);
			}

			return 0;
		}
	}	
}
