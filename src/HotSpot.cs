using System;using UnityEngine;
using System.Collections.Generic;

public class HotSpot : MonoBehaviour, IUIObject
{
	// Whether the hotspot is currently enabled
	public bool m_bEnabled = true;
	
	// Set when this hotspot accepts inventory drops
	public bool invDropType;
	
	// Popup Triggers
	public bool okPopup;
	public bool foundPopup;
	public bool clickPopup;
	public Vector3 offsetHotSpotPos;
	
	// Clone variable to keep track of the popups
	public GameObject clone;
	
	// Reference to ShotHide to test if this item hotspot doesn't have one.
	private ShowHide myOwnShowHide;
	
	// Create a string with clickStringAction				
	public StringAction_t clickStringAction = StringAction_t.look;	
	public Scene_Items_t scene_item;	
	
	// Particle that indicates hotspot
	public bool useHotSpotHint;
	private GameObject hotSpotHint;
	
	// Bools to check to see if this item is both a Traverser and/ or a Puzzle Item
	public bool Traverser;
	private ShowHide traverserObject;
	public bool Puzzle;
	private ShowHide puzzleObject;
	
	// Condition Enabler
	public ConditionHelper EnabledWhen;
	public AudioClip	FailedPreconClip;
		
	// Activation type
	public POINTER_INFO.INPUT_EVENT Type = POINTER_INFO.INPUT_EVENT.TAP;
	
	// ActionOnHelper class reference
	public ActionOnHelper ActionsOnClick;
	
	// Dialog box used to show the strings
	public DialogBox TextBox;
	
	// Item Name Place Holder
	public ItemName HotSpotName;
	
	// Only one popup is shown per hotspot
	private bool justOneDamnt = true;
	
	// Collider size, stored while the hotspot is disabled
	private Vector3 colliderSize;
	
	// Input delegates
	protected List<EZInputDelegate>	inputDelegates;
		
	
	// HotSpot activation
	void Awake()
	{	
		// Set the ShowHide variable to itself
		myOwnShowHide = GetComponent<ShowHide>();		
		// Popups appear at this object's x and y at z = -150, in front of the scene.
		offsetHotSpotPos = new Vector3(transform.position.x, transform.position.y, -150);
	}

	// Use this for initialization
	void Start () 
	{		
		BoxCollider bBox = GetComponent<BoxCollider>();
		
		// Set the collider
		if (bBox != null)
		{
			// Saved so the collider can be restored after disabling.
			colliderSize = GetComponent<BoxCollider>().size;
		}
		
		// Initialize the hotSpotHint
		if (useHotSpotHint == true)
		{
			// Create the hint from the prefab reference
			if (InventoryController.instance.HotSpotHint != null)
			{
				// The hint is parented to the hotspot, so it moves and hides with it.
				hotSpotHint = (GameObject)Instantiate(InventoryController.instance.HotSpotHint);
				hotSpotHint.transform.position = transform.position;
				hotSpotHint.transform.parent = transform;
			}
			else
			{
				Debug.Log ("You are setting up a Hot Spot Hint on " + name + 
							" but there is no particle assigned to the HotSpotHint item in the inventory "
							+ "controller. Either turn this off or add a particle to inventory controller");
			}
		}
	}
	
	public virtual bool controlIsEnabled
	{ 
		get
		{ 
			return m_bEnabled;
		}
		set
		{ 
			EnableDisable(value);
		}
	}
	
	public virtual bool DetargetOnDisable { get;set;}
	
	/// <summary>
	/// Disabling shrinks the collider to zero instead of turning it off; enabling restores the
	/// saved size. Repeated calls with the same value do nothing.
	/// </summary>
	protected virtual void EnableDisable( bool bEnable )
	{
		if (m_bEnabled)
		{		
			if (!bEnable)
			{
				BoxCollider bBox = GetComponent<BoxCollider>();
				
				// Set the collider
				if (bBox != null)
				{
					// Re-read on each disable so a collider resized since Start is restored
					// correctly.
					colliderSize = GetComponent<BoxCollider>().size;
				}
				
				// Throws without a BoxCollider; only the saving step is guarded.
				GetComponent<BoxCollider>().size = new Vector3(0, 0, 0);
				
				m_bEnabled = false;
			}
		}
		else
		{
			if (bEnable)
			{
				GetComponent<BoxCollider>().size = colliderSize;
				
				m_bEnabled = true;
			}
		}		
	}
		
	// Overridden by hotspots that accept inventory drops
	public virtual bool HitTestWantsInventory( Inventory_Items_t item)
	{		
		return false;
	}
	
	// Overridden by hotspots that accept inventory drops
	public virtual int OnDropInventoryItem(Inventory_Items_t item)
	{
		return 0;
	}
		
	// UI Maintance

	public virtual IUIContainer Container
	{
		get
		{
			return null;
		}
		set
		{
			
		}
	}
	
