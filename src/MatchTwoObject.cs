/*
 * One clickable piece of a match-two puzzle. Clicks go to its game with the index and set name the
 * game assigned, and a saved flag keeps a used piece inactive after reloading.
 */
using System;
using UnityEngine;

public class MatchTwoObject : HotSpot
{
	public MatchTwoGame theGame;
	public GameObject HintObj;
	public string ArrayName;
	public string objGUID = System.Guid.NewGuid().ToString();
	public int MatchIndex=-1;
	void Start()
	{
		HintObj=GameObject.Find(name+"_H");
		if (GameSave.GetChapterInt(objGUID + "_m2disabled",0)==1)
		{
			gameObject.active=false;
			GetComponent<BoxCollider>().enabled=false;
		}
	}
	override protected bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		theGame.Click(this,MatchIndex,ArrayName,ref ptr);
		return true;
	}
	public void ItemUsed()
	{
		GameSave.SetChapterInt(objGUID + "_m2disabled",1);
			gameObject.active=false;
			GetComponent<BoxCollider>().enabled=false;
	}
}
