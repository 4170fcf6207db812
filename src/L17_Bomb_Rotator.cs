/*
 * Checks a 25-tile rotation puzzle for a win. StartRotatorGame registers the game. CheckWin runs
 * the win action and marks the game won only when every Rotator sits at step 4. Skip runs the same
 * win path without checking any tile.
 */
using UnityEngine;

public class L17_Bomb_Rotator : MiniGame {
	
	//Action on win
	public ActionOnHelper ActionsOnWin;
	
	//Always keep track of the unity nesting stucture in the prefab.
	public Rotator[] tilePieces;
	public int[] finalRotations;
	
	void StartRotatorGame() {
		MiniGame_Initialize( this.gameObject );
	}

	public void Skip(){
		ActionsOnWin.RunAction( this.gameObject, null);  
		MiniGame_Win();
		
	}

	public void CheckWin(){
		// Indexes 0 through 24 are hard-coded, so tilePieces needs at least 25 entries. Step 4 is
		// the target for every tile, whatever else a Rotator stores.
		if(tilePieces[0].currentStep == 4 &&
		tilePieces[1].currentStep == 4 &&
		tilePieces[2].currentStep == 4 &&
		tilePieces[3].currentStep == 4 &&
		tilePieces[4].currentStep == 4 &&
		tilePieces[5].currentStep == 4 &&
		tilePieces[6].currentStep == 4 &&
		tilePieces[7].currentStep == 4 &&
		tilePieces[8].currentStep == 4 &&
		tilePieces[9].currentStep == 4 &&
		tilePieces[10].currentStep == 4 &&
		tilePieces[11].currentStep == 4 &&
		tilePieces[12].currentStep == 4 &&
		tilePieces[13].currentStep == 4 &&
		tilePieces[14].currentStep == 4 &&
		tilePieces[15].currentStep == 4 &&
		tilePieces[16].currentStep == 4 &&
		tilePieces[17].currentStep == 4 &&
		tilePieces[18].currentStep == 4 &&
		tilePieces[19].currentStep == 4 &&
		tilePieces[20].currentStep == 4 &&
		tilePieces[21].currentStep == 4 &&
		tilePieces[22].currentStep == 4 &&
		tilePieces[23].currentStep == 4 &&
		tilePieces[24].currentStep == 4){
			
			//Init an action on this minigame win
			ActionsOnWin.RunAction( this.gameObject, null);  
			MiniGame_Win();
		}
		
	}
	
}
