using UnityEngine;

public class LORVOZACallbackScript : MonoBehaviour
{
	void Start ()
	{
		// Survives scene loads so the native dialog callback still has a receiver.
		DontDestroyOnLoad(transform.gameObject);
	}
	
	// These methods are called by native code when the user taps the buttons in the native dialog
	public void HandleMainMenuButtonClicked( string s )
	{
		Debug.Log(("HandleMainMenuButtonClicked()"));
		Application.LoadLevel("Main_Menu");
	}
}
