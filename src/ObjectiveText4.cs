/*
 * Handles the fourth objective line: StartupText4 is written at start unless the chapter holds
 * SkipStartupText4, and the methods set it to objectiveText4 or clear it.
 */
using UnityEngine;

public class ObjectiveText4 : MonoBehaviour {
    public string StartupText4;
    public States_t SkipStartupText4;
    public string objectiveText4;

    void Start()
    {
        if (! ChapterData.instance.HasState(SkipStartupText4))
	    {
            InventoryController.instance.ObjectiveText4.Text = StartupText4;
	    }
    }

    public void ChangeObjective4()
    {
        InventoryController.instance.ObjectiveText4.Text = objectiveText4;
    }
    public void RemoveObjective4()
    {
        InventoryController.instance.ObjectiveText4.Text = string.Empty;
    }
}
