using UnityEngine;
using System;

public class Enemy_Ghost : Object_Enemy
{
	public string anim_idle = "idle_1";				// idle 애니메이션
	public string anim_hit = "hit_1";					// 피격 애니메이션
	
	private string anim_throw = "shot_1";				// 투척 애니메이션
	private string anim_link = "shot_3";				// 연결 애니메이션
	private string anim_shot = "shot_2";				// 레이저 샷 애니메이션

	private Vector3 m_base_scale = Vector3.one;		// 원래 스케일
	private Vector3 m_scale_offset = Vector3.one;	// 스케일 보정
	private Vector3 m_sidemove_direction = Vector3.back;	// 좌, 우, 상, 하 이동 방향
	private bool m_is_look_forward = false;			// 앞쪽으로 이동하는 중인가?
	private bool m_is_look_player = false;			// 플레이어를 쳐다보는 중인가?
	private bool m_is_stop = false;					// 멈춘 상태인가

	// 애니메이션
	private Animation m_animation;
	// 텍스쳐
	public SkinnedMeshRenderer	skin_renderer	= null;
	private Material m_material					= null;

	// 투척 특성
	private INFO.EnemyAbilityProperty m_ability_throw		= null;
	// 크기 변경 특성
	private INFO.EnemyAbilityProperty m_ability_small		= null;
	// 투명 특성
	private INFO.EnemyAbilityProperty m_ability_cloak		= null;
	// 깜빡임 특성
	private INFO.EnemyAbilityProperty m_ability_blink		= null;
	// 환영 특성
	private INFO.EnemyAbilityProperty m_ability_hallucination	= null;
	// 레이저 샷 특성
	private INFO.EnemyAbilityProperty m_ability_laser_shot	= null;
	// 연결 특성
	private INFO.EnemyAbilityProperty m_ability_link			= null;

	private float m_elapsed_throw_time			= 0.0f;		// 투척 특성 경과시간
	private float m_elapsed_small_time			= 0.0f;		// 크기 변경 특성 경과시간
	/// <summary>
	/// Starting at 100 makes the first fade-in already complete, so alpha is 1. It also means the
	/// cloak turns on at the first tick unless arg_1 is above 100.
	/// </summary>
	private float m_elapsed_cloak_time			= 100.0f;	// 투명 특성 경과시간
	private float m_elapsed_blink_time			= 0.0f;		// 깜빡임 특성 경과시간
	private float m_elapsed_hallucination_time	= 0.0f;		// 환영 특성 경과시간
	private float m_elapsed_lasershot_time		= 0.0f;		// 레이저 샷 특성 경과시간
	private float m_elapsed_link_time			= 0.0f;		// 연결 특성 경과시간

	private float m_scale_time					= 0.5f;		// 투명시 크기 변경시간
	private float m_blend_time					= 0.5f;		// 투명시 페이드 변경 시간
	private float m_blink_delay					= 0.3f;		// 깜빡임 시간

	private bool m_is_active_small				= false;	// 크기변경 온 상태인가?
	private bool m_is_active_cloak				= false;	// 투명 상태인가?

	private bool m_is_playing_throw				= false;	// 투척 애니메이션 플레이 중
	private bool m_is_thrown					= false;	// 스로우를 했는가?
	private Transform[] m_dummy_eyes			= new Transform[2];		// 눈 더미
	private Transform m_dummy_hand				= null;		// 손 더미

	private bool m_is_idle = true;							// 아이들 상태인가?

	// - 연결 특성 관련 ----------------------//
	private string m_path_link						= "Eff_Ghost_Link";
												
	private bool m_is_playing_link					= false;// 연결 애니메이션 플레이 중
	private Eff_Ghost_Link m_link_effect			= null;	// 연결 이펙트

	// - 깜빡임 특성 관련 ------------------//
	private float m_blink_limit_distance			= 10.0f;// 깜빡이기를 할 수 있는 거리
	private bool m_is_active_blink					= false;// 깜빡이는 상태인가?

