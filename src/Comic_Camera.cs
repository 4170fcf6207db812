/*
 * Lengthens each comic piece's delay by the summed delays of a matching group of ShowHide objects,
 * then plays the pieces through the base sequence. Start waits 0.1 seconds, repeats the base setup
 * and applies the totals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Comic_Camera : Comic_Cutscenes {

	public ShowHide[] pos1TotalTime;
	public ShowHide[] pos2TotalTime;
	public ShowHide[] pos3TotalTime;
	public ShowHide[] pos4TotalTime;
	public float[] allDelayTimes;
	float totalDelay1 = 0.0f;
	float totalDelay2 = 0.0f;
	float totalDelay3 = 0.0f;
	float totalDelay4 = 0.0f;

	/// <summary>
	/// Sums group i's CutSceneDelay values and adds the total to showComicPieces[i]. For example,
	/// pos2TotalTime delays of 1.5 and 2 add 3.5 to piece 1.
	/// </summary>
	IEnumerator HoldOn(float d){
		yield return new WaitForSeconds(d);
		
		allDelayTimes = new float[4];
		cam_script = this.gameObject.AddComponent<comic_camera_work>();
		numberOfItems = showComicPieces.Length;
		currentItem = -1;
		nextItem = true;
		hangOn = false;
		
		if (moveUICam) {
			cam_script.moveUICam = true;
		}
		
		////////////////////
		//delay calculator//
		////////////////////
		for (int i = 0; i < pos1TotalTime.Length; i++) {
			totalDelay1 += pos1TotalTime[i].CutSceneDelay;
			Debug.Log(totalDelay1 + " delay 1");
		}
		
		for (int i = 0; i < pos2TotalTime.Length; i++) {
			totalDelay2 += pos2TotalTime[i].CutSceneDelay;
		}
		
		for (int i = 0; i < pos3TotalTime.Length; i++) {
			totalDelay3 += pos3TotalTime[i].CutSceneDelay;
		}
		
		for (int i = 0; i < pos4TotalTime.Length; i++) {
			totalDelay4 += pos4TotalTime[i].CutSceneDelay;
		}
		
		allDelayTimes [0] = totalDelay1;
		allDelayTimes [1] = totalDelay2;
		allDelayTimes [2] = totalDelay3;
		allDelayTimes [3] = totalDelay4;
		
		for (int i = 0; i < showComicPieces.Length; i ++) {
			showComicPieces[i].CutSceneDelay += allDelayTimes[i];
		}
	}

	void Start () {
		StartCoroutine( HoldOn (0.1f));
	}
}
