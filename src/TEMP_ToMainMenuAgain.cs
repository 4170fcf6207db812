/*
 * Logs a message and loads the Main_Menu scene when ToMainMenu runs.
 */
using UnityEngine;

public class TEMP_ToMainMenuAgain : MonoBehaviour {
	void ToMainMenu()
	{
		Debug.Log ("I made it here! Going back to main menu!!");
		Application.LoadLevel ("Main_Menu");
		
	}
}
