/*
 * Reacts when this object's trigger meets a collider tagged "pen" by hiding that object and
 * telling its PenNode to update.
 */
using UnityEngine;

public class L06_DraggerSwipingThing : MonoBehaviour {

	private PenNode thingPenNode;
	public int penCount;
 	private ShowHide thingShowHide;
       
	//--------------------------------------------------------------
 	void OnTriggerEnter(Collider thingCollider)
	{
        Debug.Log("hit pen line...");
		// The components are looked up before the tag check, so they are fetched for every
		// collider that enters.
		thingPenNode = (PenNode)thingCollider.gameObject.GetComponent(typeof (PenNode));
		thingShowHide = (ShowHide)thingCollider.gameObject.GetComponent(typeof(ShowHide));
		if(thingCollider.CompareTag("pen"))
		{
            thingShowHide.Hide(true, true);
			thingPenNode.SendUpdateNode();
		}
 
	}
}
