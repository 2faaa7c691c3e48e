/*
 * Moves an enemy projectile each frame along a stored direction, slowing it near the player,
 * optionally arcing its height, and bouncing off or dying at the tunnel's side limits. BindInfo
 * reads the current transform, so it must run once the projectile is placed, while OnBind captures
 * the starting direction and resets the timer. Each frame OnProcess moves the projectile, then
 * CheckHit tests the path since the previous frame, applies any debuff and destroys it on a hit.
 */
using UnityEngine;

public class Bullet_Enemy : ISceneObject
{
	public enum DEBUFF
	{
		NONE,
		SLOW,
		SHOCK,
		BURNING,
		ENERGY,
	}

	public DEBUFF debuff = DEBUFF.NONE;

	protected float m_damage = 10.0f;
	protected bool m_is_bounce;
	protected float m_elapsed_time;

	private float m_debuff_duration;
	private float m_debuff_power;

	protected Vector3 m_direction;
	protected Vector3 m_old_position;

	public float radius = 0.1f;

	public float offset_y = 0.0f;
	private float m_max_offset_y = 0.0f;
	private float m_begin_y;
	private float m_begin_distance;

	public void BindInfo(float damage, bool is_bounce)
	{
		m_damage = damage;
		m_is_bounce = is_bounce;

		m_begin_distance = this.transform.position.z;
		m_begin_y = this.transform.position.y;
		// Arc height grows with starting distance and is capped at 60: offset_y 2 fired from z 30
		// gives 2 * 0.5 = 1, and from z 90 gives 2.
		m_max_offset_y = (offset_y * Mathf.Clamp01(m_begin_distance / 60.0f));
	}

	public void BindDebuff(float duration,float power)
	{
		m_debuff_duration = duration;
		m_debuff_power = power;
	}

	protected override void OnCreate()
	{
		m_type = TYPE.ENEMY_BULLET;
	}

	protected override void OnDestroy()
	{

	}

	protected override void OnBind()
	{
		m_direction = this.transform.forward;
		m_old_position = this.transform.position;
		m_elapsed_time = 0.0f;
		
		m_radius = radius;
	}

	protected virtual void CheckHit()
	{
		// Tests the segment between the previous and the current position, not just a point.
		bool hit = SCENE.CheckPlayerCrash_Cylinder(m_damage, this.transform.position, m_old_position, m_radius);

		if (hit)
		{
			CheckDebuff();
			SetDestroy();
		}
	}

	protected virtual void CheckDebuff()
	{
		switch (debuff)
		{
		// Shock passes only the duration; NONE adds no buff.
		case DEBUFF.SHOCK: SCENE.player.AddBuff ("Shock", m_debuff_duration); break;
		case DEBUFF.SLOW: SCENE.player.AddBuff ("Slow", m_debuff_duration,m_debuff_power); break;
		case DEBUFF.BURNING: SCENE.player.AddBuff ("Burning", m_debuff_duration,m_debuff_power); break;
		case DEBUFF.ENERGY: SCENE.player.AddBuff ("Energy", m_debuff_duration,m_debuff_power); break;
		}
	}

	protected override void OnProcess(float deltaTime)
	{
		m_elapsed_time += deltaTime;

		// Projectiles behind z -5 are removed without moving or hit testing.
		if (this.transform.position.z < -5.0f)
		{
			m_isDead = true;
			SetDestroy();
			return;
		}

		float tunnel_radius = DEF.ENV.tunnel_radius_collide;
		Vector3 pos = this.transform.position;

		float enemy_speed_scale = PLAYER.global_enemy_speed_scale;
		if (this.transform.position.z <= 50.0f)
		{
			// Scales from 0.8 at z 0 upward; at z 40 the factor is 0.5 * 0.2 + 0.8 = 0.9.
			enemy_speed_scale *= Mathf.Clamp01(this.transform.position.z / 80.0f) * (1.0f - 0.8f) + 0.8f;
		}

		{
			float speed = m_speed * enemy_speed_scale;
			Vector3 movement = speed * m_direction * (deltaTime);
			Vector3 next = pos + movement;

			if (m_max_offset_y != 0)
			{
				// z is divided by the starting z, so the sine is 0 at the start, 1 halfway and 0
				// at z 0, which lerps y from its start toward 0 while adding the arc.
				float y_range = Mathf.Sin(pos.z / m_begin_distance * Mathf.PI);
				float target_y = m_max_offset_y * y_range;
				if (y_range >= 0.0f)
				{
					next.y = Mathf.Lerp(m_begin_y,0.0f,y_range) + target_y;
				}
			}

			if (next.x < -tunnel_radius || next.x > tunnel_radius)
			{
				if (m_is_bounce)
				{
					// Only x is mirrored, so the bounce keeps forward speed and the new direction
					// comes from the reflected step.
					movement.x *= -1.0f;
					next = pos + movement;

					Vector3 new_dir = movement;
					new_dir.Normalize();

					m_direction = new_dir;
				}
				else
				{
					m_isDead = true;

					SOUND.PlaySound ("Sound/Effect/Play/Crash/hit_blood_1", 0.75f);
				}
			}

			if (m_isDead == false)
			{
				this.transform.position = next;
				this.transform.forward = m_direction;
			
				CheckHit();
			
				// Updated after CheckHit so the next frame's segment starts here.
				m_old_position = this.transform.position;
			}
		}

		if (m_isDead)
		{
			SetDestroy();
		}
	}
}
