/*
 * Turns a dial through a series of target angles. Holding rotaterObj's z angle near each
 * rotationValues entry for a second clicks and drops lockObj, and reaching the last target wins.
 */
using UnityEngine;

public class L11_Motel_Room : MiniGame {
	public PivottedDragger rotaterObj;
	public float threshold = 1;
	public GameObject lockObj;
	public int[] rotationValues;
	public float dropTime = 1;
	public float dropAmount = 15;
	public ActionOnHelper winCondition;
	public Transform winPosition;
	int currentIter = 0;
	void StartGame()
	{
		MiniGame_Initialize(gameObject);
	}
	float waitTime;
	bool onTick;
	void Update()
	{
		float angle = rotaterObj.transform.eulerAngles.z;
		// The z angle is compared directly, so with target 90 and threshold 1, angles from 89.1 to
		// 90.9 count.
		if(Mathf.Abs(rotationValues[currentIter] - angle) < threshold)
		{
			
			// onTick makes the click effect and the one-second timer start once per arrival, not
			// every frame.
			if(!onTick)
			{
				onTick = true;
				waitTime = 1;
				GameObject go = Instantiate(Resources.Load("clickPrefab")) as GameObject;
                go.transform.position = lockObj.transform.position - Vector3.one * 25.0f; //make extra room for the clicking.
				SceneController.instance.sfxAudioSource.PlayOneShot(ChapterData.instance.ClickClip);
			}
			waitTime -= Time.deltaTime;
			Debug.Log(Time.time);
			if(waitTime < 0)
			{
                currentIter++;
                if (currentIter < rotationValues.Length)
                {
                    Go.to(lockObj.transform, 0.5f, new TweenConfig().position(lockObj.transform.position - Vector3.up * dropAmount));
                }
			}
			
		}else
		{
			// Leaving the window clears onTick, so the next arrival clicks again and restarts the
			// timer.
			if(onTick)
			{
				onTick = false;
				waitTime = 0;	
			}
		}
		
		
		if(currentIter == rotationValues.Length)
		{
			
			Go.to(lockObj.transform, 0.5f, new TweenConfig().position(winPosition.position));
			MiniGame_Win();
			winCondition.RunAction(gameObject);
			// Disabling stops Update, which would otherwise index rotationValues one past its end
			// on the next frame.
			enabled = false;
		}
	}
	public void Skip()
	{
		MiniGame_Win();
		winCondition.RunAction(gameObject);
	}
}
