/*
 * Shakes a painting sideways once triggered and keeps that state in a chapter save, so it starts
 * shaking again when the scene restarts. While the flag is set, a new three-second shake is
 * requested every frame.
 */
using UnityEngine;

public class L09_PaintingShake : MonoBehaviour 
{
	public bool startShakin;
	
	void Start () 
	{
		if(GameSave.GetChapterInt("paintingShake",0) ==1)
		{
			startShakin = true;
		}
	}
	
	public void Shake()
	{
		startShakin = true;
		GameSave.SetChapterInt( "paintingShake", 1 );
	}
	
	public void HideStupid()
	{
		gameObject.renderer.enabled = false;
	}
	
	void Update () 
	{
		if(startShakin)
		{
			iTween.ShakePosition(gameObject, iTween.Hash( "amount", new Vector3(3f, 0f, 0f), "islocal", true,"time", 3.0f));
		}
	}
}
