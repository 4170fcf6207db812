using UnityEngine;

/// <summary>
/// Fades one renderer's material colour between a start colour (shown) and an end colour
/// (usually transparent). A fade runs from the current colour; a zero-second fade jumps there.
/// </summary>
public class FadeHelper
{
	private Renderer m_rend;
	private Color m_start;
	private Color m_end;
	private Color m_from;
	private Color m_to;
	private float m_timeStart;
	private float m_duration;
	private bool m_bFading = false;

	public FadeHelper(Renderer rend, Color start, Color end)
	{
		m_rend = rend;
		m_start = start;
		m_end = end;
	}

	public void StartFade(float seconds, bool toStart)
	{
		m_from = m_rend.material.color;
		m_to = toStart ? m_start : m_end;
		m_timeStart = Time.time;
		m_duration = seconds;
		m_bFading = seconds > 0f;
		if (!m_bFading)
		{
			m_rend.material.color = m_to;
		}
	}

	public bool IsFading()
	{
		return m_bFading;
	}

	public void Update()
	{
		if (!m_bFading)
		{
			return;
		}
		float t = Mathf.Clamp((Time.time - m_timeStart) / m_duration, 0f, 1f);
		m_rend.material.color = new Color(Mathf.Lerp(m_from.r, m_to.r, t), Mathf.Lerp(m_from.g, m_to.g, t),
			Mathf.Lerp(m_from.b, m_to.b, t), Mathf.Lerp(m_from.a, m_to.a, t));
		if (t >= 1f)
		{
			m_bFading = false;
		}
	}

	/// <summary>
	/// Stops any fade and sets the start (show) or end (hide) colour at once.
	/// </summary>
	public void ForceShowHide(bool show)
	{
		m_bFading = false;
		m_rend.material.color = show ? m_start : m_end;
	}
}
