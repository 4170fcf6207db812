/*
 * Textured hotspot that shows Pressed while tracking and Default otherwise. InputDelegate starts
 * tracking on a press and swallows it. A tap is held pressed for 0.2 s until Update releases it. A
 * drag releases the button and becomes a tap, while moves and off-releases release it and are
 * dropped. Any resulting tap is offered to TapOverride, and PressOverride runs on each entry into
 * the pressed state.
 */
using UnityEngine;

public class TexturedButton : HotSpot {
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
			if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
			{
				if(!bTracking)
					UnpressedToPressed();
				// The press itself is swallowed as NO_CHANGE; only a tap or a converted drag
				// reaches TapOverride.
				ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;	
			}
			else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
			{
				if(!bTracking)
					UnpressedToPressed();
				pendingEndTrack = true;
				// A tap at 10.0 keeps Pressed until the first Update after 10.2.
				endTrackTime = Time.time + 0.2f;
			}
			else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
			{
				if(bTracking)
					PressedToUnpressed();
				ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			}
			else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				if(bTracking)
					PressedToUnpressed();
				ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			}
			
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				// Do we want to override the tap?
				if(TapOverride())
				{
					// A TapOverride that returns true consumes the tap.
					ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;	
				}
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
			// A pending tap revert would restore Default over Disabled, and tracking would outlast it.
			pendingEndTrack = false;
			bTracking = false;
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
