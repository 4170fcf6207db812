/*
 * Runs a pickup game over OrderedItems, with its progress saved to the chapter under keys built
 * from objGUID and the object name. The seqgame key holds 0 before the game, 1 while it runs and 2
 * once it is won, and _seqLength holds how many items remain. Awake reads the state, then Start
 * wires each item to this controller and either turns colliders on through InitSceneItems or turns
 * them off. Each pickup reports to Click, and in ordered mode items are taken from the last index
 * down to 0.
 */
using System;
using UnityEngine;
using System.Collections;

public class SequencePickup : MonoBehaviour
{
	public string objGUID = System.Guid.NewGuid().ToString();
	public GameObject[] OrderedItems;
	public bool Ordered=true;
	public string SequenceText=string.Empty;
	public int SequenceRemaining=-1;
	public ActionOnHelper ActionsOnWin;
	public bool dontShowText;
	private int lastIndex=-1;
	public bool ActiveOnStart;
	public bool GameWon;


	void Awake()
	{
		if (GameSave.GetChapterInt(objGUID + this.name + "seqgame",0)==1)
		{
			Debug.Log("the Sequence"+SequenceText+" is the currently active game");
			ActiveOnStart=true;
		}
		if (GameSave.GetChapterInt(objGUID + this.name + "seqgame",0)==2)
		{
			Debug.Log("the Sequence"+SequenceText+" has been won and is shutting down");
			// A won game hides all its items without animation before Start runs.
			HideSeqObjImmediate();
			ActiveOnStart=false;
			GameWon=true;
		}

	}
	IEnumerator  HoldOn(float d)
	{
		yield return (new WaitForSeconds(d));
		InitSceneItems();
	} 

	void Start()
	{
		// A game that was running is set up again after 0.8 seconds, besides the immediate setup
		// below.
		if (GameSave.GetChapterInt(objGUID + this.name + "seqgame",-1)==1 && !GameWon)
		{
			StartCoroutine(HoldOn(.8f));
		}

		//Iterate through all the items and set them up
		for (int i=0;i<OrderedItems.Length;i++)
		{
			OrderedItems[i].GetComponent<SequencePickupObject>().theController=this;
		}
		// No saved count means no click has happened yet, so all items remain.
		if (GameSave.GetChapterInt(objGUID + this.name + "_seqLength",-1)!=-1)
		{
			Debug.Log("The game should have a value of "+GameSave.GetChapterInt(objGUID + this.name + "_seqLength",-1));
			SequenceRemaining=GameSave.GetChapterInt(objGUID + this.name + "_seqLength",-1);
		}
		else
		{
			SequenceRemaining=OrderedItems.Length;
		}
		//if we are starting already started
		if (ActiveOnStart)
		{
			Debug.Log("Initializing "+SequenceText);

			InitSceneItems();
		}
		else
		{
			for (int i=0;i<OrderedItems.Length;i++)
			{
				OrderedItems[i].GetComponent<BoxCollider>().enabled=false;
			}
		}
	}

	void InitSceneItems()
	{
		if (!GameWon)
		{
			Debug.Log("init scene items");
			// Passes 1 to NoHint while the game runs; both win paths pass 0.
			NoHint.instance.NoHintsAllowed(1);
			SetObjText();
			if (GameSave.GetChapterInt(objGUID + this.name + "seqgame",0)==0)
			{
				Debug.Log("setting up the initial game state, and saving "+objGUID + "seqgame to 1");
				GameSave.SetChapterInt(objGUID + this.name + "seqgame",1);
			}
			if (Ordered)
			{
				// With 4 items and none found, lastIndex is 3, so item 3 must be picked first.
				lastIndex=SequenceRemaining-1;
				Debug.Log("The last index for  "+SequenceText+" is "+lastIndex);
				for (int i=0;i<OrderedItems.Length;i++)
				{
					if (i!=lastIndex)
					{
						Debug.Log("Disabling "+OrderedItems[i]);
						OrderedItems[i].GetComponent<BoxCollider>().enabled=false;
					}
					else
					{
				
						Debug.Log("Enabling "+OrderedItems[i]);
						OrderedItems[i].GetComponent<BoxCollider>().enabled=false;
					}
					Debug.Log("Sequence Remaining at this point should be "+SequenceRemaining);
					// After the loop, only the item at SequenceRemaining - 1 keeps an enabled
					// collider.
					OrderedItems[SequenceRemaining -1].GetComponent<BoxCollider>().enabled=true;	
				}
			}
			else
			{//if it's not ordered, we just have to enable everything
				for (int i=0;i<OrderedItems.Length;i++)
				{

					OrderedItems[i].GetComponent<BoxCollider>().enabled=true;	
				}
			}
		}
	}

