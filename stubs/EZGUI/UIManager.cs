// A stand-in for EZ GUI: the (locally modified) UIManager that polls the pointers and dispatches them.
using System.Collections.Generic;
using UnityEngine;

public static class InputPriority
{
	// 0 = inventory bar (InventoryController), 1 = objects dragged by the finger (LockPicker, Dragger).
	public const int DRAGGER = 1;
}

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
	public LayerMask mask = -1;
	public float rayDepth = float.PositiveInfinity;
}

/// <summary>
/// Handles pointers only, with no keyboard focus: EZ GUI's own UIManager also keeps a focused
/// control (FocusObject) and sends typed text to it.
/// </summary>
public class UIManager : MonoBehaviour
{
	public delegate void PointerInfoDelegate(POINTER_INFO ptr);
	public delegate bool PointerInfoBlockingDelegate(POINTER_INFO ptr);

	static UIManager s_instance;
	public static UIManager instance
	{
		get
		{
			if (s_instance == null) s_instance = FindObjectOfType(typeof(UIManager)) as UIManager;
			return s_instance;
		}
	}

	public bool blockInput;
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	// Screen pixels a held pointer may travel from its press before it counts as a drag (no TAP then).
	public float dragThreshold = 8f;

	class PtrState { public bool down, dragging, movedOff; public Vector3 pos, origPos; public IUIObject pressed; }

	readonly Dictionary<int, PtrState> states = new Dictionary<int, PtrState>();
	readonly SortedDictionary<int, PointerInfoBlockingDelegate> preUI = new SortedDictionary<int, PointerInfoBlockingDelegate>();
	readonly SortedDictionary<int, List<PointerInfoDelegate>> postUI = new SortedDictionary<int, List<PointerInfoDelegate>>();

	void Awake() { s_instance = this; }

	public void AddCamera(Camera cam, LayerMask mask, float depth, int index)
	{
		var list = new List<EZCameraSettings>(uiCameras ?? new EZCameraSettings[0]);
		list.Insert(Mathf.Clamp(index, 0, list.Count), new EZCameraSettings { camera = cam, mask = mask, rayDepth = depth });
		uiCameras = list.ToArray();
	}

	public void RemoveCamera(int index)
	{
		if (uiCameras == null || index < 0 || index >= uiCameras.Length) return;
		var list = new List<EZCameraSettings>(uiCameras);
		list.RemoveAt(index);
		uiCameras = list.ToArray();
	}

	public void SetMouseTouchPreUIListener(int priority, PointerInfoBlockingDelegate del)
	{
		if (del == null) preUI.Remove(priority); else preUI[priority] = del;
	}

	public void AddMouseTouchPostUIListener(int priority, PointerInfoDelegate del)
	{
		List<PointerInfoDelegate> list;
		if (!postUI.TryGetValue(priority, out list)) postUI[priority] = list = new List<PointerInfoDelegate>();
		list.Add(del);
	}

	public void RemoveMouseTouchPostUIListener(int priority, PointerInfoDelegate del)
	{
		List<PointerInfoDelegate> list;
		if (postUI.TryGetValue(priority, out list)) list.Remove(del);
	}

	void Update()
	{
		if (instance != this) return;
		var seen = new HashSet<int>();
		foreach (int id in Input.PointerIds)
		{
			seen.Add(id);
			Poll(id, Input.PointerPosition(id), Input.IsPointerDown(id));
		}
		foreach (int id in new List<int>(states.Keys))
		{
			if (seen.Contains(id)) continue;
			if (states[id].down) Poll(id, states[id].pos, false);
			states.Remove(id);
		}
	}

