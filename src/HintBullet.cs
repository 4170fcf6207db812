/*
 * A collectible hotspot that adds one hint when tapped and stays collected across loads through a
 * chapter save flag keyed by the object name plus objGUID.
 */
using System;
using UnityEngine;

public class HintBullet : HotSpot
{
	public string objGUID = System.Guid.NewGuid().ToString();
	void Start()
	{
		BoxCollider col=GetComponent<BoxCollider>();
		col.size=new Vector3(2f,2f,2f);
		if (GameSave.GetChapterInt(name+objGUID+"_bulletfound",0)==1)
		{
			GetComponent<Renderer>().enabled=false;
			enabled=false;
			col.enabled=false;
		}
	}
	public override void OnInput(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (HintButton.instance.NumberOfHints >= 6)
			{//don't even find the bullet so the screen doesn't rotate
				return;
			}
			GetComponent<BoxCollider>().enabled=false;

			NoHint.instance.ManualOpen();
			// The bullet first jumps 2000 units left on x, then tweens linearly over one second to
			// a fixed point. KillBullet runs at the end and only then adds the hint, while the
			// saved flag is set right away.
			Vector3 newPos=new Vector3(- 1646f,- 192f,- 111f);
			Vector3 existingPos=transform.position;
			existingPos.x=existingPos.x - 2000f;
			transform.position=existingPos;
			iTween.MoveTo(gameObject,iTween.Hash("position",newPos,
			                                     "easetype","linear","time",1f,"oncomplete","KillBullet"));
			GameSave.SetChapterInt(name+objGUID+"_bulletfound",1);
			AchievementManager.instance.Checkbullets();
		}
	}



	public void KillBullet()
	{
		GetComponent<Renderer>().enabled=false;
		HintButton.instance.AddHint();
		Debug.Log("kill bullet function");
	}


}
