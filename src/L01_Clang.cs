/*
 * Plays a clang: the object scales by 1.3 over 1.5 seconds, fades over 0.5 seconds starting at 1.5
 * seconds, and its ShowHide is hidden at 3 seconds.
 */
using System.Collections;
using UnityEngine;

public class L01_Clang : MonoBehaviour
{
	
    public ShowHide clang;
	
	IEnumerator FadeOut(float d)
    {
        yield return new WaitForSeconds(d);
        iTween.FadeTo(gameObject, 0,0.5f);
        yield return new WaitForSeconds(d);
        clang.Hide(true,true);
    }
    
    public void Clang()
    {
        iTween.ScaleBy(gameObject, new Vector3(1.3f, 1.3f, 1.3f), 1.5f);
        StartCoroutine(FadeOut(1.5f));
    }
}
