/*
 * Reveals comic pieces one after another, each held for its CutSceneDelay, and records progress in
 * chapter save data under keys built from objGUID. Update advances whenever hangOn is clear and no
 * signal is awaited. skipPlease stops the current wait and stores isActuallyDone as 2.
 */
using UnityEngine;
using System.Collections;

public class Talk_Bubble_Sequences : MonoBehaviour {
	
	
	public string objGUID = System.Guid.NewGuid().ToString();
	public ShowHide[] showComicPieces;
	
	public ShowHide skipper;
	
	public bool waitForTheSignal;
	 
	private bool onlySaveOnce;
	private bool onlyRunOnce;
	
	private bool goAway;
	private bool startCutscene;
	
	private int numberOfItems;
	private int currentItem;
	private bool nextItem;
	private bool hangOn;
	
	private bool skippedIn;
	
	
	private bool andDontComeBack;
	
	// Use this for initialization
	void Start () {
		
		onlySaveOnce = true;
		onlyRunOnce = true;
		
		if(GameSave.GetChapterInt(objGUID + "playedOnce", -1 ) == -1)
		{
			numberOfItems = showComicPieces.Length;
			currentItem = -1;
			nextItem = true;
			hangOn = false;
			
			GameSave.SetChapterInt(objGUID + "playedOnce",1);
		}
		else {
			
			numberOfItems = showComicPieces.Length;
			currentItem = -1;
			nextItem = true;
			hangOn = false;
			// A missing isActuallyDone key also reads as 2, so a replay waits for letItBegin. A
			// stored 1 starts at once, and any other value keeps the inspector setting.
			if( GameSave.GetChapterInt(objGUID + "isActuallyDone", 2) == 2 ){
				waitForTheSignal = true;
			}else if( GameSave.GetChapterInt(objGUID + "isActuallyDone", 1) == 1 ){					
				waitForTheSignal = false;
			}
		}
	}
	
	
	private IEnumerator StartDelay() {
		if( nextItem && hangOn ){
			
			if( currentItem > 0 ){
				showComicPieces[currentItem-1].Hide(false,false);
			}
			
			// Hides the previous piece instantly, then shows this one and holds for its delay
			// before clearing hangOn so Update can advance.
			showComicPieces[currentItem].Show(true,true);
			
			
        	yield return new WaitForSeconds(showComicPieces[currentItem].CutSceneDelay);
			
			hangOn = false;
			
			if( showComicPieces[currentItem].ActionsOnShow.playSound != null ){
				SceneController.instance.sfxAudioSource.Stop();
			}
		}
	}
	
	public void letItBegin() {
		waitForTheSignal = false;	
	}
	
	public void skipPlease(){
		StopCoroutine("StartDelay");
		
		
		if(onlySaveOnce)
		{
			onlySaveOnce = false;
			GameSave.SetChapterInt(objGUID + "isActuallyDone",2);
		}
		
		GameSave.SetChapterInt(objGUID + "isActuallyDone", 2);
		
		hangOn = false;
		
		skippedIn = true;
	}
	
	// Update is called once per frame
	void Update () {
		if( nextItem && !hangOn && !waitForTheSignal && !goAway){
			
			if(onlyRunOnce){
				
				onlyRunOnce = false;
				
				if(GameSave.GetChapterInt(objGUID + "isActuallyDone", -1) == -1)
				{
					GameSave.SetChapterInt(objGUID + "isActuallyDone", 1);
				}
				
			}
			
			hangOn = true;
			currentItem ++;
			// Stepping past the last piece leaves hangOn true, so Update stops advancing and the
			// end branch writes isActuallyDone 2 only once.
			if( currentItem < showComicPieces.Length && currentItem > -1 ){
				StopCoroutine("StartDelay");
				if( showComicPieces[currentItem].ActionsOnShow.playSound != null ){
					SceneController.instance.sfxAudioSource.Stop();
				}
				StartCoroutine("StartDelay");
				
			} else {
				
				if(onlySaveOnce)
				{
					onlySaveOnce = false;
					GameSave.SetChapterInt(objGUID + "isActuallyDone",2);
				}
			}
		}
	}
}