	// - 스로우 관련 -----------------------//
	private float m_throw_time						= 0.35f;// 던지기 시간

	// - 환영 관련 --------------------//
	private string m_hallucination_key				= "Ghost_Hallucination";
	
	// - 레이저 샷 관련 --------------------//
	private string m_path_lasershot					= "Eff_Ghost_Laser_Shot";// 레이저 이펙트 경로
	private float m_lasershot_radius				= 0.15f;// 레이저 반지름
	private float m_lasershot_length				= 100.0f;// 레이저 길이
	private float m_laser_fadein_time				= 0.5f;	// 레이저 페이드 인 시간
													
	private bool m_is_active_lasershot				= false;// 레이저 샷 실행 상태인가?
	private float m_elapsed_lasershot_damage		= 0.0f;	// 데미지 경과시간
	private float m_lasershot_damage_tick			= 0.1f;	// 데미지 간격
	private float m_lasershot_minimum_distance		= 20.0f;// 레이저 샷을 시전하는 최소한의 거리

	private Eff_Ghost_Laser[] m_lasershot			= new Eff_Ghost_Laser[2];	// 레이저 이펙트
	private AudioSource m_sound_laser;				// 레이저 사운드

	// - 연결 특성 관련 ----------------------//
	private string m_link_debuff					= string.Empty;// 연결 특성시 사용하는 디버프명
	private float m_link_debuff_power				= 1.0f;	// 연결 특성시 사용하는 디버프파워
	private Vector3 m_link_offset					= new Vector3(0.3f, 0.0f, -0.4f);// 손 더미 위치 보정

	protected override void OnEnemyBind()
	{
		// --------------------//
		// 애니메이션 바인드
		// --------------------//
		if (m_model.transform.FindChild("Model") != null)
		{
			m_animation = m_model.transform.FindChild("Model").animation;
			m_animation.Play(anim_idle);
		}

		// --------------------//
		// 옆 이동 방향 설정
		// --------------------//
		m_sidemove_direction.x = UnityEngine.Random.Range(-1.0f, 1.0f);
		m_sidemove_direction.y = 0.0f;
		m_sidemove_direction.z = 0.0f;
		m_sidemove_direction.Normalize();

		// --------------------//
		// 상태 관련 초기화
		// --------------------//
		m_base_scale = Vector3.one;
		m_scale_offset = Vector3.one;
		m_is_look_forward = false;
		m_is_look_player = false;
		m_is_stop = false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// --------------------//
		// 레이저 이펙트 해제
		// --------------------//
		ClearLaser();
	}

