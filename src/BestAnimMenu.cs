/*
 * Plays a flip-book book animation by swapping the renderer's main texture. OpenOrClose starts a
 * coroutine that changes frame once every animSpeed seconds. Opening steps through frames 0 to 4,
 * then shows the buttons and one newOrContinue choice. Closing steps through frames 4 to 8, hides
 * the buttons partway, and ends on frame 0. The frames array needs at least nine textures.
 */
using UnityEngine;
using System.Collections;

public class BestAnimMenu : MonoBehaviour 
{

    public Texture[] frames;
	public ShowHide buttons;
	
	public ShowHide[] newOrContinue;
	
	public float animSpeed;

	private Renderer theBook;
	
	//Testerproofing hacks - youjustcan't-ually test things sometimes.
	public bool testerProofing;
	
	// Use this for initialization
	void Start () 
	{
		// Divides the inspector value by 100, so an animSpeed of 15 gives 0.15 seconds between
		// frames.
		animSpeed = animSpeed / 100;
		
		testerProofing = false;
		
		theBook = gameObject.renderer;
	}
	
	
	IEnumerator OpenBook (float d)
	{
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[0];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[1];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[2];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[3];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[4];
			
			buttons.Show(true);
			
			// A saved freshGame of 1 shows newOrContinue[1]; any other value, including the -1
			// default when nothing is stored, shows newOrContinue[0].
			if(GameSave.GetChapterInt("freshGame", -1) == 1)
			{
				newOrContinue[1].Show(true);
			}
			else
			{
				newOrContinue[0].Show(true);
			}
			
		yield return new WaitForSeconds(d);
		//test proofing hack
			testerProofing = false;
	}
	
	
	IEnumerator CloseBook (float d)
	{
		
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[4];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[5];
		yield return new WaitForSeconds(d);
			buttons.Hide(true);
			theBook.material.mainTexture = frames[6];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[7];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[8];
		yield return new WaitForSeconds(d);
			theBook.material.mainTexture = frames[0];
		yield return new WaitForSeconds(d);
		//test proofing hack
			testerProofing = false;
		}
	
	/// <summary>
	/// A c of 0 closes the book and 1 opens it; any other value starts nothing but still sets
	/// testerProofing to true.
	/// </summary>
	public void OpenOrClose (int c)
	{	
		
		testerProofing = true;
		
		if (c == 0)
		{
			StartCoroutine(CloseBook(animSpeed));
		}
		
		if(c == 1)
		{
			StartCoroutine(OpenBook(animSpeed));	
		}
	}
}
