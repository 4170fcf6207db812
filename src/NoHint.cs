/*
 * Drives a rotating cover from the chapter's saved "noHint" value: 1 keeps it turned to -90
 * degrees and anything else leaves it at 0. Start applies the saved value, NoHintsAllowed saves a
 * new value and turns the cover to match, and ManualOpen plays a swing out and back only while the
 * value is 0. The static instance is set in Awake so other scripts can reach it before any Start
 * runs.
 */
using UnityEngine;
using System.Collections;

public class NoHint : MonoBehaviour {
    public static NoHint instance;
    public bool isDown;
    public Transform noHintCover;
    public ShowHide blockWhileReloading;

    void Awake()
    {
        instance = this;
    }
	void Start () 
    {
        if(GameSave.GetChapterInt("noHint", 0) == 1)
        {
            iTween.RotateTo(noHintCover.gameObject, iTween.Hash("rotation", new Vector3(0, 0, -90), "time", .5f, "easetype", "linear"));
            isDown = false;
        }
        else
	    {
            iTween.RotateTo(noHintCover.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", .5f, "easetype", "linear"));
            isDown = true;
        }
        
    }

    /// <summary>
    /// The blocker is shown first so input stays held off for the whole swing; each 0.5 s turn is
    /// given d seconds, so with 1.4 the cover rests at -90 for 1.4 s and the blocker hides 2.8 s
    /// after the call.
    /// </summary>
    IEnumerator UpDown(float d)
    {
        blockWhileReloading.Show(true, true);
        iTween.RotateTo(noHintCover.gameObject, iTween.Hash("rotation", new Vector3(0, 0, -90), "time", .5f, "easetype", "linear"));
        yield return new WaitForSeconds(d);
        iTween.RotateTo(noHintCover.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", .5f, "easetype", "linear"));
        yield return new WaitForSeconds(d);
        blockWhileReloading.Hide(true, true);
    }

    public void ManualOpen()
    {
        if(GameSave.GetChapterInt("noHint", 0) == 0)
        {
            StartCoroutine(UpDown(1.4f));
        }
        else
        {
            return;
        }
    }

    public void NoHintsAllowed(int allow)
    {
        // Values other than 0 and 1 change neither the save nor the cover.
        if(allow == 0)
        {
            GameSave.SetChapterInt("noHint", 0);
            iTween.RotateTo(noHintCover.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", .5f, "easetype", "linear"));
        }
        if(allow == 1)
        {
            GameSave.SetChapterInt("noHint", 1);
            iTween.RotateTo(noHintCover.gameObject, iTween.Hash("rotation", new Vector3(0, 0, -90), "time", .5f, "easetype", "linear"));
        }
    }
}
