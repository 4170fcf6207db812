// Stand-in for iTween (tweening plugin): each tween is an iTween component on its object, advanced in Update by Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Scale, Rotate, Fade, Shake, Punch }

	/// <summary>
	/// Shake offsets come from this fixed-seed generator, which is reseeded on engine reset, so
	/// runs repeat, while iTween draws them from UnityEngine.Random.
	/// </summary>
	static System.Random rng = new System.Random(1);
	static iTween() { Engine.OnReset += () => rng = new System.Random(1); }

	Kind kind;
	Dictionary<string, object> args;
	bool configured, started, stopped, relative, local;
	float time = 1f, delay, elapsed, speed = -1f;
	int loop, bornFrame;
	string ease = "easeoutexpo";
	Vector3 from, to, amount;
	Vector3[] pts;
	List<Material> mats;
	List<float> alphas;
	float alpha;

	// ---- API called by the game ----
	public static Hashtable Hash(params object[] a)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < a.Length; i += 2) h[a[i]] = a[i + 1];
		return h;
	}
	public static void MoveTo(GameObject target, Hashtable h) { Launch(target, Kind.Move, h, false); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, Hash("position", position, "time", time), false); }
	public static void MoveAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Move, Hash("amount", amount, "time", time), true); }
	public static void ScaleTo(GameObject target, Hashtable h) { Launch(target, Kind.Scale, h, false); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time), false); }
	public static void ScaleBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Scale, Hash("amount", amount, "time", time), true); }
	public static void RotateTo(GameObject target, Hashtable h) { Launch(target, Kind.Rotate, h, false); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, Kind.Fade, Hash("alpha", alpha, "time", time), false); }
	public static void ShakePosition(GameObject target, Hashtable h) { Launch(target, Kind.Shake, h, false); }
	public static void PunchPosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, Hash("amount", amount, "time", time), false); }

	// Stops every tween on target (not its children); a stopped shake/punch puts the object back where it started.
	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) t.TweenKill();
	}

	// Called each frame: one damped step (Time.deltaTime / time of the way) toward the target rotation.
	public static void RotateUpdate(GameObject target, Vector3 rotation, float time)
	{
		Transform tr = target.transform;
		Vector3 e = tr.eulerAngles;
		float k = StepOf(time);
		tr.eulerAngles = new Vector3(e.x + Wrap(rotation.x - e.x) * k, e.y + Wrap(rotation.y - e.y) * k, e.z + Wrap(rotation.z - e.z) * k);
	}

	// Called each frame: one damped step toward the alpha, on the renderers of target and its children.
	public static void FadeUpdate(GameObject target, float alpha, float time)
	{
		float k = StepOf(time);
		foreach (var m in Materials(target.transform))
		{
			Color c = m.color;
			c.a += (alpha - c.a) * k;
			m.color = c;
		}
	}

	// ---- internals ----
	static void Launch(GameObject go, Kind kind, IDictionary h, bool relative)
	{
		if (go == null) throw new NullReferenceException("iTween: the target GameObject is null");
		var a = new Dictionary<string, object>();
		// Only time, delay, speed, easetype, looptype, islocal, path, the value keys (position,
		// amount, scale, rotation, alpha, x, y, z) and the oncomplete keys are ever read, while
		// iTween also acts on keys such as onstart, onupdate, ignoretimescale, orienttopath and
		// looktarget.
		foreach (DictionaryEntry e in h) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		var t = go.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.relative = relative;
		t.configured = true;
		t.bornFrame = Time.frameCount;
		if (a.ContainsKey("time")) t.time = F(a["time"]);
		if (a.ContainsKey("delay")) t.delay = F(a["delay"]);
		if (a.ContainsKey("speed")) t.speed = F(a["speed"]);
		if (a.ContainsKey("easetype")) t.ease = a["easetype"].ToString().ToLowerInvariant();
		if (a.ContainsKey("looptype"))
		{
			string l = a["looptype"].ToString().ToLowerInvariant();
			t.loop = l == "loop" ? 1 : l == "pingpong" ? 2 : 0;
		}
		t.local = a.ContainsKey("islocal") && (bool)a["islocal"];
	}

	static float F(object o) { return Convert.ToSingle(o); }
	static float StepOf(float time) { return time <= 0f ? 1f : Math.Min(1f, Time.deltaTime / time); }
	static float Wrap(float d) { d %= 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }

	static List<Material> Materials(Transform t)
	{
		var list = new List<Material>();
		CollectMaterials(t, list);
		return list;
	}
	static void CollectMaterials(Transform t, List<Material> list)
	{
		Renderer r = t.GetComponent<Renderer>();
		if (r != null && r.material != null) list.Add(r.material);
		for (int i = 0; i < t.childCount; i++) CollectMaterials(t.GetChild(i), list);
	}

	Vector3 Pos
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	Vector3 TweenAxes(Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = F(args["x"]);
		if (args.ContainsKey("y")) v.y = F(args["y"]);
		if (args.ContainsKey("z")) v.z = F(args["z"]);
		return v;
	}

	// Start values are read here: in Start (the next frame's start), or when the delay has run out. Older running tweens of the same kind on the object stop.
	void TweenBegin()
	{
		started = true;
		foreach (var o in gameObject.GetComponents<iTween>())
			if (o != this && o.started && !o.stopped && o.kind == kind) o.TweenKill();
		Transform tr = transform;
		object v;
		switch (kind)
		{
		case Kind.Move:
			if (args.TryGetValue("path", out v) && v != null)
			{
				var list = new List<Vector3>();
				if (v is Transform[] ts) { local = false; foreach (var t in ts) list.Add(t.position); }
				else list.AddRange((Vector3[])v);
				list.Insert(0, Pos);
				pts = list.ToArray();
				float len = 0f;
				for (int i = 1; i < pts.Length; i++) len += Vector3.Distance(pts[i - 1], pts[i]);
				if (speed > 0f) time = len / speed;
				break;
			}
			if (relative)
			{
				local = false;
				from = tr.position;
				Vector3 a = (Vector3)args["amount"];
				tr.Translate(a.x, a.y, a.z);
				to = tr.position;
				tr.position = from;
			}
			else
			{
				args.TryGetValue("position", out v);
				if (v is Transform pt) { local = false; to = pt.position; }
				from = Pos;
				if (v is Vector3 pv) to = pv;
				else if (!(v is Transform)) to = from;
				to = TweenAxes(to);
			}
			if (speed > 0f) time = Vector3.Distance(from, to) / speed;
			break;
		case Kind.Scale:
			from = tr.localScale;
			if (relative) { Vector3 a = (Vector3)args["amount"]; to = new Vector3(from.x * a.x, from.y * a.y, from.z * a.z); }
			else
			{
				args.TryGetValue("scale", out v);
				to = v is Transform st ? st.localScale : v is Vector3 sv ? sv : from;
				to = TweenAxes(to);
			}
			if (speed > 0f) time = Vector3.Distance(from, to) / speed;
			break;
		case Kind.Rotate:
			from = local ? tr.localEulerAngles : tr.eulerAngles;
			args.TryGetValue("rotation", out v);
			to = v is Transform rt ? rt.eulerAngles : v is Vector3 rv ? rv : from;
			to = TweenAxes(to);
			to = new Vector3(from.x + Wrap(to.x - from.x), from.y + Wrap(to.y - from.y), from.z + Wrap(to.z - from.z));
			if (speed > 0f) time = Vector3.Distance(from, to) / speed;
			break;
		case Kind.Fade:
			alpha = F(args["alpha"]);
			mats = Materials(tr);
			alphas = new List<float>();
			foreach (var m in mats) alphas.Add(m.color.a);
			break;
		case Kind.Shake:
			from = Pos;
			amount = args.TryGetValue("amount", out v) ? (Vector3)v : Vector3.zero;
			break;
		case Kind.Punch:
			local = true;
			from = Pos;
			amount = (Vector3)args["amount"];
			break;
		}
	}

	void TweenKill()
	{
		if (stopped) return;
		stopped = true;
		if (started && (kind == Kind.Shake || kind == Kind.Punch) && this) Pos = from;
		Destroy(this);
	}

	void Start() { if (configured && !stopped && !started && delay <= 0f) TweenBegin(); }

	// First advances in the frame after the call; delay runs first, then time. Looping tweens never finish.
	void Update()
	{
		if (!configured) { stopped = true; Destroy(this); return; }
		if (stopped || Time.frameCount == bornFrame) return;
		float dt = Time.deltaTime;
		if (!started)
		{
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
			TweenBegin();
		}
		elapsed += dt;
		if (loop == 0)
		{
			float p = time <= 0f ? 1f : elapsed / time;
			if (p >= 0.99999f) { TweenApply(1f); TweenFinish(); }
			else TweenApply(p);
			return;
		}
		float q = time <= 0f ? 0f : elapsed / time;
		if (loop == 1) q -= (float)Math.Floor(q);
		else { q %= 2f; if (q > 1f) q = 2f - q; }
		TweenApply(q);
	}

	void TweenApply(float p)
	{
		float e = TweenEase(p);
		Transform tr = transform;
		switch (kind)
		{
		case Kind.Move: Pos = pts != null ? TweenPathPoint(e) : Vector3.Lerp(from, to, e); break;
		case Kind.Scale: tr.localScale = Vector3.Lerp(from, to, e); break;
		case Kind.Rotate:
			if (local) tr.localEulerAngles = Vector3.Lerp(from, to, e);
			else tr.eulerAngles = Vector3.Lerp(from, to, e);
			break;
		case Kind.Fade:
			for (int i = 0; i < mats.Count; i++)
			{
				if (mats[i] == null) continue;
				Color c = mats[i].color;
				c.a = alphas[i] + (alpha - alphas[i]) * e;
				mats[i].color = c;
			}
			break;
		case Kind.Shake:
			if (p >= 1f) { Pos = from; break; }
			float s = 1f - p;
			Pos = from + new Vector3(amount.x * R() * s, amount.y * R() * s, amount.z * R() * s);
			break;
		case Kind.Punch:
			Pos = from + amount * ((float)Math.Sin(p * Math.PI * 4.0) * (1f - p));
			break;
		}
	}

	static float R() { return (float)(rng.NextDouble() * 2.0 - 1.0); }

	float TweenEase(float t)
	{
		if (kind == Kind.Shake || kind == Kind.Punch) return t;
		// Only linear, easeinoutquad and easeoutcubic are known here, and every other ease name,
		// including iTween's spring, bounce and sine eases, falls through to easeOutExpo.
		switch (ease)
		{
		case "linear": return t;
		case "easeinoutquad": return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case "easeoutcubic": { float u = 1f - t; return 1f - u * u * u; }
		default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t); // easeOutExpo, iTween's default
		}
	}

	// Catmull-Rom through every point (the first is where the object was), each segment an equal share of the time.
	Vector3 TweenPathPoint(float t)
	{
		int n = pts.Length;
		if (n == 1) return pts[0];
		int seg = Math.Min((int)(t * (n - 1)), n - 2);
		if (seg < 0) seg = 0;
		float u = t * (n - 1) - seg;
		Vector3 p1 = pts[seg], p2 = pts[seg + 1];
		Vector3 p0 = seg > 0 ? pts[seg - 1] : p1 + (p1 - p2);
		Vector3 p3 = seg + 2 < n ? pts[seg + 2] : p2 + (p2 - p1);
		float u2 = u * u, u3 = u2 * u;
		return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2 + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f;
	}

	// Sends oncomplete (default target: the tweened object) with oncompleteparams, then removes the component.
	void TweenFinish()
	{
		stopped = true;
		Destroy(this);
		object name;
		if (!args.TryGetValue("oncomplete", out name) || name == null) return;
		GameObject target = gameObject;
		object ct;
		if (args.TryGetValue("oncompletetarget", out ct))
		{
			target = ct is Component c ? c.gameObject : ct as GameObject;
			if (target == null) throw new NullReferenceException("iTween: oncompletetarget is null");
		}
		object prm;
		args.TryGetValue("oncompleteparams", out prm);
		target.SendMessage(name.ToString(), prm, SendMessageOptions.DontRequireReceiver);
	}
}
