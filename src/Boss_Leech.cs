/*
 * Runs a boss as a per-frame pattern state machine. OnProcessPlay adds the frame time to the
 * pattern clock and hands off to the current pattern's Process_ method, then runs an
 * enemy-emission timer that ignores the pattern. Each pattern ends by calling ChangeNextPattern,
 * which walks m_step through patrol, a pattern from the 20s, one from the 30s, one from the 40s,
 * and back to patrol. ChangePattern resets the shared pattern clock and runs the pattern's Begin
 * setup, which the matching Process_ method depends on. The dash and bite effect objects are
 * created once in OnBindBoss and toggled by the dash steps.
 */
using UnityEngine;

/// <summary>
/// Boss. 기생충 
/// </summary>
public class Boss_Leech : IBoss
{
	//-------------------------------
	// Inner Types

	/// <summary>
	/// 패턴 종류
	/// </summary>
	enum Pattern
	{		
		/// <summary>
		/// REST is 0, so it is the default of m_current_pattern and the pattern the boss starts in.
		/// ChangeNextPattern overwrites REST in every branch, so it never selects REST. The other
		/// values are grouped by tens so that one Random.Range call can pick within a tier.
		/// </summary>
		REST = 0,
		PATROL = 1,
		OBSTACLE = 20,
		SPIT = 21,
		DASH = 22,
		SPIT_MULTIBOUNCE = 30,
		DASH_BITE = 31,
		SPAWN = 40,
		SPIT_AIM = 41,
		DASH_BITE_2 = 42
	}

	/// <summary>
	/// The phases of Process_Dash, in the order they run: cast, slide forward, optional bites,
	/// slide back.
	/// </summary>
	enum DASH_STEP
	{
		CAST = 0,
		MOVE,
		BITE,
		RETURN,
	}

	//-------------------------------
	// Members

	/// <summary>
	/// 현재 패턴
	/// </summary>
	Pattern	m_current_pattern;
	/// <summary>
	/// Starting at 1 means the first pattern after the opening REST comes from the 20s tier, and
	/// patrol first appears only after a full cycle.
	/// </summary>
	int		m_step = 1;
	/// <summary>
	/// 패턴 내부 경과 시간
	/// </summary>
	float	m_elapsed_pattern_time;
	float	m_duration_rest = 2.0f;
	float	m_duration_patrol = 4.0f;

	/// <summary>
	/// 입구 근처 파편 사출
	/// </summary>
	float	m_enemy_create_tick = 5.0f;
	/// <summary>
	/// Floor for m_enemy_create_tick, which shrinks by 0.1 after each emission.
	/// </summary>
	float	m_enemy_create_tick_min = 1.5f;
	string	m_emit_enemy_key = "Enemy_11";
	float	m_elapsed_enemy_create_time;

	/// <summary>
	/// 벽 파편
	/// </summary>
	float	m_obstacle_tick = 1.0f;
	/// <summary>
	/// Measured against the pattern clock, not m_obstacle_elapsed_time.
	/// </summary>
	float	m_obstacle_duration = 4f;
	string	m_obstacle_key = "Obstacle_Dung";
	float	m_obstacle_elapsed_time;

	/// <summary>
	/// 분출
	/// </summary>
	int		m_spawn_index;
	float	m_spawn_time = 2f;
	float	m_spawn_range = 3f;
	string	m_spawn_enemy_key = "Parasite_Spawn";
	int		m_spawn_count = 2;
	int		m_spawn_enemy_count = 4;
	bool	m_is_spawned;

	/// <summary>
	/// 산성액 발사
	/// </summary>
	string m_spit_bullet_path = "Bullet_Parasite";
	float m_spit_velocity = 50f;
	int m_spit_index;
	int m_spit_count = 1;
	float m_spit_time = 1f;
	float m_spit_speed_scale = 1f;
	float	m_elapsed_spit_time;
	bool	m_is_spit;

