using UnityEngine;
using System.Collections;

/// <summary>
/// Shared helpers: language checks, touch state, 2D box tests on colliders and renderers, and
/// hiding an object tree with a memento to restore it.
/// </summary>
public static class Utils
{
	// The device's language; any other than these five plays in English.
	public static bool IsGerman()   { return Application.systemLanguage == SystemLanguage.German; }
	public static bool IsFrench()   { return Application.systemLanguage == SystemLanguage.French; }
	public static bool IsItalian()  { return Application.systemLanguage == SystemLanguage.Italian; }
	public static bool IsSpanish()  { return Application.systemLanguage == SystemLanguage.Spanish; }
	public static bool IsJapanese() { return Application.systemLanguage == SystemLanguage.Japanese; }

	public static bool IsTouching()
	{
		return Input.GetMouseButton(0) || Input.touchCount > 0;
	}

	/// <summary>
	/// Only the first finger (or the mouse) drives drags; other pointers are ignored.
	/// </summary>
	public static bool GoodTouch(ref POINTER_INFO ptr)
	{
		return ptr.id == 0;
	}

	/// <summary>
	/// Is pos inside the x/y box of go's enabled collider; z is ignored.
	/// </summary>
	public static bool BoxCollide(GameObject go, ref Vector3 pos)
	{
		if (go.collider == null || !go.collider.enabled)
		{
			return false;
		}
		Rect r = GetCollideBox(go);
		return pos.x >= r.xMin && pos.x <= r.xMax && pos.y >= r.yMin && pos.y <= r.yMax;
	}

	public static Rect GetCollideBox(GameObject go)
	{
		return BoundsToRect(go.collider.bounds);
	}

	/// <summary>
	/// A SpriteText's text corners, else the renderer's bounds, in world x/y.
	/// </summary>
	public static Rect GetGameObjectBox(GameObject go)
	{
		SpriteText text = go.GetComponent<SpriteText>();
		if (text != null)
		{
			Vector3 a = go.transform.TransformPoint(text.TopLeft);
			Vector3 b = go.transform.TransformPoint(text.BottomRight);
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}
		return BoundsToRect(go.renderer.bounds);
	}

	static Rect BoundsToRect(Bounds b)
	{
		return new Rect(b.center.x - b.extents.x, b.center.y - b.extents.y, b.extents.x * 2, b.extents.y * 2);
	}

	/// <summary>
	/// True when child is parent or lies anywhere below it.
	/// </summary>
	public static bool IsParent(GameObject parent, GameObject child)
	{
		for (Transform t = child.transform; t != null; t = t.parent)
		{
			if (t == parent.transform)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns off every enabled renderer and collider in the tree under root and records each one in
	/// memento, so ShowObjectsWithColliders turns back on only what was on.
	/// </summary>
	public static void HideObjectsWithColliders(GameObject root, ArrayList memento, int depth)
	{
		if (root.renderer != null && root.renderer.enabled)
		{
			root.renderer.enabled = false;
			memento.Add(root.renderer);
		}
		if (root.collider != null && root.collider.enabled)
		{
			root.collider.enabled = false;
			memento.Add(root.collider);
		}
		foreach (Transform child in root.transform)
		{
			HideObjectsWithColliders(child.gameObject, memento, depth + 1);
		}
	}

	public static void ShowObjectsWithColliders(ArrayList memento)
	{
		foreach (Component c in memento)
		{
			// Objects destroyed since the hide are skipped.
			if (c is Renderer && c != null)
			{
				((Renderer)c).enabled = true;
			}
			else if (c is Collider && c != null)
			{
				((Collider)c).enabled = true;
			}
		}
	}
}
