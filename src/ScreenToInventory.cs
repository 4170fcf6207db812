/*
 * Turns a scene object into a pickup. A pointer event of the configured Type on its own collider
 * checks PickupWhen and shows a look or pickup string. If the check passes, it also runs
 * PickUpAction and sends NumberOfItems of the item to the inventory. Picking up saves a hidden
 * state under objGUID, and Start reads that back to push an already taken object 10000 units aside
 * and disable its hint.
 */
using System;
using UnityEngine;

//      this script turns the object into a clickable "pick up the inventory item here"
public class ScreenToInventory : MonoBehaviour 
{
    /// <summary>
    /// Replaced in Start by the definition's prefab when InventoryController knows the item, so the
    /// inspector value is only a fallback.
    /// </summary>
    public GameObject       InventoryObject;
    public Inventory_Items_t   Inventory;
    public Scene_Items_t       SceneItem;
    public GameObject ProxyDragObj = null;		// this gameobject should have a renderer and flashevent enabled (use the prefab)
    public POINTER_INFO.INPUT_EVENT Type = POINTER_INFO.INPUT_EVENT.TAP;
    public bool EnableMouseEvents = true;
    public ConditionHelper PickupWhen;
    public ActionOnHelper PickUpAction;
    public int NumberOfItems = 1;
    public string objGUID = System.Guid.NewGuid().ToString();

    // Use this for initialization
    void Start()
    {

        // Needs an IUIObject on the same object; without one, the call below throws.
        IUIObject uiObj = (IUIObject)GetComponent(typeof(IUIObject));
        uiObj.AddInputDelegate( new EZInputDelegate(MouseDelegate) );

        InventoryItemDef invItemDef = InventoryController.instance.FindInventoryItem((int)Inventory);
        if (invItemDef != null)
        {
            InventoryObject = invItemDef.gameObject;
        }

        if (InventoryObject == null)
            Debug.Log("ScreenToInventory::Start - Please set InventoryObject in the Inspector" + gameObject.name);

        // If there isn't a hint component on this object, add one.
        // This controls the blue pulsing indicator
        bool bVisible = true;
        Hint _hint = GetComponent<Hint>();
        // A hidden state is acted on only when ReadShowHideState reports a saved value, and the
        // object is moved aside rather than deactivated.
        if( (GameSave.instance != null) && ( GameSave.instance.ReadShowHideState( objGUID, out bVisible ) == true ) && ( bVisible == false ) )
        {
            Vector3 position = transform.position;
            position.x += 10000;
            transform.position = position;

            if( _hint != null )
                _hint.Disabled = true;
        }
        else if( _hint == null )
        {
            gameObject.AddComponent("Hint");
        }


    }

    /// <summary>
    /// Returns whether pickup is allowed and always shows a string as a side effect. That is the
    /// look string when no precondition is reported; otherwise it is the reported precondition's
    /// string, falling back to the look string when ShowString shows nothing.
    /// </summary>
    bool CheckConditions()
    {
        bool bRetVal = false;
        Precondition _check = null;
        if (PickupWhen.CheckConditions(ref _check) == true)
        {
            bRetVal = true;
        }

        if (_check == null)
        {
            ChapterData.instance.ShowLookString(null, SceneItem);
        }
        else
        {
            if (PickupWhen.ShowString(null, _check, SceneItem, Inventory_Items_t.NONE) == false)
            {
                ChapterData.instance.ShowLookString(null, SceneItem);
            }

        }

        return bRetVal;
    }

    /// <summary>
    /// Saves the hidden state before the animation starts. Turning mouse events off keeps the moved
    /// object from being picked up a second time.
    /// </summary>
    public void AnimateToInventory()
    {
        // Save Game
        if( GameSave.instance != null )
            GameSave.instance.WriteShowHideState( objGUID, false );

        InventoryController.instance.playPickupSound();
        InventoryController inventoryController = InventoryController.instance;
        if (inventoryController != null)
        {
            inventoryController.StartItemToInventory(NumberOfItems, gameObject, InventoryObject, Inventory, ProxyDragObj, true);
            transform.position += Vector3.right * 10000f;   // get out of "line of sight" and "touching"
            EnableMouseEvents = false;
        }
    }

    /// <summary>
    /// Saves the hidden state without moving the object now, so the object is pushed aside the next
    /// time Start runs.
    /// </summary>
    public void KillSceneItem()
    {
       if( GameSave.instance != null ) 
            GameSave.instance.WriteShowHideState( objGUID, false );
    }


    /// <summary>
    /// Only the exact Type set in the inspector triggers a pickup, and only when the raycast hit
    /// this object's own collider.
    /// </summary>
    void MouseDelegate(ref POINTER_INFO ptr)
    {
        if (EnableMouseEvents == true && ptr.evt == Type)
        {

            if (ptr.hitInfo.collider == null)
            {
                Debug.Log("MouseReflect::Delegate - no raycast info?");
            }
            else if (ptr.hitInfo.collider.gameObject == gameObject && CheckConditions())
            {
                ChapterData.instance.ShowPickupString(null, SceneItem);
                PickUpAction.RunAction(gameObject, null);
                AnimateToInventory();
            }
        }
    }



}
