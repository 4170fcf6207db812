/*
 * Makes list selection run the selected item's MenuButton action; Start registers MenuItemClicked
 * by name before base.Start, so renaming that method breaks the hookup.
 */
using UnityEngine;

public class ScrollListController : UIScrollList
{
    // Use this for initialization
    void Start()
    {
        scriptWithMethodToInvoke = this;
        methodToInvokeOnSelect = "MenuItemClicked";

        base.Start();
    }

    void MenuItemClicked()
    {
        SelectedItem.gameObject.GetComponent<MenuButton>().ActionOnClick.RunAction(this.gameObject, null);
    }
}
