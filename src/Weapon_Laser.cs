/*
 * A continuous beam weapon whose visible width decays after each press. OnPress sets the beam
 * radius from the weapon width and picks the normal or over-power beam object. OnProcess shrinks
 * the radius, runs a cylinder hit test every tick while energy lasts, and scales the beam to the
 * length CheckHit found. When the radius reaches 0, the beam hides and its loop sound stops.
 */
using UnityEngine;

public class Weapon_Laser : IWeapon
{
	private float m_radius;
	private float m_angle;
	private bool m_is_piercing;

	private float m_reduce_speed = 2.0f;
	private float m_current_length = 1.0f;

	private Transform m_laser;
	private Transform m_laser_p;
	private Transform m_laser_cylinder;
	private Transform m_laser_cylinder_p;
	private AudioSource m_sound;

	protected override void OnBind()
	{
		m_last_shot_time = 0.0f;

		m_laser = transform.FindChild("Laser");
		m_laser_cylinder = m_laser.FindChild("Cylinder");
		m_laser.gameObject.SetActive(true);
		m_laser_p = transform.FindChild("Laser_P");
		m_laser_cylinder_p = m_laser_p.FindChild("Cylinder");
		m_laser_p.gameObject.SetActive(false);

		m_current_length = m_weapon.Info.range;

		// Addon 0 replaces the weapon width with its arg_1. Addon 1 makes the beam pierce, which
		// shows the spiral and sets Info.pierce.
		bool is_addon_width = m_weapon.GetAddonState(0) == INFO.ADDON_STATE.HAVE;
		m_weapon.Info.width = is_addon_width ? m_weapon.Info.addons[0].arg_1 : m_weapon.Info.width;

		m_is_piercing = m_weapon.GetAddonState(1) == INFO.ADDON_STATE.HAVE;
		m_weapon.Info.pierce = m_is_piercing ? 1 : 0;
		Transform laser_spiral = m_laser.FindChild("Spiral");
		Transform laser_p_spiral = m_laser_p.FindChild("Spiral");
		laser_spiral.gameObject.SetActive(m_is_piercing);
		laser_p_spiral.gameObject.SetActive(m_is_piercing);

		if (m_dummy_forward != null)
		{
			transform.parent = m_dummy_forward;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
	}

	protected override void OnDestroy()
	{
		if (m_sound != null)
		{
			m_sound.Stop();
			m_sound = null;
		}
	}

	protected override void OnSelect()
	{
		gameObject.SetActive(true);
	}

	protected override void OnDeselect()
	{
		OnPressEnd();
		gameObject.SetActive(false);
	}

	protected override void OnProcess(float deltaTime)
	{
		if (m_radius > 0)
		{
			if (m_last_shot_time >= m_weapon.Property.tick && PLAYER.energy >= m_weapon.EnergyCost)
			{
				PLAYER.energy -= m_weapon.EnergyCost;
				m_last_shot_time = 0.0f;
				CheckHit();
			}

			// The radius falls by 2 units per second, so a width of 0.5 stays visible for 0.25 s
			// after the last press.
			m_radius = Mathf.Max(0, m_radius - m_reduce_speed * deltaTime);
			float radius = m_radius;
			// Over-power widens the beam by half, and CheckHit applies the same factor so the hit
			// cylinder matches what is drawn.
			if (PLAYER.IsActive_OverPower)
			{
				radius *= 1.5f;
			}

			if (m_is_piercing)
			{
				m_angle += deltaTime * 720;
				m_laser_cylinder.localRotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
				m_laser_cylinder_p.localRotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
			}

			this.transform.localRotation = m_rot;
			m_laser.localScale = new Vector3(radius, radius * 0.25f, m_current_length);
			m_laser_p.localScale = new Vector3(radius, radius * 0.25f, m_current_length);
		}
		else
		{
			m_laser.gameObject.SetActive(false);
			m_laser_p.gameObject.SetActive(false);

			if (m_sound != null)
			{
				m_sound.Stop();
				m_sound = null;
			}
		}
	}

	void CheckHit()
	{
		Vector3 from = m_laser.position;
		Vector3 to = m_laser.position + m_laser.forward * m_weapon.Info.range;
		float radius = m_radius;
		if (PLAYER.IsActive_OverPower)
		{
			radius *= 1.5f;
		}
		HitInfo hit_info = SCENE.CheckHit_Cylinder(m_weapon, from, to, radius);

		// Only a non-piercing beam stops at the nearest hit; piercing and missing beams run to
		// full range.
		if (hit_info.is_hit == true && m_is_piercing == false)
		{
			m_current_length = hit_info.nearest_distance;
		}
		else
		{
			m_current_length = m_weapon.Info.range;

			//길이제한
			float tunnel_radius = DEF.ENV.tunnel_radius_collide;
			// A beam reaching past the tunnel wall at x = ±tunnel_radius is cut at the wall in
			// proportion. For example, a beam from x 1 to 11 with a radius of 4 gives a ratio of
			// 3/10, so its length is 0.3 of the range.
			if(to.x < -tunnel_radius || to.x > tunnel_radius)
			{
				float base_length = to.x - m_laser.position.x;
				float target_length = tunnel_radius;
				if(to.x < -tunnel_radius)
				{
					target_length *= -1;
				}
				target_length -= m_laser.position.x;
				float ratio = Mathf.Abs(target_length / base_length);
				m_current_length = m_weapon.Info.range * ratio;
			}
		}
	}

	public override void OnPress(Vector3 direction, float deltaTime)
	{
		if(PLAYER.energy >= m_weapon.EnergyCost)
		{
			// Width is read before m_weapon is refreshed from the player's current weapon, with a
			// random 0 to 0.05 added.
			m_radius = m_weapon.Info.width + Random.Range( 0.0f, 0.05f);
			m_weapon = PLAYER.CurrentWeapon;

			if(PLAYER.IsActive_OverPower && m_laser_p.gameObject.activeSelf == false)
			{
				m_laser_p.gameObject.SetActive(true);
				m_laser.gameObject.SetActive(false);
			}
			if(PLAYER.IsActive_OverPower == false && m_laser.gameObject.activeSelf == false)
			{
				m_laser.gameObject.SetActive(true);
				m_laser_p.gameObject.SetActive(false);
			}
			SetDirection(direction);
			if(m_sound == null)
			{
				m_sound = SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_flame_loop", 0.75f, true);
			}
		}
	}
}
