using UnityEngine;
using System;

public class InvMenuButton : TexturedButton
{

    private GameObject IngameMenu;
    private GameObject RateFocus;

    void Start()
    {
        IngameMenu = GameObject.Find("InGameMenu");
    }

    public override void OnInput(POINTER_INFO ptr)
    {
        if ((ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS))
        {

            // Looked up on every input because the rate prompt may not exist at Start; when
            // absent, only the menu is shown.
            RateFocus = GameObject.Find("FOCUS_CTRL_RATE");
            if (RateFocus != null)
                RateFocus.GetComponent<ShowHide>().Hide(false, true);

            // Comic levels open the menu at their position, as the escape key does.
            if (SceneController.instance.currentLevel.Contains("_Comic"))
                IngameMenu.GetComponent<ShowHide>().ShowPos = new Vector3(-6000f, 0, -450f);

            IngameMenu.GetComponent<ShowHide>().Show(true, true);
        }
    }

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so the rate prompt is hidden and
        // the menu shown once per press.
        if (Input.GetKeyDown("escape"))
        {
            RateFocus = GameObject.Find("FOCUS_CTRL_RATE");
            if (RateFocus != null)
                RateFocus.GetComponent<ShowHide>().Hide(false, true);

            //UPDATED SO THE MENU works on Final position in Comics
            if (SceneController.instance.currentLevel.Contains("_Comic"))
            {
                Debug.Log("changing the position");
                // Set before Show so comic levels open the menu at this position.
                IngameMenu.GetComponent<ShowHide>().ShowPos = new Vector3(-6000f, 0, -450f);
            }
            IngameMenu.GetComponent<ShowHide>().Show(true, true);
        }
    }
}
