/*
 * Flashes this object with iTween fades in an endless cycle, with a shake in one mode. Update
 * starts a sequence whenever delayOver is set and passes it a random delay from 0 to 3 seconds.
 * The sequence is chosen by justBlink and shakeToo, and it sets delayOver again when done, so only
 * one sequence runs at a time.
 */
using UnityEngine;
using System.Collections;

public class Lightening : MonoBehaviour {

	float randomDelay;
	bool delayOver;
	GameObject theObject = null;
	
	public float blinkTime = 1.0f;
	public bool shakeToo = false;
	public bool justBlink = false;
	
	void Toggles()
	{
		if(shakeToo == true)
		{
			justBlink = false;
		}
		if(justBlink == true)
		{
			shakeToo = false;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		theObject = gameObject;
		delayOver = true;
		// This value is replaced by a new random delay in Update before any sequence uses it.
		randomDelay = 5f;
		
	
	}
	
	//---------------------------------------
 
	IEnumerator StartDelay( float delayTime )
	{
		
		/////////////////////////////
		// Just flashing -> blink -> two blink sequence
		if(justBlink == true)
		{
		 
			// This mode ignores the random delay: it shows for blinkTime and then hides for
			// blinkTime.
			iTween.FadeTo(theObject , 1.0f , 0.1f);
			yield return new WaitForSeconds(blinkTime);	
			iTween.FadeTo(theObject , 0.0f , 0.1f);
			yield return new WaitForSeconds(blinkTime);	
			
			delayOver = true;

		}
		
		///////////////////////////////
		// Just Flashing -> Blink 
		if(shakeToo == false && justBlink == false)
		{
			// Plain flash: fades in fast, fades out after 0.15 s, then waits the random delay.
			iTween.FadeTo(theObject , 1.0f , 0.05f);
			yield return new WaitForSeconds(0.15f);	
			iTween.FadeTo(theObject , 0.0f , 0.25f);
			yield return new WaitForSeconds(delayTime);

			delayOver = true;

		}

		/////////////////////////////
		// Just Flashing -> blink + shake
		if(!justBlink && shakeToo == true)
		{

 				// Example with delay 2: shake, fade in over 0.1 s, wait 0.5 s, fade out, then wait
 				// 1.25 s, since the last wait is clamped to 1..1.25 s.
 				iTween.ShakePosition (theObject, iTween.Hash("islocal", true , "amount", new Vector3(3f,3f,1f )));
				iTween.FadeTo(theObject , 1.0f , 0.05f*delayTime);
 			yield return new WaitForSeconds(0.25f*delayTime);	
			iTween.FadeTo(theObject , 0.0f , 0.1f);		
			yield return new WaitForSeconds(Mathf.Clamp(delayTime, 1f, 1.25f));
				delayOver = true;
		}
	 

	}
	
	//-------------------------------------
	void Update() 
	{
		if(delayOver== true)
		{
			// Cleared before the coroutine starts, so the next cycle waits until the sequence sets
			// it again.
			delayOver = false;

			randomDelay = Random.Range(0,3.0f);
 			StartCoroutine(StartDelay(randomDelay));			
		}
	 }
}
