/*
 * Inspector data for a cut scene: its file, required states, sequences and progress fields.
 */
using UnityEngine;


public class LevelCutScene : MonoBehaviour 
{
	public TextAsset CutSceneFile;
	public States_t[] SequenceRequiredStates;
	public CinemaSquences_t[] Sequences;
    
	bool bDone = false;
	public bool skip = false;
	public int Index = 0;

	public SpriteTextlLocalized LoaderText;
}
