using UnityEngine;
using System.Collections.Generic;

//   Here is an example of how the Attacheable Drag Items work.

//     -ItemPrefab1
//        -ItemPattern3 (Dragger) 
//          -AttachmentTriggerGenitals (AttachingTriggerSpot)
//
//   Upon Drop, a Dragger Manager will run a script to check:
//    1: To see if the item is a member of another Item Prefab
//    2: To see if it is within alignment or inside another AttachingTriggerSpot's collider      
//       -If it is, align and attach
//         -this item is the parent
//
//   ** In this example, the item becomes a child of itemPattern3, so that
//   those two objects will hide if their parent hierarchy is closed.
//
//     -ItemPrefab1
//        -ItemPattern3 (Dragger) 
//	        -ItemGenitals (Dragger)
//	
//	  -ItemPrefab1
//		  -ItemPattern3 (Dragger) 
//			 -ItemGenitals (Dragger)
//              -ItemHorn (Dragger)
//              -AttachmentTriggerHorn (AttachingTriggerspot) <- Needed to continue building the hierarchy 
//
// ** They are within each other's triggers, and a call to attach is made

public class AttachingTriggerSpot : MonoBehaviour 
{	
	// Referrence to the parent object
	[HideInInspector]
	public Transform moverParent;
	
	// Reference to the DraggerParent, dependong on how the script is called, 
	// this transform will be initalized to several different values
	[HideInInspector]
	public Transform draggerParent;

	// The "target" collider that triggers the move here
	public AttachingTriggerSpot target;
	
	// The action to be called when the item is attached
	public ActionOnHelper onAttach;
	
	// Unique Global ID used to check to see if the item is needed
	// by a PreCondition
	[HideInInspector]
	public string objGUID = System.Guid.NewGuid().ToString();
	
	// Use this for initialization
	void Start () 
	{
		// This trigger must be a child of a draggable item, whose parent is the dragger.
		moverParent = transform.parent;
		
		// First attach point on a draggable item: a new dragger is inserted above the item and
		// takes over dragging.
		if (moverParent.GetComponent<Dragger>() != null)
		{		
			draggerParent = new GameObject("ParentObj", typeof(Dragger)).transform;
			
			draggerParent.name = moverParent.name + "_dragger";
			
			draggerParent.transform.position = transform.parent.position;		
			draggerParent.transform.parent = moverParent.parent;						
			
			// The new dragger does not drop back on a failed drop and keeps a fixed z.
			draggerParent.GetComponent<Dragger>().DropBackOnFail = false;
            draggerParent.GetComponent<Dragger>().FixedZ = true;		

			//Copy the values from the parent and then remove the dragger so the final parent can't be moved.			
			draggerParent.GetComponent<Dragger>().useBounds = moverParent.GetComponent<Dragger>().useBounds;
			draggerParent.GetComponent<Dragger>().minBounds = moverParent.GetComponent<Dragger>().minBounds;
			draggerParent.GetComponent<Dragger>().maxBounds = moverParent.GetComponent<Dragger>().maxBounds;
			// Clicks on the item now drive the new parent dragger.
			moverParent.GetComponent<HotSpot>().ActionsOnClick.reflectTo = draggerParent.GetComponent<Dragger>();		
		
			GameObject.DestroyImmediate(moverParent.GetComponent<Dragger>());				
		}
		else
		{
			// Otherwise the item's existing parent is used as the dragger and must have a Dragger.
			draggerParent = moverParent.parent;						
		}

		
		// Every drop of the combined group runs this trigger's attach check.
		draggerParent.GetComponent<Dragger>().OnDropEvent += OnDrop;	
		
		// Finally, set the dragger parent as the parent to the 
		// current object moverParent
		moverParent.parent = draggerParent;
	}
	
	private void OnDrop()
	{
		// Check to see if it hasn't been destroyed
		if (this == null)
		{
			return;
		}
	
		// If there is no target found, then destroy the trigger because there's nothing to do
		if (target == null)
		{									
			// With no target the trigger unsubscribes and removes itself.
			draggerParent.GetComponent<Dragger>().OnDropEvent -= OnDrop;						
			GameObject.DestroyImmediate(gameObject);
			return;
		}
				
		// Check to see if the dropped item collides with the item that initializes this bool
		if (gameObject.collider.bounds.Intersects(target.gameObject.collider.bounds))
		{
			Attach(target);	
		}		
	}
	
	public void Attach(AttachingTriggerSpot other)
	{
		// Align the objects, with their colliders perfectly in a line
		transform.parent.parent.position -= (collider.bounds.center - other.collider.bounds.center);
		
		// Store all the children in seperate list
		List<Transform> childrenList = new List<Transform>();
				
		// Children are copied to a list first, because reparenting them while iterating by index
		// would skip some.
		for (int i = 0; i < other.transform.parent.parent.childCount; ++i)
		{
			Transform tempTransform = other.transform.parent.parent.GetChild(i);			
						
			// Checking to see if the item's parent is the item I want to move
			// This isn't really needed, but no reason to have it be that way
			if (tempTransform.transform.parent == other.transform.parent.parent)
			{
				childrenList.Add (tempTransform);				
			}
		}
	
		// Iterate through the list of children in the hierarchy and link the children
		// with the dragger that I want to attach them to.		
		for (int i = 0; i < childrenList.Count; ++i)
		{
			// Clicks on moved children are redirected to this group's dragger.
			if (childrenList[i].GetComponent<HotSpot>() != null)
			{				
				childrenList[i].GetComponent<HotSpot>().ActionsOnClick.reflectTo = transform.parent.parent.GetComponent<Dragger>();
			}			
			
			// Set the child to this parent
			childrenList[i].parent =  transform.parent.parent;			
		}
		
		// Triggers in the other group move their drop handler to this group's dragger so they keep
		// working after the merge.
		AttachingTriggerSpot[] components = other.transform.parent.parent.GetComponentsInChildren<AttachingTriggerSpot>();
		
		// Iterate through the components and set the reference to the new dragger object for all children.		
		for (int i = 0; i < components.Length; ++i)
		{							
			if (components[i].transform.parent.parent.GetComponent<Dragger>() != null)
			{
				components[i].transform.parent.parent.GetComponent<Dragger>().OnDropEvent -= components[i].OnDrop;	
			}			
			transform.parent.parent.GetComponent<Dragger>().OnDropEvent += components[i].OnDrop;
		}
		
		// Both attach actions run with this trigger's object as the source.
		onAttach.RunAction(gameObject, null);
		other.onAttach.RunAction(gameObject, null);
		
				
		
		// Remove the dropevent.
		if (other.transform.parent.parent.GetComponent<Dragger>() != null)
		{
			// The two triggers that just joined must stop handling drops before they are
			// destroyed.
			transform.parent.parent.GetComponent<Dragger>().OnDropEvent -= other.OnDrop;
		}
		
	
		// Remove the dropevent.
		if (transform.parent.parent.GetComponent<Dragger>() != null)
		{
			transform.parent.parent.GetComponent<Dragger>().OnDropEvent -= OnDrop;
		}
		
		// Destroy all the triggers that are involved.		
		GameObject.DestroyImmediate(gameObject);
		GameObject.DestroyImmediate(other.gameObject);
		
		// Remove the script code
		GameObject.DestroyImmediate(this);
		GameObject.DestroyImmediate(other);
	}
}
