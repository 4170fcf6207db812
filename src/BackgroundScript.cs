/*
 * Gives the background's world size, read from its transform's lossy scale, through a static
 * instance; the first instance to start keeps that slot.
 */
using UnityEngine;

public class BackgroundScript : MonoBehaviour 
{
	public static BackgroundScript instance;
	public float width
	{
		get 
		{
			return (transform.lossyScale.x);
		}
	}
	
	public float height
	{
		get 
		{
			return (transform.lossyScale.y);
		}
	}
	
	void Start() 
	{
		if (instance != null) {
			Debug.LogWarning("There are two BackgroundScripts are attempting to load. Please remove one");
		} else {
			instance = this;
		}
	}
}
