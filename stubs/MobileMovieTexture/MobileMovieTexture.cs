// Stand-in for the MobileMovieTexture video plugin: "plays" for Duration seconds on the engine's frames, then raises onFinished; draws nothing.
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
	public delegate void FinishedHandler(MobileMovieTexture sender);
	public event FinishedHandler onFinished;

	public float Duration = 1f;
	public int PlayCount;
	float elapsed;
	bool playing;

	public bool isPlaying { get { return playing; } }
	public float PlayPosition { get { return elapsed; } }

	public void Play() { playing = true; elapsed = 0f; PlayCount++; }
	public void Stop() { playing = false; }

	void Update()
	{
		if (!playing) return;
		elapsed += Time.deltaTime;
		if (elapsed < Duration) return;
		playing = false;
		if (onFinished != null) onFinished(this);
	}
}
