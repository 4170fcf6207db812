/*
 * Shows a close-up view: it turns off player camera control and registers an extra camera with the
 * UI manager under the value 2, which OnDestroy passes to RemoveCamera. FinalMove disables that
 * camera after a quarter second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class L02_GlassCase : MonoBehaviour 
{

	public Camera AdditionalCamera;

	void Start () 
	{
		SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;
		UIManager.instance.AddCamera(AdditionalCamera, LayerMask.NameToLayer("Everything"), float.PositiveInfinity, 2);
	}

	void OnDestroy()
	{
		UIManager.instance.RemoveCamera(2);
	}

	void FinalMove()
	{
		StartCoroutine (IWonThisRace (0.25f));
	}

	IEnumerator IWonThisRace(float d)
	{
		yield return new WaitForSeconds (d);
		Debug.Log ("I got here???");
		AdditionalCamera.enabled = false;
	}
}
