/*
 * Runs a card-placing minigame. Start points every AttachingTriggerSpot's onAttach action at
 * CheckWin on this component. The minigame itself is initialized 0.1 seconds later, either at
 * level start or whenever StartCardGame is called.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Chap01/Level06/BusinessCardPickup")]
public class BusinessCardPickup : MiniGame
{
  private AttachingTriggerSpot[] triggers;

  public ActionOnHelper m_winCondition;
  public int elements;
	
	public bool StartOnBeginLevel;
	
	IEnumerator HoldOn(float d)
	{
		yield return new WaitForSeconds(d);
		
		MiniGame_Initialize(this.gameObject);
	}
	
	public void StartCardGame()
	{
		StartCoroutine(HoldOn(0.1f));
	}
	
	// Use this for initialization
	void Start ()
	{
    triggers = (AttachingTriggerSpot[])FindObjectsOfType( typeof(AttachingTriggerSpot) );

    for( int i = 0; i < triggers.Length; ++i )
    {
      triggers[i].onAttach.methodName = "CheckWin";
      triggers[i].onAttach.reflectTo = this;
    }
		
		if(StartOnBeginLevel)
		{
			StartCardGame();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	  
	}

  void CheckWin()
  {
    // Counts the spots still in the scene minus two. With three left, remaining is 1 and play goes
    // on. At two or fewer, the win action runs, the minigame ends and completion is saved under
    // this object's GUID.
    int remaining = FindObjectsOfType( typeof(AttachingTriggerSpot) ).Length -2;

    if( remaining <= 0 )
    {
      m_winCondition.RunAction( this.gameObject, null );
      Debug.Log("WE WON!");
		MiniGame_Win ();
		GameSave.SetChapterInt(objGUID + "cardPuzzleFinished" , 1 );
    }
  }
	
	public void Skip()
	{
		m_winCondition.RunAction( this.gameObject, null );
		MiniGame_Win ();
	}
}
