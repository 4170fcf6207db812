using UnityEngine;

public class PrisonerWantList : MonoBehaviour
{
	// StateMachine hotspot for prisoner
	public StateMachineHotSpot Prisoner;
	
	// Place where the player can click to get narration.
	public ShowHide HandOut;
	
	// The narration for the hand out
	public ShowString FirstObjectString;
	
	// The State of the first object, only want to add hand out
	// if the player hasn't found it
	public States_t FirstObjectState;	
	
	// The state of the item the player wants
	public States_t WantsItemState;
	
	// Inventory State Changer with optional state of Helmet
	public ShowHide Helmet;
	
	// The narration for Second object
	public ShowString SecondObjectString;
	
	// Showhide that displays state changer
	public ShowHide UnicornHorn;	
	
	// Use this for initialization
	void Start ()
	{	
		// If the player has the item they're missing and the item they're holding
		// the dialog should end with: "Thanks"
		if (ChapterData.instance.HasState(FirstObjectState) && ChapterData.instance.HasState(WantsItemState))
		{	
			HandOut.Show (true, true);
			UnicornHorn.Show(true, true);	
		}
		else
		{
			HandOut.Show (true, true);
			Helmet.Show (true, true);
		}		
	}
}
