using UnityEngine;

public class LockPicker : HotSpot
{
	private bool m_bDragging;
	private float xOffset;
	private float widthPick;
	
	// Reference to all the locks	
	public GameObject[] Springs;
	
	// Reference to the stop, this will return the lockpick to its default position
	public GameObject TopLeft;
	public GameObject TopRight;
	
	// The selected spring returns an int based on its position in the array 
	private int selectedSpring = -1;
	
	// Array with the ranges of the spring assist				
	private float[] XRanges;
	
	// Bool true if the object has "snapped" to a spring
	private bool bHasSnapped;
	
	// Reference to the lockpick game
	public LockPickGame theGame;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Makes the spring table
	private void MakeRangeTable()
	{
		// Built once; spring positions are read only at first drag, so later moves of springs are
		// not seen.
		if (XRanges != null) return;
		// Assumes exactly five springs: the table holds the left stop, four midpoints and the
		// right stop.
		XRanges = new float[Springs.Length+1];
		
		XRanges[0] = TopLeft.transform.position.x;
		// Each boundary is halfway between neighbouring springs, e.g. springs at x=2 and x=4 give
		// a boundary at 3.
		XRanges[1] = (Springs[0].transform.position.x + Springs[1].transform.position.x)/2;
		XRanges[2] = (Springs[1].transform.position.x + Springs[2].transform.position.x)/2;
		XRanges[3] = (Springs[2].transform.position.x + Springs[3].transform.position.x)/2;
		XRanges[4] = (Springs[3].transform.position.x + Springs[4].transform.position.x)/2;
		XRanges[5] = TopRight.transform.position.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		if (!m_bDragging)
		{
			// A tap while a spring is selected presses that spring
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && selectedSpring != -1)
			{
				theGame.PressSpring(selectedSpring);
				return true;			
			}
			
			// Check for mouse movement
			Vector3 pos;
		    pos = ptr.devicePos;
		    pos.z = 0.0f;
		    pos = Camera.main.ScreenToWorldPoint(pos);	
			
			Rect r = Utils.GetCollideBox(this.gameObject);
			widthPick = r.xMax - r.xMin;
			
			// Drag the LockPick		
			xOffset = r.xMin - pos.x;			
			// The listener gets pointer events outside this collider until release, so the drag
			// continues off the pick.
			UIManager.instance.AddMouseTouchPostUIListener(1, new UIManager.PointerInfoDelegate(MouseListener));
			
			m_bDragging = true;
			return true;
		}
		return false;
	}
	
	protected void MouseListener(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			MouseMoved(ref ptr);
		}
		else
		{				
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				MouseUp();
			}
			else
			{
				// Any other event with no touch down ends the drag, covering a release that was
				// missed.
				if (!Utils.IsTouching())
				{
            		MouseUp();
				}
			}
		}
	}

	private void MouseUp()
	{
		if (m_bDragging)
		{
			// Removal uses a new delegate to the same method, which matches the one added.
			UIManager.instance.RemoveMouseTouchPostUIListener(1, new UIManager.PointerInfoDelegate(MouseListener));
			m_bDragging = false;					
		}
	}
	
	// The LockPick item will "snap" if it approches each spring. Snap to the outer springs if
	// the item gets near the left or right sides.
	public void MouseMoved (ref POINTER_INFO ptr)
	{
		if (!m_bDragging) return;
		// Events with no motion are skipped.
		if (ptr.inputDelta.sqrMagnitude == 0.0f) return;	// don't update if no motion, possible and a waste of time.
						
		Vector3 pos;
	    pos = ptr.devicePos;
	    pos.z = 0.0f;
	    pos = Camera.main.ScreenToWorldPoint(pos);	
		
		if (XRanges == null) MakeRangeTable();
		
		// Adjust for xOffset, and the mouse position
		pos.x += xOffset;
		
		// Store the middle position of the pick
		float middlePosPick = pos.x + widthPick/2;
		
		// Iterate through the X ranges and if the pick is in between one, snap to the center
		// This is based of ranges so it auto-snaps to one of the springs		
		for (int i = 0; i < Springs.Length; ++i)
		{
			// Spring i owns the range from XRanges[i] up to but not including XRanges[i+1].
			if (middlePosPick >= XRanges[i] && middlePosPick < XRanges[i + 1])
			{
				pos.x = Springs[i].transform.position.x - widthPick/2;
				selectedSpring = i;
                bHasSnapped = true;
				break;
			}
		}
		
		// If the item is too far to the right, snap to the last spring
		if (middlePosPick > TopRight.transform.position.x)
		{
			pos.x = Springs[4].transform.position.x - widthPick/2;
			selectedSpring = 4;
			bHasSnapped = true;			
		}
				
		// If the item is too far to the left, snap to the first spring
		if (bHasSnapped == true && middlePosPick < XRanges[0]) 
		{			
			selectedSpring = 0;			
			pos.x = Springs[0].transform.position.x - widthPick/2;			
		}
		
		// No change on the y axis
		pos.y = gameObject.transform.position.y;
		
		// Keep the same Z axis (Mouse changes the z value to 0, this is never good)
		pos.z = gameObject.transform.position.z;
		gameObject.transform.position = pos;
	}		
}