	/// <summary>
	/// 돌진 Crash 강제
	/// </summary>
	DASH_STEP m_dash_step;
	float m_duration_dash = 1f;
	float	m_elapsed_dash_time;
	float	m_duration_dash_hold = 1f;
	float	m_duration_return = 1.5f;
	/// <summary>
	/// Overwritten at the start of the dash move and of the return, so this initial value is
	/// replaced before either lerp uses it.
	/// </summary>
	Vector3 m_pos_dash_begin = new Vector3(0f, 0f, 50f);
	/// <summary>
	/// OnDashBegin replaces x with the boss's current x, so only y and z (0 and 5) stay fixed
	/// targets.
	/// </summary>
	Vector3 m_pos_dash_dest = new Vector3(0f, 0f, 5f);
	float	m_dash_crash_range = 5f;
	int	m_bite_count = 1;
	int		m_bite_index;
	float	m_elapsed_bite_time;
	float	m_bite_checktime;
	float	m_bite_crash_range = 3f;
	bool	m_is_bite_hit;
	bool	m_is_bite_sound;

	/// <summary>
	/// 이펙트 
	/// </summary>
	Transform m_dummy_mouth;
	GameObject m_eff_dash;
	GameObject m_eff_bite;

	//-------------------------------
	// Methods

	protected override void OnBindBoss()
	{
		m_is_boss = true;
		// The mouth bone is the parent of the bite effect, the spit origin and one end of the bite
		// hit cylinder.
		m_dummy_mouth = UTIL.BONE.SearchHierarchyForBone(m_model, "Dummy_mouth");

		m_eff_dash = EFF.CreateEffectObject("Particle/Enemy/Boss/Eff_Dash", m_dummy_body);
		m_eff_dash.SetActive(false);

		m_eff_bite = EFF.CreateEffectObject("Particle/Enemy/Boss/Eff_Bite", m_dummy_mouth);
		m_eff_bite.SetActive(false);
	}

	protected override void OnBossDead()
	{
		m_eff_bite.SetActive(false);
	}

	void ChangeNextPattern()
	{
		Pattern next_pattern = Pattern.REST;
		if(m_step == 0)
		{
			next_pattern = Pattern.PATROL;
			// Float Range, so the patrol lasts anywhere from 1 to 3 seconds.
			m_duration_patrol = UnityEngine.Random.Range(1f, 3f);
			m_step++;
		}
		else if(m_step == 1)
		{
			// The integer Range excludes its upper bound, so this yields 20, 21 or 22: OBSTACLE,
			// SPIT or DASH.
			next_pattern = (Pattern)UnityEngine.Random.Range(20, 23);
			m_step++;
		}
		else if(m_step == 2)
		{
			// Yields 30 or 31: SPIT_MULTIBOUNCE or DASH_BITE.
			next_pattern = (Pattern)UnityEngine.Random.Range(30, 32);
			m_step++;
		}
		else
		{
			// Yields SPAWN, SPIT_AIM or DASH_BITE_2, and resetting m_step makes PATROL the next
			// pattern.
			next_pattern = (Pattern)UnityEngine.Random.Range(40, 43);
			m_step = 0;
		}

		ChangePattern(next_pattern);
	}

	void ChangePattern(Pattern pattern)
	{
		m_current_pattern = pattern;
		m_elapsed_pattern_time = 0f;
		m_spit_index = 0;

		Debug.Log("=========== m_current_pattern : " + m_current_pattern);

		if( m_current_pattern == Pattern.REST || m_current_pattern == Pattern.PATROL)
		{
			PlayAnim(anim_idle);
		}
		else if(m_current_pattern == Pattern.DASH || m_current_pattern == Pattern.DASH_BITE || m_current_pattern == Pattern.DASH_BITE_2)
		{
			OnDashBegin();
		}
		else if(m_current_pattern == Pattern.SPIT || m_current_pattern == Pattern.SPIT_MULTIBOUNCE || m_current_pattern == Pattern.SPIT_AIM)
		{
			OnSpitBegin();
		}
		else if(m_current_pattern == Pattern.OBSTACLE)
		{
			OnObstacleBegin();
			PlayAnim(anim_idle);
		}
		else if(m_current_pattern == Pattern.SPAWN)
		{
			OnSpawnBegin();
		}
	}

