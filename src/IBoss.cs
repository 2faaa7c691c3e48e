/*
 * Shared base for boss enemies, built on Object_Enemy's hooks. On bind it finds the animation and
 * body dummy, calls the subclass OnBindBoss and registers with the stage. Each frame a phase
 * machine first slides the boss from z 100 to z 35 over 2 s, then forwards every play phase to the
 * subclass OnProcessPlay. On death it plays the dead animation, calls OnBossDead, and reports the
 * kill and rewards. ProcessOnDead then drifts the boss to z 30 with smoke bursts until that
 * animation ends and the boss is removed.
 */
using UnityEngine;

public class IBoss : Object_Enemy
{
	protected string anim_born  = "born";
	protected string anim_idle  = "idle";
	protected string anim_hit	= "hit";
	protected string anim_dead	= "dead";

	protected string anim_atk_1	 = "atk1";
	protected string anim_atk_2  = "atk2";
	protected string anim_atk_3	 = "atk3";
	protected string anim_atk_4	 = "atk4";
	
	protected string anim_atk_1_cast  = "atk1_cast";
	protected string anim_atk_1_shot  = "atk1_shot";

	protected string anim_atk_2_cast  = "atk2_cast";
	protected string anim_atk_2_shot  = "atk2_shot";


	protected string anim_dash_cast = "dash_cast";
	protected string anim_dash_loop = "dash_loop";
	protected string anim_dash_shot = "dash_shot";

	protected string anim_throw_left = "throw_left";
	protected string anim_throw_right = "throw_right";

	Vector3 m_base_scale = Vector3.one;
	Vector3 m_scale_offset = Vector3.one;
	

	/// <summary>
	/// All positions lie on the z axis. START moves from m_position_start to m_position_ref, and
	/// Boss_Virus patrols and returns around m_position_ref.
	/// </summary>
	public IBoss()
	{
		m_position_start = new Vector3( 0, 0, 100 );
		m_position_far = new Vector3( 0, 0, 60 );
		m_position_ref = new Vector3( 0, 0, 35 );
		m_position_close = new Vector3( 0, 0, 0 );
	}


	protected Animation m_animation;
	protected float m_elapsed_time;

	protected int m_level;

	protected Transform m_dummy_body;
	

	protected enum Phase
	{
		START,

		PLAY_NORMAL,
		PLAY_HARD,
		PLAY_CRAZY,
	}

	protected string m_current_anim_id = string.Empty;
	
	protected Phase m_phase;
	float m_elapsed_phase_time;

	protected Vector3 m_position_start;
	protected Vector3 m_position_far;
	protected Vector3 m_position_ref;
	protected Vector3 m_position_close;


	protected	float m_duration_start = 2;

	protected override void OnEnemyBind()
	{
		m_level = ACCOUNT.selected_level;

		m_animation = m_model.transform.FindChild( "Model" ).animation;

		m_dummy_body = UTIL.BONE.SearchHierarchyForBone( m_model, "Dummy_body" );

		PlayAnim( anim_idle );

		OnBindBoss();
		STAGE.BeginBoss( this );
	}

	protected virtual void OnBindBoss() { }


	protected override void OnProcessMove( float deltaTime )
	{
	}

	protected override void OnEnemyProcess( float deltaTime )
	{
		ProcessPhase( deltaTime );

		// The scale is the component-wise product of the two vectors; with both left at one, the
		// model keeps scale (1, 1, 1).
		Vector3 scale = m_base_scale;
		scale.x *= m_scale_offset.x;
		scale.y *= m_scale_offset.y;
		scale.z *= m_scale_offset.z;

		m_model.localScale = scale;
	}

	protected override void OnEnemyHit()
	{
		// Idle일때만 hit 애니 한다.
		if( m_animation.IsPlaying( anim_idle ) == true )
		{
			// Idle을 제외하고는 레이어를 높혀준다.
			m_animation[ anim_hit ].layer = 1;
			PlayAnim( anim_hit );
		}
	}

	protected override void OnEnemyDead()
	{
		PlayAnim( anim_dead );

		OnBossDead();
	

		PLAYER.OnDestroyEnemy( m_info );
		PLAY.OnDestroyEnemy( m_info );

		
		// 보상 셀
		CheckRewardCell();

		// 아이템 보상 
		CheckRewardItem();



	}

