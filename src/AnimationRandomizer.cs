/*
 * Plays a weighted random animation each time the PackedSprite stops. RandomRange starts at -1 and
 * gains every weight, so the draw spans 0 to sum-1. For example, weights {2,3} with a draw of 3
 * play index 1.
 */
using UnityEngine;

public class AnimationRandomizer : MonoBehaviour {

	public int RandomRange = -1;
	public int[] AnimationWeight;
	PackedSprite CurrentObject;
	
	void Start () {
		
		for(int i = 0; i < AnimationWeight.Length; i++)
		{
			RandomRange += AnimationWeight[i];
			Debug.Log(RandomRange);
		}
		
		CurrentObject = gameObject.GetComponent<PackedSprite>();
	}
	
	void Update () 
	{
		if(!CurrentObject.IsAnimating())
		{
			int ran = UnityEngine.Random.Range(0, RandomRange + 1);
			
			int curPos = 0;
			
			for(int i = 0; i < AnimationWeight.Length; i++)
			{
				if(ran < (curPos + AnimationWeight[i]))
				{
					CurrentObject.PlayAnim(i);
					break;
				}

				curPos += AnimationWeight[i];
			}
		}
	}
}