	public void Click(SequencePickupObject obj,ref POINTER_INFO ptr)
	{
		if (Ordered)
		{
			// lastIndex 0 means the final item, and winning here takes the win path directly
			// without going through CheckSequenceWin, so it clears the text and unlocks the hints itself.
			if (lastIndex-1==-1)
			{
				HideSeqObj(OrderedItems[lastIndex]);
				ActionsOnWin.RunAction(gameObject, null);
				Debug.Log("We won this round");
				Debug.Log("setting up the initial game state as won and saving "+objGUID + "seqgame to 2");
				GameSave.SetChapterInt(objGUID + this.name + "seqgame",2);
				GameWon=true;
				InventoryController.instance.ObjectiveText.Text=string.Empty;
				NoHint.instance.NoHintsAllowed(0);
			}
			else
			{
				// Hides the current item and moves the only enabled collider one index down, for
				// example from 2 to 1.
				HideSeqObj(OrderedItems[lastIndex]);
				OrderedItems[lastIndex].GetComponent<BoxCollider>().enabled=false;
				OrderedItems[lastIndex-1].GetComponent<BoxCollider>().enabled=true;
				lastIndex=lastIndex-1;
				SequenceRemaining--;
				SetObjText();
			}
		}
		else
		{//iterate through the items and make sure that the object we are passing in is actually in the list
			for (int i=0;i<OrderedItems.Length;i++)
			{
				// Matches by name, so the clicked object counts only if an item with its name is
				// in the list.
				if (obj.name == OrderedItems[i].name)
				{
					HideSeqObj(OrderedItems[i]);
					OrderedItems[i].GetComponent<BoxCollider>().enabled=false;
					SequenceRemaining--;
					CheckSequenceWin();
					SetObjText();
				}
			}


		}		
		// The remaining count is saved after every click so that Start can restore it.
		GameSave.SetChapterInt(objGUID + this.name + "_seqLength",SequenceRemaining);
	}
	void CheckSequenceWin()
	{
		if (SequenceRemaining==0)
		{
			Debug.Log("We won this round");
			Debug.Log("setting up the initial game state as won and saving "+objGUID + "seqgame to 2");
			GameSave.SetChapterInt(objGUID + this.name + "seqgame",2);
			GameWon=true;
			ActionsOnWin.RunAction(gameObject, null);
			InventoryController.instance.ObjectiveText.Text=string.Empty;
			NoHint.instance.NoHintsAllowed(0);
		}
	}

	void HideSeqObj(GameObject obj)
	{
		Vector3 newScale=obj.transform.localScale;
		// Grows width and height by a quarter over half a second while the item hides.
		newScale.x=newScale.x+(newScale.x*.25f);
		newScale.y=newScale.y+(newScale.y*.25f);
		iTween.ScaleTo(obj,newScale,.5f);
		obj.GetComponent<ShowHide>().Hide(true,true);
	}
	void HideSeqObjImmediate()
	{
		for (int i=0;i<OrderedItems.Length;i++)
		{
			OrderedItems[i].GetComponent<ShowHide>().Hide(false,true);
		}
	}

	void SetObjText()
	{
		if (!GameWon)
		{
			// A count of -1 shows SequenceText. Otherwise it shows progress, such as 3 of 5 items
			// found when 2 of 5 remain.
			if (SequenceRemaining!=-1)
			{
				if (!dontShowText)
				{
					InventoryController.instance.ObjectiveText.Text=(OrderedItems.Length-SequenceRemaining)+" of "+OrderedItems.Length+" items found";
				}
			}
			else
			{
				InventoryController.instance.ObjectiveText.Text=SequenceText;
			}
	
		}
	}
}
