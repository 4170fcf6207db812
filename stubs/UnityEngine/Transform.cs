// Stand-in for UnityEngine.Transform as the game calls it: local values, world values through the parents, hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Vector3 position { get => par == null ? lp : par.TransformPoint(lp); set => lp = par == null ? value : par.InverseTransformPoint(value); }
		public Quaternion rotation { get => par == null ? lr : par.rotation * lr; set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotation, so under a rotated parent with
		/// uneven scale this differs from Unity, which folds rotation into the lossy scale.
		/// </summary>
		public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		/// <summary>
		/// These three are read-only here, while Unity also lets forward, right and up be set to
		/// turn the transform.
		/// </summary>
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		// Setting the parent keeps the world position, rotation and scale, as Unity's parent property.
		public Transform parent
		{
			get => par;
			set
			{
				if (value == null) value = null;
				if (ReferenceEquals(value, par)) return;
				for (var t = value; t != null; t = t.par) if (t == this) return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				par?.children.Remove(this);
				par = value;
				if (value == null) { lp = wp; lr = wr; ls = ws; return; }
				value.children.Add(this);
				lp = value.InverseTransformPoint(wp);
				lr = Quaternion.Inverse(value.rotation) * wr;
				ls = Div(ws, value.lossyScale);
				// Put under a prefab asset, the object becomes part of that asset.
				if (!value.go.inScene && go.inScene) Engine.MakeAsset(go);
			}
		}
		internal void Detach() { par?.children.Remove(this); par = null; }
		internal void Attach(Transform p) { par = p; p.children.Add(this); }

		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount => children.Count;
		public int GetChildCount() => children.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException, while Unity throws
		/// a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		// A child by name, or by path "a/b" below this transform; inactive ones too.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
				if ((t = next) == null) return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return par == null ? v : par.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 p) { if (par != null) p = par.InverseTransformPoint(p); return Div(Quaternion.Inverse(lr) * (p - lp), ls); }
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		// Around a world point and axis, angle in degrees.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		// The old two-argument form: around a world axis through the object's own position, angle in radians.
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
	}
}