	protected override void OnProcessMove(float deltaTime)
	{
		// -------------------//
		// 스피드 오프셋 보정
		// -------------------//
		if (m_speed_offset > 0.0f)
		{
			// The speed bonus decays at 5 units per second and never goes below zero. For example,
			// an offset of 2 is gone after 0.4 s.
			m_speed_offset = Mathf.Max(0.0f, m_speed_offset - 5.0f * deltaTime);
		}

		// -------------------//
		// 이동 속도 계산
		// -------------------//
		float speed_scale = m_speed_scale * PLAYER.global_enemy_speed_scale;
		
		if (m_is_modulate_speed)
		{
			if (transform.position.z <= 50.0f)
			{
				// Near the player the speed is scaled between 0.8 at z = 0 and 0.925 at z = 50,
				// because z / 80 is 0.625 there.
				speed_scale *= Mathf.Clamp01(transform.position.z / 80.0f) * 0.2f + 0.8f;
			}
		}

		// -------------------//
		// 옆 이동 거리 계산
		// -------------------//
		Vector3 offset = m_sidemove_direction * speed_scale;

		// -------------------//
		// 정면 이동 거리 계산
		// -------------------//
		float move_z = Mathf.Min(0.0f, (m_speed + m_speed_offset - PLAYER.speed) * speed_scale);

		if (m_is_stop)
		{
			move_z = 0.0f;
		}

		Vector3 final = transform.position;
		final += offset * deltaTime;
		final.x += m_speed_x * deltaTime;
		final.z += move_z * deltaTime;

		// -------------------//
		// 옆 방향 보정
		// -------------------//
		float bound = DEF.ENV.tunnel_radius;

		// The direction flips only while it still points outward, so the ghost does not flip back
		// and forth every frame while it is past the wall.
		if (final.x - m_radius < -bound && m_sidemove_direction.x < 0.0f)
		{
			m_sidemove_direction.x = -m_sidemove_direction.x;
		}
		else if (final.x + m_radius > bound && m_sidemove_direction.x > 0.0f)
		{
			m_sidemove_direction.x = -m_sidemove_direction.x;
		}

		if (final.y - m_radius < -bound && m_sidemove_direction.y < 0.0f)
		{
			m_sidemove_direction.y = -m_sidemove_direction.y;
		}
		else if (final.y + m_radius > bound && m_sidemove_direction.y > 0.0f)
		{
			m_sidemove_direction.y = -m_sidemove_direction.y;
		}

		// -------------------//
		// 방향 설정
		// -------------------//
		Vector3 direction = final - transform.position;

		if (m_is_look_player)
		{
			// While linked, the ghost turns to face the player instead of its path.
			direction = SCENE.player.transform.position - transform.position;
		}
		else if (m_is_look_forward)
		{
			// While the laser fires, it faces straight down -z toward the player's side.
			direction = Vector3.back;
		}

		// A zero vector cannot be normalized into a facing, so the old forward is kept when there
		// is no movement.
		if (direction.magnitude != 0)
		{
            direction.Normalize();
		    transform.forward = direction;
		}

		transform.position = final;
	}

	protected override void OnEnemyProcess(float deltaTime)
	{
		// -------------------//
		// 특성 처리
		// -------------------//
		ProcessAbility(deltaTime);

		// -------------------//
		// idle 애니메이션 보정
		// -------------------//
		if (m_animation != null &&
			!m_animation.IsPlaying(anim_idle) &&
			!m_animation.IsPlaying("shot_1") &&
			!m_animation.IsPlaying("shot_2") &&
			!m_animation.IsPlaying("shot_3") &&
			!m_animation.IsPlaying(anim_hit))
		{
			m_animation.Play(anim_idle);
		}

		// -------------------//
		// 스케일 보정
		// -------------------//
		Vector3 scale = m_base_scale;
		scale.x *= m_scale_offset.x;
		scale.y *= m_scale_offset.y;
		scale.z *= m_scale_offset.z;
		m_model.localScale = scale;
	}

	protected override void OnEnemyHit()
	{
		// -------------------------//
		// 피격 애니메이션 변경
		// -------------------------//
		if (m_animation != null &&
			m_animation.IsPlaying(anim_idle))
		{
			m_animation.Play(anim_hit);
		}
	}

	protected override void OnEnemyDead()
	{
		// -------------------//
		// player 제거 처리 통보
		// -------------------//
		PLAYER.OnDestroyEnemy(m_info);

		// -------------------//
		// play 제거 처리 통보
		// -------------------//
		PLAY.OnDestroyEnemy(m_info);

		// -------------------//
		// 보상
		// -------------------//
		CheckRewardCell();
		CheckRewardItem();

		// -------------------//
		// 특성 비활성화
		// -------------------//
		CheckAbilityDead();
	}

