/*
 * Keys are HotSpots whose click passes the key object's name to TypeWriter. TypeWriter appends it
 * to CurrentString, or replaces the string when singleLetterOnly is set.
 */
using UnityEngine;

public class TypeWriter : MonoBehaviour
{

	public bool singleLetterOnly = false;

	public MiniGame theGame;

	public string CurrentString = string.Empty;

	public void inputCharacter(string s)
	{
		if(!singleLetterOnly){
			CurrentString = CurrentString + s;
		}
		else{
			CurrentString = s;
		}

	}
}

public class TypeWriterKeys : HotSpot
{
	public TypeWriter    TheTypeWriter;

	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		// Drag events do not type a character.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
		{
			TheTypeWriter.inputCharacter(this.name);
		}
		
		return true;
	}

}
