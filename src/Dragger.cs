/*
 * Lets the player drag a world object onto drop targets and settles the outcome on release.
 * StartDrag, unless Locked, records the start position, can collect the scene's HotSpot
 * components, and registers MouseListener with UIManager. MouseListener sends drag events to
 * MouseMoved, which moves the object and uses HitTest to track the target under the pointer in
 * m_lastHit. On release, MouseUp either hands a DraggingParams to that target or animates the
 * object back to origPos. Update advances the highlight fade and the return animation, and with
 * Persist the position and lock are saved under objGUID.
 */
using UnityEngine;
using System;

public class Dragger : MonoBehaviour {
	/// <summary>
	/// When set, the local position and Locked are written by SaveDragger and read back in Start,
	/// keyed by objGUID.
	/// </summary>
	public bool Persist;
	/// <summary>
	/// Fixed drop targets, checked by HitTest before any scene hotspots and in array order.
	/// </summary>
	public GameObject[] HotSpots;
	public GameObject ReturningHotSpot;
	public Vector3 ReturningLocation;
	public bool Locked;
	private	bool			m_bDragging;
	private	FadeOutIn		m_anim;
	/// <summary>
	/// The target under the pointer during a drag; a non-null value at release is what makes
	/// MouseUp treat it as a drop.
	/// </summary>
	public 	GameObject		m_lastHit;
	public GameObject		NotifyObj;
	/// <summary>
	/// When a release finds no target or the receiver rejects the drop, the object animates back to
	/// origPos; when false it stays where it was released.
	/// </summary>
	public bool				DropBackOnFail = true;
	/// <summary>
	/// When set, StartDrag collects every HotSpot under the current level as extra targets,
	/// filtered in HitTest by Inventory.
	/// </summary>
	public bool				FindScreenInvObjects;
		
	/// <summary>
	/// Message sent to NotifyObj with the DraggingParams when the target has no SnappingHotSpot;
	/// the receiver's bSucceedDrop and lockedAfterDrop decide the outcome.
	/// </summary>
	public string	MethodName;
	/// <summary>
	/// Message sent to NotifyObj with no argument when a failed drop starts animating back.
	/// </summary>
	public string	MissDropMethod;
	public States_t	StateChangeOnDrop;
	public ActionOnHelper ActionOnDrop;
	public			bool	FixedZ;
	private			Vector3 origPos;
	public			Inventory_Items_t	Inventory;
	private AnimateFromTo m_fallbackAnim;
	private HotSpot[] siHotSpots;
	
	/// <summary>
	/// Save key for the position; the lock flag uses this key with "lock" appended.
	/// </summary>
	public string	objGUID = System.Guid.NewGuid().ToString();
	
	public delegate void OnVoidDelegate();
	
	public event OnVoidDelegate OnDropEvent;
	
	/// <summary>
	/// World position the object returns to on a failed drop, set at each StartDrag or by
	/// SetDropBackLocation.
	/// </summary>
	public Vector3 originalPosition {
		get { return origPos; }
	}
	
	//------------------------------------------------------------------------
	void Start()
	{
		// Restores the local position and the lock saved by SaveDragger, before the first drag.
		if (Persist)
		{
			Vector3 newPosition = new Vector3();
			if (GameSave.instance.ReadVector3(objGUID, ref newPosition))
			{
				gameObject.transform.localPosition = newPosition;
			}
			Locked = (GameSave.GetChapterInt(objGUID + "lock", Locked ? 1 : 0) != 0);
		}
	}
	public void SetDropBackLocation(Vector3 _origPos)
	{
		// StartDrag overwrites origPos when a new drag begins, so a value set before StartDrag
		// does not survive into that drag.
		origPos = _origPos;
	}
	
	//------------------------------------------------------------------------
	void Update()
	{
		if (m_bDragging == true)
		{
			// The highlight fade only advances while a drag is active, and it is dropped once its
			// Update reports true.
			if (m_anim != null)
			{
				if (m_anim.Update())
				{
					m_anim = null;
				}
			}
		}
		
		if (m_fallbackAnim != null)
		{
			// The collider that MouseUp disables for a failed drop is turned back on only here,
			// when the return animation ends, and the returned position is saved then.
			if (m_fallbackAnim.Animate())
			{
				m_fallbackAnim = null;
				SaveDragger();
				collider.enabled = true;
			}
		}
		
		// MouseUp does nothing unless m_bDragging is set, so this only ends a drag that is still
		// running.
		if (Utils.IsTouching() == false)
		{
			MouseUp();	//in case our hacky tween stuff doesn't get the mouse up event (when we move the collider)
		}
	}
	
