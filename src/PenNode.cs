/*
 * Forwards this node's stepNum to the signature mini-game's UpdateNodeCount, logging the step
 * first.
 */
using UnityEngine;

public class PenNode : MonoBehaviour {
    public L06_Signature mainMiniGame;
    public int stepNum;

    public void SendUpdateNode()
    {
        Debug.Log("updating node count on puzzle step " + stepNum);
        mainMiniGame.UpdateNodeCount(stepNum);
    }
}
