using UnityEngine;

/// <summary>
/// Looping sprite animation: steps the renderer's main texture through frames, frameTime seconds
/// each, repeating or ping-ponging. Pause keeps the place, Stop rewinds for the next Play but keeps
/// the frame on screen, StopAndReset also shows the first frame.
/// </summary>
public class AnimScript : MonoBehaviour
{
	public Texture[] frames;
	public float frameTime = 0.1f;
	public AnimLoopType loopType = AnimLoopType.Repeat;

	private bool m_bPlaying = false;
	private float m_time = 0f;

	public bool playing
	{
		get { return m_bPlaying; }
	}

	void Update()
	{
		if (m_bPlaying)
		{
			m_time += Time.deltaTime;
			ShowFrame();
		}
	}

	public void Play()
	{
		m_bPlaying = true;
	}

	public void Pause()
	{
		m_bPlaying = false;
	}

	public void Stop()
	{
		m_bPlaying = false;
		m_time = 0f;
	}

	public void StopAndReset()
	{
		Stop();
		ShowFrame();
	}

	void ShowFrame()
	{
		if (frames == null || frames.Length == 0)
		{
			return;
		}
		int step = (int)(m_time / frameTime);
		int idx = step % frames.Length;
		if (loopType == AnimLoopType.PingPong && frames.Length > 1)
		{
			// e.g. 4 frames play 0 1 2 3 2 1 0 1 ...
			idx = (int)Mathf.PingPong(step, frames.Length - 1);
		}
		renderer.material.mainTexture = frames[idx];
	}
}
