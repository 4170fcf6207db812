using System;
using UnityEngine;

/// <summary>
/// A set of preconditions, all of which must hold: a state that must be present and/or an item
/// that must be held (at least InventoryCount of it). NONE in either half means that half is not
/// checked, so an empty set always holds.
/// </summary>
[Serializable]
public class ConditionHelper
{
	public Precondition[] Preconditions = new Precondition[0];

	/// <summary>
	/// True when every precondition holds. Otherwise failed is set to the first failing one that
	/// has a string to show; a failure with no string leaves failed untouched, so the caller fails
	/// silently.
	/// </summary>
	public bool CheckConditions(ref Precondition failed)
	{
		bool bMet = true;
		bool bReported = false;
		foreach (Precondition pre in Preconditions)
		{
			if (!Holds(pre))
			{
				bMet = false;
				if (!bReported && FailedAction(pre) != StringAction_t.NONE)
				{
					failed = pre;
					bReported = true;
				}
			}
		}
		return bMet;
	}

	public bool CaresAbout(States_t state)
	{
		foreach (Precondition pre in Preconditions)
		{
			if (pre.State != null && pre.State.State != States_t.NONE && pre.State.State == state)
			{
				return true;
			}
		}
		return false;
	}

	public bool CaresAbout(Inventory_Items_t item)
	{
		foreach (Precondition pre in Preconditions)
		{
			if (pre.Inventory != null && pre.Inventory.Inventory != Inventory_Items_t.NONE && pre.Inventory.Inventory == item)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The count the first precondition naming the item asks for; 0 when none names it.
	/// </summary>
	public int CountInventory(Inventory_Items_t item)
	{
		foreach (Precondition pre in Preconditions)
		{
			if (pre.Inventory != null && pre.Inventory.Inventory == item)
			{
				return pre.Inventory.InventoryCount;
			}
		}
		return 0;
	}

	/// <summary>
	/// Shows the string of the failing half of pre (inventory before state) for item; false when
	/// pre holds now or its failing half has no string action.
	/// </summary>
	public bool ShowString(DialogBox box, Precondition pre, Scene_Items_t item, Inventory_Items_t inv)
	{
		StringAction_t action = FailedAction(pre);
		if (action == StringAction_t.NONE)
		{
			return false;
		}
		ChapterData.instance.ShowString(box, item, action, inv);
		return true;
	}

	bool Holds(Precondition pre)
	{
		return HasInventory(pre.Inventory) && HasState(pre.State);
	}

	StringAction_t FailedAction(Precondition pre)
	{
		if (!HasInventory(pre.Inventory) && pre.Inventory.StringAction != StringAction_t.NONE)
		{
			return pre.Inventory.StringAction;
		}
		if (!HasState(pre.State))
		{
			return pre.State.StringAction;
		}
		return StringAction_t.NONE;
	}

	static bool HasState(StatePrecondition sp)
	{
		if (sp == null || sp.State == States_t.NONE)
		{
			return true;
		}
		return ChapterData.instance.HasState(sp.State);
	}

	// A count of 0 (a fresh Inspector array entry) means one, as in HotSpotInvDrop.
	static bool HasInventory(InventoryPrecondition ip)
	{
		if (ip == null || ip.Inventory == Inventory_Items_t.NONE)
		{
			return true;
		}
		int needed = Mathf.Max(ip.InventoryCount, 1);
		return InventoryController.instance.GetInventoryItemCount(ip.Inventory) >= needed;
	}
}
