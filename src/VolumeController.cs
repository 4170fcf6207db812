using UnityEngine;

public class VolumeController : MonoBehaviour 
{
	
	public VolumeReader VolumeItem;
	float currentVolume;
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log ("Volume being set for " + VolumeItem.VolumeName + " " + PlayerPrefs.GetFloat(VolumeItem.VolumeName));
		
		// A stored -1 counts as unset. That path saves 0.7 but does not move the slider or call
		// Read.
		if (PlayerPrefs.GetFloat(VolumeItem.VolumeName, -1f) == -1)
		{
			Debug.Log ("Setting to default");
			
			PlayerPrefs.SetFloat(VolumeItem.VolumeName, 0.7f);
			
			Debug.Log ("Setting Volume item " + VolumeItem.VolumeName + " to 0.7");
			currentVolume = .7f; //setting this because there's a bug when the volume is set in settings and loaded and one of the sounds in chapter is suddenly at 0. Nothing at the default is 0 so this is safe.
		}
		else
		{
			GetComponent<UISlider>().defaultValue = PlayerPrefs.GetFloat(VolumeItem.VolumeName);
			GetComponent<UISlider>().Value = PlayerPrefs.GetFloat(VolumeItem.VolumeName);
			Debug.Log("Volume for item " + VolumeItem.VolumeName + " should be " + PlayerPrefs.GetFloat(VolumeItem.VolumeName));
			currentVolume = PlayerPrefs.GetFloat(VolumeItem.VolumeName);
			
			VolumeItem.Read();
			
		}
		
		// Slider input reaches SetVolume only after the saved value is applied.
		IUIObject theButton = (IUIObject)GetComponent(typeof(IUIObject));
		theButton.AddInputDelegate(SetVolume);
	}
	
	public void SetVolume(ref POINTER_INFO ptr)
	{
		// Dragging only previews the level. It is saved to PlayerPrefs when the pointer is
		// released or leaves the slider.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			currentVolume =  GetComponent<UISlider>().Value;
			VolumeItem.AudioSlide(currentVolume);
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			currentVolume =  GetComponent<UISlider>().Value;
			PlayerPrefs.SetFloat(VolumeItem.VolumeName, currentVolume);
			VolumeItem.Read();
		}
	}
	
}
