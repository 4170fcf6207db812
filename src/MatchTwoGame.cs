/*
 * Runs a match-two puzzle in which ObjectSetA and ObjectSetB hold pairs at the same index. Start
 * wires every object to its index, its set name and this game, and restores how many pairs are
 * left from the chapter save. Click and ObjectFound retire a pair with a grow and fade tween, save
 * the new count and run ActionsOnWin when it reaches zero. Match2Hint marks a pair with two
 * particles that Update removes.
 */
using UnityEngine;

public class MatchTwoGame : MonoBehaviour
{
	public string objGUID = System.Guid.NewGuid().ToString();
	public MatchTwoObject[] ObjectSetA;
	public MatchTwoObject[] ObjectSetB;
	public int Remaining=-1;
	public bool MatchActive;
	public MatchTwoObject ActiveSelection;
	public MatchTwoObject LookingFor;
	public AudioClip Matchsfx;
	public ActionOnHelper ActionsOnWin;
	private ParticleSystem lParticle;
	private ParticleSystem rParticle;
	public string MatchDesc=" Related pairs to find";

	void Start()
	{
		// A saved -1 means a first visit, so the count starts at the number of pairs and is saved
		// at once.
		if (GameSave.GetChapterInt(objGUID + "Match2Score",-1)==-1)
		{
			Remaining=ObjectSetA.Length;
			GameSave.SetChapterInt(objGUID + "Match2Score",Remaining);
		}
		else
		{
			Remaining=GameSave.GetChapterInt(objGUID + "Match2Score",0);
		}

		if (ObjectSetA.Length!=ObjectSetB.Length)
		{
			Debug.LogError("The match sets are the same length. Make sure that every object is paired with another object");
		}
		// Objects report clicks with their index and set name, so both sets must be at least as
		// long as ObjectSetA for this loop.
		for (int i=0;i<ObjectSetA.Length;i++)
		{
			ObjectSetA[i].MatchIndex=i;
			ObjectSetA[i].ArrayName="ObjectSetA";
			ObjectSetA[i].theGame=this;
			ObjectSetB[i].MatchIndex=i;
			ObjectSetB[i].ArrayName="ObjectSetB";
			ObjectSetB[i].theGame=this;
		}
		// A finished puzzle, with zero pairs left, shows no objective.
		if (InventoryController.instance!=null && Remaining!=0)
		{
			InventoryController.instance.ObjectiveText.Text=Remaining+MatchDesc;
			InventoryController.instance.ShowObjectives();
		}
	}

	void Update()
	{
		if (lParticle!=null)
		{
			// Both particles are destroyed together once the left one stops, since they start at
			// the same time.
			if(!lParticle.IsAlive())
			{
				Debug.Log("pClone is going down");
				DestroyImmediate(lParticle.gameObject);
				DestroyImmediate(rParticle.gameObject);
			}
		}
	}


	/// <summary>
	/// The first click picks the active object and its partner at the same index in the other set;
	/// later clicks count only when they hit that partner, and a wrong click keeps the selection.
	/// Clicks while a found pair is still fading are ignored, since FadeIsDone retires the selection.
	/// </summary>
	public void Click(MatchTwoObject obj,int MatchIndex,string ArrayRef,ref POINTER_INFO ptr)
	{
		if (!MatchActive && ActiveSelection!=null)
			return;
		if (!MatchActive)
		{
			if (ArrayRef=="ObjectSetA")
			{
				ActiveSelection=ObjectSetA[MatchIndex];
				LookingFor=ObjectSetB[MatchIndex];
			}
			if (ArrayRef=="ObjectSetB")
			{
				ActiveSelection=ObjectSetB[MatchIndex];
				LookingFor=ObjectSetA[MatchIndex];
			}
			MatchActive=true;
		}
		else
		{
			if (obj==LookingFor)
			{

				ObjectFound();
			}
		}
	}

	public void Match2Hint()
	{
		// A hint asked again before the last one's particles have died replaces them.
		if (lParticle!=null)
		{
			DestroyImmediate(lParticle.gameObject);
			DestroyImmediate(rParticle.gameObject);
		}
		if (ActiveSelection==null)
		{
			// With nothing selected, this marks the first pair whose A object still has its
			// collider on; retired pairs have theirs turned off.
			for (int i=0;i<ObjectSetA.Length;i++)
			{
				if (ObjectSetA[i].collider.enabled)
				{
					lParticle=Instantiate(InventoryController.instance.HintParticle) as ParticleSystem;
					rParticle=Instantiate(InventoryController.instance.HintParticle) as ParticleSystem;
					lParticle.transform.localPosition=ObjectSetA[i].transform.position;
					rParticle.transform.localPosition=ObjectSetB[i].transform.position;
					lParticle.Play();
					rParticle.Play();
					return;
				}
			}
		}
		else
		{
			lParticle=Instantiate(InventoryController.instance.HintParticle) as ParticleSystem;
			rParticle=Instantiate(InventoryController.instance.HintParticle) as ParticleSystem;
			// With a selection, this marks that object's pair, found through its index in either
			// set.
			int ActiveIndex=ActiveSelection.MatchIndex;
			lParticle.transform.localPosition=ObjectSetA[ActiveIndex].transform.position;
			rParticle.transform.localPosition=ObjectSetB[ActiveIndex].transform.position;
			lParticle.Play();
			rParticle.Play();
			return;
		}
	}
	public void ObjectFound()
	{
		DeactiveObject(ActiveSelection.gameObject);
		DeactiveObject(LookingFor.gameObject);
		Debug.Log("We found a match");
		MatchActive=false;
		SceneController.instance.sfxAudioSource.PlayOneShot(Matchsfx);
		Remaining--;
		GameSave.SetChapterInt(objGUID + "Match2Score",Remaining);
		InventoryController.instance.ObjectiveText.Text=Remaining+MatchDesc;
		CheckWin();
	}
	public void DeactiveObject(GameObject obj)
	{
		obj.GetComponent<BoxCollider>().enabled=false;
		Vector3 growScale=obj.transform.localScale;
		// Grows width and height by half, so a scale of 2 becomes 3, while the object fades out
		// over 0.9 seconds.
		growScale.x=growScale.x+(growScale.x*.5f);
		growScale.y=growScale.y+(growScale.y*.5f);
		iTween.ScaleTo(obj,iTween.Hash("scale",growScale,"onComplete","FadeIsDone","onCompleteTarget",gameObject));
		iTween.FadeTo(obj,0f,.9f);
	}

	/// <summary>
	/// iTween calls this on the game's object when a grow tween ends. It hides both items and
	/// clears the selection, so Click accepts a new first pick.
	/// </summary>
	void FadeIsDone()
	{
		ActiveSelection.ItemUsed();
		LookingFor.ItemUsed();
		ActiveSelection=null;
		LookingFor=null;
	}
	public void CheckWin()
	{

		if (Remaining==0)
		{
			Debug.Log("found all pairs");
			ActionsOnWin.RunAction(gameObject, null);
			InventoryController.instance.ObjectiveText.Text=string.Empty;
			InventoryController.instance.ShowInventory();
		}
	}
}
