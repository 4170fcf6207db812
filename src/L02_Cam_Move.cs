/*
 * Pans the camera to a fixed point and zooms it to 160 once MoveCam is called, with player camera
 * control switched off after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class L02_Cam_Move : MonoBehaviour 
{
	public Camera mainCam;
	public Vector3 finalPos;

	void Start()
	{
		finalPos = new Vector3 (-36.05577f, -138.51f, -500);
		mainCam = Camera.main;
	}

	public void MoveCam()
	{
		StartCoroutine(DelayMove(0.5f));
		StartCoroutine(SlowZoom(0.0f));
	}
	
	IEnumerator DelayMove(float d)
	{
		yield return new WaitForSeconds (d);
		
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;
		
		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position", finalPos, "time", 2f,  "easetype", "easeInOutQuad"));
	}
	
	
	IEnumerator SlowZoom(float d)
	{
		float i = 0;
		while (i < 1)
		{
			i += Time.deltaTime / 6f;
			// Each frame lerps from the current size, so the zoom closes in faster than the
			// six-second schedule and lands on 160 once i reaches 1.
			mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, 160, i * i);
			yield return new WaitForSeconds(d);
		}
	}

}
