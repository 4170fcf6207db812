/*
 * One item of a sequence pickup game. Clicks go to its controller, may add an inventory item, and
 * set a saved found flag that hides the item on the next load.
 */
using System;
using UnityEngine;

public class SequencePickupObject : HotSpot
{
	public SequencePickup theController;
	public GameObject dragObj;
	public GameObject hintObj;
	public bool Multitouch;
	public GameObject MultitouchObj;
	public bool Required;
	public bool Disabled;
    public string objGUID = System.Guid.NewGuid().ToString();
    public Inventory_Items_t InvItem;


	public void Start()
	{
		// A found item returns early, skipping the drag object lookup and the hint setup.
		if (GameSave.GetChapterInt(objGUID + "_found", 0) == 1)
        {
            GetComponent<ShowHide>().Hide(false,true);
            return;
        }
		//set up special cases where we want to Drag an object using dragOBJ
		if (dragObj==null)
		{
			dragObj=GameObject.Find(this.gameObject.name+"_U");
		}
		
		//if there isn't a hint on this object, add a hint
		
		Hint h=this.GetComponent<Hint>();
		if (h==null)
		{
			// The added hint's DisabledWhenHidden holds only this item's ShowHide, so the hint
			// turns off once the item is hidden.
			this.gameObject.AddComponent("Hint");
			this.gameObject.GetComponent<Hint>().SceneItem=scene_item;
			this.gameObject.GetComponent<Hint>().DisabledWhenHidden = new ShowHide[1] {this.gameObject.GetComponent<ShowHide>()};
		}

	}

	override protected bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		theController.Click(this,ref ptr);

        if (InvItem != Inventory_Items_t.NONE)
            InventoryController.instance.AddToInventory(InvItem, 1);
		GameSave.SetChapterInt(objGUID + "_found", 1);
		return true;
    }    
    /// <summary>
    /// Repeats the click override's steps as a public method.
    /// </summary>
    public bool ClickActionSubclass_DB(ref POINTER_INFO ptr)
    {
        theController.Click(this, ref ptr);

        if (InvItem != Inventory_Items_t.NONE)
            InventoryController.instance.AddToInventory(InvItem, 1);
        GameSave.SetChapterInt(objGUID + "_found", 1);
        return true;
	}
}
