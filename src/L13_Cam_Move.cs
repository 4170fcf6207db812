using UnityEngine;
using System.Collections;

public class L13_Cam_Move : MonoBehaviour 
{
	//This script is just for rolling back the map view, nothing serious going on, really rather not break it, but it shouldn't be a hard tour de force.
	public Camera mainCam;
	public Vector3 finalPos;
	// Use this for initialization
	void Start () 
	{
		// Overwrites any value set in the inspector.
		finalPos = new Vector3(0, -114.3f, -500f);
		mainCam = Camera.main;
	}
	
	public void MoveCam()
	{
		StartCoroutine(DelayMove(0.5f));
		// With d at 0 the loop waits about one frame per step. t grows by deltaTime/6 each frame,
		// so the zoom ends in roughly six seconds, and squaring t makes it ease in.
		StartCoroutine(SlowZoom(0f));
	}
	//Gives the little pause before transition.
	IEnumerator DelayMove(float d)
	{
		yield return new WaitForSeconds(d);
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;
		iTween.MoveTo(mainCam.gameObject, iTween.Hash(
			"position", finalPos, 
			"time", 2f,
			"easetype", "easeInOutQuad"
			));
	}
	
	//Uses a fairly smooth lerp function to zoom camera out to decent amount.
	IEnumerator SlowZoom(float d)
	{
		float t = 0f;
		while (t < 1f)
		{
			t += Time.deltaTime/6f;
			// The size lerps from its current value, so the zoom closes on 210 faster than the t*t
			// curve alone.
			mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, 210f, t*t);
			yield return new WaitForSeconds(d);
		}
	}
}
