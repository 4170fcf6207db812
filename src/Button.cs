/*
 * Swaps pressed and unpressed visuals for a HotSpot. Awake registers InputDelegate on the assigned
 * HotSpot, or on one found on the same object. A press moves Pressed onto the button and shifts
 * Unpressed by -40,-40. Releasing or moving off puts Pressed back at OffscreenPos and shifts
 * Unpressed back. A TAP shows the pressed state, and Update reverses it 0.2 s later. bTracking
 * keeps each change from running twice. Subclasses can hook PressOverride and cancel taps through
 * TapOverride.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	public GameObject Pressed = null;
	public GameObject Unpressed = null;
	public Vector3 OffscreenPos;
	
	public bool bTracking = false;

    public HotSpot theHotSpot;

    private bool pendingEndTrack = false;
    private float endTrackTime = 0.0f;

    void Awake()
    {
        if (theHotSpot == null)
        {
            theHotSpot = GetComponent<HotSpot>();
        }
        if (null != theHotSpot)
        {
            theHotSpot.AddInputDelegate(InputDelegate);
        }
    }
	
	/// <summary>
	/// Replaces Pressed and Unpressed with scene objects named strPrefix plus their names, placed
	/// 0.11 or 0.1 closer in z. Without an Unpressed, it looks up strPrefix plus this object's name
	/// instead. A name that is not found is only logged, and the original object is kept.
	/// </summary>
	void LoadPrefixButtons(string strPrefix)
	{
		if (Pressed != null)
		{
			string find = strPrefix + Pressed.name;
			
			var theButtonGO =  GameObject.Find(find);
			if (theButtonGO == null)
			{
				Debug.Log("Can't find locale Button " + find);
			}
			else
			{
				Vector3 newPos = Pressed.transform.position ;
				newPos.z -= 0.11f;
				
				theButtonGO.transform.position = newPos;
				
				Pressed.renderer.enabled = false; // original iOS version to release version
				Pressed = theButtonGO;
			}
		}
		
		if (Unpressed != null)
		{
			Debug.Log("Unpressed " + Unpressed.name);
			
			string find = strPrefix + Unpressed.name;
			
			var theButtonGO =  GameObject.Find(find);
			if (theButtonGO == null)
			{
				Debug.Log("Can't find locale button " + find);
			}
			else
			{
				Vector3 newPos = Unpressed.transform.position ;
				newPos.z -= 0.1f;
				theButtonGO.transform.position = newPos;

				Unpressed = theButtonGO;
			}
		}
		else
		{
			string find = strPrefix + this.gameObject.name;
			
			var theButtonGO =  GameObject.Find(find);
			if (theButtonGO == null)
			{
				Debug.Log("Can't find locale button " + find);
			}
			else
			{
				Vector3 newPos = gameObject.transform.position ;
				newPos.z -= 0.1f;				
				theButtonGO.transform.position = newPos;
				Unpressed = theButtonGO;
			}
		}
	}

	void Update()
    {
        if (pendingEndTrack && Time.time > endTrackTime)
        {
            pendingEndTrack = false;
            Debug.Log ("pendingEndTrack");
            PressedToUnpressed ();
        }
    }

	public void InputDelegate (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
            if (bTracking == false)
            {
                UnpressedToPressed ();
            }
			
			// Rewrites the event through ref, so the caller sees NO_CHANGE instead of PRESS.
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            if (bTracking == false)
            {
                UnpressedToPressed();
            }
            // Update runs the reverse transition once Time.time passes this point, 0.2 s after the
            // tap.
            pendingEndTrack = true;
            endTrackTime = Time.time + .2f;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			if (bTracking == true)
			{
				PressedToUnpressed();
			}
			// A release over the button becomes a TAP, which the TapOverride check below can still
			// cancel.
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			if (bTracking == true)
			{
				PressedToUnpressed();   
			}
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		
        // A true result from TapOverride swallows the tap, whether it arrived as a TAP or was
        // converted from a RELEASE.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && TapOverride())
        {
            ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
        }
	}

    public virtual bool TapOverride()
    {
        return false;
    }
    public virtual void PressOverride()
    {
    }
	
	void UnpressedToPressed()
	{
		if (bTracking == false)
		{
            PressOverride();

			bTracking = true;
			if (Pressed != null)
			{
				// Stores where Pressed sat so PressedToUnpressed can return it there. Pressed
				// keeps its own z, so only its x and y move.
				OffscreenPos = Pressed.transform.position;
				
				Vector3 newPos = transform.position;
				newPos.z = Pressed.transform.position.z;
				Pressed.transform.position = newPos;
				if (Unpressed != null)
				{
					Unpressed.transform.Translate(-40f,-40f,0);
				}
			}
		}
	}
	
	protected void PressedToUnpressed()
	{
		if (bTracking == true)
		{
			bTracking = false;
			if (Pressed != null)
			{
				Pressed.transform.position = OffscreenPos;
				if (Unpressed != null)
				{
					Unpressed.transform.Translate(40f,40f,0);
				}
			}
		}
	}
}