	//--------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------
	public bool IsDragging()
	{
		return m_bDragging;
	}

	//--------------------------------------------------------------------------------------
	public void StartDrag()
	{
		// A locked object ignores the request, and a second call during a drag does nothing, so
		// the listener is registered only once per drag.
		if(Locked)
		{
			return;
		}
		if (m_bDragging == false)
		{
			m_lastHit = null;
			Debug.Log("Dragger.StartDrag" + gameObject.name);
			
			// This is the world position, while SaveDragger and Start work with the local
			// position.
			origPos		= gameObject.transform.position;

			if (FindScreenInvObjects)
			{
				GameObject screenObj = SceneController.instance.GetCurrentLevel();
				siHotSpots = screenObj.GetComponentsInChildren<HotSpot>();
				Debug.Log("Dragger.StartDrag siHotSpots " + siHotSpots.Length);
			}
			else
			{
				siHotSpots = null;
			}
			
			UIManager.instance.AddMouseTouchPostUIListener(InputPriority.DRAGGER, MouseListener);
			m_bDragging = true;
		}
	}
	

	//--------------------------------------------------------------------------------------
	// Mouse/Touch events come in here for when the mouse is first down before the UI gets it
	// This will allow dragging to work while a video is playing
	protected void MouseListener(POINTER_INFO ptr)
	{
		// Drag events move the object, and either release event ends the drag; any other event
		// ends it only when no touch is active.
		if(!Utils.GoodTouch(ref ptr))
		{
			return;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			MouseMoved(ref ptr);
		}
		else if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF )
		{
			MouseUp();
		}
		else {
			if (Utils.IsTouching() == false)
			{
				MouseUp();	//in case our hacky tween stuff doesn't get the mouse up event (when we move the collider)
			}
		}
	}

	//--------------------------------------------------------------------------------------
	public void DropOnSnappingHotSpot(int index)
	{
		// Drops onto HotSpots[index] without any pointer input and saves the result, but leaves
		// m_bDragging and the listener as they are.
		SnappingHotSpot spot = HotSpots[index].GetComponent<SnappingHotSpot>();
		DraggingParams	prms = new DraggingParams(gameObject, HotSpots[index], StateChangeOnDrop);
		spot.OnDrop(prms);
		Locked = prms.lockedAfterDrop;
		SaveDragger();
	}

	//--------------------------------------------------------------------------------------
	public void	GoBackToHotSpot()
	{
		if(ReturningHotSpot != null)
		{
			Vector3 pos = ReturningHotSpot.transform.position;
			Debug.Log("Moving back to the original position");
			// Both branches end the drag without calling MouseUp, so the pointer listener is
			// removed below.
			m_fallbackAnim = new AnimateFromTo(gameObject, gameObject.transform.position, pos, 0.0f, InventoryController.instance.InvAnimTime , 0.0f);
		}
		else
		{
			Debug.Log("Moving back to the original position");
			m_fallbackAnim = new AnimateFromTo(gameObject, gameObject.transform.position, ReturningLocation, 0.0f, InventoryController.instance.InvAnimTime , 0.0f);
		}
		
		UIManager.instance.RemoveMouseTouchPostUIListener(InputPriority.DRAGGER, MouseListener);
		m_bDragging = false;
	}

	//--------------------------------------------------------------------------------------
	public virtual void MouseUp()
	{
		if (m_bDragging == true)
		{
			// The drop event and ActionOnDrop run on every release during a drag, whether or not a
			// target was hit.
			if(OnDropEvent != null)
			{
				OnDropEvent();
			}
			if(ActionOnDrop != null)
			{
				ActionOnDrop.RunAction(gameObject, null);
			}
		
			Debug.Log("Stop Drag  " + gameObject.name);
			
			UIManager.instance.RemoveMouseTouchPostUIListener(InputPriority.DRAGGER, MouseListener);
			
			if (m_anim != null)
			{
				m_anim.KillFade();	//resets the color to it's start
			}
			m_anim = null;
			
			bool	bSuccess = false;
			// A SnappingHotSpot target always counts as success, and only its lockedAfterDrop is
			// used; any other target is told through SendMessage, and bSucceedDrop, true unless
			// the receiver clears it, decides the outcome.
			if (m_lastHit != null)
			{
				bSuccess = true;
				DraggingParams	prms = new DraggingParams(gameObject, m_lastHit, StateChangeOnDrop);
				SnappingHotSpot spot = m_lastHit.GetComponent<SnappingHotSpot>();
				if (spot != null)
				{
					spot.OnDrop(prms);
					Locked = prms.lockedAfterDrop;
				}
				else 
				{
					if (MethodName != string.Empty)
					{
						NotifyObj.SendMessage(MethodName, prms);
					}

					bSuccess			= prms.bSucceedDrop;
					Locked				= prms.lockedAfterDrop;
				}
				SaveDragger();
			}

			// Disabling the collider keeps the object from being picked up again while it animates
			// back; Update re-enables it when the animation ends.
			if ((bSuccess == false) && DropBackOnFail)
			{
				collider.enabled = false;
				m_fallbackAnim = new AnimateFromTo(gameObject, gameObject.transform.position, origPos, 0.0f, InventoryController.instance.InvAnimTime , 0.0f);
				if (MissDropMethod.Length != 0)
				{
					NotifyObj.SendMessage(MissDropMethod);
				}
			}
			else
			{
				SaveDragger();
			}
			m_bDragging = false;
			// Clearing the scene list means a later HitTest, before the next StartDrag, sees only
			// the fixed HotSpots.
			siHotSpots = null;
		}
	}
	
	//--------------------------------------------------------------------------------------
	public GameObject HitTest(Vector3 pos)
	{
		// Returns the first match, so an overlap between a fixed hotspot and a scene hotspot
		// resolves to the fixed one; returns null when nothing contains pos.
		if (HotSpots != null)
		{
			for(int i = 0; i < HotSpots.Length; i++)
			{
				if (Utils.BoxCollide(HotSpots[i], ref pos))
				{
					return HotSpots[i];
				}
			}
		}
		
		if (siHotSpots != null)
		{
			for(int i = 0; i < siHotSpots.Length; i++)
			{
				if (Utils.BoxCollide(siHotSpots[i].gameObject, ref pos))
				{
					// An item set to NONE matches any scene hotspot.
					// Otherwise the hotspot must accept this inventory item.
					if ((Inventory == Inventory_Items_t.NONE) || siHotSpots[i].HitTestWantsInventory(Inventory))
					{
						return siHotSpots[i].gameObject;
					}
				}
			}
		}
		return null;
	}
	
	//------------------------------------------------------------------------
	//------------------------------------------------------------------------
	//------------------------------------------------------------------------
	public	float	DragOffsetY;
	/// <summary>
	/// DragOffsetX and DragOffsetY are added after HitTest, so targets are found under the pointer
	/// while the object is drawn beside it.
	/// </summary>
	public	float	DragOffsetX;
	/// <summary>
	/// Clamps the dragged position to minBounds..maxBounds, per axis; an axis whose min equals its
	/// max is left free.
	/// </summary>
	public	bool	useBounds;
	public	Vector2 minBounds;
	public	Vector2 maxBounds;
	/// <summary>
	/// Camera used for the screen-to-world conversion instead of Camera.main when set.
	/// </summary>
	public	Camera	NewCamera;
	public	SpriteText MagnifyText;
	public	AnimScript SpinSpin;

	public virtual void MouseMoved(ref POINTER_INFO ptr)
	{
		if (m_bDragging == true)
		{
			// A drag event with no movement returns early, so the target tracking and position are
			// left unchanged.
			if (ptr.inputDelta.sqrMagnitude == 0)
			{
				return;		//somehow there is a mouse signal with no delta
			}
			
			Vector3		pos = ptr.devicePos;
			// The z value is the depth used by ScreenToWorldPoint; GetXOffset is added to screen y
			// before the conversion.
			pos.z = InventoryController.instance.ItemWorldZ;
			pos.y += InventoryController.instance.GetXOffset();
			if (NewCamera == null)
			{
				pos = Camera.main.ScreenToWorldPoint(pos);
			}
			else 
			{
				pos = NewCamera.ScreenToWorldPoint(pos);
			}

			GameObject hit = HitTest(pos);
			if ((hit == null) && (SpinSpin != null) && (SpinSpin.playing == true))
			{
				SpinSpin.StopAndReset();
				MagnifyText.Text = string.Empty;
			}
			if (hit != null)
			{
				// Effects start only when the pointer enters a target: scene hotspots show their
				// name and start SpinSpin, while fixed hotspots start a looping fade on this
				// object.
				if (m_lastHit == null)
				{
					//only do something on initial hit
					if (FindScreenInvObjects && MagnifyText != null && (hit.GetComponent<HotSpot>().HotSpotName.Name != null))
					{
						MagnifyText.Text = hit.GetComponent<HotSpot>().HotSpotName.Name;
						if ((MagnifyText.Text != string.Empty) && (SpinSpin != null))
						{
							SpinSpin.Play();
						}
					}
					if (FindScreenInvObjects == false)
					{
						m_anim = new FadeOutIn(gameObject, 0.6f, 0.6f, 0.5f);
						if (SpinSpin != null)
						{
							SpinSpin.StopAndReset();
						}
					}
				}
				m_lastHit = hit;
			}
			else if (m_lastHit)
			{
				// On leaving a target the label is cleared and the fade loop is switched off
				// rather than cut, and m_lastHit is reset so a release here counts as a miss.
				if (FindScreenInvObjects && MagnifyText != null)
				{
					MagnifyText.Text = string.Empty;
					if (SpinSpin != null)
					{
						SpinSpin.StopAndReset();
					}
				}
				if (m_anim != null)
				{
					m_anim.SetLoop(false);
				}
				m_lastHit = null;
			}
				
			if(FixedZ == true)
			{
				// FixedZ keeps the object at its current depth instead of the depth that came from
				// ItemWorldZ.
				pos.z = gameObject.transform.position.z;
			}
			if(DragOffsetY != 0)
			{
				pos.y += DragOffsetY;
			}
			if(DragOffsetX != 0)
			{
				pos.x += DragOffsetX;
			}
			if(useBounds == true)
			{
				// Example: minBounds (-100, 0) and maxBounds (100, 0) clamp x = 150 to 100 and
				// leave y free, because min.y equals max.y.
				if(minBounds.x != maxBounds.x)
				{
					if(pos.x > maxBounds.x)
					{
						pos.x = maxBounds.x;
					}
					else if(pos.x < minBounds.x)
					{
						pos.x = minBounds.x;
					}
				}
				if(minBounds.y != maxBounds.y)
				{
					if(pos.y > maxBounds.y)
					{
						pos.y = maxBounds.y;
					}
					else if(pos.y < minBounds.y)
					{
						pos.y = minBounds.y;
					}
				}
			}
			gameObject.transform.position = pos;
		}
	}
	
	//--------------------------------------------------------------------------------------
	void SaveDragger()
	{
		if (Persist)
		{
			// Uses the local position, which Start restores into transform.localPosition.
			GameSave.instance.WriteVector3(objGUID, gameObject.transform.localPosition);
			// Saves the chapter lock flag beside the position; Start reads it back.
			GameSave.SetChapterInt(objGUID + "lock", Locked ? 1 : 0);
		}
	}
}

//-------------------------------------------------------------------------------
public class DraggingParams
{
	/// <summary>
	/// Carries one drop to its receiver, which can write lockedAfterDrop and bSucceedDrop back for
	/// MouseUp or DropOnSnappingHotSpot to read.
	/// </summary>
	public GameObject dragObject;
	public GameObject droppedOn;
	public States_t dropStateChange;
	public bool lockedAfterDrop;
	/// <summary>
	/// Defaults to true, so a receiver that ignores this field accepts the drop.
	/// </summary>
	public bool bSucceedDrop = true;
	
	public DraggingParams(GameObject drag, GameObject  drop, States_t newState)
	{
		// Starts false, so each drop leaves the dragger unlocked unless the receiver sets this.
		lockedAfterDrop = false;
		dropStateChange = newState;
		dragObject = drag;
		droppedOn = drop;
	}
}
