/*
 * Plays a texture flipbook on this object's renderer and raises testerProofing while it runs.
 */
using UnityEngine;
using System.Collections;

public class StupidSprite : MonoBehaviour {
	
	public Texture[] frames;
	public float animSpeed;
	private Renderer theSprite;
	
	public bool testerProofing;
	
	// Use this for initialization
	void Start () {
		
		// Inspector values are in hundredths of a second, so 5 gives 0.05 seconds per frame.
		animSpeed = animSpeed/100;
		
		testerProofing = false;
		
		theSprite = this.gameObject.renderer;
	}
	
	
	/// <summary>
	/// Each frame waits d seconds before it is applied, so the first frame appears only after one
	/// delay.
	/// </summary>
	private IEnumerator PlayAnim( float d ) {
		for( int i=0; i < frames.Length; i++){
			yield return new WaitForSeconds(d);
			theSprite.material.mainTexture = frames[i];
		}
		testerProofing = false;
	}
	
	public void Play() {
		testerProofing = true;
	    StartCoroutine(PlayAnim(animSpeed));
	}
}
