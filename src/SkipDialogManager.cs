/*
 * Slides the dialog over half a second: ShowDialog jumps to PosLowerScreen and tweens to
 * PosMidScreen, and HideDialog tweens to PosTopScreen.
 */
using UnityEngine;

public class SkipDialogManager : MonoBehaviour {
	public Vector3 PosLowerScreen;
	public Vector3 PosMidScreen;
	public Vector3 PosTopScreen;
	
	public void ShowDialog()
	{
		transform.position = PosLowerScreen;
		
		Go.to(this.gameObject.transform, .5f, new TweenConfig().position(PosMidScreen, false));
	}
	
	public void HideDialog()
	{
		Go.to(this.gameObject.transform, .5f, new TweenConfig().position(PosTopScreen, false));
	}
}
