/*
 * TVTapped counts each TV for achievements once, keyed by object name in a chapter int.
 */
using UnityEngine;

public class Tvs : MonoBehaviour 
{
	
	public void TVTapped ()
	{	
		if(GameSave.GetChapterInt(this.name + "_tappedtv") != 1)
		{
			AchievementManager.instance.UpdateTVs();
			GameSave.SetChapterInt(this.name + "_tappedtv", 1);
		}
	}
}
