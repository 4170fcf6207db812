using UnityEngine; 

/// <summary>
/// Holds the conditions a mini-game needs before its skip button shows.
/// </summary>
public class SkipRequiredAction : MonoBehaviour
{
    public ConditionHelper SkipAction;

    // Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
