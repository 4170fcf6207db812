/*
 * List item that treats a mostly vertical drag as its click: on a DRAG event ActionOnClick runs
 * when the vertical delta is larger, a tie or horizontal drag goes to the base list, and other
 * events are not forwarded.
 */
using UnityEngine;

public class MenuButton : UIListItem
{
    public ActionOnHelper ActionOnClick;

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            // if the scroll wasn't horizontal, then run the action
            if (Mathf.Abs(ptr.inputDelta.y) > Mathf.Abs(ptr.inputDelta.x))
            {
                ActionOnClick.RunAction(this.gameObject, null);
            }
            else
            {
                base.OnInput(ref ptr);
            }
        }
    }
}
