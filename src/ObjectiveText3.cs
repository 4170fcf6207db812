/*
 * Handles the third objective line: StartupText3 is written at start unless the chapter holds
 * SkipStartupText3, and the methods set it to objectiveText3 or clear it.
 */
using UnityEngine;

public class ObjectiveText3 : MonoBehaviour {
    public string StartupText3;
    public States_t SkipStartupText3;
    public string objectiveText3;

    void Start()
    {
        if (! ChapterData.instance.HasState(SkipStartupText3))
	    {
            InventoryController.instance.ObjectiveText3.Text = StartupText3;
	    }
    }

    public void ChangeObjective3()
    {
        InventoryController.instance.ObjectiveText3.Text = objectiveText3;
    }
    public void RemoveObjective3()
    {
        InventoryController.instance.ObjectiveText3.Text = string.Empty;
    }
}
