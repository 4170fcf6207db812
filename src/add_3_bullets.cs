/*
 * Grants three hints once, guarded by the add3bullets chapter value in GameSave.
 */
using UnityEngine;

public class add_3_bullets : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if( GameSave.GetChapterInt("add3bullets", -1 ) == -1)
		{
			GameSave.SetChapterInt("add3bullets", 1 );
			for(int i=0; i<3; i++){
				HintButton.instance.AddHint();
			}
		}
	}
}
