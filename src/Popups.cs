using UnityEngine;
using System.Collections;

public class Popups : MonoBehaviour {
    private GameObject theObject;
    bool startFade = false;
    bool started = false;

    void Start()
    {
        theObject = gameObject;
    }

    IEnumerator DelayedFade(float d)
    {
        yield return new WaitForSeconds(d);
        startFade = true;
    }

	/// <summary>
	/// Runs each frame: the scale and move tweens start on the first frame, and the object is
	/// destroyed 3.2 s after it first appears. Fading starts about 0.2 s in.
	/// </summary>
	void Update () 
    {
        if (!started)
        {
            started = true;
            Destroy(gameObject, 3.2f);
            iTween.ScaleTo(theObject, new Vector3(1.5f, 1.5f, 1.5f), 2.6f);
            iTween.MoveAdd(theObject, new Vector3(0, 50, 0), 3.0f);
            StartCoroutine(DelayedFade(0.2f));
        }

        if (startFade)
        {
            iTween.FadeUpdate(theObject, 0f, 2.4f);
        }
	}
}
