/*
 * Handles title-menu actions around the current GameSave player. DeleteCurrentPlayer replaces the
 * current player with a new one named "temp" and swaps the new/continue buttons. GoContinue loads
 * the saved chapter, or with none starts a temp player in Chapter_01. While enabled, the script
 * listens to EtceteraAndroid alert events, and an "OK" button starts a temp player the same way.
 */
using UnityEngine;

public class TEMP_menuScript : MonoBehaviour {

	public int buttonNumber;
	/// <summary>
	/// True from mouse down to mouse up on this object's collider.
	/// </summary>
	public bool wasClicked;
	public string CurrentPlayerGUID;
	
	/// <summary>
	/// DeleteCurrentPlayer shows entry 0 and hides entry 1, so at least two entries are needed.
	/// </summary>
	public ShowHide [] newOrContinue = null;
	
	public SkipDialogManager		DeleteConfirm = null;
		
	// Use this for initialization
	void Start () {
		EtceteraAndroid.hideProgressDialog();
		wasClicked = false;
	}
	
	void OnMouseDown(){
		wasClicked = true;
	}
	
	void OnMouseUp(){
		wasClicked = false;
	}
	
	/// <summary>
	/// Paired with OnDisable so the static events stop reaching this object once it is disabled.
	/// </summary>
	void OnEnable()
	{	
		// listen for button clicks from the native Yes/No dialog
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent += alertCancelledEvent;
	}
	
	
	void OnDisable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= alertCancelledEvent;
	}
	
	public void DeleteCurrentPlayer()
	{
			string old_guid = GameSave.instance.PlayerGUID;
			Debug.Log(string.Format("Deleting current player"));
	    	GameSave.instance.RemovePlayer(old_guid);
	    	
	    	string playerName = "temp";
    		GameSave.instance.AddPlayer(playerName, true);
	    	CurrentPlayerGUID = GameSave.instance.PlayerGUID;
	    	GameSave.instance.SetCurrentPlayer(CurrentPlayerGUID);
	    	
	    	Debug.Log("We've changed players to " + CurrentPlayerGUID);
			newOrContinue[0].Show(true, true);
			newOrContinue[1].Hide(true, true);
			
			if(DeleteConfirm != null)
			{
				DeleteConfirm.HideDialog();
			}
	}
	
	void GoContinue()
	{
		TitleManager.instance.StopAds();
		
		string chapter = GameSave.instance.GetCurrentChapter();
		Debug.Log(chapter);
        // A null or empty chapter means there is nothing to continue, so a new player starts
        // instead.
        if (chapter != null && chapter.Length > 0){
        	Debug.Log(chapter + " is now being loaded");
        	EtceteraAndroid.showProgressDialog("Loading...", string.Empty);
			Application.LoadLevel(chapter);
		} else {
			Debug.Log("clicked on the new player event and returned: ");
			string playerName = "temp";
    		GameSave.instance.AddPlayer(playerName, true);
	    	CurrentPlayerGUID = GameSave.instance.PlayerGUID;
	    	GameSave.instance.SetCurrentPlayer(CurrentPlayerGUID);
	    	
	    	Debug.Log("We've changed players to " + CurrentPlayerGUID);
        	EtceteraAndroid.showProgressDialog("Loading Level", string.Empty);
			Application.LoadLevel("Chapter_01");
		}
	}
	
	void alertButtonClickedEvent( string positiveButton )
	{
 	   	// Only the "OK" button acts. Unlike GoContinue, this path does not call SetCurrentPlayer.
 	   	if( positiveButton == "OK" ) 
 	   	{
			Debug.Log("clicked on the new player event and returned: " + positiveButton);
	    	string playerName = "temp";
    		GameSave.instance.AddPlayer(playerName, true);
	    	CurrentPlayerGUID = GameSave.instance.PlayerGUID;
	    	Debug.Log("We've changed players to " + CurrentPlayerGUID);
	    	EtceteraAndroid.showProgressDialog("Loading Level", string.Empty);
			Application.LoadLevel("Chapter_01");
		}
	}
	
	void alertCancelledEvent()
	{
	}
	
	void GoInfo()
	{
	}
	
	void GoMoreGames()
	{
	}
	
	void GoUpgrade()
	{
	}
	
		
}