	protected virtual void OnBossDead() { }
	


	/// <summary>
	/// Records the id before playing it, so subclasses can later ask whether the current animation
	/// is still running, as the punch step does.
	/// </summary>
	protected void PlayAnim( string anim_id )
	{
		m_current_anim_id = anim_id;

		m_animation.Play( m_current_anim_id );
	}



	
	protected void ProcessPhase( float deltaTime )
	{
		m_elapsed_phase_time += deltaTime;

		switch( m_phase )
		{
			// 보스 시작 : 등장하고 불빛 켜지며 안전 구간 위치로 이동
			case Phase.START:		ProcessStart( deltaTime ); break;

			// 보스 본체의 전투 구간
			case Phase.PLAY_NORMAL:
			case Phase.PLAY_HARD:
			case Phase.PLAY_CRAZY:	ProcessPlay( deltaTime ); break;
		}
	}

	void ProcessStart( float deltaTime )
	{
		// For example, 1 s into START gives rate 0.5, halfway from z 100 to z 35 (z 67.5). At 2 s
		// the phase becomes PLAY_NORMAL and its timer restarts.
		float moveRate = Mathf.Clamp01( m_elapsed_phase_time / m_duration_start );

		transform.position = Vector3.Lerp( m_position_start, m_position_ref, moveRate );

		if( moveRate >= 1.0f )
		{
			m_phase = Phase.PLAY_NORMAL;
			m_elapsed_phase_time = 0;
		}
	}

	protected float m_elapsed_dead_time;

	protected float m_elapsed_dead_effect_time;
	protected float m_dead_effect_tick;
	protected int m_dead_eff_count;

	protected Vector3 m_dead_position = new Vector3( 0, 0, 30 );

	protected override void ProcessOnDead( float deltaTime )
	{
		m_elapsed_dead_time += deltaTime;
		m_elapsed_dead_effect_time += deltaTime;

		float duration = 1.5f;
		// Each frame the lerp starts from the current position while the rate climbs to 1 over 1.5
		// s, so the boss reaches m_dead_position by then at the latest.
		float moveRate = Mathf.Clamp01( m_elapsed_dead_time/duration  );

		transform.position = Vector3.Lerp( transform.position, m_dead_position, moveRate );


		bool is_playing = m_animation.IsPlaying( anim_dead );
		if( is_playing )
		{
			// m_dead_effect_tick starts at 0, so the first burst fires on the first frame. Later
			// bursts wait a random 0.1 to 0.15 s, with at most 20 in all.
			if( m_elapsed_dead_effect_time >= m_dead_effect_tick && m_dead_eff_count < 20 )
			{
				m_elapsed_dead_effect_time = 0;
				m_dead_effect_tick = Random.Range(0.1f, 0.15f );
				m_dead_eff_count++;

				SOUND.PlaySound( "Sound/Effect/Play/Boss/boss_dead_bang", VOLUME.PLAY * 0.75f );


				Vector3 pos = m_dummy_body.position;
				pos.x += Random.Range( -1.5f, 1.5f );
				pos.y += Random.Range( -1.5f, 1.5f );
				pos.z += Random.Range( -2.5f, -2f );

				GameObject eff = EFF.CreateEffectObject( "Particle/Boss/Boss_Dead_Smoke", pos, Quaternion.identity );

				eff.transform.parent = m_dummy_body;

				// The smoke's forward is its offset from the body with z forced to a tiny negative
				// value, so each puff points outward in the x-y plane from where it spawned.
				pos -= m_dummy_body.position;

				pos.z = -0.001f;

				pos.Normalize();

				eff.transform.forward = pos;
			}
		}
		else
		{
			// Once the dead animation is no longer playing, the final explosion plays and the boss
			// is removed.
			EFF.PlayEffect( "Particle/Boss/" + m_info.eff_dead, m_dummy_body.position, 10 );

			SOUND.PlaySound( "Sound/Effect/Play/Boss/boss_dead_explosion", VOLUME.PLAY * 0.75f );

			// Boss를 제거
			SetDestroy();
			
		}
	}

	void ProcessPlay( float deltaTime )
	{
		OnProcessPlay( deltaTime );
	}

	protected virtual void OnProcessPlay( float deltaTime ) { }


	

}