	protected override void OnEnemyBindAbility()
	{
		// -------------------//
		// 특성 정보 찾기
		// -------------------//
		m_ability_throw			= GetAbilityProperty(ABILITY.THROW);
		m_ability_small			= GetAbilityProperty(ABILITY.SMALL);
		m_ability_cloak			= GetAbilityProperty(ABILITY.CLOAK);
		m_ability_blink			= GetAbilityProperty(ABILITY.BLINK);
		m_ability_hallucination	= GetAbilityProperty(ABILITY.HALLUCINATION);
		m_ability_laser_shot	= GetAbilityProperty(ABILITY.LASER_SHOT);
		m_ability_link			= GetAbilityProperty(ABILITY.LINK);

		// -------------------//
		// 더미 찾기
		// -------------------//
		if (skin_renderer != null && m_material == null)
		{
			// The material is copied so alpha changes touch only this ghost. The null check makes
			// the copy happen once per instance.
			m_material = new Material(skin_renderer.material);
			skin_renderer.material = m_material;
		}
		
		if (m_dummy_eyes[0] == null)
		{
			m_dummy_eyes[0] = UTIL.BONE.SearchHierarchyForBone(m_model, "eff_eye_L");
		}

		if (m_dummy_eyes[1] == null)
		{
			m_dummy_eyes[1] = UTIL.BONE.SearchHierarchyForBone(m_model, "eff_eye_R");
		}

		if (m_dummy_hand == null)
		{
			m_dummy_hand = UTIL.BONE.SearchHierarchyForBone(m_model, "Dummy_hand_L");
		}

		// -------------------//
		// 초기화
		// -------------------//
		m_elapsed_throw_time			= 0.0f;		// 투척 특성 경과시간
		m_elapsed_small_time			= 0.0f;		// 크기 변경 특성 경과시간
		// This must match the field's starting value so a rebound ghost starts fully visible.
		m_elapsed_cloak_time			= 100.0f;	// 투명 특성 경과시간
		m_elapsed_blink_time			= 0.0f;		// 깜빡임 특성 경과시간
		m_elapsed_hallucination_time	= 0.0f;		// 환영 특성 경과시간
		m_elapsed_lasershot_time		= 0.0f;		// 레이저 샷 특성 경과시간
		m_elapsed_link_time				= 0.0f;		// 연결 특성 경과시간

		m_scale_time					= 0.5f;		// 투명시 크기 변경시간
		m_blend_time					= 0.5f;		// 투명시 페이드 변경 시간
		m_blink_delay					= 0.3f;		// 깜빡임 시간

		m_is_active_small				= false;	// 크기변경 온 상태인가?
		m_is_active_cloak				= false;	// 투명 상태인가?
	
		m_is_playing_throw				= false;	// 투척 애니메이션 플레이 중
		m_is_thrown					= false;
		m_is_idle						= true;
		m_is_playing_link				= false;	// 연결 애니메이션 플레이 중
	
		m_is_active_blink				= false;	// 깜빡임
	
		m_is_active_lasershot			= false;	// 레이저 샷 실행 상태인가?
	
		m_is_look_forward				= false;	// 앞쪽을 쳐다보는 중인가?
	}

	/// <summary>
	/// 특성 죽을 때 확인
	/// </summary>
	void CheckAbilityDead()
	{
		// 연결중일 경우 연결 끊기
		if (m_link_effect != null)
		{
			// The link effect is separate from the ghost and would stay in the scene if it were
			// not destroyed here.
			Destroy(m_link_effect.gameObject);
			m_link_effect = null;
		}

		// This re-enables the object in case it died while hidden mid-blink.
		gameObject.SetActive(true);
		ClearLaser();
	}

	/// <summary>
	/// 특성 처리
	/// </summary>
	void ProcessAbility(float deltaTime)
	{
		// 던지기
		CheckThrow(deltaTime);

		// 크기 변경
		CheckSmall(deltaTime);

		// 투명 모드
		CheckCloak(deltaTime);

		// 깜빡이기
		CheckBlink(deltaTime);

		// 환영
		CheckHallucination(deltaTime);
		
		// 레이저 샷
		CheckLaserShot(deltaTime);

		// 연결
		CheckLink(deltaTime);

		// -------------------//
		// 스케일 보정
		// -------------------//
		Vector3 scale = m_base_scale;
		scale.x *= m_scale_offset.x;
		scale.y *= m_scale_offset.y;
		scale.z *= m_scale_offset.z;
		m_model.localScale = scale;
	}

