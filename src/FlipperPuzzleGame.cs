using UnityEngine;
public class FlipperPuzzleGame : MiniGame
{					
	// All of the flipper pieces in the scene
	public FlipperPuzzlePiece[] FlipperPieces;
	
	// The winning conditions of the puzzle
	public int[] WinConditions;
	
	// Current Step the user accomplished in the puzzle
	public int CurrentStep;
	
	// Collider Size of object, used to stop input after puzzle is solved
	public Vector3 ColliderSize;
	
	// Only to be used in debug mode. This object will move into the field of view
	// signifying that the game was won.
	public Mover GameOver;
	
	// Action on helper. Will be activated once the puzzle has been solved
	public ActionOnHelper ActionOnWin;
	
	// Use this for initialization
	void Start () 
	{		
		MiniGame_Initialize(this.gameObject);
	}
	
	void Update () 
	{	
	}
	
	// This function runs the winning condition. Only be used in debug mode.
	public void Skip()
	{
		ActionOnWin.RunAction(this.gameObject, null);
		MiniGame_Win();
	}
	
	// Function that checks to see if the current configuration of the flipper object is valid
	// This function is called on every flipper object
	public void CheckWin()
	{	
		// This is the fail-safe to stop the user from continually clicking. If the user clicks 
		// too often, the game, "Flips the board" so it's a fresh go.
		if (CurrentStep == 4)
		{
			for (int i = 0; i < FlipperPieces.Length; ++i)
			{
                FlipperPieces[i].GetComponent<BoxCollider>().size = ColliderSize;
			}			
			GameOver.Move();	
		}	
		
		
		// Only need to be concerned if these are reversed
		// Otherwise, don't worry about
		if (FlipperPieces[6].CurrentAnim == WinConditions[6] &&
			FlipperPieces[11].CurrentAnim == WinConditions[11] &&
			FlipperPieces[12].CurrentAnim == WinConditions[12] &&
			FlipperPieces[13].CurrentAnim == WinConditions[13] &&
			FlipperPieces[18].CurrentAnim == WinConditions[18])
		{
			Debug.Log("Game won!");							
			ActionOnWin.RunAction(this.gameObject, null);
			MiniGame_Win ();
		}
		else
		{
			Debug.Log("Not all the pieces are aligned");
			// Counts failed checks only; FlipPiece calls CheckWin only when flipping from 0 to 1,
			// so flips back never count.
			CurrentStep++;
		}
	}
	
	// Reset the configuure of the puzzle
	public void Reset()
	{
		for (int i = 0; i < FlipperPieces.Length; ++i)
		{
			// Only flipped pieces replay animation 1, which is the flip-back clip used in
			// FlipPiece.
			if (FlipperPieces[i].CurrentAnim == 1)
			{
				FlipperPieces[i].GetComponent<PackedSprite>().PlayAnim(1);
				FlipperPieces[i].CurrentAnim = 0;
			}
            // Restores each piece's own collider size saved in its Start, undoing the fail-safe
            // resize.
            FlipperPieces[i].GetComponent<BoxCollider>().size = FlipperPieces[i].ColliderSize;
			CurrentStep = 0;
		}
	}
	
}