	protected override void OnProcessPlay(float deltaTime)
	{
		// The clock advances before the dispatch, so each Process_ method sees time that includes
		// this frame.
		m_elapsed_pattern_time += deltaTime;
		switch(m_current_pattern)
		{
		case Pattern.REST:
			Process_Rest(deltaTime); break;
		case Pattern.PATROL:
			Process_Patrol(deltaTime); break;
		case Pattern.OBSTACLE:
			Process_Obstacle(deltaTime); break;
		case Pattern.SPAWN:
			Process_Spawn(deltaTime); break;
		case Pattern.SPIT:
		case Pattern.SPIT_AIM:
		case Pattern.SPIT_MULTIBOUNCE:
			Process_Spit(deltaTime); break;
		case Pattern.DASH:
		case Pattern.DASH_BITE_2:
		case Pattern.DASH_BITE:
			Process_Dash(deltaTime); break;
		}

		// 몬스터 생성
		ProcessEmitEnemy(deltaTime);
	}

	void ProcessEmitEnemy(float deltaTime)
	{
		m_elapsed_enemy_create_time += deltaTime;
		if(m_elapsed_enemy_create_time >= m_enemy_create_tick)
		{
			m_elapsed_enemy_create_time = 0f;
			// Each emission shortens the interval by 0.1: 5.0, 4.9, 4.8 and so on, reaching the
			// 1.5 floor after about 35 emissions.
			m_enemy_create_tick = Mathf.Max(m_enemy_create_tick_min, m_enemy_create_tick - .1f);
			Vector3 pos = this.transform.position;
			// The random x spans the tunnel width, and z is fixed at 70, ahead of the boss's lane.
			pos.x = UnityEngine.Random.Range(-DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius);
			pos.y = 0f;
			pos.z = 70f;

			SCENE.CreateEnemy(m_emit_enemy_key, pos);
		}
	}

	#region [REST]

	void Process_Rest(float deltaTime)
	{
		if(m_elapsed_pattern_time >= m_duration_rest)
		{
			ChangeNextPattern();
		}
	}
	#endregion

	#region [PATROL]
	void Process_Patrol(float deltaTime)
	{
		float offset_x = 2.5f;
		float offset_y = 0.5f;
		// sin 그래프를 x,y 축으로 추가
		// sin : 0 ~ 2PI 에서 1회 진동이므로 1초에 1회 진동하려면 2*PI*1 => 2PI

		Vector3 pos = m_position_ref;
		// sin(PI·t) gives x a 2-second period with amplitude 2.5 around m_position_ref. y uses
		// 2·PI, giving a 1-second period with amplitude 0.5.
		pos.x += Mathf.Sin(m_elapsed_pattern_time * Mathf.PI * 1f) * offset_x;
		pos.y += Mathf.Sin(m_elapsed_pattern_time * Mathf.PI * 2f) * offset_y;
		this.transform.position = pos;

		if(m_elapsed_pattern_time >= m_duration_patrol)
		{
			ChangeNextPattern();
		}
	}

	#endregion

	#region [OBSTACLE]

	void OnObstacleBegin() 
	{
		m_obstacle_elapsed_time = 0f;
		// Higher levels emit faster. Level 0 gives a 1.5 s tick, and level 2 gives 1.0 s.
		m_obstacle_tick = 1.5f - m_level * .25f;
	}

	void Process_Obstacle(float deltaTime)
	{
		float offset_x = 2.5f;
		float offset_y = 1f;
		float move_z = 10f;

		Vector3 pos = m_position_ref;
		// Dividing by the tick ties the sway to the emit rate. x completes half a swing per tick,
		// and z swings ±10 on a cosine.
		float radian = m_elapsed_pattern_time * Mathf.PI / m_obstacle_tick;
		pos.x += Mathf.Sin(radian) * offset_x;
		pos.y += Mathf.Sin(radian * 2f) * offset_y;
		pos.z += Mathf.Cos(radian) * move_z;

		this.transform.position = pos;

		m_obstacle_elapsed_time += deltaTime;
		// Debris spawns at the boss's current x and y but at z 70. With a 1.5 s tick over the 4 s
		// duration, that gives two emissions.
		if(m_obstacle_elapsed_time >= m_obstacle_tick)
		{
			m_obstacle_elapsed_time = 0f;
			Vector3 emit_pos = this.transform.position;
			emit_pos.z = 70f;
			SCENE.CreateEnemy(m_obstacle_key, emit_pos);
		}

		if(m_elapsed_pattern_time >= m_obstacle_duration)
		{
			ChangeNextPattern();
		}
	}
	#endregion

