/*
 * Drives a virus enemy whose abilities mostly run as timed wind-ups: the model is squashed or
 * pulsed through m_scale_offset, then the virus jumps across the tunnel, dashes forward with Leap,
 * or splits into copies via OnDivide. OnEnemyBindAbility caches the ability properties and resets
 * the jump, dash and clone state. Each frame ProcessAbility starts dashes and jumps, then advances
 * enlarge, dash, jump and clone in that order. ProcessEnlarge owns m_base_scale, the other steps
 * own m_scale_offset, and their product is the model scale. Hits swap in the hit material and may
 * trigger a one-time clone and a size pulse.
 */
using UnityEngine;

public class Enemy_Virus : Object_Enemy
{
	private Renderer m_renderer;
	private Material m_material_base = null;
	private Material m_material_hit;

	private Vector3 m_scale_offset;
	private Vector3 m_base_scale;
	private float m_over_scale;

	private INFO.EnemyAbilityProperty m_ability_jump;
	private INFO.EnemyAbilityProperty m_ability_divide;
	private INFO.EnemyAbilityProperty m_ability_clone_ontime;
	private INFO.EnemyAbilityProperty m_ability_clone_ondamage;
	private INFO.EnemyAbilityProperty m_ability_dash;
	private INFO.EnemyAbilityProperty m_ability_enlarge_ondamage;

	private bool m_is_jumped;
	private float m_elapsed_jumptime;
	private float m_jump_ready_time = 1.0f;
	private float m_jump_time = 1.0f;

	private bool m_is_dashed;
	private float m_dash_readytime = 2.0f;
	private float m_elapsed_dashtime;
	private float m_dash_point = 50.0f;
	private float m_dash_distance = 40.0f;

	private Vector3 m_jump_dest_position = Vector3.zero;
	private Vector3 m_jump_begin_position = Vector3.zero;

	private bool m_is_clone_ready;
	private float m_elapsed_clone_readytime;
	private float m_clone_leftcooltime;
	private float m_clone_readytime = 1.0f;
	private Vector3 m_ready_position;
	private int m_clone_count = 1;
	private GameObject m_clone_effect;

	private bool m_is_cloned_ondamage;

	public Enemy_Virus() : base()
	{
		m_scale_offset = Vector3.one;
		m_base_scale = Vector3.one;
		m_over_scale = 1.0f;
	}

	protected override void OnEnemyBind()
	{
		m_renderer = m_model.FindChild("Model").gameObject.renderer;
		if( m_renderer != null )
		{
			if( m_material_base == null )
			{
				// Integer Random.Range excludes the max, so 0 keeps the plain material and 1 or 2
				// add the suffix _1 or _2. Because of the null check, the variant is chosen once
				// per instance and reused on later binds.
				int random = Random.Range(0,3);
				string post_fix = string.Empty;
				if( random > 0 )
				{
					post_fix = post_fix + "_" + random;
				}

				string base_material_path = "SceneObject/Enemy/Model/Materials/" + m_info.material_base + post_fix;
				m_material_base = Resources.Load(base_material_path, typeof(Material)) as Material;
				m_renderer.material = m_material_base;

				string hit_material_path = "SceneObject/Enemy/Model/Materials/" + m_info.material_hit;
				m_material_hit = Resources.Load(hit_material_path, typeof(Material)) as Material;
			}
			else
			{
				m_renderer.material = m_material_base;
			}
		}

		m_scale_offset = Vector3.one;
		m_base_scale = Vector3.one;
		m_over_scale = 1.0f;
	}

	protected override void OnEnemyProcess( float deltaTime )
	{
		ProcessAbility(deltaTime);
		
		Vector3 scale = m_base_scale;
		scale.x *= m_scale_offset.x;
		scale.y *= m_scale_offset.y;
		scale.z *= m_scale_offset.z;
		m_model.localScale = scale;
	}

	protected override void OnEnemyHit()
	{
		CheckAbilityHit();
	}

	protected override void OnEnemyDead()
	{
		PLAYER.OnDestroyEnemy(m_info);
		PLAY.OnDestroyEnemy(m_info);

		CheckRewardCell();
		CheckRewardItem();

		CheckAbilityDead();
	}

