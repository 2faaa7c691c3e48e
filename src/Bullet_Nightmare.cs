/*
 * Drives a projectile that orbits its owner, dives at the player after Play, flies back and
 * resumes orbiting, cycling IDLE to TO_TARGET to RETURN to IDLE. BindNightmareInfo must run before
 * processing, because the orbit reads the owner and spreads bullets by index out of count. Unlike
 * the base class, a hit never destroys it; m_left_hit_time rate-limits hits to one per m_hit_tick
 * seconds, and none are tested while returning.
 */
using UnityEngine;

public class Bullet_Nightmare : Bullet_Enemy
{
	public enum Phase
	{
		IDLE,
		TO_TARGET,
		RETURN,
	}

	private int m_index;
	private int m_count;

	private Phase m_phase = Phase.IDLE;

	private float m_hit_tick = 1.0f;
	private float m_left_hit_time = 0.0f;

	private float m_elapsed_totarget = 0.0f;
	private Vector3 m_totarget_direction = Vector3.back;
	private float m_totarget_blendtime = 1.0f;

	private float m_velocity = 40.0f;
	private Vector3 m_base_speed = Vector3.zero;

	private Transform m_owner;
	private float m_guide_limit_z = 15.0f;
	private float m_angle_speed = 360.0f;
	private float m_rotation_radius = 1.75f;
	private float m_rotation_range_y= 0.5f;

	public void BindNightmareInfo(Transform owner,int index,int count)
	{
		m_owner = owner;
		m_index = index;
		m_count = count;
	}

	protected override void OnBind()
	{
		base.OnBind();
	}

	protected override void CheckHit()
	{
		// Exact zero is reliable because OnProcess clamps the countdown at 0 with Mathf.Max.
		if (m_left_hit_time == 0.0f)
		{
			if (SCENE.CheckPlayerCrash_Cylinder(m_damage, this.transform.position, m_old_position, m_radius))
			{
				CheckDebuff();
				m_left_hit_time = m_hit_tick;
			}
		}	
	}

	public void Play()
	{
		m_phase = Phase.TO_TARGET;
		m_elapsed_time = 0.0f;
	}

	protected override void OnProcess(float deltaTime)
	{
		m_elapsed_time += deltaTime;
		
		m_left_hit_time = Mathf.Max(0.0f, m_left_hit_time - deltaTime);

		if (m_phase == Phase.IDLE)
		{
			OnProcess_Idle(deltaTime);
			CheckHit();
		}
		else if (m_phase == Phase.TO_TARGET)
		{
			OnProcess_ToTarget(deltaTime);
			CheckHit();
		}
		else if (m_phase == Phase.RETURN)
		{
			OnProcess_Return(deltaTime);
		}
	}

	private Vector3 GetBasePosition()
	{
		// Uses unscaled real time shared by all bullets, so they keep formation independent of
		// deltaTime.
		float time = Time.realtimeSinceStartup;
		float angle = time * m_angle_speed;
		// With count 3 the bullets sit 120 degrees apart; the y term uses half the angle, so the
		// vertical bob runs at half the orbit rate.
		float angle_range = 360.0f / m_count;
		float angle_total = angle + (m_index) * angle_range;
		float x = Mathf.Sin(angle_total * Mathf.Deg2Rad) * m_rotation_radius;
		float z = Mathf.Cos(angle_total * Mathf.Deg2Rad) * m_rotation_radius;
		float y = Mathf.Sin(angle_total * Mathf.Deg2Rad * 0.5f) * m_rotation_range_y;
		return m_owner.position + new Vector3(x, y, z);
	}
	
	private void OnProcess_Idle(float deltaTime)
	{
		// 기준 위치로 이동
		Vector3 base_pos = GetBasePosition();
		m_old_position = this.transform.position;
		this.transform.position = base_pos;
		// Last orbital step, reused in TO_TARGET as the initial drift that fades out.
		m_base_speed = base_pos - m_old_position;

		m_direction = m_base_speed;
		m_direction.Normalize();
		this.transform.forward = m_direction;

		m_elapsed_totarget = 0.0f;
	}

	private void OnProcess_ToTarget(float deltaTime)
	{
		// 타겟쪽으로 방향을 틀어준다
		m_elapsed_totarget += deltaTime;
		// Over one second the drift plus an upward push fades out while the pull toward the player
		// rises; at 0.5 s the pull is 40 * 0.5 = 20 along the aim direction.
		float elapsed_t = Mathf.Clamp01(m_elapsed_totarget / m_totarget_blendtime);
		Vector3 base_speed = (m_base_speed + Vector3.up) * (1.0f - elapsed_t);

		if (this.transform.position.z >= m_guide_limit_z)
		{
			// Aim is refreshed only while z is at least 15; closer in, the last direction, or
			// Vector3.back if never aimed, is kept.
			m_totarget_direction = SCENE.player.transform.position - this.transform.position;
			m_totarget_direction.Normalize();
		}

		Vector3 goto_speed = m_totarget_direction * m_velocity * (elapsed_t);
		Vector3 total_movement = base_speed + goto_speed;
		
		Vector3 total_target = this.transform.position + total_movement * deltaTime;
		m_old_position = this.transform.position;
		this.transform.position = total_target;

		m_direction = total_movement;
		m_direction.Normalize();
		this.transform.forward = m_direction;

		if (this.transform.position.z < -5.0f)
		{
			m_phase = Phase.RETURN;
			m_elapsed_time = 0.0f;
			return;
		}
	}

	private void OnProcess_Return(float deltaTime)
	{
		// 처음 위치로 돌아온다
		Vector3 base_pos = GetBasePosition();
		m_direction = base_pos - this.transform.position;
		float distance = m_direction.magnitude;
		m_direction.Normalize();

		Vector3 movement = m_direction * m_velocity * deltaTime;
		// When this frame's step would reach or pass the orbit point, it snaps there and returns
		// to IDLE.
		if (movement.magnitude < distance)
		{
			Vector3 target = this.transform.position + movement;
			this.transform.position = target;
			this.transform.forward = m_direction;
		}
		else
		{
			this.transform.position = base_pos;
			m_phase = Phase.IDLE;
			m_elapsed_time = 0.0f;
		}
	}
}
