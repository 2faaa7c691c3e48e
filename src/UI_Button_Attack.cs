/*
 * Turns a touch-and-drag on the attack button into per-frame fire input. OnPress and OnDrag keep
 * m_currentPoint as an offset from the button's center. Update clamps that offset, moves the thumb
 * icon there, and passes a horizontal ratio to SCENE.player.OnPress, plus a vertical one for the
 * "Ion" weapon. Releasing recenters the point and ends the player's press once. A wheel sprite
 * spins up while the button is held and brakes after release. The energy regeneration bonus stays
 * at 0 while held and grows by 2.5 per second otherwise.
 */
using UnityEngine;

public class UI_Button_Attack : MonoBehaviour
{
	private bool m_isPressed = false;
	private Vector2 m_currentPoint = Vector2.zero;
	private Vector2 m_centerPoint = Vector2.zero;

	private Transform m_icon;
	private UISprite m_wheel;
	private float m_wheel_angle;
	private float m_wheel_speed;
	private float m_wheel_speed_max = 1080;
	private float m_wheel_accel = 1080;
	private float m_wheel_brake = 1080 * 2;
	private Color m_wheel_color_base = new Color(0.1f, 0.1f, 1);
	private Color m_wheel_color_max = new Color(0.9f, 0.9f, 1);

	void Start()
	{
		m_icon = gameObject.transform.FindChild("Thumb");
		m_wheel = m_icon.FindChild("Wheel").GetComponent<UISprite>();
		m_wheel_color_base = m_wheel.color;
		m_wheel.enabled = false;
		m_centerPoint = Vector3.zero;
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;

		//flash emulator 에서 공격버튼이 안눌리 현상 보정
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Holding Return marks the button pressed without moving m_currentPoint, so both
			// ratios stay 0. Release goes through OnPress(false), so the press end still reaches
			// the player.
			if(Input.GetKey(KeyCode.Return))
			{
				m_isPressed = true;
			}
			else if(Input.GetKeyUp(KeyCode.Return))
			{
				OnPress(false);
			}
		}

		if(m_isPressed)
		{
			if(SCENE.player != null)
			{
				float base_size;
				float scale;
				Vector2 distance = m_currentPoint - m_centerPoint;

				base_size = 128;
				// A drag of 64 gives a ratio of 0.5; a drag of 200 clamps to 128 and gives 1.
				float move_x = Mathf.Clamp(distance.x, -base_size, base_size);
				float move_x_ratio = move_x / base_size;

				base_size = 64;
				float move_y = 0;
				float move_y_ratio = 0;
				if(PLAYER.CurrentWeapon.Info.key == "Ion")
				{
					// Vertical input is halved: a drag of 32 gives 32/64*0.5 = 0.25, and the ratio
					// is capped at ±0.5.
					move_y = Mathf.Clamp(distance.y, -base_size, base_size);
					move_y_ratio = move_y / base_size * 0.5f;
				}

				m_icon.transform.localPosition = new Vector3(move_x, move_y, 0);
				SCENE.player.OnPress(move_x_ratio, move_y_ratio, deltaTime);
			}

			// Spin rises from a floor of 180 to the cap of 1080 in about 0.83 s, and after release
			// it brakes from the cap to 0 in 0.5 s.
			m_wheel_speed = Mathf.Max(180, Mathf.Min(m_wheel_speed_max, m_wheel_speed + m_wheel_accel * deltaTime));
			PLAYER.energy_regen_bonus = 0;
		}
		else
		{
			m_icon.transform.localPosition = Vector3.zero;
			m_wheel_speed = Mathf.Max(0, m_wheel_speed - m_wheel_brake * deltaTime);
			PLAYER.energy_regen_bonus += Time.deltaTime * 2.5f;
		}

		m_wheel_angle += m_wheel_speed * deltaTime;
		if(m_wheel_speed > 0)
		{
			m_wheel.transform.localRotation = Quaternion.AngleAxis(m_wheel_angle, Vector3.forward);
			float ratio = Mathf.Clamp01(m_wheel_speed / m_wheel_speed_max);

			// Scale saturates at half speed and alpha at quarter speed, so the wheel reaches its
			// full 1.9× size and 0.65 alpha before top speed.
			float scale_ratio = Mathf.Clamp01( ratio * 2.0f);
			float alpha_ratio = Mathf.Clamp01( ratio * 4.0f);
			m_wheel.transform.localScale = Vector3.one * (1 + 0.9f * scale_ratio);
			m_wheel.color = Color.Lerp(m_wheel_color_base, m_wheel_color_max, ratio);
			m_wheel.alpha = alpha_ratio * 0.65f;
			m_wheel.enabled = true;
		}
		else
		{
			m_wheel.enabled = false;
			m_wheel_angle = 0;
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed == true)
		{
			UpdateCurrentPoint();
		}
		else
		{
			m_currentPoint = m_centerPoint;
			if (m_isPressed)
			{
				OnPressEnd();
			}
		}
		m_isPressed = isPressed;
	}

	void UpdateCurrentPoint()
	{
		m_currentPoint = UICamera.lastTouchPosition;
		m_currentPoint.x -= Screen.width / 2;
		m_currentPoint.y -= Screen.height / 2;
		m_currentPoint.x -= transform.localPosition.x * UI.LocalWidthRatio;
		m_currentPoint.y -= transform.localPosition.y * UI.LocalHeightRatio;

	}

	void OnPressEnd()
	{
		if (SCENE.player != null)
		{
			SCENE.player.OnPressEnd();
		}
	}

	void OnDrag(Vector2 delta)
	{
		m_currentPoint += delta;
	}

}
