using UnityEngine;

public class GuardChecker : MonoBehaviour
{
	// Array of all the states that are triggered
	public States_t[] WearableStates;
	
	// ShowHide array
	public ShowHide[] GuardArms;
	
	// Name of PlayerPref
	public string PlayerPrefName;
	
	// Array for the HotSpots in the scene
	public StateMachineHotSpot[] Guards;
	
	// Boolean to be used in gameCenter
	public bool bIsArmored;
	
	// At start, check to see if the states are true, and change the state machine
	// accordingly.
	public void Start()
	{
		// Every wearable state must be present; the first missing one shows the unarmored arms,
		// shows the first guard's text and exits.
		foreach (States_t state in WearableStates)
		{
			if (ChapterData.instance.HasState (state))
			{
				Debug.Log("State " + state + " is active");
			}
			else
			{
				// GuardArms needs four entries: 0 and 1 are the unarmored pair, 2 and 3 the
				// armored pair.
				GuardArms[0].Show (true, true);
				GuardArms[1].Show (true, true);
				GuardArms[2].Hide (true, true);
				GuardArms[3].Hide (true, true);
				
				ChapterData.instance.ShowString(Guards[0].TextBox, Guards[0].scene_item, Guards[0].clickStringAction, Inventory_Items_t.NONE);
				return;
			}
		}
		
		// If the script continues, all of the states have been met.
		// We can set the tiles to the next level		
		Debug.Log("All the items are on, we can move on");
		GuardArms[2].Show (true, true);
		GuardArms[3].Show (true, true);
		GuardArms[1].Hide (true, true);
		GuardArms[0].Hide (true, true);
		// The pref is written only on full success, never cleared on failure.
		PlayerPrefs.SetInt(PlayerPrefName, 1);
		ChapterData.instance.ShowString(Guards[1].TextBox, Guards[1].scene_item, Guards[1].clickStringAction, Inventory_Items_t.NONE);		
		return;
	}
}