	void Poll(int id, Vector3 pos, bool down)
	{
		PtrState s;
		pos.z = 0f;
		if (!states.TryGetValue(id, out s)) states[id] = s = new PtrState { pos = pos, origPos = pos };
		var p = new POINTER_INFO { id = id, devicePos = pos, inputDelta = pos - s.pos };
		IUIObject hit = Raycast(pos, ref p), target;
		bool press = false;
		if (down && !s.down)
		{
			p.evt = POINTER_INFO.INPUT_EVENT.PRESS;
			s.origPos = pos; s.dragging = false; s.movedOff = false;
			target = s.pressed = hit;
			press = true;
		}
		else if (down)
		{
			target = s.pressed;
			if (!s.dragging && (pos - s.origPos).magnitude > dragThreshold) s.dragging = true;
			if (target != null && hit != target && !s.movedOff) { p.evt = POINTER_INFO.INPUT_EVENT.MOVE_OFF; s.movedOff = true; }
			else
			{
				if (hit == target) s.movedOff = false;
				p.evt = s.dragging ? POINTER_INFO.INPUT_EVENT.DRAG : POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			}
		}
		else if (s.down)
		{
			target = s.pressed;
			if (target == null) p.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
			else if (hit == target) p.evt = s.dragging ? POINTER_INFO.INPUT_EVENT.RELEASE : POINTER_INFO.INPUT_EVENT.TAP;
			else p.evt = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
			s.pressed = null;
		}
		else
		{
			target = hit;
			s.origPos = pos;
			p.evt = p.inputDelta != Vector3.zero ? POINTER_INFO.INPUT_EVENT.MOVE : POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		p.origPos = s.origPos;
		s.pos = pos; s.down = down;
		if (!Dispatch(p, target) && press) s.pressed = null;
	}

	// Pre-UI listeners always run (CameraControls clears blockInput from there); then, unless one
	// consumed the event or input is blocked, the control, then the post-UI listeners.
	bool Dispatch(POINTER_INFO p, IUIObject target)
	{
		bool consumed = false;
		foreach (var kv in new List<KeyValuePair<int, PointerInfoBlockingDelegate>>(preUI))
		{
			if (Dead(kv.Value)) { preUI.Remove(kv.Key); continue; }
			try { consumed = kv.Value(p); } catch (System.Exception e) { Debug.LogException(e); }
			if (consumed) break;
		}
		if (consumed || blockInput) return false;
		if (Alive(target) && target.controlIsEnabled)
		{
			try { target.OnInput(p); } catch (System.Exception e) { Debug.LogException(e); }
		}
		var post = new List<PointerInfoDelegate>();
		foreach (var list in postUI.Values) { list.RemoveAll(Dead); post.AddRange(list); }
		foreach (var d in post)
		{
			try { d(p); } catch (System.Exception e) { Debug.LogException(e); }
		}
		return true;
	}

	static bool Dead(System.Delegate d)
	{
		var o = d.Target as UnityEngine.Object;
		return !ReferenceEquals(o, null) && o == null;
	}

	static bool Alive(IUIObject o)
	{
		var c = o as Component;
		return !ReferenceEquals(c, null) && c != null && c.gameObject.active;
	}

	IUIObject Raycast(Vector3 pos, ref POINTER_INFO p)
	{
		var cams = new List<EZCameraSettings>();
		if (uiCameras != null && uiCameras.Length > 0) cams.AddRange(uiCameras);
		else if (Camera.main != null) cams.Add(new EZCameraSettings { camera = Camera.main });
		bool first = true;
		foreach (var c in cams)
		{
			if (c == null || c.camera == null || !c.camera.enabled || !c.camera.gameObject.active) continue;
			Ray ray = c.camera.ScreenPointToRay(pos);
			if (first) { p.camera = c.camera; p.ray = ray; first = false; }
			RaycastHit[] hits = Physics.RaycastAll(ray, c.rayDepth, c.mask);
			System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			foreach (var h in hits)
			{
				if (h.collider == null) continue;
				foreach (var mb in h.collider.gameObject.GetComponents<MonoBehaviour>())
				{
					var ui = mb as IUIObject;
					if (ui != null && ui.controlIsEnabled)
					{
						p.camera = c.camera; p.ray = ray; p.hitInfo = h;
						return ui;
					}
				}
			}
		}
		return null;
	}
}