	#region [SPAWN]
	void OnSpawnBegin()
	{
		m_spawn_index = 0;
		m_is_spawned = false;

		PlayAnim(anim_atk_3);
	}

	void Process_Spawn(float deltaTime)
	{
		if(!m_is_spawned)
		{
			if(m_elapsed_pattern_time >= m_spawn_time)
			{
				m_is_spawned = true;
				// Each wave grows with level. Level 1 spawns 6 parasites per wave.
				m_spawn_enemy_count = 4 + m_level * 2;
				for(int i=0; i<m_spawn_enemy_count; i++)
				{
					Enemy_ParasiteSpawn spawn = (Enemy_ParasiteSpawn)SCENE.CreateEnemy(m_spawn_enemy_key, this.transform.position);
					Vector3 pos = this.transform.position;
					float x = UnityEngine.Random.Range(-m_spawn_range, m_spawn_range);
					// With range 3, each parasite lands 1.5 to 6 units toward lower z from the
					// boss. x is clamped so it stays inside the tunnel.
					float z = UnityEngine.Random.Range(-m_spawn_range * 2f, -m_spawn_range*.5f);
					pos.x = Mathf.Clamp(pos.x + x, -DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius);
					pos.z += z;
					spawn.Leap( pos, true);
				}

				m_spawn_index ++;
				EFF.PlayEffect("Particle/Boss/Boss_Spawn", this.transform.position, Quaternion.identity, 4f);
				SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_5", .75f);
			}
		}
		else
		{
			// Once the attack animation ends, either finish or start another wave. Resetting the
			// pattern clock makes each wave wait m_spawn_time again, until m_spawn_count (2) waves
			// are done.
			if(!m_animation.IsPlaying(anim_atk_3))
			{
				if(m_spawn_index >= m_spawn_count)
				{
					ChangeNextPattern();
				}
				else
				{
					m_elapsed_pattern_time = 0f;
					m_is_spawned = false;
					PlayAnim(anim_atk_3);
				}
			}
		}
	}

	#endregion

	#region [SPIT]

	void OnSpitBegin()
	{
		m_spit_index = 0;
		// Plain SPIT keeps these defaults: one spit at normal animation speed.
		m_spit_count = 1;

		m_spit_speed_scale = 1f;
		// Bullet speed grows by 10 per level. Level 2 gives 70.
		m_spit_velocity = 50f + (float)m_level * 10;

		m_spit_speed_scale = 1f;
		if(m_current_pattern == Pattern.SPIT_MULTIBOUNCE)
		{
			// Integer Range, so 1 or 2 spits plus the level. SPIT_AIM below gives 3 or 4 plus the
			// level.
			m_spit_count = UnityEngine.Random.Range(1,3) + m_level;
			m_spit_speed_scale = 1f + m_level * .25f;
		}
		else if(m_current_pattern == Pattern.SPIT_AIM)
		{
			m_spit_count = UnityEngine.Random.Range(3,5) + m_level;
			m_spit_speed_scale = 3f + m_level * .5f;
		}

		PlaySpit();
	}

	void PlaySpit()
	{
		m_elapsed_spit_time = 0f;
		m_is_spit = false;
		// Speeding up the animation also shortens the fire delay in Process_Spit. At SPIT_AIM
		// level 0 the scale is 3, so the shot leaves 1/3 s in.
		m_animation[anim_atk_1].speed = m_spit_speed_scale;
		PlayAnim(anim_atk_1);
	}


