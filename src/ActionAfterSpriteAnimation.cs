/*
 * Runs an ActionOnHelper once a PackedSprite animation finishes. Start builds the completion
 * delegate, AnimationPlaying registers it on the sprite, and CurrentAnimFinished runs the action
 * and then unregisters it, so each registration fires once.
 */
using UnityEngine;

public class ActionAfterSpriteAnimation : MonoBehaviour {

	PackedSprite thisSprite;
	SpriteBase.AnimCompleteDelegate CurrentDelegate;
	public ActionOnHelper AnimationComplete;
		
    void Start()
    {
		thisSprite = gameObject.GetComponent<PackedSprite>();
		CurrentDelegate = new SpriteBase.AnimCompleteDelegate(CurrentAnimFinished);
    }
	 
	private void AnimationPlaying()
	{
		thisSprite.SetAnimCompleteDelegate(CurrentDelegate);
	}
	
	private void CurrentAnimFinished(SpriteBase spr)
	{
		Debug.Log("running delegated sequence after animation completion");
		AnimationComplete.RunAction(this.gameObject, null);
		thisSprite.SetAnimCompleteDelegate(null);
	}
}
