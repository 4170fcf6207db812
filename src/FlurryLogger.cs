/*
 * Sends the configured EventName to Flurry through its Android logEvent call.
 */
using UnityEngine;

public class FlurryLogger : MonoBehaviour
{
    public string EventName;
	
	public void LogClickEvent()
	{
        FlurryAndroid.logEvent(EventName);
	}
}
