/*
 * Drives one boss through a repeating cycle of attack patterns. OnProcessPlay runs each frame
 * during the play phases and dispatches on m_current_pattern to a Process_ method. Each of those
 * methods advances its own timers and, when it finishes, calls ChangeNextPattern. That method
 * picks the next pattern from m_step and passes it to ChangePattern, which resets timers, starts
 * animations and switches effects. Throw patterns spawn objects at a hand dummy and lob them to
 * points between z 10 and 20. Dash patterns rush forward, may punch with both hands, then glide
 * back to m_position_ref.
 */
using UnityEngine;

public class Boss_Virus : IBoss
{
	/// <summary>
	/// The numeric order matters, because ChangeNextPattern casts random integers to this enum.
	/// Values 2–3 pick THROW_VIRUS or DASH, 4–5 pick DASH_PUNCH_1 or THROW_VIRUS_2, and 6–7 pick
	/// THROW_RANDOM or DASH_PUNCH_2. Reordering or inserting members changes which patterns each
	/// step can choose.
	/// </summary>
	enum Pattern
	{
		REST,

		PATROL,
		THROW_VIRUS,
		DASH,
		DASH_PUNCH_1,
		THROW_VIRUS_2,
		THROW_RANDOM,
		DASH_PUNCH_2,
	}

	
	/// <summary>
	/// Sub-states of every dash pattern, advanced in this order by Process_Dash; only the two punch
	/// patterns enter PUNCH.
	/// </summary>
	enum DASH_STEP
	{
		CAST,
		MOVE,
		PUNCH,
		RETURN,
	}

	/// <summary>
	/// Cycle position for ChangeNextPattern, from 0 to 3. Because it starts at 1, the first pattern
	/// after the opening REST is a throw or a dash, and PATROL first appears in the second cycle.
	/// </summary>
	int m_step = 1;

	Pattern m_current_pattern;
	float m_elapsed_pattern_time;


	float m_duration_rest = 2;

	float m_duration_patrol = 4;

	int m_throw_count = 1;

	float m_time_throw = 1;
	Vector3 m_pos_throw_target = new Vector3( 0, 0, 30 );
	float m_throw_random_x = 2;
	float m_throw_random_z = 10;	


	float m_duration_dash = 0.2f;
	/// <summary>
	/// After arriving, the boss holds for m_duration_dash_hold seconds, then takes
	/// m_duration_return seconds to glide back, so the whole return step lasts 2.5 s.
	/// </summary>
	float m_duration_dash_hold = 1;
	float m_duration_return = 1.5f;

	float m_dash_crash_range = 5;


	// 펀치시에 
	float m_punch_crash_range = 1.25f;

	Vector3 m_pos_dash_begin = new Vector3( 0, 0, 50 );
	Vector3 m_pos_dash_dest = new Vector3( 0, 0, 5 );

	Transform m_dummy_left;
	Transform m_dummy_right;

	GameObject m_eff_dash;
	GameObject m_eff_punch_left;
	GameObject m_eff_punch_right;

	bool m_is_throw_left;
	int m_throw_index;
	float m_elapsed_throw_time;

	bool m_is_throw;

	DASH_STEP m_dash_step;
	float m_elapsed_dash_time;
	float m_elapsed_punch_time;

	int m_punch_count = 1;
	int m_punch_index;

	bool m_is_left_punch;
	float m_punch_checktime;


	/// <summary>
	/// Runs from IBoss.OnEnemyBind after m_dummy_body has been found, which the dash effect lookup
	/// needs. The model must contain Model/Dummy_L_hand and Model/Dummy_R_hand, each with an
	/// Eff_Punch child, and all effects start hidden.
	/// </summary>
	protected override void OnBindBoss()
	{
		m_is_boss = true;

		m_dummy_left = m_model.FindChild( "Model" ).FindChild( "Dummy_L_hand" );
		m_dummy_right = m_model.FindChild( "Model" ).FindChild( "Dummy_R_hand" );

		m_eff_punch_left = m_dummy_left.FindChild( "Eff_Punch" ).gameObject;
		m_eff_punch_right = m_dummy_right.FindChild( "Eff_Punch" ).gameObject;


		m_eff_punch_left.SetActive( false );
		m_eff_punch_right.SetActive( false );


		m_eff_dash = m_dummy_body.FindChild( "Eff_Dash" ).gameObject;
		m_eff_dash.SetActive( false );
	}