	/// <summary>
	/// 손톱 던지기
	/// </summary>
	void CheckThrow(float deltaTime)
	{
		//-----------------------------//
		// 던지기를 가지고 있을 경우
		//-----------------------------//
		if (m_ability_throw != null)
		{
			m_elapsed_throw_time += deltaTime;

			// idle 상태일 경우
			if (m_is_playing_throw == false)
			{
				// A throw starts only from idle, after arg_1 seconds have passed since the last
				// throw ended.
				if (m_is_idle && m_elapsed_throw_time >= m_ability_throw.arg_1)
				{
					m_elapsed_throw_time = 0.0f;
					
					m_is_idle = false;
					m_is_playing_throw = true;
					m_is_thrown = false;
					m_animation.Play(anim_throw);
				}
			}
			// 애니메이션 플레이 중
			else
			{
				// 던지기
				if (m_elapsed_throw_time >= m_throw_time && m_is_thrown == false)
				{
					m_is_thrown = true;

					Vector3 position = m_dummy_hand.transform.position;
					Vector3 direction = SCENE.player.transform.position - position;
					direction.Normalize();

					String key = m_ability_throw.arg_string;
					float speed = m_ability_throw.arg_2;
					float angular_speed = m_ability_throw.arg_3;
					float delay = m_ability_throw.arg_4;

					// -------------------//
					// 게임에 장애요소 넣기
					// -------------------//
					float powerScale = 1.0f;

					// The upper bound is exclusive for ints, so 0 to 3 picks one of four bullet
					// kinds evenly. Each kind replaces the configured arg_string key.
					int random = UnityEngine.Random.Range(0, 4);

					if (random == 0)
					{
						key = "Bullet_Ghost_Burning";
						powerScale = 10.0f;
					}
					else if (random == 1)
					{
						key = "Bullet_Ghost_Shock";
					}
					else if (random == 2)
					{
						key = "Bullet_Ghost_Energy";
						powerScale = 10.0f;
					}
					else if (random == 3)
					{
						key = "Bullet_Ghost_Slow";
						powerScale = 0.5f;
					}

					SCENE.ShotEnemyBullet(false, speed, key, position, direction, angular_speed, delay, powerScale);

					// -------------------//
					// 투척 소리 재생
					// -------------------//
					SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_2", 0.75f, false);
				}

				// The whole throw cycle lasts 0.5 s. After that the timer restarts, so the next
				// throw waits arg_1 more seconds.
				if (m_elapsed_throw_time >= 0.5f)
				{
					m_elapsed_throw_time = 0.0f;

					m_is_playing_throw = false;
					m_is_idle = true;
					m_animation.Play(anim_idle);
				}
			}
		}
	}
	
	/// <summary>
	/// 소형화
	/// </summary>
	void CheckSmall(float deltaTime)
	{
		if (m_ability_small != null)
		{
			float scale = 1.0f;

			m_elapsed_small_time += deltaTime;

			if (m_is_active_small == false)
			{
				// When not shrunk, the scale grows from arg_3 back to 1 over m_scale_time. For
				// example, with arg_3 0.5 at 0.25 s the value is 0.5, giving a scale of 0.75.
				float value = Mathf.Clamp01(m_elapsed_small_time / m_scale_time);
				
				scale = Mathf.Lerp(m_ability_small.arg_3, 1.0f, value);

				// The full size lasts arg_1 seconds, and the small size lasts arg_2 seconds.
				if (m_elapsed_small_time >= m_ability_small.arg_1)
				{
					m_elapsed_small_time = 0.0f;

					m_is_active_small = true;
				}
			}
			else
			{
				float value = Mathf.Clamp01(m_elapsed_small_time / m_scale_time);

				scale = Mathf.Lerp(1.0f, m_ability_small.arg_3, value);

				if (m_elapsed_small_time >= m_ability_small.arg_2)
				{
					m_elapsed_small_time = 0.0f;

					m_is_active_small = false;
				}
			}
			
			// -------------------//
			// 적 반지름 보정
			// -------------------//
			m_radius = m_radius_base * scale;

			m_base_scale = Vector3.one * scale;
		}
	}

