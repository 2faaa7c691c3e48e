/*
 * Places an HP bar over a world point and fills it to the given ratio. BindInfo looks up the Gauge
 * sprite and its BG child on first use and remembers their authored widths. On every call it
 * shrinks both widths by world z, from full width at z 0 down to 0.2 of it at z 60 or beyond.
 */
using UnityEngine;

public class WorldItem_Gauge_HP : MonoBehaviour 
{
	private UISprite 			m_sprite_gauge;
	private UISprite 			m_sprite_gauge_bg;
	private bool 				m_is_init;
	private int 				m_size_bar;
	private int 				m_size_bg;

	private void BindUI ()
	{
		if (m_is_init == false)
		{
			m_is_init = true;

			m_sprite_gauge = transform.FindChild( "Gauge").GetComponent<UISprite>();
			m_size_bar = m_sprite_gauge.width;
			m_sprite_gauge_bg = transform.FindChild( "Gauge").FindChild( "BG").GetComponent<UISprite>();
			m_size_bg = m_sprite_gauge_bg.width;
		}
	}

	public void BindInfo(Vector3 world_position, float ratio)
	{
		BindUI();
		float define_z = 60;
		// For example, z 30 gives 0.2 + 0.5 × 0.8 = 0.6 of the authored width.
		float ratio_scale = 0.2f + (1 - Mathf.Clamp01(world_position.z / define_z)) * 0.8f;

		m_sprite_gauge.width = (int)(m_size_bar * ratio_scale);
		m_sprite_gauge_bg.width = (int)(m_size_bg * ratio_scale);

		Vector3 screen_position = CameraController.Instance.WorldToScreen(world_position);
		transform.localPosition = screen_position;
		m_sprite_gauge.fillAmount = ratio;
	}
}
