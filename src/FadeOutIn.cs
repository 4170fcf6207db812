using UnityEngine;

/// <summary>
/// Pulses one object's renderer: alpha goes from its start value down to minAlpha over outTime and
/// back over inTime, again and again while looping. With the loop off, Update returns true at the
/// end of the current pulse.
/// </summary>
public class FadeOutIn
{
	private GameObject m_obj;
	private float m_outTime;
	private float m_inTime;
	private float m_minAlpha;
	private Color m_startColor;
	private float m_timeStart;
	private bool m_bLoop = true;

	public FadeOutIn(GameObject obj, float outTime, float inTime, float minAlpha)
	{
		m_obj = obj;
		m_outTime = outTime;
		m_inTime = inTime;
		m_minAlpha = minAlpha;
		m_startColor = obj.renderer.material.color;
		m_timeStart = Time.time;
	}

	public void SetLoop(bool bLoop)
	{
		m_bLoop = bLoop;
	}

	public bool Update()
	{
		float cycle = m_outTime + m_inTime;
		float t = Time.time - m_timeStart;
		if (t >= cycle)
		{
			if (!m_bLoop || cycle <= 0f)
			{
				SetAlpha(m_startColor.a);
				return true;
			}
			t = Mathf.Repeat(t, cycle);
		}
		float a;
		if (t < m_outTime)
		{
			a = Mathf.Lerp(m_startColor.a, m_minAlpha, t / m_outTime);
		}
		else
		{
			a = Mathf.Lerp(m_minAlpha, m_startColor.a, (t - m_outTime) / m_inTime);
		}
		SetAlpha(a);
		return false;
	}

	/// <summary>
	/// Stops the pulse and puts the start colour back.
	/// </summary>
	public void KillFade()
	{
		m_bLoop = false;
		if (m_obj != null)
		{
			m_obj.renderer.material.color = m_startColor;
		}
	}

	void SetAlpha(float a)
	{
		if (m_obj != null)
		{
			Color c = m_startColor;
			c.a = a;
			m_obj.renderer.material.color = c;
		}
	}
}
