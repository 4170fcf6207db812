using UnityEngine;

/// <summary>
/// Wraps NoHint so it can be reached by SendMessage with an int, for example through
/// ActionOnHelper's reflectTo with isInt.
/// </summary>
public class noHintCaller : MonoBehaviour {

	//allow should be = 0 to turn off no hint, = 1 to turn on
	public void ChangeNoHint(int allow){
		NoHint.instance.NoHintsAllowed(allow);
	}
}
