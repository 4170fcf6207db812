/*
 * Each NextAnim call plays the sprite's next animation, starting from its default one and wrapping
 * after the last, so three animations cycle 0, 1, 2, 0.
 */
using UnityEngine;

public class HO_MultiTouch : MonoBehaviour 
{
	private PackedSprite sprite;
	public int currentAnim = -1;
	
	// Use this for initialization
	void Start () 
	{
		sprite = gameObject.GetComponent<PackedSprite>();		
		currentAnim = sprite.defaultAnim;
	}

	public void NextAnim()
	{
		if (currentAnim == (sprite.textureAnimations.Length - 1))
		{
			sprite.PlayAnim (0);
			currentAnim = 0;
		}
		else
		{
			sprite.PlayAnim(currentAnim + 1);
			currentAnim = currentAnim + 1;
		}
	}
}
