/*
 * Plays comic pieces one after another. Each step shows the next ShowHide, first moving the camera
 * to it when it is tagged "frame", and waits that piece's CutSceneDelay. After the last piece it
 * sets waitForTheSignal, and letItBegin clears it again.
 */
using UnityEngine;
using System.Collections;

public class Comic_Cutscenes : MonoBehaviour {

	public ShowHide[] showComicPieces;

	public bool waitForTheSignal;
	public bool startCutscene;

	public int numberOfItems;
	public int currentItem;
	public bool nextItem;
	public bool hangOn;
	public comic_camera_work cam_script;

	public bool moveUICam;
	public bool dontZoom;

	// Use this for initialization
	void Start () {
		cam_script = this.gameObject.AddComponent<comic_camera_work>();
		numberOfItems = showComicPieces.Length;
		currentItem = -1;
		nextItem = true;
		hangOn = false;

		if (moveUICam) {
			cam_script.moveUICam = true;
		}
	}

	IEnumerator StartDelay(float d){
		if (nextItem == true && hangOn == true) {
			if (showComicPieces[currentItem].gameObject.CompareTag("frame") == true) {
				cam_script.MoveCam(showComicPieces[currentItem].ShowPos, dontZoom);
			}

			showComicPieces[currentItem].Show( true, true );

			yield return new WaitForSeconds(d);
			hangOn = false;
		}
	}

	void letItBegin() {
		waitForTheSignal = false;
	}

	/// <summary>
	/// Lets the next step after letItBegin start again at piece 0.
	/// </summary>
	void Reset () {
		currentItem = -1;
	}

	// Update is called once per frame
	void Update () {
		// hangOn stays true while StartDelay waits, which blocks advancing. With three pieces,
		// currentItem runs 0, 1, 2, and reaching 3 sets waitForTheSignal.
		if (nextItem == true && hangOn == false && waitForTheSignal == false) {
			hangOn = true;
			currentItem ++;
			if (currentItem < showComicPieces.Length && currentItem > -1) {

				StartCoroutine(StartDelay(showComicPieces[currentItem].CutSceneDelay));
			} else {

				waitForTheSignal = true;
			}
		}
	}
}
