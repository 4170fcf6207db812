/*
 * Scene slot that holds one dropped inventory item, showing a draggable copy of it and,
 * optionally, a separate display object. Accepting a valid drop returns any held item to the
 * inventory, builds the copy through LoadInvItem and saves the item id under objGUID, so that
 * Initialize can rebuild it. Depending on siType, a tap sends the held item back and a drag starts
 * the copy's Dragger. The Dragger then reports back to OnDraggerDrop or OnDraggerMissDrop, which
 * hand the item to another slot or just end the drag. While a drag is in progress, bDragging
 * blocks new drags and tap-backs.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Links an inventory item to a scene object that is cloned as its display when that item is placed
/// in the slot.
/// </summary>
[Serializable]
public class ScreenInventoryProxy
{
    public GameObject     SceneGameObject;
    public Inventory_Items_t   Inventory;
}

public class SceneInventoryHotSpot :  HotSpotInvDrop
{
    /// <summary>
    /// Gestures the held item answers to: None ignores all input, Dragger drags on any event,
    /// TapBackToInventory returns the item on a tap, and TapBackAndDragger does both but needs a
    /// sustained drag.
    /// </summary>
    public enum TYPE
    {
        None,
        Dragger,
        TapBackToInventory,
        TapBackAndDragger
    }

    public TYPE siType = TYPE.Dragger;
    public ScreenInventoryProxy[] Displays;
    
    public GameObject cloneObj;                                 // game object that was cloned from the InventoryScreen
    public GameObject cloneDisplayObj;                          // Display object that is created by the dragging item (ex: shoe print)
    /// <summary>
    /// NONE means the slot is empty.
    /// </summary>
    public Inventory_Items_t CurrentItem = Inventory_Items_t.NONE;
    /// <summary>
    /// Key prefix for this slot's chapter save entries: the bare key holds the item id and the
    /// "disabled" suffix holds the disabled flag.
    /// </summary>
    public string objGUID = System.Guid.NewGuid().ToString();
    public ConditionalStringAction[] DropStrings;
    public bool Disabled = false;
    public bool bOffsetHide = false;
    /// <summary>
    /// Counts DRAG events that arrive less than 0.25 s apart. Any other event, or a longer gap,
    /// resets it to 0.
    /// </summary>
    private int nDragEvents = 0;
    private float lastDragTime = 0f;
    /// <summary>
    /// Set when a drag starts and cleared only by OnDraggerDrop or OnDraggerMissDrop.
    /// </summary>
    private bool bDragging;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Does nothing without a GameSave instance, which leaves the inspector values in place. A
    /// saved item value of 0 means nothing is rebuilt.
    /// </summary>
    protected void Initialize()
    {
        if (GameSave.instance != null)
        {
            int nItem = GameSave.GetChapterInt(objGUID, 0);
            if (nItem != 0)
                LoadInvItem((Inventory_Items_t)nItem);

            // The inspector value of Disabled is the default, so a slot disabled in the editor
            // stays disabled unless a saved 0 says otherwise.
            int nDisabled = GameSave.GetChapterInt(objGUID + "disabled", Disabled ? 1 : 0);
            if (nDisabled != 0)
                Disabled = true;
            else
                Disabled = false;
        }
    }

    /// <summary>
    /// Persists the flag, so later Initialize calls keep the slot ignoring input.
    /// </summary>
    public void Disable()
    {
        Disabled = true;
        GameSave.SetChapterInt(objGUID + "disabled", 1);
    }

    /// <summary>
    /// True while an item rests in the slot, false during a drag.
    /// </summary>
    public bool ShowingInventory
    {
        get { return CurrentItem != Inventory_Items_t.NONE && bDragging == false; }
    }

    public GameObject DisplayObject
    {
        get { return cloneDisplayObj; }
    }

    public Inventory_Items_t CurrentInventory
    {
        get { return CurrentItem; }
    }

    /// <summary>
    /// Lets other objects push pointer events into this slot's click handling. The result is
    /// discarded.
    /// </summary>
    public virtual void MouseForwarding(ref POINTER_INFO ptr)
    {
        ClickActionSubclass(ref ptr);
    }

    /// <summary>
    /// Disabled slots, TYPE.None and touches rejected by Utils.GoodTouch return true at once.
    /// Otherwise the result is true only when a drag starts or the item is sent back.
    /// </summary>
    protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
    {
        // ignore this click
        if (siType == TYPE.None || Disabled)
            return true;

        if (!Utils.GoodTouch(ref ptr))
            return true;

        bool handleEvent    = false;

        if (cloneObj != null)
        {
            bool setupDrag = false;
            bool setupTapBackToInventory = false;

            // lastDragTime is updated only after this test, so each drag is compared with the one
            // before it. Example: DRAGs at 5.0, 5.1, 5.2 and 5.3 s after a pause give counts 0, 1,
            // 2 and 3, and only the fourth passes the nDragEvents > 2 test.
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && lastDragTime + 0.25f > Time.time)
                ++nDragEvents;
            else
                nDragEvents = 0;

            // Dragger starts a drag on any event type, including a tap or a press.
            if (siType == TYPE.Dragger)
                setupDrag = true;
            else if (siType == TYPE.TapBackToInventory && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                setupTapBackToInventory = true;
            else if (siType == TYPE.TapBackAndDragger && ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && nDragEvents > 2)
                setupDrag = true;
            else if (siType == TYPE.TapBackAndDragger && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                setupTapBackToInventory = true;

            if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
                lastDragTime = Time.time;

            if (setupDrag)
            {
                // LoadInvItem adds a Dragger to every copy it builds.
                Dragger drag = cloneObj.GetComponent<Dragger>();
                if (drag != null && bDragging == false)
                {
                    bDragging = true;
                    // Undoes the 1000-unit hide used when a display object stands in for the copy.
                    ShowObject(cloneObj);
                    drag.StartDrag();
                    handleEvent = true;
                }
            }
            else if (setupTapBackToInventory)
            {
                if (cloneObj != null && bDragging == false)
                {
                    // PutBackToInventory clears the slot only if the copy carries an
                    // InventoryItem, while the save entry and cloneObj are cleared here in either
                    // case.
                    PutBackToInventory();
                    GameSave.SetChapterInt(objGUID, 0);
                    cloneObj = null;
                    handleEvent = true;
                }
            }
        }

        return handleEvent;
    }

    /// <summary>
    /// Returns 1 when FindValidInventoryItem gives a valid entry and 0 otherwise. Any held item is
    /// first sent back, so the slot ends up holding only the new one.
    /// </summary>
    public override int OnDropInventoryItem(Inventory_Items_t item)
    {
        PreconditionAID _data = FindValidInventoryItem(item);
        if (_data.validInventory != null)
        {
            PutBackToInventory();
            LoadInvItem(item);

            // Run Post Strings
            if( DropStrings != null )
            {
               Debug.Log("Drop Inventory Item Strings");
               // Only the first string that actually shows is used.
               for( int i=0; i < DropStrings.Length; ++i )
               {
                  if (DropStrings[i].TryShowString(null, item))
                     break;
               }
            }

            if (_data.validInventory.InvDropAction != null)
            {
                _data.validInventory.InvDropAction.RunAction(gameObject, null);
            }

            return 1;
        }

        Debug.Log("Death by 1000 swords");
        return 0;
    }

    /// <summary>
    /// Hooks for subclasses, run after LoadInvItem builds an item and after PutBackToInventory
    /// empties the slot. DitchCurrentObject and OnDraggerDrop clear the slot without calling
    /// AfterClearInvItem.
    /// </summary>
    virtual protected void AfterLoadInvItem() 
    {
    }

    virtual protected void AfterClearInvItem()
    {
    }

    /// <summary>
    /// Hides by lifting the object 1000 units in world y, so a copy at y = 2 goes to 1002.
    /// bOffsetHide is a single flag for the whole slot, so ShowObject lowers whatever object it
    /// receives whenever the flag is set.
    /// </summary>
    public void HideObject(GameObject go)
    {
        Vector3 v = go.transform.position;
        v.y += 1000.0f;
        go.transform.position = v;
        bOffsetHide = true;

        Debug.Log("HideObject");
    }

    public void ShowObject(GameObject go)
    {
        Vector3 v = go.transform.position;
        if (bOffsetHide == true)
            v.y -= 1000.0f;
        bOffsetHide = false;

        // HideObject never turns the renderer off; it only moves the object.
        go.renderer.enabled = true;
        go.transform.position = v;

        Debug.Log("ShowObject");
    }

    /// <summary>
    /// Builds the scene copy of an item. It saves the id, clones the definition's prefab, attaches
    /// a Dragger that reports back to this object, and places the copy 1 unit lower in z than the
    /// slot, as a child of it. It does not remove a copy that is already held; OnDropInventoryItem
    /// empties the slot first.
    /// </summary>
    public void LoadInvItem(Inventory_Items_t item)
    {
        // Save Game
        GameSave.SetChapterInt(objGUID, (int)item);

        Debug.Log("SceneInventoryHotSpot.OnDropInventoryItem" + item);
        // If no definition exists for the id, reading invItemDef.gameObject below throws.
        InventoryItemDef invItemDef = InventoryController.instance.FindInventoryItem((int)item);

        // Create copy of Inventory item
        GameObject go = (GameObject)Instantiate(invItemDef.gameObject);
        go.AddComponent("Dragger");
        Dragger drag = go.GetComponent<Dragger>();
        drag.FindScreenInvObjects = true;
        // These strings must match the names of OnDraggerDrop and OnDraggerMissDrop below.
        drag.MethodName = "OnDraggerDrop";
        drag.MissDropMethod = "OnDraggerMissDrop";
        drag.NotifyObj = gameObject;

        GameObject display = null;
        if( Displays != null )
        {
            // The loop does not stop at a match, so with duplicate entries for an item the last
            // one wins.
            for( int i=0; i < Displays.Length; ++i )
            {
                if( Displays[i].Inventory == item )
                   display = Displays[i].SceneGameObject;
            }
        }

        // Move the new object to the right location on the object
        Vector3 v = transform.position;
        v.z -= 1.0f;
        // With a display object, the display shows in the slot and the draggable copy waits hidden
        // until a drag calls ShowObject. Without one, the copy itself is shown.
        if (display != null)
        {
            cloneDisplayObj = (GameObject)Instantiate(display);
            cloneDisplayObj.transform.position = v;
            cloneDisplayObj.transform.parent = gameObject.transform;
            go.transform.position = v;
            go.transform.parent = gameObject.transform;
            HideObject(go);
        }
        else
        {
            ShowObject(go);
            go.transform.position = v;
            go.transform.parent = gameObject.transform;
        }

        cloneObj = go;
        CurrentItem = item;

        AfterLoadInvItem();

    }

    /// <summary>
    /// Starts the animated return of one item to the inventory and destroys the scene copies.
    /// Nothing happens, not even clearing, unless the copy carries an InventoryItem component. The
    /// save entry is left for the caller.
    /// </summary>
    void PutBackToInventory()
    {
        if (cloneObj != null)
        {
            InventoryItem _item = cloneObj.GetComponent<InventoryItem>();
            if (_item != null)
            {
                InventoryItemDef invItemDef = InventoryController.instance.FindInventoryItem((int)_item.Item);
                if (invItemDef != null)
                {
                    InventoryController.instance.StartItemToInventory(1,
                                                     gameObject,
                                                     invItemDef.gameObject,
                                                     _item.Item,
                                                     null,
                                                     false);
                }

                DestroyObject(cloneObj);
                if (cloneDisplayObj != null)
                    DestroyObject(cloneDisplayObj);

                cloneObj    = null;
                cloneDisplayObj = null;
                CurrentItem = Inventory_Items_t.NONE;

                AfterClearInvItem();
            }
        }

    }

    /// <summary>
    /// Empties the slot without returning the item and without clearing the save entry, so the next
    /// Initialize rebuilds the item.
    /// </summary>
    public void DitchCurrentObject()
    {
        if (cloneObj != null)
        {
            DestroyObject(cloneObj);
            if (cloneDisplayObj != null)
                DestroyObject(cloneDisplayObj);

            cloneObj = null;
            cloneDisplayObj = null;

            CurrentItem = Inventory_Items_t.NONE;
        }
    }

    public Inventory_Items_t InventoryItem
    {
        get { return CurrentItem; }
    }

    public void OnDraggerDrop(DraggingParams parms)
    {
        InventoryItem draggedItem = parms.dragObject.GetComponent<InventoryItem>();
        // Only a drop on another SceneInventoryHotSpot moves the item; other targets leave this
        // spot untouched except for ending the drag. A spot that refuses the item fails the drop,
        // so the item flies back here.
        SceneInventoryHotSpot siHotSpot = parms.droppedOn.GetComponent<SceneInventoryHotSpot>();
        if (draggedItem != null && siHotSpot != null && !siHotSpot.HitTestWantsInventory(draggedItem.Item))
        {
            parms.bSucceedDrop = false;
        }
        else if (draggedItem != null && siHotSpot != null)
        {
            Debug.Log(name + " OnDraggerDrop " + draggedItem.Item);

            // destroy the inventory object
            if (cloneObj != null)
                DestroyObject(cloneObj);
            if (cloneDisplayObj != null)
                DestroyObject(cloneDisplayObj);

            cloneObj = null;
            cloneDisplayObj = null;
            CurrentItem = Inventory_Items_t.NONE;

            // Clear GameSave
            GameSave.SetChapterInt(objGUID, 0);

            // let the other scene object know what the inventory item is
            siHotSpot.OnDropInventoryItem(draggedItem.Item);
        }

        // Runs for every outcome, including a refused drop, so the slot accepts new drags again.
        bDragging = false;
    }

    /// <summary>
    /// Only clears bDragging; the slot keeps its item and its save entry.
    /// </summary>
    public void OnDraggerMissDrop()
    {
        bDragging = false;
    }
}
