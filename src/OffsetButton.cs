/*
 * Hotspot button that jumps to destPos while pressed and returns to its starting local position on
 * release, on tap or once no touch remains. Only the press runs the click action.
 */
using UnityEngine;

public class OffsetButton: HotSpot
{
    Vector3 startPos;
    public Vector3 destPos;


    // Use this for initialization
    void Start()
    {
        startPos = transform.localPosition;
    }

    public override void OnInput(POINTER_INFO ptr)
    {

        // Logs only discrete events, skipping idle, move and drag events.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_CHANGE && ptr.evt != POINTER_INFO.INPUT_EVENT.MOVE
           && ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
            Debug.Log(ptr.evt);

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            ActionsOnClick.RunAction(gameObject, null);
            transform.localPosition = destPos;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE
            || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP
            || !Utils.IsTouching())
        {
            transform.localPosition = startPos;
        }


    }

}
