using UnityEngine;
using System.Collections;

/// <summary>
/// Submits achievement 1 on reaching the ending, then checks the skip and hint flags.
/// </summary>
public class EndingAchievements : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AchievementManager.instance.SubmitAchievement (1);
		StartCoroutine( CheckforNoHints());
		StartCoroutine( CheckForNoSkips());
	}


	IEnumerator CheckForNoSkips(){
		//This co-routine is just to allow the data we're checking for to be saved. Given a delay
		//of 1 second, the save happens as necessary
		yield return new WaitForSeconds(1);
		
		// A key never written returns the -1 default, which means no skip was recorded.
		if (PlayerPrefs.GetInt(GameSave.instance.CurrentPlayerGUID + "_skipused", -1) == -1) {
			AchievementManager.instance.SubmitAchievement(2);
		}
				
		yield break;
	}
	
	IEnumerator CheckforNoHints(){

		if (PlayerPrefs.GetInt(GameSave.instance.CurrentPlayerGUID + "_hintused", -1) == -1) {
			AchievementManager.instance.SubmitAchievement(3);
		}
		yield break;
	}

}
