/*
 * Counts hits on objects tagged "scum" while the player swipes, and the count is kept in chapter
 * save data. Each accepted hit hides the object, shows its pop-ups and lowers the count, and at
 * zero the chapter state stateName is added. After each hit, holdOn blocks further hits for a
 * quarter second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;   

public class L00_DraggerSwipingThing : MonoBehaviour
{
	public ShowHide brushKiller;
	
	private HotSpot thingHotSpot;
	public States_t stateName;

	public int scumCount;
 	private ShowHide thingShowHide;

	 public bool holdOn;
	 
	 IEnumerator waitASec(float d)
	 {
		 yield return new WaitForSeconds(d);
		 holdOn = false;
	 }
	
 	 //--------------------------------------------------
	void Start () 
	{
		// A saved -1, the default when nothing is stored, means no saved count yet, so the count
		// starts at 9.
		if(GameSave.GetChapterInt("scumCount", -1) == -1)
		{
			scumCount = 9;
		}
		else
		{
			scumCount = GameSave.GetChapterInt("scumCount", 0);
		}
		Debug.Log("the scum count is " + scumCount);
	}
	
 	//--------------------------------------------------
	void OnTriggerEnter(Collider thingCollider)
	{
        Debug.Log("hit scum...");
		thingHotSpot = (HotSpot)thingCollider.gameObject.GetComponent(typeof (HotSpot));
		thingShowHide = (ShowHide)thingCollider.gameObject.GetComponent(typeof(ShowHide));
		if(thingCollider.CompareTag("scum") && holdOn == false)
		{
			holdOn = true;
			// The coroutine clears holdOn after 0.25 seconds, so overlapping triggers in that
			// window are ignored.
			StartCoroutine(waitASec(.25f));
			thingShowHide.Hide(true, true);
			thingHotSpot.PopUps(thingHotSpot.offsetHotSpotPos);
			// The count stops at zero, so the state is added once, on the hit that takes it from 1
			// to 0, while later hits only hide their objects.
			if(scumCount > 0)
			{
				scumCount --;
				GameSave.SetChapterInt("scumCount", scumCount);
				if(scumCount == 0)
				{
					ChapterData.instance.AddState(stateName);
				}
			}	
		}
	}
}
