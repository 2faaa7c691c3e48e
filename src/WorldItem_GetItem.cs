/*
 * Shows a floating pickup label. BindInfo sets the text and colour, adds a random jitter of up to
 * 5 units on each axis, and pins the label at the screen point of a world position. Update then
 * raises it 150 units per second in screen space and pops its scale during the first 40 percent of
 * a one-second life. It fades the label over the second half (ratio 0.75 gives alpha 0.5) and
 * destroys the object when the time runs out.
 */
using UnityEngine;

public class WorldItem_GetItem : MonoBehaviour 
{
	private UILabel					m_label_text;
	private bool					m_is_init;
	private Vector3 				m_screen_position;
	private Vector3					m_offset = Vector3.zero;
	private Vector3					m_speed = Vector3.zero;
	private Vector3					screen_offset = Vector3.zero;

	private float 					m_elapsed_time;
	private float 					m_duration = 1;

	private void BindUI ()
	{
		if (m_is_init == false)
		{
			m_is_init = true;
			m_label_text = transform.FindChild( "Label").GetComponent<UILabel>();
		}
	}
	
	public void BindInfo(Vector3 world_position, string text, Color color)
	{
		BindUI();
		
		m_label_text.text = text;
		m_label_text.color = color;

		// The jitter is added to rather than reset, so repeated BindInfo calls accumulate it.
		screen_offset.x += Random.Range(-5.0f, 5.0f);
		screen_offset.y += Random.Range(-5.0f, 5.0f);

		m_speed.x = 0;
		m_speed.y = 150;
		m_speed.z = 0;

		m_screen_position = CameraController.Instance.WorldToScreen(world_position);
		transform.localPosition = m_screen_position + screen_offset;
	}

	private void Update ()
	{
		float delta = Time.deltaTime;
		m_elapsed_time += delta;

		m_offset += m_speed * delta;

		Vector3 position = m_screen_position;
		position += m_offset;
		transform.localPosition = position + screen_offset;

		// Zoom & Fade
		float ratio = Mathf.Clamp01( m_elapsed_time / m_duration);
		
		// zoom
		float scale = 1;
		
		float zoom_ratio = 0.4f;
		float zoom_max = 2.0f;
		
		if (ratio < zoom_ratio)
		{
			// Scale rises from 1 to 3 at ratio 0.2 and returns to 1 at 0.4.
			scale = 1 + Mathf.Sin(ratio / zoom_ratio * Mathf.PI)* zoom_max;
		}
		transform.localScale = Vector3.one * scale;
		
		// fade
		m_label_text.alpha = 1 - Mathf.Clamp01((ratio - 0.5f)) / 0.5f;
		
		// The object is destroyed on the frame the ratio reaches 1, when alpha has reached 0.
		if (ratio >= 1)
			Destroy(gameObject);
	}
}
