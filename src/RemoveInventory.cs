/*
 * Component that asks the shared inventory controller to remove each listed item in turn.
 */
using UnityEngine;

public class RemoveInventory : MonoBehaviour
{
	public Inventory_Items_t[] itemTake;
	
	public void processRemove()
	{
		for ( int i = 0; i < itemTake.Length; i++ )
		{
			InventoryController.instance.RemoveFromInventory( itemTake[ i ], false );	
		}
	}	
}
