/*
 * Cycles a hotspot through its talk bubbles, one per click. FlavorText starts the ShowTheText
 * coroutine for the current bubble. That coroutine hides the current bubble of every other
 * instance in the shared static list and shows this one. It keeps the hotspots hidden for the
 * bubble's CutSceneDelay, then restores them and advances the index. A two-second flag ignores
 * repeated clicks, and KillThis ends a showing early with the same restore-and-advance steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Flavor_Text : MonoBehaviour
{
    public ShowHide[] theTalkBubble;
    public ShowHide[] flavorTextHotSpots;
    /// <summary>
    /// Index of the next bubble to show. After the last bubble it equals theTalkBubble.Length, and
    /// the following click only resets it to 0. With two bubbles, clicks show 0, then 1, then
    /// nothing, then 0 again.
    /// </summary>
    public int currentBubble;
    
    /// <summary>
    /// Shared across all instances so one bubble can silence the others; entries are added in Awake
    /// and removed in OnDestroy.
    /// </summary>
    public static List<Flavor_Text> instances;
    /// <summary>
    /// Set by FlavorText and cleared two seconds later by TesterProofing, so clicks in between are
    /// ignored.
    /// </summary>
    public bool stopBeingStupidScript;
    
    IEnumerator TesterProofing(float d)
    {
        yield return new WaitForSeconds(d);
        stopBeingStupidScript = false;
    }
    
    void Awake()
    {
        if(instances == null)
        {
            instances = new List<Flavor_Text>();
        }
        instances.Add(this);
    }
    
    void OnDestroy()
    {
        instances.Remove(this);
    }
    
    void Start ()
    {
        for (int i = 0; i < theTalkBubble.Length; i++) 
        {
            // Shifts each show position 2000 units left unless x is already at or below -1000. For
            // example, 500 becomes -1500, while -1500 stays as it is.
            if(theTalkBubble[i].ShowPos.x > -1000)
            {
                theTalkBubble[i].ShowPos.x = theTalkBubble[i].ShowPos.x - 2000; 
            }
        }
        currentBubble = 0; 
        for (int i = 0; i < theTalkBubble.Length; i++) 
        {
            theTalkBubble[i].Hide(true, true);
        }
    }
    
    // Show each talk bubble with flavor text after a delay.
    IEnumerator ShowTheText(float d)
    {
        // hide all the flavor text when one is selected
        foreach(Flavor_Text flavorText in Flavor_Text.instances)
        {
            if(flavorText != this)
            {
                // Audio is stopped once for each other instance, which cuts any sound before this
                // bubble appears.
                SceneController.instance.sfxAudioSource.Stop();
                if(flavorText.currentBubble < flavorText.theTalkBubble.Length)
                {
                    flavorText.theTalkBubble[flavorText.currentBubble].Hide(true, true);
                }
            }
        }
       
        yield return new WaitForSeconds(0.05f);
        if(currentBubble < theTalkBubble.Length)
        {
            theTalkBubble[currentBubble].Show(true, true);
        }
        
        for(int i = 0; i< flavorTextHotSpots.Length; i++)
        {
            flavorTextHotSpots[i].Hide(true, true);
        }
        
        yield return new WaitForSeconds(d);
        
        if(currentBubble < theTalkBubble.Length)
        {
            theTalkBubble[currentBubble].Hide(true, true);
        }
        
        for(int i = 0; i< flavorTextHotSpots.Length; i++)
        {
            flavorTextHotSpots[i].Show(true, true);
        }
        
        if(currentBubble < theTalkBubble.Length) 
        {
            currentBubble ++;
        }
        else
        {
            currentBubble = 0;
        }
    }
    
    /// <summary>
    /// Called while no showing is running, it still hides the current bubble, shows the hotspots
    /// and advances the index.
    /// </summary>
    public void KillThis()
    {
        // StopCoroutine by name only stops coroutines started with the string overload, as
        // ShowTheText is.
        StopCoroutine("ShowTheText");
        SceneController.instance.sfxAudioSource.Stop();
        
        if(currentBubble < theTalkBubble.Length)
        {
            theTalkBubble[currentBubble].Hide(true, true);
        }
        for(int i = 0; i< flavorTextHotSpots.Length; i++)
        {
            flavorTextHotSpots[i].Show(true, true);
        }
        
        if(currentBubble < theTalkBubble.Length) 
        {
            currentBubble ++;
        }
        else
        {
            currentBubble = 0;
        }
    }
    
    public void FlavorText()
    {
        if(!stopBeingStupidScript)
        {
            stopBeingStupidScript = true;
            StartCoroutine(TesterProofing(2.0f));
            // The bubble's CutSceneDelay is how long ShowTheText keeps it up. When the index is
            // already past the end, the click only resets it to 0, yet it still starts the
            // two-second guard.
            if(currentBubble < theTalkBubble.Length)
            {
                StartCoroutine("ShowTheText", theTalkBubble[currentBubble].CutSceneDelay);
            }
            else
            {
                currentBubble = 0;
            }
        }
    }
}
