/*
 * Swaps this object's texture to Concept once a hasSignedUp preference holds any value other than
 * -1.
 */
using UnityEngine;

public class ConceptsButton : MonoBehaviour {

	public Texture Concept;

	void Awake(){
		CheckConcepts();
	}
	
	public void CheckConcepts()
	{
		if( PlayerPrefs.GetInt( "hasSignedUp" , -1 ) != -1 ){
			this.renderer.material.mainTexture = Concept;
		}
	}
}
