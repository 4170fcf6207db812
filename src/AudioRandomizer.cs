/*
 * Awake picks one random clip from AudioFiles and sets it as the AudioSource's looping clip; an
 * empty array changes nothing.
 */
using UnityEngine;

public class AudioRandomizer : MonoBehaviour 
{
	public AudioClip[] AudioFiles;
	
	void Awake () 
	{
		if (AudioFiles.Length > 0)
		{
			Random.seed = (int)(Random.value * 1250);	
			int i = Random.Range(0, AudioFiles.Length);
			Debug.Log("Random Audio" + i);
			GetComponent<AudioSource>().clip = AudioFiles[i];
			GetComponent<AudioSource>().loop = true;
		}
	}
}
