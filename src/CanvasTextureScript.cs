using UnityEngine;
using System.Collections;

/// <summary>
/// The red guide letter of a signature stroke. FallingBack drops it FallDistance units while it
/// fades out over FallTime, then puts it back where and as it was for the next try.
/// </summary>
public class CanvasTextureScript : MonoBehaviour
{
	public float FallDistance = 20f;
	public float FallTime = 0.5f;

	private Vector3 m_startPos;
	private Color m_startColor;

	void Awake()
	{
		m_startPos = transform.localPosition;
		m_startColor = renderer.material.color;
	}

	public void FallingBack()
	{
		StopCoroutine("Fall");
		StartCoroutine("Fall");
	}

	IEnumerator Fall()
	{
		for (float t = 0f; t < FallTime; t += Time.deltaTime)
		{
			float f = t / FallTime;
			transform.localPosition = m_startPos + Vector3.down * (FallDistance * f);
			Color c = m_startColor;
			c.a = Mathf.Lerp(m_startColor.a, 0f, f);
			renderer.material.color = c;
			yield return null;
		}
		transform.localPosition = m_startPos;
		renderer.material.color = m_startColor;
	}
}
