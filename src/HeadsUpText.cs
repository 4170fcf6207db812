using UnityEngine;
using System.Collections;

/// <summary>
/// Fades all child text renderers in, holds them for ShowSeconds, then fades them out.
/// </summary>
public class HeadsUpText : MonoBehaviour
{
	 // singleton pattern - part 1
    private static HeadsUpText s_Instance = null;
	
	public float ShowSeconds = 10;
	public float FadeInSeconds = 1;

	 // singleton pattern - part 2
	public static HeadsUpText instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (HeadsUpText)) as HeadsUpText;
				if (s_Instance == null && Application.isEditor)
					Debug.Log("Could not locate a HeadsUpText object. You have to have exactly one HeadsUpText in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	// this list stores all the fade helpers for each text component this obj contains
	ArrayList rendList = new System.Collections.ArrayList();
	/// <summary>
	/// m_bShow means text is shown and waiting to time out; m_bFadeOut means the fade-out is
	/// running.
	/// </summary>
	bool m_bFadeOut = false;
	float m_showEndTime;
	bool m_bShow = false;
	
	// Use this for initialization
	void Start () 
	{		
		// get all possible childs text (renderers)
		Renderer[] rendAry = gameObject.GetComponentsInChildren<Renderer>();
		
		// create fade helpers for each text object (renderer) and initialize them to hidden
		foreach(Renderer rend in rendAry)
		{
            if(rend != null)
            {
			    Color clrStart = rend.material.color;
			    Color clrEnd = new Color(clrStart.r, clrStart.g, clrStart.b, 0.0f);
			    FadeHelper fader = new FadeHelper( rend, clrStart, clrEnd );
			    rendList.Add(fader);	
			    // A zero-length fade to the transparent end colour starts every renderer hidden.
			    fader.StartFade(0, false);
            }
		}

        SpriteText spText = gameObject.GetComponentInChildren<SpriteText>();
        // Assumes a SpriteText child exists, otherwise this throws.
        spText.Text = string.Empty;

	}
	
	public static void DebugColor(string s, Color c)
	{
		Debug.Log(s + "{"  + c.r + ","  + c.g + ","  + c.b + ","  + c.a + "}");
	}
	
	void Update()
	{
		// check if we need to start fade out
		if(m_bShow && Time.time > m_showEndTime)
		{
			foreach(FadeHelper fader in rendList)
			{
				// The fade-out uses FadeInSeconds as well; no separate fade-out time exists.
				fader.StartFade(FadeInSeconds, false);
			}
			m_bShow = false;
			m_bFadeOut = true;
		}

		// keep all active fade helpers in list updated
		bool bAnyStillFading = false; 
		foreach(FadeHelper fader in rendList)
		{
			if(fader.IsFading())
			{
                bAnyStillFading = true;
				fader.Update();
			}
			else
			if(m_bFadeOut)
			{
				// Renderers that have finished fading out are forced hidden so none stay partly
				// visible.
				fader.ForceShowHide(false);
			}
		}
		
		if(m_bFadeOut && !bAnyStillFading)
		{
			m_bFadeOut = false;
		}
	}

    // some intermittent cases where emit lines are sent (wierd characters) ingame.
    private bool IsStupidDebugString(string s)
    {
        // Strings of four or fewer characters, including the empty string, count as noise.
        return s.Length <= 4;
    }
	
	public void ShowText(string sText)
	{
        SpriteText spText = gameObject.GetComponentInChildren<SpriteText>();
        // Identical text while it is still showing is ignored, so the hold timer is not restarted.
        if(sText != spText.text || !m_bShow)
        {
            // Short strings are dropped only while text is showing; when hidden they are
            // displayed.
            if(m_bShow && (IsStupidDebugString(sText)))
            {
                return;
            }
		    // set text
            spText.Text = sText;
		
		    // start showing text
		    foreach(FadeHelper fader in rendList)
		    {
			    fader.StartFade(FadeInSeconds, true);
		    }
            m_showEndTime = Time.time + ShowSeconds;
            m_bShow = true;
		    m_bFadeOut = false;
        }
	}
	
	// clear text, fade it out
	public void ClearText()
	{
		// initiate the fade out
		if(m_bShow)
		{
			// Putting the end time in the past and calling Update starts the fade-out at once.
			m_showEndTime = Time.time - 0.1f;
			Update();
		}
	}
		
}
