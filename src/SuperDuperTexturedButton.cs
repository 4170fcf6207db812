/*
 * Toggle-style textured hotspot. Awake registers InputDelegate and records the starting texture as
 * Default. Each press or tap flips between pressed and unpressed, swapping in Pressed or restoring
 * Default. ButtonState(0) disables input and shows Disabled; any other value re-enables the button
 * and shows Default.
 */
using UnityEngine;

public class SuperDuperTexturedButton : HotSpot {
	Texture Default;
	public Texture Pressed;
	public Texture Disabled;
	
	public bool notebookUp;
	
	public bool bTracking;
	public bool bDisabled;
	
	bool pendingEndTrack = false;
	float endTrackTime;
	
    void Start()
    {
		notebookUp = false;
    }

    void Awake()
    {
		AddInputDelegate( new EZInputDelegate(InputDelegate) );
		// sharedMaterial is the material asset shared by every renderer that uses it, so these
		// texture swaps show on all of them.
		Default = renderer.sharedMaterial.mainTexture;	
    }	

	void Update()
	{		
		if (pendingEndTrack && Time.time > endTrackTime) {
			pendingEndTrack = false;
			Debug.Log("pendingEndTrack");
			this.PressedToUnpressed();
			
		}
	}

    public void InputDelegate( ref POINTER_INFO ptr )
    {
		if(!bDisabled)
		{
			if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
			{
				if(!bTracking)
					UnpressedToPressed();
				else
					PressedToUnpressed();
				// The event is rewritten to TAP whichever of the two arrived.
				ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			}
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
		if(!bTracking)
		{
			PressOverride();
			
			bTracking = true;
			if(Pressed != null)
			{	
				renderer.sharedMaterial.mainTexture = Pressed;
			}
		}
    }

    protected void PressedToUnpressed()
    {
		if(bTracking)
		{
			bTracking = false;
			if(Pressed != null)
			{	
				renderer.sharedMaterial.mainTexture = Default;
			}
		}
    }
	
	public void ButtonState(int stateVal)
	{
		if(stateVal == 0)
		{
			bDisabled = true;
			notebookUp = false;
			renderer.sharedMaterial.mainTexture = Disabled;
		}
		else
		{
			bDisabled = false;
			notebookUp = true;
			renderer.sharedMaterial.mainTexture = Default;
		}
	}
}
