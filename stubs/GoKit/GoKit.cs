// Stand-in for GoKit (early API: Go, Tween, TweenConfig, GoSpline, EaseType): tweens advanced by a hidden runner each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EaseType { Linear }

// The runner: one hidden, DontDestroyOnLoad object made on first use and remade when it has been destroyed.
public class Go : MonoBehaviour
{
	static readonly List<Tween> tweens = new List<Tween>();
	static Go runner;

	static Go()
	{
		Engine.OnReset += () =>
		{
			foreach (var t in tweens) t.done = true;
			tweens.Clear();
			runner = null;
		};
	}

	public static Tween to(object target, float duration, TweenConfig config)
	{
		if (runner == null)
		{
			var go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<Go>();
		}
		var t = new Tween(target, duration, config);
		tweens.Add(t);
		return t;
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach (var t in tweens) if (ReferenceEquals(t.target, target)) t.done = true;
		tweens.RemoveAll(t => t.done);
	}

	// A tween first advances in the frame after Go.to, by Time.deltaTime each frame.
	void Update()
	{
		if (this != runner) return;
		float dt = Time.deltaTime;
		foreach (var t in tweens.ToArray())
			if (!t.done && t.bornFrame != Time.frameCount) t.Advance(dt);
		tweens.RemoveAll(t => t.done);
	}
}

public class Tween
{
	internal readonly object target;
	internal readonly int bornFrame;
	internal bool done;
	readonly float duration;
	readonly TweenConfig cfg;
	bool started;
	float elapsed;
	Transform tr;
	Material mat;
	Vector3 pos0, scale0;
	Color color0;

	internal Tween(object target, float duration, TweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		cfg = config ?? new TweenConfig();
		bornFrame = Time.frameCount;
	}

	// Ends when the tween completes, is killed, or its target is destroyed.
	public IEnumerator waitForCompletion()
	{
		while (!done) yield return null;
	}

	static bool Dead(object o) { return o == null || (o is UnityEngine.Object u && u == null); }

	// Start values are read on the first advance.
	void Begin()
	{
		started = true;
		if (target is Transform t) tr = t;
		else if (target is GameObject g) tr = g.transform;
		mat = target as Material;
		if (mat == null && tr != null && cfg.hasColor)
		{
			Renderer r = tr.GetComponent<Renderer>();
			if (r != null) mat = r.material;
		}
		if (tr != null) { pos0 = tr.position; scale0 = tr.localScale; }
		if (mat != null) color0 = mat.color;
	}

	internal void Advance(float dt)
	{
		if (Dead(target)) { done = true; return; }
		if (!started) Begin();
		elapsed += dt;
		float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
		if (p >= 0.99999f) p = 1f;
		if (tr != null)
		{
			if (cfg.path != null) tr.position = cfg.path.getPointOnPath(p) + (cfg.pathRelative ? pos0 : Vector3.zero);
			else if (cfg.hasPosition) tr.position = Vector3.Lerp(pos0, cfg.positionRelative ? pos0 + cfg.positionEnd : cfg.positionEnd, p);
			if (cfg.hasScale) tr.localScale = Vector3.Lerp(scale0, cfg.scaleRelative ? scale0 + cfg.scaleEnd : cfg.scaleEnd, p);
		}
		if (cfg.hasColor && mat != null)
		{
			Color c = cfg.colorEnd;
			mat.color = new Color(color0.r + (c.r - color0.r) * p, color0.g + (c.g - color0.g) * p, color0.b + (c.b - color0.b) * p, color0.a + (c.a - color0.a) * p);
		}
		if (p >= 1f) done = true;
	}
}

public class TweenConfig
{
	internal bool hasPosition, positionRelative, hasScale, scaleRelative, hasColor, pathRelative;
	internal Vector3 positionEnd, scaleEnd;
	internal Color colorEnd;
	internal GoSpline path;
	internal EaseType easeType = EaseType.Linear;

	// World position of a Transform target.
	public TweenConfig position(Vector3 end, bool isRelative = false) { hasPosition = true; positionEnd = end; positionRelative = isRelative; return this; }
	public TweenConfig scale(Vector3 end, bool isRelative = false) { hasScale = true; scaleEnd = end; scaleRelative = isRelative; return this; }
	// Color of a Material target, or of the renderer's material of a Transform/GameObject target.
	public TweenConfig materialColor(Color end) { hasColor = true; colorEnd = end; return this; }
	public TweenConfig positionPath(GoSpline spline, bool isRelative = false) { path = spline; pathRelative = isRelative; return this; }
	public TweenConfig setEaseType(EaseType ease) { easeType = ease; return this; }
}

// Path through nodes, walked at constant speed: 2 nodes a line, 3 a quadratic curve (middle node pulls),
// 4 or more a Catmull-Rom curve from the second node to the last but one (the end nodes only shape it);
// useStraightLines joins every node with lines.
public class GoSpline
{
	readonly List<Vector3> samples = new List<Vector3>();
	readonly List<float> lengths = new List<float>();

	public GoSpline(List<Vector3> nodes, bool useStraightLines = false) : this(nodes.ToArray(), useStraightLines) { }

	public GoSpline(Vector3[] nodes, bool useStraightLines = false)
	{
		const int steps = 20;
		int n = nodes.Length;
		if (n == 0) Add(Vector3.zero);
		else if (n == 1 || n == 2 || useStraightLines) foreach (var v in nodes) Add(v);
		else if (n == 3)
			for (int i = 0; i <= steps * 2; i++)
			{
				float u = i / (steps * 2f), w = 1f - u;
				Add(nodes[0] * (w * w) + nodes[1] * (2f * w * u) + nodes[2] * (u * u));
			}
		else
			for (int s = 1; s < n - 2; s++)
				for (int i = (s == 1 ? 0 : 1); i <= steps; i++)
				{
					float u = i / (float)steps, u2 = u * u, u3 = u2 * u;
					Vector3 p0 = nodes[s - 1], p1 = nodes[s], p2 = nodes[s + 1], p3 = nodes[s + 2];
					Add((p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2 + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f);
				}
	}

	void Add(Vector3 v)
	{
		lengths.Add(samples.Count == 0 ? 0f : lengths[lengths.Count - 1] + Vector3.Distance(samples[samples.Count - 1], v));
		samples.Add(v);
	}

	// Point at fraction t (0..1) of the path's length.
	public Vector3 getPointOnPath(float t)
	{
		float total = lengths[lengths.Count - 1];
		if (t <= 0f || total <= 0f) return samples[0];
		if (t >= 1f) return samples[samples.Count - 1];
		float d = t * total;
		int i = lengths.BinarySearch(d);
		if (i >= 0) return samples[i];
		i = ~i;
		float seg = lengths[i] - lengths[i - 1];
		return Vector3.Lerp(samples[i - 1], samples[i], seg <= 0f ? 0f : (d - lengths[i - 1]) / seg);
	}
}
