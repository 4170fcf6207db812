using UnityEngine;

public class ActionExists : MonoBehaviour {
	
	// Do I have this state?
	public States_t State;
	
	// Do this action if I have the state 
	public ActionOnHelper StateExists;
	
    /// <summary>
    /// Checked only once at Start. A state added later does not trigger the action.
    /// </summary>
    void Start()
    {
		if(ChapterData.instance.HasState(State))
		{			
			Debug.Log("We have the state");
			StateExists.RunAction(this.gameObject, null);
		}
    }
}
