/*
 * Same pattern for the second objective line: at start it writes StartupText2 unless the chapter
 * already holds SkipStartupText2, and the two methods replace or clear that line.
 */
using UnityEngine;

public class ObjectiveText2 : MonoBehaviour {
    public string StartupText2;
    public States_t SkipStartupText2;
    public string objectiveText2;

    void Start()
    {
        if (! ChapterData.instance.HasState(SkipStartupText2))
        {
            InventoryController.instance.ObjectiveText2.Text = StartupText2;
        }
    }

    public void ChangeObjective2()
    {
        InventoryController.instance.ObjectiveText2.Text = objectiveText2;
    }

    public void RemoveObjective2()
    {
        InventoryController.instance.ObjectiveText2.Text = string.Empty;
    }
}
