/*
 * Forwards clicks on a label to theGame.ClickText to show a hint.
 */
using UnityEngine;

public class HiddenObjectText : HotSpot 
{
	public HiddenObjectGame theGame;
	protected  override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		theGame.ClickText(this);

		return true;
	}
	
}
