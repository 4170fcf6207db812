using UnityEngine;

/// <summary>
/// Fades one object's renderer material from alpha 0 up to 1 over a duration, then calls
/// onDone(onDoneArg) once. Polled: Update returns true from the frame the fade ends on.
/// </summary>
public class FadeIn
{
	private GameObject m_obj;
	private float m_timeStart;
	private float m_duration;
	private FadeDoneDelegate m_onDone;
	private int m_onDoneArg;
	private bool m_bDone = false;

	public FadeIn(GameObject obj, float duration, FadeDoneDelegate onDone, int onDoneArg)
	{
		m_obj = obj;
		m_timeStart = Time.time;
		m_duration = duration;
		m_onDone = onDone;
		m_onDoneArg = onDoneArg;
		// Starts transparent at once, so the object does not flash at full alpha before the first
		// Update.
		SetAlpha(0f);
	}

	public bool Update()
	{
		if (m_bDone)
		{
			return true;
		}
		float t = m_duration > 0f ? (Time.time - m_timeStart) / m_duration : 1f;
		t = Mathf.Clamp(t, 0f, 1f);
		SetAlpha(t);
		if (t < 1f)
		{
			return false;
		}
		m_bDone = true;
		if (m_onDone != null)
		{
			m_onDone(m_onDoneArg);
		}
		return true;
	}

	void SetAlpha(float a)
	{
		// The object may have been destroyed while fading.
		if (m_obj != null)
		{
			Color c = m_obj.renderer.material.color;
			c.a = a;
			m_obj.renderer.material.color = c;
		}
	}
}
