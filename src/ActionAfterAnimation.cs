using UnityEngine;

public class ActionAfterAnimation : MonoBehaviour {
	
	Animation thisGO;
	public ActionOnHelper AnimationComplete;
		
    void Start()
    {
		thisGO = gameObject.GetComponent<Animation>();
    }
	 
	/// <summary>
	/// Checked every frame. The action runs once, on the first frame in which the Animation is not
	/// playing.
	/// </summary>
	void Update()
	{
		if(thisGO.animation.isPlaying)
		{
			return;
		}
		
		Debug.Log("Running action on completed animation");
		AnimationComplete.RunAction(this.gameObject, null);
		enabled = false;
	}
}
