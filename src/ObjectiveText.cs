/*
 * Sets the first objective line of the inventory display when the scene starts, choosing a
 * localized startup text, and offers calls that replace or clear that line.
 */
using UnityEngine;

public class ObjectiveText : MonoBehaviour {
    public string StartupText;
    public string GermanText;
    public string FrenchText;
    public string SpanishText;
    public string JapaneseText;
    public States_t SkipStartupText;
    public string objectiveText;

    void Start()
    {
        // The checks run in order and each can overwrite the last, so if several language checks
        // pass Japanese wins; an empty translation keeps the text already in StartupText.
        if (Utils.IsGerman() && GermanText != string.Empty)
        {
            StartupText = GermanText;
        }
        if (Utils.IsFrench() && FrenchText != string.Empty)
        {
            StartupText = FrenchText;
        }
        if (Utils.IsSpanish() && SpanishText != string.Empty)
        {
            StartupText = SpanishText;
        }
        if (Utils.IsJapanese() && JapaneseText != string.Empty)
        {
            StartupText = JapaneseText;
        }
        if (! ChapterData.instance.HasState(SkipStartupText))
        {
            InventoryController.instance.ObjectiveText.Text = StartupText;
        }
    }

    public void ChangeObjective()
    {
        InventoryController.instance.ObjectiveText.Text = objectiveText;
    }

    public void RemoveObjective()
    {
        InventoryController.instance.ObjectiveText.Text = string.Empty;
    }
}
