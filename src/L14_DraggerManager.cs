/*
 * Holds the snap points and pieces, rebuilds the rotation state after each drop, and runs the win
 * actions when neighbouring slots spin and overlap.
 */
using UnityEngine;

public class L14_DraggerManager : MonoBehaviour {

	// Use this for initialization
	public static L14_DraggerManager instance;
	public GameObject[] validPoints;
	void Start () {
		instance = this;
		attached = new L14_Construction_Site_Alley[validPoints.Length];
	}
	public ActionOnHelper whenPuzzleDone;
	public void CheckWin()
	{
		bool won = true;
		// Checks the pairs (0,1), (1,2) and so on. With a single point the loop never runs and won
		// stays true.
		for (int i = 1; i < attached.Length; i++)
		{
			bool worked = false;
			if (attached[i-1] != null && attached[i-1].rotating && attached[i] != null && attached[i].rotating) 
			{
				if (attached[i-1].collider.bounds.Intersects((attached[i].collider.bounds))) 
				{
					worked = true;
				}
			}
			if (!worked) 
			{
				won = false;
			}
		}
		if (won) 
		{
			Debug.Log("ZWINNNNNNN!DIKJFLSJDSKFJDJSFLSDJFSDJFLSDKF");
			whenPuzzleDone.RunAction(gameObject);
		}
	}
	
	public L14_Construction_Site_Alley[] otherPieces;
	
	public L14_Construction_Site_Alley[] attached;
	
	public void OnDrop()
	{
		// Clearing the slots and stopping non-auto pieces makes each drop recompute from scratch,
		// so a moved piece leaves no stale slot or spin.
		attached = new L14_Construction_Site_Alley[validPoints.Length];
		for (int i = 0; i < otherPieces.Length; i++)
		{
			if (otherPieces[i].autoRotation) continue;
			otherPieces[i].rotating = false;
		}
		// Repeating every OnDrop once per piece lets rotation cross the longest chain, whatever
		// the array order.
		for (int i = 0; i < otherPieces.Length; i++)
		{
			for (int j = 0; j < otherPieces.Length; j++)
			{
				otherPieces[j].OnDrop();
			}
		}
		
		CheckWin();
	}
}
