using UnityEngine;

public class HO_MultiTouch : MonoBehaviour 
{
	private PackedSprite CurrentGO;
	public int currentAnim = -1;
	
	// Use this for initialization
	void Start () 
	{
		CurrentGO = gameObject.GetComponent<PackedSprite>();		
		currentAnim = CurrentGO.defaultAnim;
	}

	public void NextAnim()
	{
		// Wraps to clip 0 after the last texture animation, so the clips cycle in order.
		if (currentAnim == (CurrentGO.textureAnimations.Length - 1))
		{
			CurrentGO.PlayAnim (0);
			currentAnim = 0;
		}
		else
		{
			CurrentGO.PlayAnim(currentAnim + 1);
			currentAnim = currentAnim + 1;
		}
	}
}
