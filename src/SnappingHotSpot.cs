/*
 * On a drop, it moves the dragged object onto SnapTo, sets whether the object stays locked, and
 * then runs ActionOnDrop with this hotspot.
 */
using UnityEngine;

public class SnappingHotSpot : MonoBehaviour {
	
	public GameObject SnapTo;
	public ActionOnHelper ActionOnDrop;

	// Lock the sprite once it's snapped to position?
	public bool Lock = true;
	
	public void OnDrop(DraggingParams parms)
	{
		parms.dragObject.transform.position = SnapTo.transform.position;
		parms.lockedAfterDrop = Lock;
		
		if(ActionOnDrop != null)
		{
			ActionOnDrop.RunAction(this.gameObject, null);	
		}
	}
}
