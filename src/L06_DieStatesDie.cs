/*
 * Removes the first two listed states from chapter data, so the array needs at least two entries.
 */
using UnityEngine;

public class L06_DieStatesDie : MonoBehaviour {
	public States_t[] bastardStates;
    
    public void GoAway()
    {
        ChapterData.instance.RemoveState(bastardStates[0]);
        ChapterData.instance.RemoveState(bastardStates[1]);
    }
}
