/*
 * Holds this object's AudioSource volume. Start loads it from PlayerPrefs under VolumeName,
 * defaulting to 1, and AudioSlide changes it without saving.
 */
using UnityEngine;

public class VolumeReader : MonoBehaviour {
	
	public string VolumeName;
	public float Volume 
	{
		get { return this.audio.volume; }
	}
	
	// Use this for initialization
	void Start () {
		Read();
	}
	
	public void Read()
	{
		this.audio.volume = PlayerPrefs.GetFloat(VolumeName, 1);		
	}
	
	public void AudioSlide(float AudioVal)
	{
		this.audio.volume = AudioVal;
	}
}
