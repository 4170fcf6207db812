/*
 * Plays a timed list of captions on a HeadsUpText while its ShowHide is visible. Show resets the
 * index to -1 and waits Delay seconds. Each time timeNext passes, Update advances the index and
 * shows the next caption for its duration. IsFinished turns true once the index passes the last
 * entry and that entry's time has run out, which LoaderSetup polls.
 */
using System;
using UnityEngine;

[Serializable]
public class DisplayTextLoader
{
    public string theText;
    public float duration;
}

public class LoaderController : MonoBehaviour 
{
	public GameObject theScene;
	public GameObject TextObject;
	
	public DisplayTextLoader[] theText;
	private int TextIndex = -1;
	
	public float Delay = 5.0f;
	
	private float timeNext = 0.0f;
	
	// Use this for initialization
	void Start () 
	{
		timeNext = Time.time + Delay;
	}
	
	public void Next()
	{
		// Zeroing timeNext ends the current caption on the next Update.
		timeNext = 0.0f;
	}
	
	public bool IsVisible()
    {
		return GetComponent<ShowHide>().Visible;
	}
	
	public bool IsFinished()
	{
		return TextIndex >= theText.Length && Time.time > timeNext;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once the index reaches theText.Length, ShowText does nothing and timeNext keeps the last
		// caption's end time, which is what IsFinished compares against.
		if(TextIndex < theText.Length && Time.time >= timeNext)
		{
			TextIndex++;
			ShowText();
		}
	}
	
	public void Show()
	{
		timeNext = Time.time + Delay;
		GetComponent<ShowHide>().Show(true,true);
		TextIndex = -1;
	}
	
	public void Hide()
	{
		timeNext = Time.time + Delay;
		GetComponent<ShowHide>().Hide(true,true);
		TextObject.GetComponent<HeadsUpText>().ShowText("");
	}
	
	 private void ShowText() 
	{
		if(GetComponent<ShowHide>().Visible && TextIndex < theText.Length)
		{
			TextObject.GetComponent<HeadsUpText>().ShowText(theText[TextIndex].theText);
			timeNext = Time.time + theText[TextIndex].duration;
		}
	}
}
