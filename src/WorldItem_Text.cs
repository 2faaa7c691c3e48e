/*
 * Shows a floating text that drifts in world space. Each Update re-projects the moving world point
 * through CameraController, so the text follows camera motion. BindInfo picks a small or large
 * style: large texts last 1.25 s instead of 0.75 s, rise 1 unit per second instead of 2, take
 * m_scale 2 and one higher depth, and keep their colour, while small ones turn white. Bounce texts
 * pop in scale during the first 20 percent of their life; every text fades over the second half
 * and is destroyed at the end.
 */
using UnityEngine;

public class WorldItem_Text : MonoBehaviour 
{
	private UILabel					m_label_text;
	private bool					m_is_init;
	private bool					m_is_bounce;
	private Vector3 				m_world_position;
	private Vector3					m_offset = Vector3.zero;
	private Vector3					m_speed = Vector3.zero;
	private Vector3					screen_offset = Vector3.zero;
	
	private float 					m_elapsed_time;
	private float 					m_duration = 0.75f;
	private float 					m_scale = 1;
	
	private void BindUI ()
	{
		if (m_is_init == false)
		{
			m_is_init = true;
			m_label_text = transform.FindChild( "Label").GetComponent<UILabel>();
		}
	}
	
	public void BindInfo(Vector3 world_position, string text, bool is_bounce, bool is_large)
	{
		BindUI();
		
		m_is_bounce = is_bounce;
		m_label_text.text = text;
		m_world_position = world_position;
		
		screen_offset.x += Random.Range(-5.0f, 5.0f);
		screen_offset.y += Random.Range(-5.0f, 5.0f);
		
		// Random sideways drift of up to 1 world unit per second.
		m_speed.x = Random.Range(-1.0f, 1.0f);
		m_speed.y = is_large ? 1 : 2;
		m_speed.z = 0;
		
		m_duration = is_large ? 1.25f : 0.75f;
		m_scale = is_large ? 2.0f: 1;
		m_label_text.color = is_large ? m_label_text.color :  Color.white;
		m_label_text.depth = is_large ? m_label_text.depth + 1: m_label_text.depth;
		
		Vector3 screen_position = CameraController.Instance.WorldToScreen(world_position);
		transform.localPosition = screen_position + screen_offset;
	}
	
	private void Update ()
	{
		float delta = Time.deltaTime;
		m_elapsed_time += delta;
		
		m_offset += m_speed * delta;

		Vector3 position = m_world_position;
		position += m_offset;

		Vector3 screen_position = CameraController.Instance.WorldToScreen(position);
		transform.localPosition = screen_position + screen_offset;

		// Zoom & Fade
		float ratio = Mathf.Clamp01( m_elapsed_time / m_duration);
		
		if (m_is_bounce)
		{
			// zoom
			float scale = 1;
			
			float zoom_ratio = 0.2f;
			float zoom_max = 1.0f;
			
			if (ratio < zoom_ratio)
			{
				// Scale peaks at ratio 0.1 at twice m_scale, which is 4 for a large text. Only
				// bounce texts set localScale, so the others keep their existing scale.
				scale = 1 + Mathf.Sin(ratio / zoom_ratio * Mathf.PI)* zoom_max;
			}
			transform.localScale = Vector3.one * m_scale * scale;
		}
		
		// fade
		m_label_text.alpha = 1 - Mathf.Clamp01((ratio - 0.5f)) / 0.5f;
		
		// For example, a small text at 0.5 s has ratio 0.667 and alpha of about 0.67.
		if (ratio >= 1)
			Destroy(gameObject);
	}
}
