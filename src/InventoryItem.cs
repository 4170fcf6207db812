/*
 * Component carrying an item's id, the id it accepts and a result id, plus tests for where a
 * dragged item lands. HitTest scans hotspots under a position, HitTestInv checks the controller's
 * slot positions, and WantsInventory compares an offered id with WantsItem.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	public Inventory_Items_t Item;
	public Inventory_Items_t WantsItem;
	public Inventory_Items_t ResultItem;
	public bool              scaled;
	public GameObject        DragObject;
	public ItemName          Name;
	public int               count = 1;
	
	void Start ()
	{
		
	}
	
	//This function is used to detect if the item being dropped is inside a potential drop area
	public HotSpot HitTest( ref Vector3 pos, HotSpot[] HotSpots )
	{
		HotSpot HS = null;
		
		foreach ( HotSpot h in HotSpots )
		{
			if ( Utils.BoxCollide( h.gameObject, ref pos ) )
			{
				Debug.Log( h.gameObject );
				if ( h.HitTestWantsInventory( Item ) )
				{
					// A spot that wants this item wins at once, ahead of any depth ordering.
					return h;	
				}
				
				// Among overlapping spots that don't want the item, the smallest z is kept; with
				// spots at z 5 then z 2, the z 2 spot is returned.
				if ( HS == null || HS.transform.position.z > h.transform.position.z )
				HS = h;			
			}
		}
		
		return HS;
	} 
	
	public InventoryItem HitTestInv( ref Vector3 pos )
	{
		GameObject[] invPositions = InventoryController.instance.InventoryPositions;
		for ( int i = 0; i < invPositions.Length; i++ )
		{
			if ( Utils.BoxCollide( invPositions[ i ], ref pos ) )
			{
				// Slot positions and Inventory entries are matched by index, so a hit on position
				// i returns entry i's component.
				return InventoryController.instance.Inventory[ i ].InventoryItem;
			}
		}
		return null;
	}
	
	

	public bool WantsInventory( Inventory_Items_t invID )
	{
		Debug.Log( invID + " is checking to see if " + Item + " want this item of " + WantsItem ); 
		if ( WantsItem == invID )
		{
			return true;	
		}
		
		return false;
	}
}

/// <summary>
/// Serializable set of display names, with one string field per language.
/// </summary>
[System.Serializable]
public class ItemName
{
	public string Name;
	public string French;
	public string Italian;
	public string German;
	public string Spanish;
	public string Japanese;	
}
