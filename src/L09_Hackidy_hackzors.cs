/*
 * Moves the theDarkness transform to fixed spots: one method clamps it to a box, one centers it,
 * and one parks it at a set corner point. Each method also sets z to -126.
 */
using UnityEngine;

public class L09_Hackidy_hackzors : MonoBehaviour 
{
	public Transform theDarkness;

	//------------------------------------------------------------
	void StopDoingDumbThings()
	{
	 	Vector3 pos = theDarkness.position;

		// Clamps x to -320..320 and y to -205..205; for example (400, -300) becomes (320, -205).
		if(pos.x <-320)
		{
			pos.x = -320.0f;
		}
		if(pos.x > 320)
		{
			pos.x = 320.0f;
		}
		 
		if(pos.y <-205)
		{
			pos.y = -205.0f;
		}
		if(pos.y > 205)
		{
			pos.y = 205.0f;
		}
		
		pos.z = -126;
		theDarkness.position = pos;
	}
	//------------------------------------------------------------
	//------------------------------------------------------------
	void ReCenter()
	{		
		Vector3 pos = theDarkness.position;
		
		// Centers x and y at 0 while keeping the same depth as the other methods.
		pos.x  = -0.0f;

		pos.y  = -0.0f;

		pos.z = -126;
		theDarkness.position = pos;       
     	
	}
	
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	void MoveOuttaTheWay()
	{

		Vector3 pos = theDarkness.position;
		
		// Fixed park position, inside the box used by StopDoingDumbThings.
		pos.x = -170.0f;
		pos.y = -135.0f;
		pos.z = -126;
		theDarkness.position = pos;       
 	}
	
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	
}