	void Process_Spit(float deltaTime)
	{
		m_elapsed_spit_time += deltaTime;

		if(m_animation.IsPlaying(anim_atk_1))
		{
			// m_is_spit limits each animation play to one volley.
			if(m_elapsed_spit_time >= (m_spit_time / m_spit_speed_scale) && !m_is_spit)
			{
				m_is_spit = true;

				bool bounce = ( m_current_pattern == Pattern.SPIT_MULTIBOUNCE );

				/// 방향성
				Vector3 shot_point = m_dummy_mouth.position;
				// The base direction points from the mouth toward the point with the same x at y 0
				// and z 0.
				Vector3 shot_dest = shot_point;
				shot_dest.y = 0 ;
				shot_dest.z = 0;
				shot_dest = shot_dest - shot_point;
				shot_dest.Normalize();

				int count = 1;
				if(m_current_pattern == Pattern.SPIT_MULTIBOUNCE)
				{
					count = 3;
				}	
				float total_angle = 25f;
				float angle_scale = total_angle / count;

				// The spread is centered on the base direction. For count 3 the step is 25/3 ≈
				// 8.33°, giving yaw angles of -8.33°, 0° and +8.33°.
				float start_angle = -angle_scale * ((count-1f) * .5f);

				for(int i=0; i<count;i++)
				{
					Vector3 shot_dir = shot_dest;
					if(m_current_pattern == Pattern.SPIT_MULTIBOUNCE)
					{
						float angle = start_angle + i * angle_scale;
						shot_dir = Quaternion.AngleAxis(angle, Vector3.up) * shot_dest;
					}
					else if(m_current_pattern == Pattern.SPIT_AIM)
					{
						// SPIT_AIM keeps count 1 and aims that single bullet at the player's
						// current position.
						shot_dir = SCENE.player.transform.position - shot_point;
						shot_dir.Normalize();
					}

					SCENE.ShotEnemyBullet(bounce, Damage, m_spit_bullet_path, shot_point, shot_dir, m_spit_velocity, 0f, 0f);
				}

				// Spit 사운드
				SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_5", .75f);
			}
		}
		else
		{
			// Animation end marks one completed spit, and spits replay until m_spit_count is
			// reached.
			m_spit_index++;
			if(m_spit_index >= m_spit_count)
			{
				ChangeNextPattern();
			}
			else
			{
				PlaySpit();
			}
		}
	}

	#endregion

	#region [DASH]

	void OnDashBegin()
	{
		PlayAnim(anim_dash_cast);
		SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/cast_1", .75f);

		m_eff_dash.SetActive(true);

		m_bite_index = 0;
		m_dash_step = DASH_STEP.CAST;
		m_elapsed_dash_time = 0f;
		// Matching x makes the dash run straight along z to z 5 at y 0.
		m_pos_dash_dest.x = this.transform.position.x;
		m_is_bite_hit = false;
		m_is_bite_sound = false;
	}

	void OnDashReturn()
	{
		m_eff_dash.SetActive(false);
		m_eff_bite.SetActive(false);
		m_elapsed_dash_time = 0f;
		m_dash_step = DASH_STEP.RETURN;

		// The return starts from wherever the dash or bites left the boss, with the model turned
		// back to face -z.
		m_pos_dash_begin = this.transform.position;
		m_model.forward = Vector3.back;

		PlayAnim(anim_idle);
	}


	void PlayBite()
	{
		m_elapsed_bite_time = 0f;
		m_bite_checktime = 0f;
		m_is_bite_hit = false;
		m_is_bite_sound = false;

		m_eff_dash.SetActive(false);
		m_eff_bite.SetActive(true);

		LookRandomDirection(30f);

		// Bites speed up with level. Level 2 plays at 3× speed.
		m_animation[anim_atk_2].speed = 2f + m_level * .5f;
		PlayAnim(anim_atk_2);
	}

	void LookRandomDirection(float range)
	{
		// 랜덤하게 고개 돌리기
		float angle = Random.Range(-range, range);
		// Rotates Vector3.back by a random yaw within ±range degrees, so each bite turns the head
		// differently.
		Vector3 dir = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.back;
		dir.Normalize();
		m_model.forward = dir;
	}