	/// <summary>
	/// Hides all three effects so none stays visible during the death sequence.
	/// </summary>
	protected override void OnBossDead()
	{
		m_eff_dash.SetActive( false );
		m_eff_punch_left.SetActive( false );
		m_eff_punch_right.SetActive( false );
	}



	/// <summary>
	/// Resets the shared pattern timer and starts the entry animation for the pattern's family.
	/// Dash patterns show the dash effect and restart at CAST. Throw patterns open with the hand
	/// chosen by m_is_throw_left and draw a fresh throw count.
	/// </summary>
	void ChangePattern( Pattern pattern )
	{
		m_current_pattern = pattern;
		m_elapsed_pattern_time = 0;

		m_throw_index = 0;

		Debug.Log( "=========== m_current_pattern : " + m_current_pattern );

		// 기본 Idle 
		if( m_current_pattern == Pattern.REST ||
			m_current_pattern == Pattern.PATROL)
		{
			PlayAnim( anim_idle );
		}
		// 대시류 
		else if( m_current_pattern == Pattern.DASH ||
			m_current_pattern == Pattern.DASH_PUNCH_1 ||
			m_current_pattern == Pattern.DASH_PUNCH_2 )
		{
			PlayAnim( anim_dash_cast );
			SOUND.PlaySound( "Sound/Effect/Play/EnemyAbility/cast_1", 0.75f );


			m_eff_dash.SetActive( true );
			

			m_punch_index = 0;
			m_dash_step = DASH_STEP.CAST;
			m_elapsed_dash_time = 0;
		}
		// 쓰로우류 
		else if( m_current_pattern == Pattern.THROW_VIRUS ||
			m_current_pattern == Pattern.THROW_VIRUS_2 ||
			m_current_pattern == Pattern.THROW_RANDOM )
		{
			if( m_is_throw_left )
				PlayAnim( anim_throw_left );
			else
				PlayAnim( anim_throw_right );

			m_throw_index = 0;
			// Random.Range with ints excludes the upper bound, so this is 2 or 3 plus the level;
			// at level 1 the boss throws 3 or 4 times.
			m_throw_count = Random.Range( 2, 4 ) + m_level;
			m_elapsed_throw_time = 0;
			m_is_throw = false;
		}
	}

	void ChangeNextPattern()
	{

		Pattern next = Pattern.REST;

		if( m_step == 0 )
		{
			next = Pattern.PATROL;
			m_duration_patrol = Random.Range( 1.0f, 3.0f );
			m_step++;
		}
		else if( m_step == 1 )
		{
			// Every branch assigns next, so REST is only the initial pattern and never returns
			// once the cycle starts. After step 3 the counter wraps to 0, whose PATROL lasts a
			// random 1 to 3 seconds.
			next = ( Pattern )Random.Range( 2, 4 );
			m_step++;
		}
		else if( m_step == 2 )
		{
			next = ( Pattern )Random.Range( 4, 6 );
			m_step++;
		}
		else  // m_step == 3
		{
			next = ( Pattern )Random.Range( 6, 8 );

			m_step = 0;
		}


		ChangePattern( next );
	}

	protected override void OnProcessPlay( float deltaTime )
	{
		m_elapsed_pattern_time += deltaTime;



		switch( m_current_pattern )
		{
			case Pattern.REST: Process_Rest( deltaTime ); break;

			case Pattern.PATROL: Process_Patrol( deltaTime ); break;

			case Pattern.THROW_VIRUS:
			case Pattern.THROW_VIRUS_2:
			case Pattern.THROW_RANDOM:
				Process_Throw( deltaTime ); break;

			case Pattern.DASH: 
			case Pattern.DASH_PUNCH_1:
			case Pattern.DASH_PUNCH_2:
				Process_Dash( deltaTime ); break;
		}
	}


	void Process_Rest( float deltaTime )
	{
		if( m_elapsed_pattern_time >= m_duration_rest )
		{
			ChangeNextPattern();
		}
	}

	void Process_Patrol( float deltaTime )
	{
		float max_width = 2.5f;
		float height = 0.5f;

		float freq_by_width = 1;
		float freq_by_height = 2;

		Vector3 pos = m_position_ref;
		// Traces a figure-eight around m_position_ref: x swings ±2.5 with a 2 s period and y
		// swings ±0.5 with a 1 s period. The next pattern starts from whatever position the curve
		// has reached here.
		pos.x += Mathf.Sin( m_elapsed_pattern_time * Mathf.PI * freq_by_width ) * max_width;
		pos.y += Mathf.Sin( m_elapsed_pattern_time * Mathf.PI * freq_by_height ) * height;

		transform.position = pos;

		if( m_elapsed_pattern_time >= m_duration_patrol )
		{
			ChangeNextPattern();
		}
	}

