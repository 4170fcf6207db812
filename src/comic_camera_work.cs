/*
 * Pans and optionally zooms the main camera. MoveCam fixes z at -500, waits half a second,
 * disables CameraControls and tweens the camera there over one second. Unless dontZoom is set,
 * SlowZoom eases orthographicSize toward 160, starting at once. Start may move the UI camera to a
 * fixed position.
 */
using UnityEngine;
using System.Collections;

public class comic_camera_work : MonoBehaviour {

	public Camera mainCam;
	public Camera uiCam;
	
	public Vector3 finalPos;
	public Vector3 uiCamPos;
	
	public bool moveUICam = false;
	
	void Start () {
		mainCam = Camera.main;
		uiCam = UIManager.instance. uiCameras[0].camera;
		
		uiCamPos = new Vector3(-6000, 0,-500);
		
		if(moveUICam){
			uiCam.gameObject.transform.position = uiCamPos;
		}
	}

	public void MoveCam (Vector3 pos, bool dontZoom) {
		finalPos = new Vector3 (pos.x, pos.y, -500);
		
		StartCoroutine(DelayMove(.5f));
		
		if(!dontZoom){
			StartCoroutine(SlowZoom(0f));
		}
	}
	
	IEnumerator DelayMove(float d) {
		yield return new WaitForSeconds(d);
		mainCam.GetComponent<CameraControls>().bDisabled = true;
		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position", finalPos, "time", 1.0f, "easetype", "easeInOutQuad"));
	}
	
	IEnumerator SlowZoom(float d){
		float dx = 0;
		while(dx < 1.0) {
			dx += Time.deltaTime/2;
			mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, 160, (dx*dx));
			yield return new WaitForSeconds(d);
		}
	}
}
