/*
 * Controls a particle system for feeding fish: stopped at start, played on FeedFish, and stopped
 * and cleared on KillFood.
 */
using UnityEngine;

public class L00_FishFood : MonoBehaviour 
{
	public	ParticleSystem fishFood = null;
	
	//---------------------------
	void Start () 
	{
		fishFood.Stop();
	}
	
	//--------------------------
	
	public void FeedFish()
	{
		fishFood.Play();
	}
	
	public void KillFood()
	{
		fishFood.Stop();
		// Clear removes particles already in flight, which Stop alone leaves to finish.
		fishFood.Clear();
	}
}
