/*
 * Decides whether a hint for one scene item may be offered, and shows its text. Start takes the
 * scene item from a ScreenToInventory or HotSpot on the same object, and IsHintActive combines the
 * inspector conditions, each of which can only veto the hint.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
	public ConditionHelper ActiveWhen;
	public Mover WhenMoved;
	public Mover DisabledWhenMoved;
	public bool bIsMoved;
	public bool Disabled;

	public ShowHide ShownOnce;
	public ShowHide EnabledWhenShownOnce;
	public ShowHide[] EnabledWhenShowing;
	public ShowHide[] EnabledWhenHidden;
	public ShowHide[] DisabledWhenShowing;
	public ShowHide[] DisabledWhenHidden;
	public ShowHide[] DisableWhenANYShowing;
	public Scene_Items_t SceneItem;
	public Scene_Items_t scene_item { get { return SceneItem; } }
	public GlobalStrings_t GlobalString;
	public StringAction_t StringAction = StringAction_t.hint;

	private bool AllVisible(ShowHide[] list)
	{
		foreach (ShowHide item in list)
		{
			if (!item.Visible)
				return false;
		}

		return true;
	}

	private bool AllHidden(ShowHide[] list)
	{
		foreach (ShowHide item in list)
		{
			if(item.Visible)
				return false;
		}

		return true;
	}

	void Start()
	{
		ScreenToInventory s = GetComponent<ScreenToInventory>();
		HotSpot t = GetComponent<HotSpot>();
		if (s != null)
		{
			SceneItem = s.SceneItem;
		}
		// This runs after the ScreenToInventory check, so when both components exist the HotSpot's
		// item wins.
		if (t != null)
		{
			SceneItem = t.scene_item;
		}
	}

	/// <summary>
	/// Checks run in order and the first failing one returns false; a null reference or an empty
	/// array skips its check. For example, with EnabledWhenShowing set to two pages and one of them
	/// hidden, the hint is off.
	/// </summary>
	public		bool		IsHintActive()
	{
		if (Disabled)
			return false;

		//check Active when
		Precondition missingPrecondition = null;
		if (ActiveWhen != null && !ActiveWhen.CheckConditions(ref missingPrecondition))
		{
			return false;
		}

		//check the mover status
		if (WhenMoved != null)
		{
			// The hint is live only while the mover's moved flag equals bIsMoved, so bIsMoved
			// false means the hint applies before the move.
			if (WhenMoved.bMoved != bIsMoved)
			{
				return false;
			}
		}

		if (DisabledWhenMoved != null)
		{
			if (DisabledWhenMoved.bMoved)
			{
				return false;
			}
		}

		if (ShownOnce != null && ShownOnce.ShownOnce)
		{
			return false;
		}

		if (EnabledWhenShownOnce != null && !EnabledWhenShownOnce.ShownOnce)
		{
			return false;
		}

		if (EnabledWhenShowing != null && EnabledWhenShowing.Length > 0
			&& !AllVisible(EnabledWhenShowing))
		{
			return false;
		}

		if (DisabledWhenShowing != null && DisabledWhenShowing.Length > 0
			&& AllVisible(DisabledWhenShowing))
		{
			return false;
		}

		if (EnabledWhenHidden != null && EnabledWhenHidden.Length > 0
			&& !AllHidden(EnabledWhenHidden))
		{
			return false;
		}

		// Here all listed objects must be hidden to veto, while the loop below vetoes if any
		// single one is visible.
		if (DisabledWhenHidden != null && DisabledWhenHidden.Length > 0
			&& AllHidden(DisabledWhenHidden))
		{
			return false;
		}

		if (DisableWhenANYShowing != null)
		{
			foreach (ShowHide item in DisableWhenANYShowing)
			{
				if (item.Visible)
					return false;
			}
		}

		return true;
	}

	public		void		ShowHintText()
	{
		Debug.Log("Show Hint Text " + gameObject.name);
		// Any GlobalString other than NONE skips showing the text.
		if (GlobalString != GlobalStrings_t.NONE)
			return;
		ChapterData.instance.ShowString(null, SceneItem, StringAction, Inventory_Items_t.NONE);
	}
}
