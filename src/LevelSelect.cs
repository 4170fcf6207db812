/*
 * On a PRESS or TAP, stops ads, adds the player "cheatertemp", saves the LSLevelToLoad name as the
 * level to load, then loads the Chapter_01 scene.
 */
using UnityEngine;

public class LevelSelect : HotSpot 
{
	public Levels_t LSLevelToLoad;
	
	public override void OnInput(POINTER_INFO ptr)
	{
	    if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	    {
			TitleManager.instance.StopAds();
			
			GameSave.instance.AddPlayer("cheatertemp", true);
			
			GameSave.instance.WriteLevel(LSLevelToLoad.ToString());
			Debug.Log("writing " + LSLevelToLoad.ToString() + " as the current level to load");
			Application.LoadLevel("Chapter_01");
			

	    }
	}
}
