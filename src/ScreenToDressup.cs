/*
 * Controls a dress-up panel whose arrays line up by index, so Items[i] pairs with
 * RightSideItem[i], DressupItem[i] and DressedStates[i]. curObj carries the chosen index from
 * ShowDressupScreen to DressUp and CloseWindow.
 */
using UnityEngine;

public class ScreenToDressup : MonoBehaviour {
    private static ScreenToDressup s_Instance = null;
    public Dressup_Items_t[] Items;
    public ShowHide[] RightSideItem;
    public ShowHide[] DressupItem;
    public ShowHide[] HideItems;
    public States_t[] DressedStates;
    public int curObj = -1;
    public HotSpot CloseButton;
    public bool bInHOGame;
    private HiddenObjectGame HOController;


    public static ScreenToDressup instance
    {
        get {
            // Found on first access with FindObjectOfType and cached; if none exists it returns
            // null, logging an error only in the editor.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ScreenToDressup)) as ScreenToDressup;
                if(s_Instance == null && Application.isEditor)
                    Debug.LogError("Could not locate a ScreenToDressup object. You have to have exactly one ScreenToDressup in the scene.");
            }

            return s_Instance;
        }
    }

    public void ShowDressupScreen(Dressup_Items_t selectedObject)
    {
        HOController = SceneController.instance.GetCurrentLevel().GetComponent<HiddenObjectGame>();
        for(int i = 0; i < Items.Length; i++)
        {
            string select = selectedObject.ToString();
            // Items are compared by their ToString names; every match is shown and curObj keeps
            // the last one, and with no match curObj keeps its previous value.
            if(Items[i].ToString() == select)
            {
                RightSideItem[i].Show(true, true);
                curObj = i;
                Debug.Log("Showing " + RightSideItem[i]);
            }
        }
    }

    public void DressUp()
    {
        // Needs an item chosen first: while curObj is still -1 the array access throws.
        DressupItem[curObj].Show(true, true);
        if (HideItems != null)
        {
            for(int i = 0; i < HideItems.Length; i++)
            {
                HideItems[i].Hide(true, true);
            }
        }
        ChapterData.instance.AddState(DressedStates[curObj]);
    }

    public void CloseWindow()
    {
        Debug.Log("The Current HOController is " + HOController);
        instance.GetComponent<ShowHide>().Hide(true, true);
        RightSideItem[curObj].Hide(true, true);
    }


}
