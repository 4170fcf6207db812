// Stand-in for the UnityEngine renderers, materials, colliders, audio, animation, particles and text meshes the game calls; they hold state, drawing and sounding nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	// Properties by name; "_Color" is color, "_MainTex" is mainTexture. A copy owns its own tables.
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Renderer owner;

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color GetColor(string prop) => colors.TryGetValue(prop, out Color c) ? c : Color.white;
		public void SetColor(string prop, Color c) => colors[prop] = c;
		public Texture GetTexture(string prop) => textures.TryGetValue(prop, out Texture t) ? t : null;
		public void SetTexture(string prop, Texture t) => textures[prop] = t;
		public Vector2 GetTextureOffset(string prop) => offsets.TryGetValue(prop, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureOffset(string prop, Vector2 offset) => offsets[prop] = offset;
	}

	// material/materials hand out copies owned by this renderer (made on first access, as Unity does); shared ones are the assets.
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { var m = (Material[])mats.Clone(); if (m.Length == 0) m = new Material[1]; m[0] = value; mats = m; }
		}
		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }

		public Material material
		{
			get { if (mats.Length == 0) mats = new[] { new Material { name = "Default-Diffuse", owner = this } }; Own(); return mats[0]; }
			set => sharedMaterial = value;
		}
		public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set => sharedMaterials = value; }

		void Own()
		{
			Material[] m = null;
			for (int i = 0; i < mats.Length; i++)
			{
				if (mats[i] == null || mats[i].owner == this) continue;
				m = m ?? (Material[])mats.Clone();
				m[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
			}
			if (m != null) mats = m;
		}

		// A unit box around the object, scaled and rotated with it.
		public Bounds bounds => Bounds.World(transform, Vector3.zero, Vector3.one);
	}

	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds => Bounds.World(transform, Vector3.zero, Vector3.one);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds => Bounds.World(transform, center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	// Its mesh is taken as the renderer's unit box.
	public class MeshCollider : Collider { }

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays for the clip's length in game time (Time.time); looping plays until stopped.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		float started = -1f, pausedAfter = -1f, oneShotUntil = -1f;

		public bool isPlaying => Time.time < oneShotUntil || (clip != null && started >= 0f && pausedAfter < 0f && (loop || Time.time - started < clip.length));
		public void Play() { started = Time.time - (pausedAfter >= 0f ? pausedAfter : 0f); pausedAfter = -1f; }
		public void Stop() { started = -1f; pausedAfter = -1f; oneShotUntil = -1f; }
		public void Pause() { if (started >= 0f && pausedAfter < 0f) pausedAfter = Time.time - started; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) oneShotUntil = Mathf.Max(oneShotUntil, Time.time + clip.length); }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	// Plays its clip for the clip's length in game time. With playAutomatically (default, as Unity) the clip
	// counts as started when first asked about, unless Play or Stop was called before.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		AnimationClip playing;
		float started;
		bool told;

		public bool Play() => Begin(clip);
		public bool Play(string name) => Begin(clip != null && clip.name == name ? clip : null);
		public void Stop() { told = true; playing = null; }
		public bool isPlaying { get { Auto(); return playing != null && Time.time - started < playing.length; } }
		public bool IsPlaying(string name) => isPlaying && playing.name == name;

		bool Begin(AnimationClip c)
		{
			told = true;
			if (c == null) return false;
			playing = c;
			started = Time.time;
			return true;
		}
		void Auto() { if (!told && playAutomatically && clip != null) Begin(clip); }
	}

	// Alive while emitting (duration, or until stopped when looping) and for startLifetime after; Clear drops what was emitted.
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f, duration = 5f, startLifetime = 5f;
		public bool loop = true, playOnAwake = true;
		float started = -1f, stopped = -1f;
		bool cleared;

		float EmitEnd => started < 0f ? float.NegativeInfinity : stopped >= 0f ? stopped : loop ? float.PositiveInfinity : started + duration;
		public bool isPlaying => Time.time < EmitEnd;
		public bool IsAlive() => isPlaying || (!cleared && Time.time < EmitEnd + startLifetime);
		public void Play() { if (!isPlaying) started = Time.time; stopped = -1f; cleared = false; }
		public void Stop() { if (isPlaying) stopped = Time.time; }
		public void Clear() => cleared = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
