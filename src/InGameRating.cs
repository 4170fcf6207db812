/*
 * Shows this object's ShowHide panel at start until PlayerPrefs marks the game as rated.
 */
using UnityEngine;

public class InGameRating : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.GetInt("game_rated", 0) == 0)
		{
			GetComponent<ShowHide>().Show(true, true);
		}
		
	}
	
	public void RateGame()
	{
		// Hands the rating request to VersionManager.
		VersionManager.instance.ShowRating();		
	}
}
