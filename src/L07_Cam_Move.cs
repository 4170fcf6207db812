using UnityEngine;
using System.Collections;

/*This is a rather simple and dumb script to zoom and move the camera away.
 * 
 * **NOTE: This will not work without the lib_iTween package in the scene.
 */
public class L07_Cam_Move : MonoBehaviour 
{
	public Camera mainCam;
	
	public Vector3 finalPos;
	
	void Start ()
	{
		// Overrides any inspector value; the camera always moves to this fixed position.
		finalPos = new Vector3(-120.0f,-138.51f, -500.0f);
		mainCam = Camera.main;
	}
	
	public void MoveCam()
	{
		StartCoroutine(DelayMove(0.5f));
		// The zoom starts at once while the move waits half a second.
		StartCoroutine(SlowZoom(0.0f));
	}

	IEnumerator DelayMove(float d)
	{
		yield return new WaitForSeconds(d);
		
		//begin single-line code for disabling camera movement
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;
		
		//begin single-line code for moving camera until zoomed in completely or other value
		iTween.MoveTo(mainCam.gameObject, iTween.Hash("position",
			finalPos, "time", 2f,
			"easetype", "easeInOutQuad"));
		//end
	}
	
	IEnumerator SlowZoom(float d)
	{
		float dx = 0.0f;
		
		while(dx < 1.0f)
		{
			// dx reaches 1 after about six seconds; the lerp factor dx squared eases in, and since
			// it lerps from the current size the zoom approaches 160 faster than linearly.
			dx += Time.deltaTime / 6.0f;
			mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, 160.0f, dx * dx);
			// With a delay of 0 this still waits at least one frame per step.
			yield return new WaitForSeconds(d);
		}
	}
}
