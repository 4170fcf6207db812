// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and the coroutine yield types the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enableSent;
		internal virtual bool IsOn => true;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;

		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public Camera camera => go.camera;
		public AudioSource audio => go.audio;
		public Animation animation => go.animation;
		public ParticleSystem particleSystem => go.particleSystem;
		public ParticleEmitter particleEmitter => go.particleEmitter;

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		internal override bool IsOn => on;
		public bool enabled { get => on; set { if (on == value) return; on = value; Engine.EnabledChanged(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.Pick(GetType(), methodName, value, out _);
			var e = m == null ? null : Engine.Invoke(this, m, m.GetParameters().Length == 0 ? null : new[] { value }, false) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, e, methodName);
		}
		// Only coroutines started by this name (the string overload), as Unity.
		public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == (object)this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress stays 0 until the load finishes and then jumps to 1 in this stub, unlike Unity,
		/// which reports partial values while an asynchronous load runs.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
	}

	// A running coroutine: a stack of enumerators (nested IEnumerators run inside) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal object wait;
		internal double until;
		internal int frame;
	}
}