	/// <summary>
	/// 투명화
	/// </summary>
	void CheckCloak(float deltaTime)
	{
		if (m_ability_cloak != null)
		{
			m_elapsed_cloak_time += deltaTime;

			if (m_is_active_cloak == false)
			{
				// -----------------------//
				// m_blend_time 동안 페이드인
				// -----------------------//
				float blend = Mathf.Clamp01(m_elapsed_cloak_time / m_blend_time);

				Color color = Color.white; 
				color.a = blend;
				m_material.SetColor("_Color", color);

				if (m_elapsed_cloak_time >= m_ability_cloak.arg_1)
				{
					m_elapsed_cloak_time = 0.0f;

					m_is_active_cloak = true;

					// 투명화 될 때 비활성화
					m_is_visible_gauge = false;
				}
			}
			else
			{
				// -----------------------//
				// m_blend_time 동안 페이드아웃
				// -----------------------//
				float blend = Mathf.Clamp01(m_elapsed_cloak_time / m_blend_time);

				Color color = Color.white; 
				color.a = 1.0f - blend;
				m_material.SetColor("_Color", color);

				if (m_elapsed_cloak_time >= m_ability_cloak.arg_2)
				{
					m_elapsed_cloak_time = 0.0f;

					m_is_active_cloak = false;

					// 불투명화 될 때 활성화
					m_is_visible_gauge = true;
				}
			}
		}
	}

	/// <summary>
	/// 깜빡임
	/// </summary>
	void CheckBlink(float deltaTime)
	{
		if (m_ability_blink != null)
		{
			// A blink is allowed only while the ghost is at least 10 units out along z.
			bool is_able = transform.position.z >= m_blink_limit_distance;

			m_elapsed_blink_time += deltaTime;

			// 모습 감추기
			if (m_is_active_blink == false)
			{
				if (m_elapsed_blink_time >= m_ability_blink.arg_1 && is_able)
				{
					m_elapsed_blink_time = 0.0f;

					m_is_active_blink = true;

					// -----------------------//
					// 이펙트 출력
					// -----------------------//
					EFF.PlayEffect("Particle/Enemy/Eff_Ghost_Blink_start", transform.position, 2.0f);
					SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/blink_in", 0.75f, false);

					// The ghost is hidden first and then moved arg_2 units toward the player, so
					// it reappears closer.
					gameObject.SetActive(false);

					Vector3 position = transform.position;
					position.z -= m_ability_blink.arg_2;
					transform.position = position;
				}
			}
			// 다시 모습 보이기
			else
			{
				// The ghost reappears after m_blink_delay seconds, or at once if it has come
				// inside the blink range.
				if (m_elapsed_blink_time >= m_blink_delay || is_able == false)
				{
					m_elapsed_blink_time = 0.0f;

					m_is_active_blink = false;

					gameObject.SetActive(true);

					// -----------------------//
					// 이펙트 출력
					// -----------------------//
					EFF.PlayEffect("Particle/Enemy/Eff_Ghost_Blink", this.transform.position, 2.0f);
					SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/blink_out", 0.75f, false);
				}
			}
		}
	}

	/// <summary>
	/// 환영
	/// </summary>
	void CheckHallucination(float deltaTime)
	{
		if (m_ability_hallucination != null)
		{
			m_elapsed_hallucination_time += deltaTime;

			if (m_elapsed_hallucination_time >= m_ability_hallucination.arg_1)
			{
				m_elapsed_hallucination_time = 0.0f;

				// The float argument is truncated, so 2.9 spawns 2 copies. A value of 0 or less
				// spawns none, but the timer still resets.
				int count = (int)m_ability_hallucination.arg_2;

				for (int i = 0; i < count; ++i)
				{
					SCENE.CreateEnemy(m_hallucination_key, transform.position);
				}
			}
		}
	}

