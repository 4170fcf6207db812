using UnityEngine;

public class L12_Light_Hit_Something : MonoBehaviour 
{
	public L12_Construction_Site puzzleController;
	/// <summary>
	/// Index into the spotlight arrays on L12_Construction_Site. It must match this light's slot
	/// there.
	/// </summary>
	public int myNumber; //This is the designated number of the spotlights, so that I can reference their individual path arrays.
	void OnTriggerEnter(Collider nickHit)
	{
		if (nickHit.CompareTag("nick"))
		{
			Debug.Log("Oh no! Spotted!");
			puzzleController.Spotted(myNumber, nickHit);
		}
	}
}
