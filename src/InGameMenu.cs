/*
 * Pauses game time while options are open; closing them resumes normal speed.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour 
{
    public void CloseOptions()
    {
        Time.timeScale = 1;
    }
	public void ShowOptions()
    {
        Time.timeScale = 0;
    }
}
