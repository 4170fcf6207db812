/*
 * Turns taps and horizontal swipes on a hotspot into opening or closing a book animation. Each
 * change plays a sound and shifts the book's box collider centre to x -0.25 when open or 0.25 when
 * closed.
 */
using UnityEngine;

public class BookOpener : HotSpot {
	
	public BestAnimMenu animBook;
	public AudioClip Sound;
	public AudioSource Speaker;
	
	
	public bool openState = false;
	
	/// <summary>
	/// A tap always toggles the book. A released drag toggles it only when the book's
	/// testerProofing is false and the drag passes 20 units: leftward (x below -20) to open,
	/// rightward (x above 20) to close. Every input returns true.
	/// </summary>
	override protected bool ClickActionSubclass(ref POINTER_INFO ptr) //Keep it active always
	{
		Debug.Log("open state is " + (openState) + " and testerproofing is " + animBook.testerProofing);
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF )
		{
			if ( !animBook.testerProofing ) {
				if ( !openState ){
					if( ptr.inputDelta.x < -20f ){
						OpenItUp();
					}	
				} else {
					if( ptr.inputDelta.x > 20f ){
						CloseItUp();
					}	
				}
			}
		} else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ){
			if ( !openState ){	
				OpenItUp();
			}
			else {
				CloseItUp();
			}
		}
		
		return true;
	}
	
	
	private void OpenItUp(){
		Debug.Log("swipe open");
		animBook.OpenOrClose(1);
		Speaker.PlayOneShot(Sound);
		openState = true;
		Vector3 tempCol = animBook.GetComponent<BoxCollider>().center;
		tempCol.x = -0.25f;
		animBook.GetComponent<BoxCollider>().center = tempCol;
	}
	
	private void CloseItUp(){
		Debug.Log("swipe close");
		animBook.OpenOrClose(0);
		Speaker.PlayOneShot(Sound);
		openState = false;
		Vector3 tempCol = animBook.GetComponent<BoxCollider>().center;
		tempCol.x = 0.25f;
		animBook.GetComponent<BoxCollider>().center = tempCol;
	}
}
