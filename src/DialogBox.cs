/*
 * ShowText puts a message in the child SpriteText and shows the ShowHide if it is hidden. Update
 * hides it once ShowSeconds have passed, and each new message restarts that timer. The static
 * overload falls back to HeadsUpText when no box is given.
 */
using UnityEngine;

public class DialogBox : MonoBehaviour 
{
    private bool m_bShowing = false;
    private float m_showEndTime;
    public float ShowSeconds = 5.0f;
    
    void Start()
    {
    }
    
    void Update()
    {
        if ((m_bShowing == true) && (m_showEndTime < Time.time))
        {
            GetComponent<ShowHide>().Hide(true);
            m_bShowing = false;
        }
    }
    
    public void ShowText(string s)
    {
        // Empty text returns early, leaving any current message and its timer as they were.
        if (s.Length == 0)
        {
            return;
        }

        GetComponentInChildren<SpriteText>().Text = s;
        var showHide = GetComponent<ShowHide>();
        if (!showHide.Visible)
        {
            showHide.Show(true);
        }
        m_bShowing = true;
        m_showEndTime = Time.time + ShowSeconds;
    }

    public static void ShowText(DialogBox theBox, string s)
    {
        if (theBox == null)
        {
            // use "global" heads up text
            HeadsUpText.instance.ShowText(s);
        }
        else
        {
            // use "local" one
            theBox.ShowText(s);
        }
    }
}
