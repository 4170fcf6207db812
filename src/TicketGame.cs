/*
 * Runs a ticket-placement mini game. CheckTicketGame sets a flag, and the next Update declares a
 * win when every ticket Dragger is locked, then runs ActionOnWin if one is set.
 */
using UnityEngine;

public class TicketGame : MonoBehaviour {
	
	public Dragger[] Tickets;
	public ActionOnHelper ActionOnWin;
	
	
	bool bCheckTicketGame;
	
	public MiniGame Game;
	public ShowHide TicketGroup;

	// Use this for initialization
	void Start () {
		Game.MiniGame_Initialize(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if( bCheckTicketGame){
			bCheckTicketGame = false;
			Debug.Log("CheckTicketGame");
			
			bool bWinGame = true;
			
			foreach(Dragger ticket in Tickets){
				if( !ticket.Locked )
				{
					Debug.Log("Dragger Not Locked " + ticket.gameObject.name);
					bWinGame = false;
					break;	
				}
			}
			
			if( bWinGame )
			{
				Game.MiniGame_Win();					
				
				if(ActionOnWin != null){
					ActionOnWin.RunAction(gameObject, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the ticket group if it is hidden, drops each ticket onto snapping hotspot 0 and
	/// requests a check.
	/// </summary>
	void Skip(){
		if( !TicketGroup.Visible ){
			TicketGroup.Show(false,true);
		}
		
		foreach(Dragger ticket in Tickets){
			ticket.DropOnSnappingHotSpot(0);
		}
		CheckTicketGame();
		
	}

	void CheckTicketGame(){
		bCheckTicketGame = true;	
	}
}
