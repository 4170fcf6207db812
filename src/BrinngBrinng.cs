/*
 * Runs a looping attention animation. Update starts StartDelay whenever delayOver is true, and
 * StartDelay sets it back to true at its end, so cycles follow one another. Each cycle waits 0.75
 * s, fades the object in and shakes it 20 times at 0.06 s steps. It then grows and fades the
 * object, and after 2 s restores its scale. While stopPlayingDamnt is false, soundHack is shown
 * and then hidden around each cycle.
 */
using UnityEngine;
using System.Collections;

public class BrinngBrinng : MonoBehaviour 
{

	private float delayTime;
	private bool delayOver;
	
	private Vector3 brinngScale1;
	private Vector3 brinngScale2;
	
	private Vector3 initialPosition;
	
	private float scaleAmount;
	
	//set it to false in the subsequent sceeens screen
    public bool stopPlayingDamnt = true;
	
    public ShowHide soundHack;
	
	// Use this for initialization
	void Start () 
	{
		delayOver = true;
		delayTime = .75f;
		scaleAmount = 1.5f;
			
		// brinngScale1 is the base size times 1.5 (498 x 97.5 x 1.5); brinngScale2 is the plain
		// 332 x 65 x 1 size restored at the end of each cycle.
		brinngScale1.Set(332f * scaleAmount, 65f * scaleAmount, scaleAmount);
		brinngScale2.Set(332f , 65f, 1f);
		
		initialPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	
	
	IEnumerator StartDelay(float d)
	{
		
		yield return new WaitForSeconds(d);
		
			iTween.FadeTo(gameObject, 1f, .05f);
			
			if(stopPlayingDamnt == false)
			{
				soundHack.Show(true);
			}
			
			int i = 0;
			while(i < 20) 
			{
	            iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(10f, 0, 0), "time", 3f, "islocal", true));
				yield return new WaitForSeconds(.06f);
				i++;
			}
		
			// Grows to 1.25 times brinngScale1, for example 332 * 1.5 * 1.25 = 622.5 wide.
			iTween.ScaleTo(gameObject, new Vector3(brinngScale1.x * 1.25f, brinngScale1.y * 1.25f, brinngScale1.z * 1.25f), .75f);
			iTween.FadeTo(gameObject, 0f, .25f);
			
		yield return new WaitForSeconds(2f);
			iTween.ScaleTo(gameObject, new Vector3(brinngScale2.x , brinngScale2.y, brinngScale2.z), .25f);
			
			if(stopPlayingDamnt == false)
			{
				soundHack.Hide(true);
			}

		delayOver = true;
	}
	
	/// <summary>
	/// An s of 0 turns on the soundHack show and hide in later cycles; any other value turns it
	/// off.
	/// </summary>
	public void BecauseIneededOneMoreThing (int s)
	{
		
		if(s == 0)
		{
			stopPlayingDamnt = false;
		}
		else
		{
			stopPlayingDamnt = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (delayOver)
		{
			// Clearing the flag before starting keeps Update from launching a second coroutine
			// while one cycle is still running.
			delayOver = false;
			StartCoroutine(StartDelay(delayTime));
		}
	}
}