	/// <summary>
	/// 레이저 샷
	/// </summary>
	void CheckLaserShot(float deltaTime)
	{
		if (m_ability_laser_shot != null)
		{
			m_elapsed_lasershot_time += deltaTime;

			if (m_is_active_lasershot == false)
			{
				// ------------------//
				// 최소 플레이어와의 거리
				// ------------------//
				bool is_able_distance = transform.position.z >= m_lasershot_minimum_distance;

				if (m_elapsed_lasershot_time >= m_ability_laser_shot.arg_1 && is_able_distance)
				{
					m_elapsed_lasershot_time = 0.0f;

					m_is_active_lasershot = true;
					m_is_look_forward = true;

					// ------------------//
					// 레이저 샷 생성
					// ------------------//
					CreateLaser();

					// ------------------//
					// 모션 변경
					// ------------------//
					if (m_animation != null)
					{
						m_animation.Play(anim_shot);
					}
				}
			}
			else
			{
				// ------------------//
				// 레이저 처리
				// ------------------//
				ProcessLaser(deltaTime);

				// Besides the time limit, the laser ends as soon as the ghost is inside the
				// minimum distance.
				if (m_elapsed_lasershot_time >= m_ability_laser_shot.arg_2 || 
					transform.position.z < m_lasershot_minimum_distance)
				{
					m_elapsed_lasershot_time = 0.0f;

					m_is_active_lasershot = false;
					m_is_look_forward = false;

					// ------------------//
					// 레이저 샷 삭제
					// ------------------//
					ClearLaser();

					// ------------------//
					// 모션 변경
					// ------------------//
					if (m_animation != null)
					{
						m_animation.Play(anim_idle);
					}
				}
			}
		}
	}

	/// <summary>
	/// 레이저 샷 생성
	/// </summary>
	void CreateLaser()
	{
		// Any old beams and the old loop sound are released first, so repeated calls leave only
		// two beams.
		ClearLaser();

		String path = "Particle/Enemy/" + m_path_lasershot;

		m_lasershot[0] = OBJ.CreateObject(path).GetComponent<Eff_Ghost_Laser>();
		m_lasershot[1] = OBJ.CreateObject(path).GetComponent<Eff_Ghost_Laser>();
		// The beams start with zero radius and length. ProcessLaser grows them in.
		m_lasershot[0].SetInfo(m_dummy_eyes[0].position, m_dummy_eyes[0].forward, 0.0f, 0.0f);
		m_lasershot[1].SetInfo(m_dummy_eyes[1].position, m_dummy_eyes[1].forward, 0.0f, 0.0f);

		// ------------------//
		// 사운드
		// ------------------//
		m_sound_laser = SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/link_1_loop", 0.5f, true);

		// -----------------//
		// 설정
		// -----------------//
		m_elapsed_lasershot_damage = 0.0f;
	}

	/// <summary>
	/// 레이저 샷 관련 처리
	/// </summary>
	void ProcessLaser(float deltaTime)
	{
		// Radius and length grow linearly over m_laser_fadein_time. For example, at 0.25 s both
		// are at half size: radius 0.075 and length 50.
		float scale = Mathf.Clamp01(m_elapsed_lasershot_time / m_laser_fadein_time);

		float radius = scale * m_lasershot_radius;
		float length = scale * m_lasershot_length;

		for (int i = 0; i < m_dummy_eyes.Length; ++i)
		{
			Transform eye = m_dummy_eyes[i];
			
			// The target keeps the eye's x but has y and z set to 0. As the fade-in goes on, the
			// beam swings from the eye's forward toward that point.
			Vector3 target = eye.position;
			target.y = 0.0f;
			target.z = 0.0f;

			Vector3 current = target - eye.position;

			Vector3 direction = Vector3.Lerp(eye.forward, current, scale);

			if (eye != null && m_lasershot[i] != null)
			{
				m_lasershot[i].SetInfo(eye.position, direction, radius, length);
			}
		}

		// --------------------//
		// 레이저와 충돌체크
		// --------------------//
		m_elapsed_lasershot_damage += deltaTime;
		
		if (m_elapsed_lasershot_damage >= m_lasershot_damage_tick)
		{
			m_elapsed_lasershot_damage = 0.0f;

			// Each beam deals 10% of Damage every 0.1 s tick, which is one full Damage per second
			// per beam.
			float damage = Damage * 0.1f;

			for (int i = 0; i < m_lasershot.Length; ++i)
			{
				if (m_lasershot[i] != null)
				{
					Vector3 start = m_lasershot[i].transform.position;
					// The hit test uses the same length as the beam drawn this frame, so a
					// half-grown beam only hits along its visible half.
					Vector3 end = start + m_lasershot[i].transform.forward * length;
					SCENE.CheckPlayerCrash_Cylinder(damage, start, end, radius, 1.0f);
				}
			}
		}
	}

