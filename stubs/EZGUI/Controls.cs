// A stand-in for EZ GUI: the controls the game uses (list items, scroll list, slider, progress bar).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIControlBase : MonoBehaviour, IUIObject
{
	public bool m_controlIsEnabled = true;
	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();
	List<EZValueChangedDelegate> changedDelegates = new List<EZValueChangedDelegate>();

	public virtual bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
	public virtual bool DetargetOnDisable { get; set; }
	public virtual IUIContainer Container { get; set; }
	public virtual bool RequestContainership(IUIContainer cont) { return false; }
	public virtual bool GotFocus() { return false; }

	public void OnInput(POINTER_INFO ptr) { OnInput(ref ptr); }

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		foreach (var d in inputDelegates.ToArray()) d(ref ptr);
	}

	public void SetInputDelegate(EZInputDelegate del) { inputDelegates.Clear(); inputDelegates.Add(del); }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegates.Add(del); }
	public void RemoveInputDelegate(EZInputDelegate del) { inputDelegates.Remove(del); }
	public void SetValueChangedDelegate(EZValueChangedDelegate del) { changedDelegates.Clear(); changedDelegates.Add(del); }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changedDelegates.Add(del); }
	public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changedDelegates.Remove(del); }

	protected void ValueChanged()
	{
		foreach (var d in changedDelegates.ToArray()) d(this);
	}
}

public class UIListItem : UIControlBase
{
	UIScrollList list;

	public UIScrollList OwnerList
	{
		get
		{
			for (Transform t = transform.parent; list == null && t != null; t = t.parent) list = t.GetComponent<UIScrollList>();
			return list;
		}
		set { list = value; }
	}

	public override bool controlIsEnabled
	{
		get { return base.controlIsEnabled && (OwnerList == null || OwnerList.controlIsEnabled); }
		set { base.controlIsEnabled = value; }
	}

	// A tap selects the item in its list (DRAG would scroll the list; nothing is drawn, so it only goes to the delegates).
	public override void OnInput(ref POINTER_INFO ptr)
	{
		base.OnInput(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && OwnerList != null) OwnerList.DidSelect(this);
	}
}

public class UIScrollList : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = "";

	public UIListItem SelectedItem { get; private set; }

	protected virtual void Start()
	{
		foreach (var item in GetComponentsInChildren<UIListItem>()) item.OwnerList = this;
	}

	// The item becomes SelectedItem, then methodToInvokeOnSelect is sent to scriptWithMethodToInvoke.
	public void DidSelect(UIListItem item)
	{
		SelectedItem = item;
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvokeOnSelect))
			scriptWithMethodToInvoke.SendMessage(methodToInvokeOnSelect);
	}
}

public class UISlider : UIControlBase
{
	public float defaultValue;
	float m_value;

	public float Value
	{
		get { return m_value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_value) return;
			m_value = v;
			ValueChanged();
		}
	}

	void Awake() { m_value = Mathf.Clamp01(defaultValue); }

	// Every event of the pressing pointer (all but NO_CHANGE and a hover MOVE) sets the value from its x
	// across the slider's collider; then the delegates run.
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_CHANGE && ptr.evt != POINTER_INFO.INPUT_EVENT.MOVE && collider != null)
		{
			Bounds b = collider.bounds;
			if (b.size.x > 0f) Value = (ptr.ray.origin.x - b.min.x) / b.size.x;
		}
		base.OnInput(ref ptr);
	}
}

public class UIProgressBar : MonoBehaviour
{
	float m_value;
	public float Value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
}