	public virtual bool RequestContainership( IUIContainer cont )
	{
		return false;
	}
	
	public virtual bool GotFocus()
	{
		return false;
	}			
	
	// This function should initialize any popups based off of what type
	// of dialog the user needs.
	public void PopUps (Vector3 offsetPos)
	{				
		// Popup 1, "OK" Animation
		if (okPopup == true && justOneDamnt == true)
		{		
			justOneDamnt = false;
			
			// Get the used prefab and initialize it
			clone = Instantiate(Resources.Load("okPrefab"), offsetPos, gameObject.transform.rotation) as GameObject;
			
			// Play the sound to go along with the flashing particles
			SceneController.instance.sfxAudioSource.PlayOneShot(ChapterData.instance.OkClip);
		}
		// Popup 2, "Found" Animation
		if (foundPopup == true && justOneDamnt == true)
		{
			justOneDamnt = false;
			clone = Instantiate(Resources.Load("foundPrefab"), offsetPos, gameObject.transform.rotation) as GameObject;
			
			// Play the sound to go along with the flashing particles
			SceneController.instance.sfxAudioSource.PlayOneShot(ChapterData.instance.FoundClip);
		}
		// Popup 3, "Click" Animation
		if (clickPopup == true && justOneDamnt == true)
		{
			justOneDamnt = false;
			clone = Instantiate(Resources.Load("clickPrefab"), offsetPos, gameObject.transform.rotation) as GameObject;

			SceneController.instance.sfxAudioSource.PlayOneShot(ChapterData.instance.ClickClip);
		}
	}
	
	// This is where input handling is initalized
	public virtual void OnInput( POINTER_INFO ptr )
	{
        if (inputDelegates != null)
        {
            // Delegates run before the event filter, so they see every event, including NO_CHANGE.
            foreach( EZInputDelegate  i in inputDelegates)
                i(ref ptr);
        }
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
		{
			return;
		}
		
		// If the inputs match or if the item is an EZ Drag item, it can be dragged or
		// proceed to click action
		if (   ptr.evt == Type ||
			  (Type == POINTER_INFO.INPUT_EVENT.DRAG && (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP))
		)
		{			
			if (ptr.hitInfo.collider != null &&
				ptr.hitInfo.collider.gameObject == this.gameObject &&
				ClickActionSubclass(ref ptr)
			)
			{			
				Precondition p = null;				
				// p is set only when a precondition fails; with none, failure is silent.
				if (EnabledWhen.CheckConditions(ref p))
				{										
					// Text shows whenever the conditions pass, even if ClickActionSubclass2 then
					// blocks the actions.
					if (scene_item != Scene_Items_t.NONE)
					{
						ChapterData.instance.ShowString(TextBox, scene_item, clickStringAction, Inventory_Items_t.NONE);
					}
					if (ClickActionSubclass2(ref ptr) && ActionsOnClick != null)
					{						
						// Drop hotspots show popups from the drop handler, not on click.
						if (invDropType != true)
						{
							PopUps(offsetHotSpotPos);
						}
						ActionsOnClick.RunAction(this.gameObject, TextBox);
					}
				}
				else
				{
					if (p != null)						
					{
						EnabledWhen.ShowString(TextBox, p, scene_item, Inventory_Items_t.NONE);
						SceneController.instance.sfxAudioSource.PlayOneShot(FailedPreconClip);
						Debug.Log ("Precondition not met");
					}
				}
			}
		}
	}
	
	protected virtual bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		return true;
	}
		
	protected virtual bool ClickActionSubclass2(ref POINTER_INFO ptr)
	{
		return true;
	}
	
	// Set a delegate input
	public virtual void SetInputDelegate(EZInputDelegate del)
	{
		// Replaces all earlier delegates with this one.
		inputDelegates = new List<EZInputDelegate>();
		inputDelegates.Add(del);
	}
	
	// Add a delegate input
	public virtual void AddInputDelegate(EZInputDelegate del)
	{
		if (inputDelegates == null)
		{
			inputDelegates = new List<EZInputDelegate>();
		}

		inputDelegates.Add(del);		
	}
	
	// Remove the delegate input
	public virtual void RemoveInputDelegate(EZInputDelegate del)
	{
		if (inputDelegates != null)
		{	
			inputDelegates.Remove(del);
			
			if (inputDelegates.Count == 0)
			{
				// An empty list becomes null so OnInput skips the loop.
				inputDelegates = null;
			}
		}
	}
	
	public virtual void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
	}
	
	public virtual void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
	}	
	
	public virtual void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
	}	
	
	// Function that runs any actions on click. Bool is here for reference
	public void RunAction()
	{ 
		ActionsOnClick.RunAction(this.gameObject, null);
	}
	
	private void OnEnable()
    {
        
    }
 
    private void OnDisable()
    {
        
    }

    GameObject IUIObject.gameObject
    {
        get { return gameObject; }
    }

    Transform IUIObject.transform
    {
        get { return transform; }
    }
}