	void Process_Dash(float deltaTime)
	{
		m_elapsed_dash_time += deltaTime;

		if(m_dash_step == DASH_STEP.CAST)
		{
			if(!m_animation.IsPlaying(anim_dash_cast))
			{
				m_elapsed_dash_time = 0f;
				m_dash_step = DASH_STEP.MOVE;
				// The start point is captured when the cast ends, so the slide begins at the
				// boss's position at that moment.
				m_pos_dash_begin = this.transform.position;

				PlayAnim(anim_dash_shot);
				SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_1", .75f);
			}
		}
		else if(m_dash_step == DASH_STEP.MOVE)
		{
			// Clamped so the position holds at the destination once the 1-second slide is over.
			float ratio = Mathf.Clamp01(m_elapsed_dash_time / m_duration_dash);
			Vector3 pos = Vector3.Lerp(m_pos_dash_begin, m_pos_dash_dest, ratio);
			this.transform.position = pos;


			if(ratio >= 1f)
			{
				// The dash body checks for a hit once, on arrival.
				SCENE.CheckPlayerCrash_Cylinder(Damage, this.transform.position, this.transform.position, m_dash_crash_range);
				if(m_current_pattern == Pattern.DASH_BITE)
				{
					m_elapsed_dash_time = 0f;
					m_dash_step = DASH_STEP.BITE;
					// DASH_BITE always bites twice, while DASH_BITE_2 below bites 3 plus the level
					// times.
					m_bite_count = 2;
					m_bite_index = 0;
					PlayBite();
				}
				else if(m_current_pattern == Pattern.DASH_BITE_2)
				{
					m_elapsed_dash_time = 0f;
					m_dash_step = DASH_STEP.BITE;
					m_bite_count = (3 + m_level);
					m_bite_index = 0;
					PlayBite();
				}
				else
				{
					OnDashReturn();
				}
			}
		}
		else if(m_dash_step == DASH_STEP.BITE)
		{
			m_elapsed_bite_time += deltaTime;
			// The playing state is sampled before CheckBite, so the final frame of a bite still
			// runs its hit check.
			bool is_playing = m_animation.IsPlaying(m_current_anim_id);
			CheckBite(deltaTime);
			if(!is_playing)
			{
				m_bite_index++;
				if(m_bite_index >= m_bite_count)
				{
					OnDashReturn();
				}
				else
				{
					PlayBite();
				}
			}
		}
		else if(m_dash_step == DASH_STEP.RETURN)
		{
			// A negative value clamps to 0, so the boss holds in place for m_duration_dash_hold (1
			// s), then slides home over 1.5 s, 2.5 s in total.
			float ratio = Mathf.Clamp01((m_elapsed_dash_time - m_duration_dash_hold) / m_duration_return);
			Vector3 pos = Vector3.Lerp(m_pos_dash_begin, m_position_ref, ratio);
			this.transform.position = pos;

			if(ratio >= 1f)
			{
				PlayAnim(anim_idle);
				ChangeNextPattern();
			}
		}
	}

	void CheckBite(float deltaTime)
	{
		// 충돌 체크
		m_bite_checktime += deltaTime;
		// Hits and sound are checked every 0.2 s, not every frame. By the first check the 0.05 s
		// sound threshold has already passed, and each bite can land at most once because PlayBite
		// clears m_is_bite_hit.
		if(m_bite_checktime >= .2f)
		{
			m_bite_checktime = 0f;

			// 적절한 타이밍에 소리출력
			if(m_elapsed_bite_time >=0.05f && !m_is_bite_sound)
			{
				m_is_bite_sound = true;
				SOUND.PlaySound("Sound/Effect/Play/Boss/boss_punch_short", .75f);
			}

			// 충돌했는지 체크
			if(!m_is_bite_hit)
			{
				m_is_bite_hit = SCENE.CheckPlayerCrash_Cylinder(Damage, m_dummy_body.position, m_dummy_mouth.position, m_bite_crash_range);
			}
		}
	}

	#endregion
}
