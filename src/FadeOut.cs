using UnityEngine;

public delegate void FadeDoneDelegate(int arg);

/// <summary>
/// Fades one object's renderer material from its current alpha to 0 over a duration, then calls
/// onDone(onDoneArg) once. Polled: Update returns true from the frame the fade ends on.
/// </summary>
public class FadeOut
{
	private GameObject m_obj;
	private float m_timeStart;
	private float m_duration;
	// bHideWhenDone (pick-ups flying to the bar): the renderer is turned off at the end and its
	// colour put back, so the object is gone rather than left transparent. bDestroyWhenDone: the
	// object is destroyed at the end. With neither it stays on at alpha 0, for GroupFader to fade in.
	private bool m_bHideWhenDone;
	private bool m_bDestroyWhenDone;
	private FadeDoneDelegate m_onDone;
	private int m_onDoneArg;
	private Color m_startColor;
	private bool m_bDone = false;

	public FadeOut(GameObject obj, float duration, bool bHideWhenDone, bool bDestroyWhenDone, FadeDoneDelegate onDone, int onDoneArg)
	{
		m_obj = obj;
		m_timeStart = Time.time;
		m_duration = duration;
		m_bHideWhenDone = bHideWhenDone;
		m_bDestroyWhenDone = bDestroyWhenDone;
		m_onDone = onDone;
		m_onDoneArg = onDoneArg;
		m_startColor = obj.renderer.material.color;
	}

	public bool Update()
	{
		if (m_bDone)
		{
			return true;
		}
		float t = m_duration > 0f ? (Time.time - m_timeStart) / m_duration : 1f;
		t = Mathf.Clamp(t, 0f, 1f);
		// The object may have been destroyed while fading.
		if (m_obj != null)
		{
			Color c = m_startColor;
			c.a = Mathf.Lerp(m_startColor.a, 0f, t);
			m_obj.renderer.material.color = c;
		}
		if (t < 1f)
		{
			return false;
		}
		m_bDone = true;
		if (m_obj != null)
		{
			if (m_bHideWhenDone)
			{
				m_obj.renderer.enabled = false;
				m_obj.renderer.material.color = m_startColor;
			}
			if (m_bDestroyWhenDone)
			{
				Object.Destroy(m_obj);
			}
		}
		if (m_onDone != null)
		{
			m_onDone(m_onDoneArg);
		}
		return true;
	}
}
