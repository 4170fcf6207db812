/*
 * Plays the level's opening camera move. It raises the gate and puts the camera at x -91, zoomed
 * out to 364. It then hops the camera right to x 0 while zooming in to 235, and finally drops the
 * gate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class L01_Cam_Fancy_Footwork : MonoBehaviour
{
	public Camera mainCam;
	public Vector3 finalPos;
	public Vector3 startPos;
	public float finalZoom;
	public float startZoom;
	
	public ShowHide blurOut;
	
	public L01_Gate_Puzzle gatePuzzle;

	void Start()
	{
		gatePuzzle.GateControl (1);

		blurOut.Hide (true, true);

		startZoom = 364f;
		finalZoom = 235f;

		startPos = new Vector3 (-91f, 0, -500);
		finalPos = new Vector3 (0, 0, -500);

		mainCam = Camera.main;
		mainCam.orthographicSize = startZoom;
		mainCam.gameObject.transform.position = startPos;
		MoveCam ();
	}
	
	public void MoveCam()
	{
		// Both coroutines run together: the hops end about 2.9 seconds in and the zoom about 3
		// seconds in.
		StartCoroutine(DelayMove(0.5f));
		StartCoroutine(SlowZoom(0.0f));
	}
	
	IEnumerator DelayMove(float d)
	{
		yield return new WaitForSeconds (d);
		
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;
		
		// Four linear 0.6-second hops alternate y between 20 and 0, and the gate starts falling as
		// the last hop begins.
		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position", new Vector3(-67, 20f, -500), "time", 0.6f,  "easetype", "linear"));
		
		yield return new WaitForSeconds (0.6f);
		
		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position", new Vector3(-45, 0f, -500), "time", 0.6f,  "easetype", "linear"));
		
		yield return new WaitForSeconds (0.6f);
		
		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position", new Vector3(-22.75f, 20f, -500), "time", 0.6f,  "easetype", "linear"));

		yield return new WaitForSeconds (0.6f);

		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position", new Vector3(0f, 0f, -500), "time", 0.6f,  "easetype", "linear"));
		
		gatePuzzle.GateControl(0);
	}
	
	
	IEnumerator SlowZoom(float d)
	{
		float i = 0;
		while (i < 1)
		{
			// Progress goes from 0 to 1 over about three seconds, and squaring it makes the zoom
			// start slowly and speed up; the blur shows once it is done.
			i += Time.deltaTime / 3f;
			mainCam.orthographicSize = Mathf.Lerp(startZoom, finalZoom, i * i);
			yield return new WaitForSeconds(d);
		}
		blurOut.Show(true, true);
		Debug.Log ("done zooming");
	}
	
}
