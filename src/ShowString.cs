/*
 * Pairs a scene item with a string action, forwarded to ChapterData's ShowString.
 */
using System;
using UnityEngine;
[Serializable]
public class ShowString
{
    public Scene_Items_t scene_item;
    public StringAction_t StringAction;

    public void Show(DialogBox theBox, Inventory_Items_t InvItem)
    {
        ChapterData.instance.ShowString(theBox, scene_item, StringAction, InvItem);
    }
}