	protected override void OnEnemyHit_Begin()
	{
		if( m_renderer != null )
		{
			m_renderer.material = m_material_hit;
		}
	}

	protected override void OnEnemyHit_End()
	{
		if( m_renderer != null )
		{
			m_renderer.material = m_material_base;
		}
	}

	protected override void OnEnemyBindAbility()
	{
		m_ability_jump = GetAbilityProperty(ABILITY.JUMP);
		m_ability_divide = GetAbilityProperty(ABILITY.DEVIDE);
		m_ability_clone_ontime = GetAbilityProperty(ABILITY.CLONE_ONTIME);
		m_ability_clone_ondamage = GetAbilityProperty(ABILITY.CLONE_ONDAMAGE);
		m_ability_dash = GetAbilityProperty(ABILITY.DASH);
		m_ability_enlarge_ondamage = GetAbilityProperty(ABILITY.ENLARGE_ONDAMAGE);

		m_is_jumped = false;
		m_elapsed_jumptime = 0.0f;
		if( m_ability_jump != null )
		{
			m_jump_ready_time = m_ability_jump.arg_1;
			m_jump_time = m_ability_jump.arg_2;
		}

		m_is_dashed = false;
		m_elapsed_dashtime = 0.0f;
		if( m_ability_dash != null )
		{
			m_dash_readytime = m_ability_dash.arg_1;
			m_dash_distance = m_ability_dash.arg_2;

			// The dash triggers 10–30 units before the dash distance. With distance 40 and offset
			// 20, it starts at z ≤ 60 and the virus leaps to z = 20.
			float offset = Random.Range(10.0f, 30.0f);
			m_dash_point = m_dash_distance + offset;
		}
		
		m_is_clone_ready = false;
		m_elapsed_clone_readytime = 0.0f;
		m_clone_leftcooltime = 0.0f;
		if( m_clone_effect != null )
		{
			GameObject.Destroy(m_clone_effect);
			m_clone_effect = null;
		}

		m_is_cloned_ondamage = false;
	}
	
	private void ProcessAbility( float deltaTime )
	{
		// m_is_dashed is cleared only in OnEnemyBindAbility, so once a dash starts no new jump
		// begins; otherwise a new jump starts the frame after the previous one ends.
		if( !m_is_jumped && !m_is_dashed )
		{
			if( GetAbility(ABILITY.DASH) > 0 )
			{
				if( transform.position.z <= m_dash_point )
				{
					m_is_dashed = true;
					m_elapsed_dashtime = 0.0f;
					m_ready_position = transform.position;

					GameObject ef_dash = EFF.CreateEffectObject ("Particle/Enemy/Eff_Virus_Dash_1", transform, 0.0f);
					GameObject.Destroy(ef_dash, 2.0f);
				}
			}

			if( GetAbility(ABILITY.JUMP) > 0 && !m_is_dashed )
			{
				JumpBegin();
			}
		}
		
		ProcessEnlarge(deltaTime);
		ProcessDash(deltaTime);
		ProcessJump(deltaTime);
		ProcessClone(deltaTime);

		Vector3 scale = m_base_scale;
		scale.x *= m_scale_offset.x;
		scale.y *= m_scale_offset.y;
		scale.z *= m_scale_offset.z;
		m_model.localScale = scale;
	}

	private void CheckAbilityHit()
	{
		if( m_ability_clone_ondamage != null && !m_is_cloned_ondamage )
		{
			// Health as a percentage: hp 30 of 100 with arg_1 40 gives 30, so a single clone
			// wind-up starts, lasting arg_2 seconds and making arg_3 copies.
			float hp_value = Mathf.Clamp01(m_hp/m_hp_max) * 100.0f;
			if( (hp_value > 0.0f) && (hp_value <= m_ability_clone_ondamage.arg_1) )
			{
				m_is_cloned_ondamage = true;
				OnBeginClone(m_ability_clone_ondamage.arg_2, (int)m_ability_clone_ondamage.arg_3);
			}
		}

		if( m_ability_enlarge_ondamage != null )
		{
			// Each hit sets a 1.3 pulse that ProcessEnlarge shrinks back to 1 at 1 per second,
			// i.e. over 0.3 seconds.
			m_over_scale = 1.3f;
		}
	}

