/*
 * Ends the case puzzle. Start disables and resets the game camera's controls before initializing
 * the minigame, and CheckWin and Skip both run the win action and end the minigame without testing
 * any state.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Chap01/Level05/L05_Case_Puzzle")]
public class L05_Case_Puzzle : MiniGame
{
	public ActionOnHelper ActionOnWin;
	
	void Start () {
		// disable camera
		SceneController.instance.GameCamera.GetComponent<CameraControls> ().bDisabled = true;
		SceneController.instance.GameCamera.GetComponent<CameraControls> ().Reset ();
		MiniGame_Initialize (gameObject);
			
	}

	void Skip()
	{
		ActionOnWin.RunAction(this.gameObject, null);
		MiniGame_Win();
	}

	public void CheckWin(){
		ActionOnWin.RunAction(this.gameObject, null);
		MiniGame_Win();
	}
	
	void Update()
	{
		
	}
}
