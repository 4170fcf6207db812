/*
 * Steps the saved music and sound volumes up or down by one slider step and keeps each between 0
 * and 1. The values are stored in PlayerPrefs under MusicVolumeName and SoundVolumeName. After
 * each save, the matching VolumeReader is told to re-read and the matching indicator slides to
 * show the level. Start places both indicators from the saved values. setHandidness flips
 * GameSave.Handidness and shows or hides a check mark to match.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {
		
	/// <summary>
	/// Each press moves the volume by 1 / numSliderSteps, so 10 gives 0.1. At 0 the step is float
	/// infinity, and one press lands on the clamp.
	/// </summary>
	public int numSliderSteps = 10;
	
	public VolumeReader MusicVolumeReader;
	public VolumeReader SoundVolumeReader;
	public VolumeReader EnvironmentReader;
	
	/// <summary>
	/// PlayerPrefs keys read and written by the handlers and by Start. Changing one switches which
	/// saved value the menu uses.
	/// </summary>
	public string MusicVolumeName = "MusicVolume";
	public string SoundVolumeName  = "SoundVolume";
	
	public GameObject MusicVolumeIndicator;
	public GameObject SoundVolumeIndicator;
	
	public ShowHide HandidnessCheck;
	
	/// <summary>
	/// Per the log messages, true is left-handed: the check mark is shown for left and hidden for
	/// right.
	/// </summary>
	public void setHandidness()
	{
		if (GameSave.Handidness == true)
		{
			GameSave.Handidness = false;
			HandidnessCheck.Hide (true, true);
			Debug.Log("Set to RIGHT Handed");
		}
		else if (GameSave.Handidness == false)
		{
			GameSave.Handidness = true;
			HandidnessCheck.Show (true, true);
			Debug.Log("Set to LEFT Handed");
		}
	}
	
	public void MusicVolumeUp()
	{
		float volume_val = PlayerPrefs.GetFloat(MusicVolumeName, 1);
		// Example with 10 steps: a stored 0.95 becomes 1.05 and is clamped to 1.
		volume_val = volume_val + 1.0f / numSliderSteps;
		
		if (volume_val > 1)
		{
			volume_val = 1;
		}
		
		Debug.Log("Music volume: " + volume_val);
		
		PlayerPrefs.SetFloat(MusicVolumeName, volume_val);
		
		// Read runs after SetFloat so the reader sees the new value.
		if (MusicVolumeReader != null)
		{
			MusicVolumeReader.Read();
		}
		if (MusicVolumeIndicator != null)
		{
			Vector3 s_pos = MusicVolumeIndicator.transform.localPosition;
			// Maps 0..1 onto local x from -0.6 to 0.6, so 0.5 sits at 0. The indicator's y and z
			// are kept.
			s_pos.x = (-0.6f + (volume_val * 1.2f));
			
			MusicVolumeIndicator.transform.localPosition = s_pos;
		}
	}
	
	public void MusicVolumeDown()
	{	
		float volume_val = PlayerPrefs.GetFloat(MusicVolumeName, 1);
		// Example with 10 steps: 0.05 becomes -0.05 and is clamped to 0.
		volume_val = volume_val - 1.0f / numSliderSteps;
		
		if (volume_val < 0) // Clamp
		{
			volume_val = 0;
		}
		
		Debug.Log("Music volume: " + volume_val);
		
		PlayerPrefs.SetFloat(MusicVolumeName, volume_val);
		
		if (MusicVolumeReader != null)
		{
			MusicVolumeReader.Read();
		}
		if (MusicVolumeIndicator != null)
		{
			Vector3 s_pos = MusicVolumeIndicator.transform.localPosition;
			s_pos.x = (-0.6f + (volume_val * 1.2f));
			
			MusicVolumeIndicator.transform.localPosition = s_pos;
		}
		
	}
	
	public void SoundVolumeUp()
	{
		float volume_val = PlayerPrefs.GetFloat(SoundVolumeName, 1);
		volume_val = volume_val + 1.0f / numSliderSteps;
		
		if (volume_val > 1)
		{
			volume_val = 1;
		}
		
		Debug.Log("Music volume: " + volume_val);
		
		PlayerPrefs.SetFloat(SoundVolumeName, volume_val);
		
		if (SoundVolumeReader != null)
		{
			SoundVolumeReader.Read();
		}
		if (SoundVolumeIndicator != null)
		{
			Vector3 s_pos = SoundVolumeIndicator.transform.localPosition;
			s_pos.x = (-0.6f + (volume_val * 1.2f));
			
			SoundVolumeIndicator.transform.localPosition = s_pos;
		}
	}
	
	public void SoundVolumeDown()
	{
		float volume_val = PlayerPrefs.GetFloat(SoundVolumeName, 1);
		volume_val = volume_val - 1.0f / numSliderSteps;
		
		if (volume_val < 0) // Clamp
		{
			volume_val = 0;
		}
		
		Debug.Log("Music volume: " + volume_val);
		
		PlayerPrefs.SetFloat(SoundVolumeName, volume_val);
		
		if (SoundVolumeReader != null)
		{
			SoundVolumeReader.Read();
		}
		if (SoundVolumeIndicator != null)
		{
			Vector3 s_pos = SoundVolumeIndicator.transform.localPosition;
			s_pos.x = (-0.6f + (volume_val * 1.2f));
			
			SoundVolumeIndicator.transform.localPosition = s_pos;
		}
	}
	
	
	// Use this for initialization
	void Start () {
	
		// An unsaved volume shows at 1, the default the up/down handlers and VolumeReader use.
		float MusicVolume_val = PlayerPrefs.GetFloat(MusicVolumeName, 1);
		float SoundVolume_val = PlayerPrefs.GetFloat(SoundVolumeName, 1);
		
		// Uses the same x mapping as the handlers, so the indicators match the saved levels on
		// load.
		if (MusicVolumeIndicator != null)
		{
			Vector3 s_posM = MusicVolumeIndicator.transform.localPosition;
			s_posM.x = (-0.6f + (MusicVolume_val * 1.2f));
			
			MusicVolumeIndicator.transform.localPosition = s_posM;
		}
		if (SoundVolumeIndicator != null)
		{
			Vector3 s_posS = SoundVolumeIndicator.transform.localPosition;
			s_posS.x = (-0.6f + (SoundVolume_val * 1.2f));
			
			SoundVolumeIndicator.transform.localPosition = s_posS;
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
