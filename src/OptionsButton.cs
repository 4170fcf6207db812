/*
 * Closes the options panel on a tap: it restores normal time, re-enables camera controls except in
 * the L02_Glass_Case_Puzzle level, then hides the panel with fade and actions.
 */
using UnityEngine;

public class OptionsButton : HotSpot {
    public ShowHide thePanel;

    public override void OnInput(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Time.timeScale = 1;
            if(SceneController.instance.currentLevel != "L02_Glass_Case_Puzzle")
            {
                SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = false;
            }
            thePanel.Hide(true, true);
        }
    }
}
