/*
 * Holds font, camera and orthographic-size settings; its Awake does nothing.
 */
using UnityEngine;

public class SetPlatform : MonoBehaviour {
	
	public TextAsset iPhone4Font;
	public Material iPhone4FontMat;
	public Camera GameCamera;
	public Camera UICamera;
	public float iPadOrthoSize = 384;

	void Awake () {
		
	}
}
