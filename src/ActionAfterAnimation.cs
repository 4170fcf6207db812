using UnityEngine;

public class ActionAfterAnimation : MonoBehaviour {
	
	Animation thisAnim;
	public ActionOnHelper AnimationComplete;
		
    void Start()
    {
		thisAnim = gameObject.GetComponent<Animation>();
    }
	 
	/// <summary>
	/// Checked every frame. The action runs once, on the first frame in which the Animation is not
	/// playing.
	/// </summary>
	void Update()
	{
		if(thisAnim.animation.isPlaying)
		{
			return;
		}
		
		Debug.Log("Running action on completed animation");
		AnimationComplete.RunAction(this.gameObject, null);
		enabled = false;
	}
}
