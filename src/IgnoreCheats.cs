using UnityEngine;

/// <summary>
/// Defines no behavior, since Start and Update are empty.
/// </summary>
public class IgnoreCheats : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
