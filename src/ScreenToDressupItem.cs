/*
 * Clickable item that hides its own ShowHide, tells the dress-up screen which item was chosen, and
 * only then shows that screen with fade and actions.
 */
using UnityEngine;

public class ScreenToDressupItem : HotSpot {
    public Dressup_Items_t ItemReference;

    public void Start()
    {
        
    }
    protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
    {
        base.gameObject.GetComponent<ShowHide>().Hide(true, true);
        ScreenToDressup.instance.ShowDressupScreen(ItemReference);
        ScreenToDressup.instance.GetComponent<ShowHide>().Show(true, true);
        
        return true;
    }
}
