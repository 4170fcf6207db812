/*
 * Fades every Renderer under this object as one group by creating one FadeIn or FadeOut per
 * renderer and advancing them all in Update. When every fader in a list reports done in the same
 * frame, the list is cleared and the completion callbacks run. The named completion method goes to
 * reflectTo or to this object, and the extra callbacks added by name run only when not looping.
 * With bFadeLoop each completion starts the opposite fade, and randomLoop puts a random wait
 * before each one. Awake starts the loop when either flag is set.
 */
using UnityEngine;
using System.Collections;

public class GroupFader : MonoBehaviour {

	public	float	Duration;
	public	string	FadeInCompletionMethod;
	public	string	FadeOutCompletionMethod;
	public	MonoBehaviour	reflectTo;
	/// <summary>
	/// Non-null only while that fade runs; FadeIn and FadeOut ignore a call while their list
	/// exists, so repeated calls do not restart a fade.
	/// </summary>
	ArrayList	fadeOuts;
	ArrayList	fadeIns;
	ArrayList	callbackFadeIn;
	public	bool	bFadeLoop;
	public	bool	randomLoop;
	
	public	float	RandomMinTime = 1.0f;
	public	float	RandomMaxTime = 8.0f;
	bool	bWaitFadeInRandom;
	bool	bWaitFadeOutRandom;
	float	triggerRandomFadeTime;
	
	void Awake()
	{
		if(randomLoop == true)
		{
			// randomLoop forces bFadeLoop, so the completion callbacks keep the cycle going; the
			// random loop begins with a wait and then a fade out, the plain loop with a fade in.
			bFadeLoop = true;
		}
		if(randomLoop == true)
		{
			StartFadeOutLoop();
		}
		else if (bFadeLoop == true)
		{
			FadeIn();
		}
	}
	
	ArrayList	callbackFadeOut;

	public void AddFadeOutCallback(string cbName)
	{
		if (callbackFadeOut == null)
		{
			callbackFadeOut = new ArrayList();
		}
		callbackFadeOut.Add(cbName);
	}

	public void AddFadeInCallback(string cbName)
	{
		if (callbackFadeIn == null)
		{
			callbackFadeIn = new ArrayList();
		}
		callbackFadeIn.Add(cbName);
	}
	

	public void FadeIn()
	{
		if (fadeIns == null)
		{
			Renderer[] children;
			children = GetComponentsInChildren<Renderer>();
			fadeIns = new ArrayList();
			foreach(Renderer child in children)
			{
				FadeIn	fin = new FadeIn(child.gameObject, Duration, null, -1);
				fadeIns.Add(fin);
			}
		}
	}
	
	public void FadeOut()
	{
		if (fadeOuts == null)
		{
			Renderer[] children;
			children = GetComponentsInChildren<Renderer>();
			fadeOuts = new ArrayList();
			for(int i = children.Length-1; i >= 0; i--)
			{
				Renderer child = children[i];
				FadeOut	fout = new FadeOut(child.gameObject, Duration, false, false, null, -1);
				fadeOuts.Add(fout);
			}
		}
	}

	void CallFadeInCallbacks()
	{

		if (FadeInCompletionMethod.Length != 0)
		{
			if (reflectTo != null)
			{
				reflectTo.SendMessage(FadeInCompletionMethod);
			}
			else
			{
				gameObject.SendMessage(FadeInCompletionMethod);
			}
		}
		// When looping, the next fade starts here and the AddFadeInCallback names are not sent.
		if(bFadeLoop == true)
		{
			StartFadeOutLoop();
		}
		else if (callbackFadeIn != null)
		{
			foreach(string callback in callbackFadeIn)
			{
				gameObject.SendMessage(callback);
			}
		}
	}
	
	void CallFadeOutCallbacks()
	{
		if (FadeOutCompletionMethod.Length != 0)
		{
			if (reflectTo != null)
			{
				reflectTo.SendMessage(FadeOutCompletionMethod);
			}
			else
			{
				gameObject.SendMessage(FadeOutCompletionMethod);
			}
		}
		
		if(bFadeLoop == true)
		{
			StartFadeInLoop();
		}
		else if (callbackFadeOut != null)
		{
			foreach(string callback in callbackFadeOut)
			{
				gameObject.SendMessage(callback);
			}
		}
	}
	
	public bool IsFading()
	{
		// During the random wait both lists are null, so this reports false between fades of a
		// random loop.
		if (fadeIns != null)
		{
			return true;
		}
		if (fadeOuts != null)
		{
			return true;
		}
		return false;
	}
	
	void StartFadeInLoop()
	{
		if(randomLoop == true)
		{
			bWaitFadeInRandom = true;
			// Example: with the defaults 1 and 8 the next fade starts somewhere from 1 to 8
			// seconds from now.
			triggerRandomFadeTime = Time.time + Random.Range(RandomMinTime,RandomMaxTime);	
		}
		else
		{
			FadeIn();
		}
	
	}
	
	void StartFadeOutLoop()
	{
		if(randomLoop == true)
		{
			bWaitFadeOutRandom = true;
			triggerRandomFadeTime = Time.time + Random.Range(RandomMinTime,RandomMaxTime);	
		}
		else
		{
			FadeOut();
		}
	}
	
	void Update()
	{
	
		// A pending random fade starts once its time has passed, and the rest of Update is skipped
		// for that frame.
		if(bWaitFadeOutRandom == true)
		{
			if(triggerRandomFadeTime < Time.time)
			{
				FadeOut();
				bWaitFadeOutRandom = false;
				return;
			}
		}
		if(bWaitFadeInRandom == true)
		{
			if(triggerRandomFadeTime < Time.time)
			{
				FadeIn();
				bWaitFadeInRandom = false;
				return;
			}
		}
		
		bool bStillFading = true;
		if (fadeIns != null)
		{
			foreach (FadeIn fin in fadeIns)
			{
				// Every fader is updated each frame, but the group finishes only on a frame where
				// all of them return true.
				if (fin.Update() == false)
				{
					bStillFading = false;
				}
			}
			if (bStillFading == true)
			{
				fadeIns = null;
				CallFadeInCallbacks();
			}
		}
		// A fade in and a fade out can run at the same time, and each list finishes and calls back
		// on its own.
		if (fadeOuts != null)
		{
			bStillFading = true;
			foreach (FadeOut fout in fadeOuts)
			{
				if (fout.Update() == false)
				{
					bStillFading = false;
				}
			}
			if (bStillFading == true)
			{
				fadeOuts = null;
				CallFadeOutCallbacks();
			}
		}
	}
}