	/// <summary>
	/// 레이저 샷을 해제합니다
	/// </summary>
	void ClearLaser()
	{
		for (int i = 0; i < m_lasershot.Length; ++i)
		{
			if (m_lasershot[i] != null)
			{
				Destroy(m_lasershot[i].gameObject);
				m_lasershot[i] = null;
			}
		}
		
		if (m_sound_laser != null)
		{
			m_sound_laser.Stop();
			m_sound_laser = null;
		}
	}

	/// <summary>
	/// 연결
	/// </summary>
	void CheckLink(float deltaTime)
	{
		if (m_ability_link != null)
		{
			// ------------------------//
			// 연결 될만한 거리인가?
			// ------------------------//
			if (m_is_playing_link == false)
			{
				Vector3 direction = SCENE.player.transform.position - transform.position;

				// The link triggers once the player is within arg_1 units of the ghost.
				// m_is_playing_link is only cleared on rebind, so the link lasts until then.
				if (direction.magnitude < m_ability_link.arg_1)
				{
					m_is_playing_link = true;

					m_link_debuff_power = m_ability_link.arg_2;

					String path = "Particle/Enemy/" + m_path_link;

					// ---------------------//
					// 연결 이펙트 경로 새팅
					// ---------------------//
					int random = UnityEngine.Random.Range(0, 3);

					if (random == 0)
					{
						m_link_debuff = "Burning";
						m_link_debuff_power *= 2.0f;
					}
					else if (random == 1)
					{
						m_link_debuff = "Energy";
						m_link_debuff_power *= 4.0f;
					}
					else
					{
						m_link_debuff = "Slow";
						// For Slow, a higher power gives a smaller value. For example, arg_2 of 2
						// gives 0.6 - 0.2 = 0.4.
						m_link_debuff_power = 0.6f - m_link_debuff_power * 0.1f;
					}

					path = path + "_" + m_link_debuff;

					// ---------------------//
					// 애니메이션 재생
					// ---------------------//
					m_animation.Play(anim_link);

					// ---------------------//
					// 연결 이펙트 새팅
					// ---------------------//
					GameObject obj = EFF.CreateEffectObject(path, m_dummy_hand.position, Quaternion.identity);
					m_link_effect = obj.GetComponent<Eff_Ghost_Link>();
				}
			}
			// ---------------------//
			// 연결 이펙트 처리
			// ---------------------//
			else
			{
				m_elapsed_link_time += deltaTime;

				// ---------------------//
				// 연결 이펙트 붙이기
				// ---------------------//
				if (m_link_effect != null)
				{
					// The effect is moved to the hand every frame, plus a fixed offset, so it
					// follows the animated bone.
					m_link_effect.transform.position = m_dummy_hand.transform.position + m_link_offset;
					m_link_effect.Bind();
				}

				// ---------------------//
				// 비활성화
				// ---------------------//
				SCENE.player.AddBuff(m_link_debuff, 0.2f, m_link_debuff_power);
				m_is_stop = true;
				m_is_look_player = true;
			}
		}
	}
}