	private void CheckAbilityDead()
	{
		if( m_ability_divide != null )
		{
			m_clone_count = (int)m_ability_divide.arg_1;
			OnDivide(m_ability_divide.arg_string, 3.0f);
		}
	}

	private void UpdateAbilityReady( float progress_ratio )
	{
		// sin(ratio·10π) completes five cycles over the wind-up, so the scale pulses five times
		// between 0.8 and 1.2 while the virus is held at m_ready_position.
		float process_updown = (Mathf.Sin(progress_ratio * Mathf.PI * 10.0f) * 0.5f + 0.5f);
		m_scale_offset = Vector3.one * (0.8f + 0.4f*process_updown);
		transform.position = m_ready_position;
	}

	private void ProcessJump( float deltaTime )
	{
		if( m_is_jumped )
		{
			m_elapsed_jumptime += deltaTime;

			if( m_elapsed_jumptime < m_jump_ready_time )
			{
				// 준비단계.
				float process_ratio = Mathf.Clamp01(m_elapsed_jumptime/m_jump_ready_time);
				// During the wind-up the height shrinks from 1.0 to 0.3, with the model's up axis
				// turned toward the landing point.
				float scale_offset = 0.3f + 0.7f * (1.0f - process_ratio);
				m_scale_offset = new Vector3(1.0f, scale_offset, 1.0f);

				Vector3 forward = m_jump_dest_position - m_jump_begin_position;
				forward.z = 0.0f;
				forward.Normalize();
				
				m_model.rotation = Quaternion.LookRotation(Vector3.back, forward);
			}
			else
			{
				// 점프단계.
				m_scale_offset = Vector3.one;
				
				float elapsed_jumptime = m_elapsed_jumptime - m_jump_ready_time;
				float process_ratio = Mathf.Clamp01(elapsed_jumptime/m_jump_time);
				// Only x and y are interpolated; z is kept from the current transform, so any
				// forward movement continues during the jump.
				Vector3 position = Vector3.Lerp(m_jump_begin_position, m_jump_dest_position, process_ratio);
				position.z = transform.position.z;
				transform.position = position;

				// In flight, the model's up axis points at the tunnel axis (x = y = 0).
				Vector3 look_forward = Vector3.zero - transform.position;
				look_forward.z = 0.0f;
				look_forward.Normalize();
				m_model.rotation = Quaternion.LookRotation(Vector3.back, look_forward);

				if( process_ratio >= 1.0f )
				{
					m_is_jumped = false;
					m_scale_offset = Vector3.one;
				}
			}
		}
	}

	private void JumpBegin()
	{
		Vector3 pos = transform.position;
		// On the axis the direction would be zero, so a random one is chosen before normalising.
		if( pos.x == 0.0f && pos.y == 0.0f )
		{
			pos.x = Random.Range(-1.0f, 1.0f);
			pos.y = Random.Range(-1.0f, 1.0f);
		}

		pos.z = 0.0f;
		pos.Normalize();
		// The flipped direction points to the opposite side: from (3,0) it becomes (−1,0). The
		// random twist below then keeps the landing within 45° of the point (−radius, 0) on the
		// wall.
		pos *= -1.0f;
		
		// 각도 틀기.
		float angle = Random.Range(-45, 45);
		// The integer overload makes the angle a whole number from −45 to 44.
		pos = Quaternion.AngleAxis(angle, Vector3.forward) * pos;

		m_jump_dest_position = pos * DEF.ENV.tunnel_radius;
		m_jump_begin_position = transform.position;
		
		m_elapsed_jumptime = 0.0f;
		m_is_jumped = true;
	}

	private void OnDivide( string key, float range )
	{
		EFF.PlayEffect("Particle/Enemy/Eff_Virus_Devide_1", transform.position,  Quaternion.identity, 2.0f);
		// Each child starts at this position, then leaps within ±range in x and z, with x clamped
		// to the tunnel. key must name an Enemy_Virus, because the cast result is used without a
		// check.
		for( int i=0; i<m_clone_count; i++ )
		{
			Enemy_Virus enemy = SCENE.CreateEnemy(key, transform.position) as Enemy_Virus;

			Vector3 to = transform.position;
			float rand_x = UnityEngine.Random.Range(-range, range);
			float rand_z = UnityEngine.Random.Range(-range, range);
			to.x = Mathf.Clamp(to.x+rand_x,-DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius);
			to.z = to.z+rand_z;
			enemy.Leap(to, true);
		}
	}

