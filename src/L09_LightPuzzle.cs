/*
 * Runs a puzzle that is won when every light is visible. Start routes each light's ActionsOnShow
 * to LightPressed, StartMinigame hides all lights, and each light shown afterwards calls CheckWin,
 * which wins at the first moment no light is hidden. RemoveStupidState swaps each chapter state in
 * lightStates for the one at the same index in lightStatesOff.
 */
using UnityEngine;

public class L09_LightPuzzle : MiniGame 
{
	public States_t[] lightStates;
	public States_t[] lightStatesOff;
	
	public ShowHide[] Lights; 
	
	public ActionOnHelper ActionsOnWin;
	
	void StartMinigame()
	{
		MiniGame_Initialize(this.gameObject);
		
		foreach(ShowHide dude in Lights)
		{
			dude.Visible = false;
		}
	}
	
	void Start()
	{
		foreach(ShowHide dude in Lights)
		{
			// Sets each light's show action to call LightPressed on this object by its method
			// name.
			dude.ActionsOnShow.reflectTo = this;
			dude.ActionsOnShow.methodName = "LightPressed";
		}
		
	}
	
	public void LightPressed()
	{
		CheckWin();
	}
	
	public void CheckWin()
	{
		foreach(ShowHide dude in Lights)
		{
			// A single hidden light is enough to stop the check.
			if(dude.Visible == false)
			{
				Debug.Log(dude.Visible + " is the current visibility setting for " + dude);
				return;
			}
		}
		
		Debug.Log("We won the light puzzle");
		
		ActionsOnWin.RunAction(this.gameObject, null);
		
		MiniGame_Win();
	}
	
	public void RemoveStupidState()
	{
		foreach(ShowHide a in Lights)
		{
			Debug.Log(a.Visible + " is the current visibility setting for " + a);
		}
		
		// The two arrays are paired by index, so lightStatesOff needs at least as many entries as
		// lightStates.
		for(int i = 0; i < lightStates.Length; i++)
		{
			ChapterData.instance.RemoveState(lightStates[i]);
			ChapterData.instance.AddState(lightStatesOff[i]);
		}
	}
	
	public void Skip()
	{
		MiniGame_Win();
		
		ActionsOnWin.RunAction(this.gameObject, null);
	}

}
