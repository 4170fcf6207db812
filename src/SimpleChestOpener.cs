using UnityEngine;

public class SimpleChestOpener : MonoBehaviour
{
	// Chest state
	public States_t OpenState;
	
	// Closed Chest Show Hide
	public ShowHide ClosedChest;
	
	// Open chest show hiede
	public ShowHide OpenChest;
	
	// Use this for initialization
	void Start () 
	{
		// Hide or show the chest depending on the current state
		if (ChapterData.instance.HasState(OpenState))
		{
			ClosedChest.Hide (true, true);
			OpenChest.Show(true, true);		
		}
	}	
}
