using UnityEngine;

/// <summary>
/// A map button named MAP_BUTTON_&lt;level&gt;; its SpriteText badge shows how many hidden objects
/// are left in that level, and is blank once none are.
/// </summary>
public class HO_MapButton : MonoBehaviour
{
	public void UpdateItemCount()
	{
		string level = name.Replace("MAP_BUTTON_", string.Empty);
		int remaining = GameSave.GetChapterInt(level + "_Remaining", 0);
		GetComponentInChildren<SpriteText>().Text = remaining > 0 ? remaining.ToString() : string.Empty;
	}
}