	private void ProcessEnlarge( float deltaTime )
	{
		if( m_over_scale > 1.0f )
		{
			m_over_scale = Mathf.Max(1.0f, m_over_scale - deltaTime*1.0f);
		}
	
		float scale = 1.0f;
		if( m_ability_enlarge_ondamage != null )
		{
			// Size grows as health drops: arg_1 0.5 at 40% health gives 1 + 0.6·0.5 = 1.3, and
			// m_radius grows by the same factor.
			float ratio = Mathf.Clamp01(m_hp/m_hp_max);
			float ratio_reverse = 1.0f - ratio;
			scale = 1.0f + ratio_reverse * m_ability_enlarge_ondamage.arg_1;
			m_radius = m_radius_base * scale;
		}

		m_base_scale = Vector3.one * scale * m_over_scale;
	}

	private void OnBeginClone(float ready_time, int count)
	{
		m_is_clone_ready = true;
		m_elapsed_clone_readytime = 0.0f;
		m_ready_position = transform.position;
		m_clone_readytime = ready_time;
		m_clone_count = count;

		// The effect is parented to the virus; any earlier one is replaced so only one is alive.
		if( m_clone_effect != null )
		{
			GameObject.Destroy(m_clone_effect);
			m_clone_effect = null;
		}

		m_clone_effect = EFF.CreateEffectObject("Particle/Enemy/Eff_Virus_Begin_Clone_1", transform, 0.0f);
	}

	void ProcessClone( float deltaTime )
	{
		if( !m_is_clone_ready )
		{
			// A zero cooldown while idle means it is due for a reload, so after each clone
			// finishes, the next frame restarts the arg_1 countdown. The countdown pauses during
			// any wind-up.
			if( m_ability_clone_ontime != null && m_clone_leftcooltime==0.0f )
			{
				m_clone_leftcooltime = m_ability_clone_ontime.arg_1;
				m_clone_count = (int)m_ability_clone_ontime.arg_3;
			}

			if( m_clone_leftcooltime > 0.0f )
			{
				m_clone_leftcooltime = Mathf.Max(0.0f, m_clone_leftcooltime - deltaTime);
				if( m_clone_leftcooltime <= 0.0f )
				{
					OnBeginClone(m_ability_clone_ontime.arg_2, (int)m_ability_clone_ontime.arg_3);
				}
			}
		}
		else
		{
			m_elapsed_clone_readytime += deltaTime;
			float process_ratio = Mathf.Clamp01(m_elapsed_clone_readytime/m_clone_readytime);

			UpdateAbilityReady(process_ratio);
			if( process_ratio >= 1.0f )
			{
				m_scale_offset = Vector3.one;
				// The copies use this virus's own key.
				OnDivide(m_info.key, 3.0f);

				m_is_clone_ready = false;
				m_elapsed_clone_readytime = 0.0f;

				if( m_clone_effect != null )
				{
					GameObject.Destroy(m_clone_effect);
					m_clone_effect = null;
				}
			}
		}
	}

	private void ProcessDash( float deltaTime )
	{
		if( m_is_dashed )
		{
			// The timer advances only inside this branch, so once it reaches m_dash_readytime the
			// dash is finished and the block stops running while m_is_dashed stays true.
			if( m_elapsed_dashtime < m_dash_readytime )
			{
				m_elapsed_dashtime += deltaTime;

				float progress_ratio = Mathf.Clamp01(m_elapsed_dashtime/m_dash_readytime);
				// The squash runs from 1.1 at the start down to 0.2, with the virus pinned where
				// the dash triggered.
				float scale_offset = 0.2f + 0.9f * (1.0f - progress_ratio);
				m_scale_offset = new Vector3(1.0f, scale_offset, 1.0f);
				transform.position = m_ready_position;

				if( progress_ratio >= 1.0f )
				{
					m_scale_offset = Vector3.one;

					Vector3 position = transform.position;
					position.y = 0.0f;
					// The dash drops the virus to y = 0 and moves it m_dash_distance toward
					// smaller z.
					position.z -= m_dash_distance;
					Leap(position, false);
				}
			}
		}
	}
}
