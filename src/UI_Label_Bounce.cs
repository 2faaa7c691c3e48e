/*
 * Pulses the object's scale whenever its label text changes. Update compares the text with the
 * last seen text, and a change restarts a 0.3 s countdown that drives a sine bump around the scale
 * captured at Start.
 */
using UnityEngine;

public class UI_Label_Bounce : MonoBehaviour
{
	UILabel m_label;

	float m_left_bounce_time;

	string m_last_text = string.Empty;

	public float m_scale = 1.2f;
	float m_duration = 0.3f;

	Vector3 m_base_scale = Vector3.one;

	void Start()
	{
		m_base_scale = transform.localScale;
		m_label = gameObject.GetComponent<UILabel>();

		// Seeding the last text here keeps the initial text from triggering a bounce.
		if (null != m_label)
			m_last_text = m_label.text;
	}

	void Update()
	{
		if (null != m_label &&
		    m_last_text != m_label.text)
		{
			m_last_text = m_label.text;
			m_left_bounce_time = m_duration;
		}

		if (m_left_bounce_time > 0)
		{
			m_left_bounce_time = Mathf.Max(0, m_left_bounce_time - Time.deltaTime);

			float ratio = Mathf.Clamp01(m_left_bounce_time / m_duration);

			// ratio falls from 1 to 0 and the sine peaks at 0.5. With m_scale 1.2 the object
			// reaches 1.2× base at 0.15 s and is back to base at 0.
			float scale = 1 + (Mathf.Sin(ratio * Mathf.PI) * (m_scale - 1));
			transform.localScale = m_base_scale * scale;
		}
	}
}
