using UnityEngine;
using System.Collections;

public class L12_Nick_Hit_Something : MonoBehaviour 
{
	public L12_Construction_Site puzzleController;
	/// <summary>
	/// While true, every trigger is ignored, including walls and the hole.
	/// </summary>
	private bool holdOn;
	void Start()
	{
		holdOn = false;
	}
	
	//This stops it from ending fail phase multiple times if the player manages to stay ontop of the spotlight hotspot.
	IEnumerator WaitASec(float d)
	{
		yield return new WaitForSeconds(d);
		holdOn = false;
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if (!holdOn)
		{
			// Set before any tag is checked, so a trigger with some other tag still blocks the
			// next second of hits.
			holdOn = true;
			StartCoroutine(WaitASec( 1f));
			if (hit.CompareTag("wall"))
			{
				Debug.Log("I hit a wall?");
				puzzleController.NickHitAWall();
			}
					
			if (hit.CompareTag("holeInTheGround"))
			{	
				Debug.Log("I fell in a hole.");
				puzzleController.NickFellDown();
			}
					
			if (hit.CompareTag("scissors"))
			{
				Debug.Log("I got me some scissors");
				puzzleController.NickGotScissors();
			}
		}
	}
}
