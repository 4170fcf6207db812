//ONLY applies to the snappy dragger puzzle games

using UnityEngine;

/// <summary>
/// A dragger that fires doStuff when it is dropped on any of its hot spots.
/// </summary>
public class L06_SnappyDraggerPuzzle : Dragger
{
	public ActionOnHelper doStuff;
	
	private Dragger curDragger;
	
	public bool imSpent;
	
	void Start()
	{
		curDragger = GetComponent<Dragger>();
	}
	
	public void CheckHotSpot()
	{		
		for(int i = 0; i < curDragger.HotSpots.Length; i++)
		{

			// With several hot spots matching, the action would run once per match; imSpent is
			// only set, never read here.
			if(curDragger.m_lastHit == curDragger.HotSpots[i].gameObject)
			{
				doStuff.RunAction(this.gameObject, null);
				
				imSpent = true;
			}
		}
	}//end CheckHotSpot
	
}