	void Process_Throw( float deltaTime )
	{
		// 애니 플레이 중일때 
		m_elapsed_throw_time += deltaTime;
		if( m_animation.IsPlaying( anim_throw_left ) || m_animation.IsPlaying( anim_throw_right ) )
		{
			// m_is_throw limits each throw animation to a single spawn, made once m_time_throw (1
			// s) has passed since that animation started.
			if( m_elapsed_throw_time >= m_time_throw && m_is_throw == false )
			{
				m_is_throw = true;

				string name = "Enemy_1";
				if( m_current_pattern == Pattern.THROW_VIRUS_2 )
				{
					name = "Enemy_2";
				}
				else if( m_current_pattern == Pattern.THROW_RANDOM )
				{
					// Three equally likely outcomes: 0 gives a red cell, 1 a white cell, and 2
					// keeps the default Enemy_1.
					int type_index = Random.Range( 0, 3 );

					if( type_index == 0 )	name = "Obstacle_RedCell";
					else if( type_index == 1 )	name = "Obstacle_WhiteCell";
				}


				// The spawn hand follows whichever throw animation is actually playing, not
				// m_is_throw_left.
				Transform start = m_animation.IsPlaying( anim_throw_left ) ? m_dummy_left : m_dummy_right;

				int throw_count = 1;
				for( int i = 0; i < throw_count; ++i )
				{
					var enemy = SCENE.CreateEnemy( name, start.position );

					Vector3 dest = m_pos_throw_target;

					// m_throw_random_x 2, m_throw_random_z 10
					float randomX = Random.Range( -m_throw_random_x, m_throw_random_x );
					// For the landing point, x is 0 plus up to ±2, clamped to the tunnel radius,
					// and z is 30 minus 10 to 20, so objects land between z 10 and 20. For
					// example, randomX 1.5 and randomZ -14 give (1.5, 0, 16).
					float randomZ = Random.Range( -m_throw_random_z * 2, -m_throw_random_z );

					dest.x = Mathf.Clamp( dest.x + randomX, -DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius );
					dest.z += randomZ;

					enemy.Leap( dest, true );
				}
			}
		}
		else
		{
			// A throw animation has finished. Count it, then either move to the next pattern or
			// play the other hand's throw. Clearing the spawn flag and timer lets that next throw
			// spawn again after 1 s.
			m_throw_index++;
			m_is_throw = false;
			m_elapsed_throw_time = 0;

			if( m_throw_index >= m_throw_count )
			{
				ChangeNextPattern();
			}
			else
			{
				m_is_throw_left = !m_is_throw_left;
				if( m_is_throw_left )
				{
					PlayAnim( anim_throw_left );
				}
				else
				{
					PlayAnim( anim_throw_right );
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the RETURN step from wherever the boss stands now and hides the dash and punch
	/// effects; both the plain dash and the punch step end through here.
	/// </summary>
	void DashReturn()
	{
		m_eff_dash.SetActive( false );

		m_eff_punch_left.SetActive( false );
		m_eff_punch_right.SetActive( false );

		m_elapsed_dash_time = 0;
		m_dash_step = DASH_STEP.RETURN;
		m_pos_dash_begin = transform.position;
		PlayAnim( anim_idle );
	}

	void Process_Dash( float deltaTime )
	{
		m_elapsed_dash_time += deltaTime;


		if( m_dash_step == DASH_STEP.CAST )
		{
			// The move starts from the current position, and only once the cast animation has
			// ended.
			if( m_animation.IsPlaying( anim_dash_cast ) == false )
			{
				m_elapsed_dash_time = 0;
				m_dash_step = DASH_STEP.MOVE;
				m_pos_dash_begin = transform.position;
				PlayAnim( anim_dash_loop );
				SOUND.PlaySound( "Sound/Effect/Play/EnemyAbility/shot_1", 0.75f );
			}
		}
		// 돌진 Dash 이동 
		else if( m_dash_step == DASH_STEP.MOVE )
		{
			// Covers the full distance from the begin position to (0, 0, 5) in 0.2 s; Clamp01
			// keeps the rate at 1 on frames that overshoot.
			float moveRate = Mathf.Clamp01( m_elapsed_dash_time / m_duration_dash ); ;

			Vector3 pos = Vector3.Lerp( m_pos_dash_begin, m_pos_dash_dest, moveRate );

			transform.position = pos;

			if( moveRate >= 1 )
			{
				// A single crash check of radius 5 is made at the arrival point, on the frame the
				// dash completes.
				SCENE.CheckPlayerCrash_Cylinder( Damage, transform.position, transform.position, m_dash_crash_range, 1 );

				if( m_current_pattern == Pattern.DASH_PUNCH_1)
				{
					m_elapsed_dash_time = 0;
					m_dash_step = DASH_STEP.PUNCH;
					m_punch_count = 1;
					m_punch_index = 0;
					PlayAnim( anim_atk_3 );

					m_eff_punch_left.SetActive( true );
					m_eff_punch_right.SetActive( true );
				}
				else if ( m_current_pattern == Pattern.DASH_PUNCH_2 )
				{
					m_elapsed_dash_time = 0;
					m_dash_step = DASH_STEP.PUNCH;
					m_punch_count = 1;
					m_punch_index = 0;
					PlayAnim( anim_atk_4 );

					m_eff_punch_left.SetActive( true );
					m_eff_punch_right.SetActive( true );
				}
				else
				{
					DashReturn();
				}
			}
		}
		else if( m_dash_step == DASH_STEP.PUNCH )
		{
			m_elapsed_punch_time += deltaTime;

			// Here m_current_anim_id is atk3 or atk4, set by PlayAnim when the punch started. With
			// m_punch_count fixed at 1, the first time that animation ends leads to DashReturn.
			bool is_playing = m_animation.IsPlaying(m_current_anim_id);

			CheckPunch( deltaTime );


			if( is_playing == false )
			{
				m_punch_index++;
				m_is_left_punch = false;
				m_elapsed_punch_time = 0;


				if( m_punch_index >= m_punch_count )
				{
					DashReturn();
				}
			}
		}
		else if( m_dash_step == DASH_STEP.RETURN )
		{
			// The rate stays clamped at 0 for the first second, which is the hold at the dash
			// destination, then rises to 1 over the next 1.5 s. For example, 1.75 s into RETURN
			// gives (1.75 - 1) / 1.5 = 0.5, halfway back to m_position_ref.
			float moveRate = Mathf.Clamp01( ( m_elapsed_dash_time - m_duration_dash_hold ) / m_duration_return ); ;

			Vector3 pos = Vector3.Lerp( m_pos_dash_begin, m_position_ref, moveRate );

			transform.position = pos;

			if( moveRate >= 1 )
			{
				PlayAnim( anim_idle );
				ChangeNextPattern();
			}
		}
	}

	/// <summary>
	/// Runs every frame of the PUNCH step but acts only when m_punch_checktime reaches 0.1 s. For
	/// atk3 the long punch sound plays once in the 1 to 1.5 s window and once more after 1.7 s,
	/// with m_is_left_punch flipping to prevent repeats. For atk4 the short sound plays on every
	/// check from 1.4 to 2.6 s.
	/// </summary>
	void CheckPunch( float deltaTime )
	{
		{
			m_punch_checktime += deltaTime;

			if( m_punch_checktime >= 0.1f )
			{
				if( m_current_anim_id == anim_atk_3 )
				{
					// 떨어질때..
					if( m_elapsed_punch_time >= 1 && m_elapsed_punch_time < 1.5f && m_is_left_punch == false )
					{
						m_is_left_punch = true;

						SOUND.PlaySound( "Sound/Effect/Play/Boss/boss_punch_long", 0.75f );
					}
					else if( m_elapsed_punch_time >= 1.7f && m_is_left_punch == true )
					{
						m_is_left_punch = false;
						SOUND.PlaySound( "Sound/Effect/Play/Boss/boss_punch_long", 0.75f );					
					}
				}
				else
				{
					if( m_elapsed_punch_time >= 1.4f && m_elapsed_punch_time < 2.6f )
					{
						SOUND.PlaySound( "Sound/Effect/Play/Boss/boss_punch_short", 0.75f );
					}
				}



				// On every check, each hand tests the player against a radius-1.25 cylinder at
				// half the boss damage, for the whole animation; with Damage 10, each hand checks
				// with 5.
				float damage = Damage * 0.5f;
				SCENE.CheckPlayerCrash_Cylinder( damage, m_dummy_left.position, m_dummy_left.position, m_punch_crash_range, 1 );
				SCENE.CheckPlayerCrash_Cylinder( damage, m_dummy_right.position, m_dummy_right.position, m_punch_crash_range, 1 );
				
				m_punch_checktime = 0;
			}
		}
	}
}
