/*
 * Shows an over-power ready indicator on a button and its charge gauge. Awake deactivates the
 * object, so it is ticked through Process from outside. Process watches
 * PLAYER.overpower_charge_ratio: reaching exactly 1 shows the ready sprite and a sliding label.
 * Dropping below 1 while visible starts a 0.3 s fade-out that deactivates the object. Once ready,
 * the state holds until OnBegin clears it and starts the over-power. While over-power is active,
 * the gauge fill and percentage label follow the charge.
 */
using UnityEngine;


public class UI_Button_Power_Ready : MonoBehaviour
{
	private UISprite m_gauge_power_on;
	private UILabel m_label_power_on;
	private GameObject m_sprite_power_ready;
	private float m_power_fading_time = 0.3f;
	private float m_elapsed_power_fading = 0;

	private float m_elapsed_time = 0;
	private bool m_is_ready = false;
	private bool m_is_fade_in = false;
	private bool m_is_fade_out = false;
	
	void Awake () 
	{
		m_gauge_power_on = transform.GetComponent<UISprite>();
		m_label_power_on = transform.FindChild("Label_Value").GetComponent<UILabel>();
		m_sprite_power_ready = transform.FindChild("Sprite_Ready").gameObject;
		m_label_onready = transform.FindChild("Label_OverPowerOnReady").GetComponent<UILabel>();
		m_label_onready.gameObject.SetActive(false);
		m_onready_pos = m_label_onready.transform.localPosition;
		// The label is parked at the hidden position (1000, 0, 0), and its layout position is kept
		// in m_onready_pos as the slide-in target.
		m_label_onready.transform.localPosition = m_onready_hide_pos;

		gameObject.SetActive(false);
	}

	public void Process(float deltaTime)
	{
		m_elapsed_time += deltaTime;

		if(gameObject.activeSelf)
		{
			ProcessScale(deltaTime);
		}

		if(m_is_ready == false && PLAYER.IsActive_OverPower == false)
		{
			m_is_ready = (PLAYER.overpower_charge_ratio == 1);
			if(m_is_ready == true)
			{
				OnReady();
			}
			else
			{
				if(gameObject.activeSelf == true && m_is_fade_out == false)
				{
					OnEnd();
				}
			}
		}

		if(m_is_fade_in)
		{
			m_elapsed_power_fading += deltaTime;
			float alpha = Mathf.Clamp01(m_elapsed_power_fading / m_power_fading_time);
			alpha = Mathf.Pow(alpha, 2.0f);
			// The squared progress reaches 1 once 0.3 s have passed, which ends the fade.
			if(alpha >= 1)
			{
				m_is_fade_in = false;
			}
		}

		if(m_is_fade_out)
		{
			m_elapsed_power_fading += deltaTime;
			float alpha = Mathf.Clamp01(m_elapsed_power_fading / m_power_fading_time);
			alpha = Mathf.Pow(alpha, 2.0f);
			if(alpha >= 1)
			{
				m_is_fade_out = false;
				gameObject.SetActive(false);
			}
		}

		if(PLAYER.IsActive_OverPower)
		{
			// The percentage truncates: a ratio of 0.456 shows "45%".
			string pct_string = string.Empty + (int)(PLAYER.overpower_charge_ratio * 100.0f) + "%";
			m_gauge_power_on.fillAmount = PLAYER.overpower_charge_ratio;
			m_label_power_on.text = pct_string;
		}
	}

	private float m_onready_duration = 2.0f;
	private Vector3 m_onready_hide_pos = new Vector3(1000, 0, 0);
	private float m_elapsed_onready_time = 0;
	private UILabel m_label_onready;
	private Vector3 m_onready_pos;

	void OnReady()
	{
		gameObject.SetActive(true);
		m_sprite_power_ready.SetActive(true);
		m_label_onready.gameObject.SetActive(true);
		m_label_onready.transform.localPosition = m_onready_hide_pos;
		m_elapsed_onready_time = 0;
		m_elapsed_power_fading = 0;

		m_label_power_on.text = string.Empty;
		m_is_fade_in = true;
	}

	void OnEnd()
	{
		m_elapsed_power_fading = 0;
		m_is_fade_out = true;
	}

	void ProcessScale(float deltaTime)
	{
		if(m_is_ready)
		{
			// When ready, the button pulses twice per second between 0.95 and 1.05; otherwise it
			// pulses once per second between 0.9 and 1.1.
			float s = Mathf.Sin(m_elapsed_time * Mathf.PI * 4.0f) * 0.05f + 1.0f;
			transform.localScale = Vector3.one * s;

			if(m_elapsed_onready_time <= m_onready_duration)
			{
				m_elapsed_onready_time += deltaTime;
				float ratio = Mathf.Clamp01(m_elapsed_onready_time / m_onready_duration);
				// The label slides in over the first 0.2 s and fades between 1.5 s and 2 s, so at
				// 1.75 s its alpha is 0.5. It is deactivated at 2 s.
				float slide_ratio = Mathf.Clamp01(m_elapsed_onready_time / 0.2f);
				float fade_ratio = Mathf.Clamp01((m_elapsed_onready_time - 1.5f) / 0.5f);

				m_label_onready.transform.localPosition = Vector3.Lerp(m_onready_hide_pos, m_onready_pos, slide_ratio);
				m_label_onready.alpha = 1.0f - fade_ratio;
				if(ratio >= 1)
				{
					m_label_onready.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			float s = Mathf.Sin(m_elapsed_time * Mathf.PI * 2.0f) * 0.1f + 1.0f;
			transform.localScale = Vector3.one * s;
		}
	}

	public void OnBegin()
	{
		m_is_ready = false;
		m_sprite_power_ready.SetActive(false);
		m_label_onready.gameObject.SetActive(false);
		transform.localScale = Vector3.one;

		PLAYER.OnOverPower_Begin();
	}
}
