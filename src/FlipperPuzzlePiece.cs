using UnityEngine;

public class FlipperPuzzlePiece : HotSpot 
{
	// Is the item in the first position or second position
	// 0 = first position
	// 1 = second position	
	public int CurrentAnim;
	
	// Original collider size, restored when the puzzle is reset
	public Vector3 ColliderSize;
	
	// Game controller variable
	public FlipperPuzzleGame GameController;
	
	/// <summary>
	/// Requires an object named "FlipperPuzzle_Minigame" in the scene, or the lookup returns null
	/// and the GetComponent call throws.
	/// </summary>
	public void Start()
	{
		// Find the game object that everything is connect to
		GameObject game = GameObject.Find("FlipperPuzzle_Minigame");		
		
		// Initalize it
		GameController = game.GetComponent<FlipperPuzzleGame>();
		
		// Set the HotSpot's Action On Click to activate the flip piece function
		gameObject.GetComponent<HotSpot>().ActionsOnClick.methodName = "FlipPiece";			
		gameObject.GetComponent<HotSpot>().ActionsOnClick.reflectTo = this.gameObject.GetComponent<MonoBehaviour>();
		// Saved so the game can restore the collider after shrinking it.
		ColliderSize = gameObject.GetComponent<BoxCollider>().size;
	}	
		
	
	// Flip the pieces and change current animation based on the animation played	
	public void FlipPiece()
	{				
		// Win is checked only after flipping to position 1; flipping back to 0 never wins.
		if (CurrentAnim == 0)
		{
			gameObject.GetComponent<PackedSprite>().PlayAnim(0);
			CurrentAnim = 1;
			GameController.CheckWin();
		}
		else if (CurrentAnim == 1)
		{
			gameObject.GetComponent<PackedSprite>().PlayAnim(1);
			CurrentAnim = 0;			
		}
	}					
}
