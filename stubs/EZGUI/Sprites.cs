// A stand-in for EZ GUI / SpriteManager 2: sprites whose texture animations run on the engine's frames.
using UnityEngine;

[System.Serializable]
public class UVAnimation
{
	public string name = "";
	public int frameCount = 1;
	public float framerate = 15f;
	// 0 plays once, n plays n extra times, -1 loops for ever (never completes).
	public int loopCycles;
}

public abstract class SpriteBase : MonoBehaviour
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	public int defaultAnim;
	public bool playAnimOnStart = true;

	AnimCompleteDelegate animComplete;
	UVAnimation cur;
	int frame, loops;
	float timer;
	bool animating;

	protected abstract UVAnimation[] Animations { get; }

	protected virtual void Start()
	{
		var a = Animations;
		if (playAnimOnStart && a != null && defaultAnim >= 0 && defaultAnim < a.Length) PlayAnim(defaultAnim);
	}

	public void PlayAnim(int index)
	{
		cur = Animations[index];
		frame = 0; loops = 0; timer = 0f;
		animating = true;
		if (cur.framerate <= 0f || cur.frameCount <= 0) Complete();
	}

	public bool IsAnimating() { return animating; }

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animComplete = del; }

	// The animation playing (or last played) and its frame; for inspection.
	public UVAnimation GetCurAnim() { return cur; }
	public int CurrentFrame { get { return frame; } }

	protected virtual void Update()
	{
		if (!animating) return;
		timer += Time.deltaTime;
		while (animating && timer >= 1f / cur.framerate)
		{
			timer -= 1f / cur.framerate;
			if (++frame < cur.frameCount) continue;
			if (cur.loopCycles < 0 || loops < cur.loopCycles) { loops++; frame = 0; }
			else { frame = cur.frameCount - 1; Complete(); }
		}
	}

	void Complete()
	{
		animating = false;
		if (animComplete != null) animComplete(this);
	}
}

public class PackedSprite : SpriteBase
{
	public UVAnimation[] textureAnimations = new UVAnimation[0];
	protected override UVAnimation[] Animations { get { return textureAnimations; } }
}
