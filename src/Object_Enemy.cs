/*
 * Enemy behaviour on top of the scene object base. Binding looks up the enemy table by key, rolls
 * speed and hit points, creates a hidden hp gauge and lets subclasses configure themselves through
 * OnEnemyBind. Each live frame resets the speed scale, steps buffs, plays the hit shake, moves
 * toward the player, advances any leap, runs the subclass update, refreshes the gauge and checks
 * the end line. Hits and crashes end in Damaged, which subtracts armor, shows a number and calls
 * Dead at zero hp. OnDead clears buffs, plays sound and effect, and calls OnEnemyDead, where
 * subclasses roll rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Object_Enemy : ISceneObject
{
	/// <summary>
	/// Names are compared through ToString with the key in BindAbility and looked up in the ability
	/// table in GetAbilityProperty. COUNT only sizes the abilities array.
	/// </summary>
	protected enum ABILITY
	{
		JUMP = 0,
		DEVIDE,
		CLONE_ONTIME,
		CLONE_ONDAMAGE,
		DASH,
		ENLARGE_ONDAMAGE,
		SPIT,
		SPIT_BOUNCE,
		SPIT_MULTIPLE,
		SPIT_AIM,
		SPAWN,
		BINDWALL,
		SWARM,
		ROTATIONZ,
		THROW,
		SMALL,
		CLOAK,
		BLINK,
		HALLUCINATION,
		LASER_SHOT,
		LINK,

		COUNT
	}
	protected INFO.EnemyInfo m_info;
	protected Transform m_model;
	protected WorldItem_Gauge_HP m_gauge;
	protected float m_armor;
	/// <summary>
	/// CheckEnemyRelease removes the enemy once z is at or below this value; subclasses move it to
	/// -10.
	/// </summary>
	protected float m_end_z = -5f;
	protected bool m_is_crashed;

	protected float m_hp = 100f;
	protected float m_hp_max = 100f;
	protected float m_speed_x;

	protected bool m_is_modulate_speed = true;

	/// <summary>
	/// Extra speed added after a hit. OnProcessMove drains it at 5 per second, so a normal 5.5
	/// lasts 1.1 s and a critical 8 lasts 1.6 s.
	/// </summary>
	protected float m_speed_offset;
	private float m_left_hit_time;
	private float m_hit_duration = 1f;
	protected bool m_is_visible_gauge = true;
	protected bool m_is_boss;

	
	public float radius = 1f;

	protected bool m_is_check_wall = true;


	public INFO.EnemyInfo Info { get { return m_info; } }
	public float Damage { get { return m_info.damage; } }
	public float GetSoundVolume() {

		// Volume falls linearly with distance ahead: z of 0 or less gives 1, z 40 gives 0.3 + 0.7
		// * 0.5 = 0.65, and z 80 or more gives 0.3.
		return 0.3f + 0.7f * ( 1f - Mathf.Clamp01( transform.position.z / 80f ) );
	}

	public bool IsBoss { get { return m_is_boss; } }

	private int[] abilities = new int[(int)ABILITY.COUNT];
	private Vector3 m_leap_begin = Vector3.zero;
	private Vector3 m_leap_dest = Vector3.zero;
	private float m_leap_y = 1f;
	private float m_leap_time = 1f;
	protected float m_speed_scale = 1f;

	INFO.ItemRewardInfo m_reward_info;

	public void BindReward( INFO.ItemRewardInfo reward ) {

		m_reward_info = reward;
	}

	//------------------------------------------------------------//
	protected override void OnCreate() {
		m_type = TYPE.ENEMY;	
		m_model = transform.FindChild( "Model" );
		m_model_base_pos = m_model.transform.localPosition;
	}

	protected override void OnBind() {
		// If the key is missing from the enemy table, nothing below runs and the previous stats
		// stay; only a log line is written.
		m_info = TABLE.ITable<INFO.ENEMY, INFO.EnemyInfo>.Inst[m_key];
		if (m_info != null) {
			
			m_radius = radius;
			m_radius_base = radius;
			m_speed = UnityEngine.Random.Range( m_info.speed_min, m_info.speed_max );

			// Example: an hp range of 100 to 200 rolling 150, an hp scale of 1.5 and an offset of
			// 10 give 150 * 1.5 + 10 = 235, and the enemy starts full.
			m_hp_max = UnityEngine.Random.Range( m_info.hp_min, m_info.hp_max );

			m_hp_max *= ACCOUNT.GetEnemyHPScale();
			m_hp_max += ACCOUNT.GetEnemyHPOffset();

			m_hp = m_hp_max;

			m_is_crashed = false;
			m_is_modulate_speed = true;
			// 충돌 관련
			m_speed_x = 0f;
			m_speed_offset = 0f;
			m_left_hit_time = 0f;
			m_hit_duration = 1f;

			m_reward_info = null;

			transform.localScale = Vector3.one * m_info.scale;
			transform.localRotation = Quaternion.AngleAxis( 180f, Vector3.up );
			// 게이지
			m_gauge = UI.CreateWorldItem<WorldItem_Gauge_HP>();
			if (m_gauge != null) {
				m_gauge.gameObject.SetActive( false );
			}

			OnEnemyBind();
		}
		else {
			Debug.Log( "[Error] Enemy not exist : " + m_key );
		}
	}
	protected override void OnDestroy() {
		if (m_gauge != null) {
			Destroy( m_gauge.gameObject );
			m_gauge = null;
		}
	}
	protected override void OnProcess( float deltaTime ) {

		if (IsDead == false) {

			// Reset before the buffs run, so a Shock or Slow buff in CheckBuff lowers it for this
			// frame only.
			m_speed_scale = 1f;

			ProcessBuff( deltaTime );

			ProcessHit( deltaTime );

			OnProcessMove( deltaTime );

			// Runs after the normal move, so during a leap its interpolated position replaces the
			// one OnProcessMove just set.
			ProcessLeap( deltaTime );

			OnEnemyProcess( deltaTime );

			CheckGauge();

			CheckEnemyRelease();
		}
		else {
			// Once dead, the default flags the object for destruction on the next Process call.
			ProcessOnDead(deltaTime);
		}
	}
	protected virtual void ProcessOnDead(float deltaTime) {
		SetDestroy();
	}

	protected virtual void OnProcessMove( float deltaTime ) {

		// 피격 시, 기본 속도보다 조금 더 내려가는 현상(flick)
		if (m_speed_offset > 0f) {
			m_speed_offset = Mathf.Max( 0f, m_speed_offset - 5f * deltaTime );
		}

		// 이동
		float global_scale = m_speed_scale * PLAYER.global_enemy_speed_scale;

		if ( m_is_modulate_speed ) {
			if ( transform.position.z <= 50f ) {
				// Close enemies slow down: at z 40 the scale is 0.5 * 0.2 + 0.8 = 0.9, and at z 0
				// or below it is 0.8. Beyond z 50 it is unchanged.
				global_scale *= Mathf.Clamp01( transform.position.z / 80f ) * 0.2f + 0.8f;
			}
		}
		
		// Clamped to zero or less, so the enemy only moves toward the player. Example: speed 3, no
		// offset, player speed 10 and scale 1 give -7 per second.
		float forward_move_speed = Mathf.Min(0f, ( m_speed + m_speed_offset - PLAYER.speed ) * global_scale);

		Vector3 pos = transform.position;
		pos.x += m_speed_x * deltaTime;
		pos.z += forward_move_speed * deltaTime;

		// Facing uses the base relative speed, without the hit offset or scales, so hits and
		// slowdowns do not turn the model.
		Vector3 forwardPos = transform.position;
		forwardPos.x += m_speed_x * deltaTime;
		forwardPos.z += Mathf.Min( 0f, m_speed - PLAYER.speed ) * deltaTime;

		// 벽 체크
		if ( m_is_check_wall ) {

			float tunnel_radius = DEF.ENV.tunnel_radius;

			// On touching a tunnel side, the enemy is placed two radii in from that side and its
			// sideways speed is reversed.
			if (pos.x - m_radius < -tunnel_radius )
			{
				pos.x = -tunnel_radius + (m_radius * 2);

				m_speed_x = -m_speed_x;
			}
			else 	if (pos.x + m_radius > tunnel_radius )
			{
				pos.x = tunnel_radius - (m_radius * 2);

				m_speed_x = -m_speed_x;
			}
		}
		// 방향 전환
		Vector3 dir = forwardPos - transform.position;
		if ( dir.magnitude != 0f ) {
			dir.Normalize();
			transform.forward = dir;
		}

		transform.position = pos;
	}

	protected bool IsVisibleGauge {
		get {
			// Bosses keep their gauge visible at any distance.
			return m_is_visible_gauge && (transform.position.z <= PLAYER.visiblerange_enemy_hp || IsBoss);
		}
	}

	private void CheckGauge() {
		if ( m_gauge != null ) {
			m_gauge.gameObject.SetActive( IsVisibleGauge );
			if ( m_gauge.gameObject.activeSelf ) {
				Vector3 pos = transform.position;
				pos.y -= 0.75f;
				m_gauge.BindInfo( pos, m_hp / m_hp_max );
			}
		}
	}
	// 위치에 따른 플레이어 파괴 검사
	protected virtual void CheckEnemyRelease() {
		if (transform.position.z <= m_end_z) {
			// Passing the end line reports the enemy's life value to the player before removal.
			PLAYER.OnReleaseEnemy( m_info.life );

			RemoveBuffAll();
			SetDestroy();
		}
	}

	protected virtual void OnEnemyBind() {

	}
	protected virtual void OnEnemyBindAbility() {
	
	}
	protected virtual void OnEnemyProcess(float deltaTime) {

	}
	protected virtual void OnEnemyHit() {

	}
	protected virtual void OnEnemyHit_Begin() {

	}
	protected virtual void OnEnemyHit_End() {

	}
	protected virtual void OnEnemyDead() {

	}

	//----------- ABILITY ----------//
	protected void SetAbility( ABILITY type, int level ) {
		level += ACCOUNT.selected_level;
		// The account's selected level is added and the total capped at 5: 2 plus 1 gives 3, and 4
		// plus 3 gives 5.
		abilities[(int)type] =  Mathf.Min( level, 5 );
	}
	protected int GetAbility( ABILITY type ) {
		return abilities[(int)type];
	}
	public void BindAbility( string key, int level ) {
		int max_enum = System.Enum.GetNames( typeof(ABILITY) ).Length;
		// Stops before COUNT. Only the ability whose name equals the key gets a level and all
		// others are zeroed, so an unknown key clears every ability.
		for ( int i = 0 ; i < max_enum - 1 ; i++ ) {
			ABILITY type = (ABILITY)i;
			if ( type.ToString() == key ) {
				SetAbility( type, level );
			}
			else {
				abilities[i] = ( 0 );
			}
		}

		// Leap state is reset too, so a new binding does not continue an earlier leap.
		m_is_leap = false;
		m_leap_begin = Vector3.zero;
		m_leap_dest = Vector3.zero;
		m_leap_y = 1f;
		m_elapsed_leaptime = 0f;
		m_leap_time = 1f;

		OnEnemyBindAbility();
	}
	protected INFO.EnemyAbilityProperty GetAbilityProperty( ABILITY type ) {
		INFO.EnemyAbilityInfo ability_info = TABLE.ITable<INFO.ENEMY_ABILITY, INFO.EnemyAbilityInfo>.Inst[type.ToString()];
		if ( ability_info != null ) {
			// Levels start at 1 while the list starts at 0, so level 0 or a level past the list
			// returns null.
			int level = GetAbility( type ) - 1;
			if ( level >= 0 && level < ability_info.property.Count ) {
				return ability_info.property[level];
			}
		}
		return null;
	}
	//------------------------------//
	#region __Leap__
	//--------------------------------------------------------------------------------//
	private bool m_is_leap;
	private float m_elapsed_leaptime = 0f;

	public void Leap( Vector3 destination, bool is_cloning ) {

		if ( is_cloning ) {
			// During a cloning leap, Damaged absorbs any damage up to 10000.
			m_armor = 10000f;
		}

		m_is_leap = true;
		m_elapsed_leaptime = 0f;
		m_leap_begin = transform.position;
		m_leap_dest = destination;

	}
	private void ProcessLeap( float deltaTime ) {
		if ( m_is_leap ) {
			m_elapsed_leaptime += deltaTime;

			float progress = Mathf.Clamp01( m_elapsed_leaptime / m_leap_time );
			// The height follows half a sine wave: zero at start and end, and m_leap_y (1 by
			// default) halfway. With a 1 s leap time, the enemy peaks 0.5 s in.
			float arc_height = Mathf.Sin( progress * Mathf.PI ) * m_leap_y;

			Vector3 pos = Vector3.Lerp( m_leap_begin, m_leap_dest, progress );
			pos.y += arc_height;

			transform.position = pos;

			if ( progress >= 1f ) {
				m_is_leap = false;
				// Armor is cleared when any leap lands, whether or not it was a cloning leap.
				m_armor = 0f;

			}
		}
	}
	//--------------------------------------------------------------------------------//
	#endregion
	protected override void CheckBuff( INST.Buff buff, float deltaTime ) {
		if ( buff.Info.key == "Burning" ) {
			// Burning deals arg_number damage per second, spread over frames, and never counts as
			// critical.
			Damaged( buff.Info.arg_number * deltaTime, false );
		}
		else if ( buff.Info.key == "Shock" ) {
			// Shock stops movement and Slow quarters it. If both are active, the one later in the
			// buff list wins.
			m_speed_scale = 0f;
		}
		else if ( buff.Info.key == "Slow" ) {
			m_speed_scale = 0.25f;
		}
	}

	protected override void OnCheckCrash() {
		if ( SCENE.player != null && m_is_crashed == false ) {


			Vector3 offset = (this.transform.position - SCENE.player.transform.position); 
			float dist = offset.magnitude;
			// The player's shield radius is taken off the distance. For example, centers 3 apart
			// with shield 1.5 and radius 1 leave 1.5, so there is no crash yet.
			dist -= PLAYER.shield_radius;

			if ( dist <= m_radius ) {

				// Set first so the crash happens only once per binding.
				m_is_crashed = true;

				SCENE.player.OnCrash( this );

				// Damaged subtracts the armor from hp plus twice the armor, leaving hp plus the
				// armor, so with armor of zero or more the crash kills the enemy.
				Damaged( m_hp + m_armor * 2f, false );
			}
		}
	}
	protected override void OnHit( HitInfo hit_info, float final_damage ) {
		
		bool is_critical = hit_info != null && hit_info.is_critical;
		if ( is_critical ) {
			// Critical scaling comes before boss scaling, and OnCritical receives this truncated
			// critical value.
			final_damage *= ACCOUNT.GetCriticalDamageScale();
			PLAY.OnCritical( (int)final_damage );
		}

		if ( IsBoss ) {
			final_damage *= PLAYER.damagescale_to_boss;
		}

		Vector3 pos = transform.position;
		pos.x += Random.Range (-0.2f, 0.2f);
		pos.y += Random.Range (-0.2f, 0.2f);
		pos.z -= m_radius * 1.5f;

		string eff_key = "Eff_Enemy_hit_1";
		string sound = "hit_impact_1";

		if ( hit_info != null && hit_info.weapon != null ) {
			eff_key = hit_info.weapon.Info.hit_eff;
			sound = hit_info.weapon.Info.hit_sound;

			if ( PLAYER.IsActive_OverPower ) {
				eff_key = "Eff_Enemy_hit_2";
			}
			
		}
		SOUND.PlaySound( "Sound/Effect/Play/Crash/" + sound, 0.5f * GetSoundVolume() );

		Effect effect = EFF.PlayEffect( "Particle/Crash/" + eff_key, pos, Quaternion.identity, 3f );

		effect.SetStreamSpeedScale( 0.5f );
		//-----------------------------------------
		float offsetZThick = 0.5f;
		float offsetSpeed = 5.5f;

		if ( is_critical ) {
			offsetZThick = 1f;
			offsetSpeed = 8f;
		}

		pos.z -= offsetZThick;

		// Raises the enemy's effective speed, so its approach toward the player briefly slows;
		// critical hits push harder.
		m_speed_offset = offsetSpeed;

		Damaged( final_damage, is_critical );
	}
	private void Damaged( float damage, bool is_critical ) {
		// Armor is subtracted from every hit. Damage at or below the armor leaves no number, no
		// hit reaction and no hp change.
		damage = Mathf.Max( 0f, damage - m_armor );
		if ( damage > 0f ) {

			m_hp = Mathf.Max( 0f, m_hp - damage );

			string text = "" + (int)damage;
			var item = UI.CreateWorldItem<WorldItem_Text>();

			Vector3 pos = transform.position;
			pos.y += m_damage_offset_y;
			item.BindInfo( pos, text, true, is_critical );

			// Begin fires only when no shake is running; later hits just restart the one-second
			// timer and call OnEnemyHit.
			if ( m_left_hit_time == 0f ) {
				OnEnemyHit_Begin();
			}
			m_left_hit_time = m_hit_duration;
			OnEnemyHit();
			if ( m_hp <= 0f ) {
				Dead();
			}
		}
	}

	protected override void OnDead() {
		m_isDead = true;

		RemoveBuffAll();

		string sound = "hit_boom_1";
		SOUND.PlaySound( "Sound/Effect/Play/Crash/" + sound, GetSoundVolume() );

		string eff_key = "Particle/Crash/" + m_info.eff_dead;
		EFF.PlayEffect( eff_key, transform.position, Quaternion.identity, 3f );

		OnEnemyDead();
	}

	protected void CheckRewardCell() {
		int dice = Random.Range( 0, 100 );
		// dice runs from 0 to 99 and the test includes the ratio, so a ratio of 10 passes on 11 of
		// 100 rolls.
		if ( dice <= m_info.cell_dropratio ) {
			Vector3 pos = transform.position;
			pos.x = Mathf.Clamp( pos.x + Random.Range( -0.5f, 0.5f ), -DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius );
			pos.y = 0f;
			SCENE.CreateItem( DEF.ITEM.Cell, pos, m_info.cell_amount );
		}
	}

	List<string>	m_evenly_drop_check = new List<string>();
	protected void CheckRewardItem() {
		if (m_reward_info != null && m_reward_info.drop_list.Count > 0)
		{
			m_evenly_drop_check.Clear();

			// Rolls count times. A key already dropped in this pass is skipped, and its ratio is
			// taken off the roll instead of added to the running total, so later entries take over
			// its share. Once every key has dropped, the list clears. Example: with A and B at 0.5
			// each and A already dropped, any roll lands on B.
			for ( int i = 0 ; i < m_reward_info.count ; i++ ) {

				float dice = Random.Range( 0f, 1f );
				float cur = 0;

				for ( int j = 0 ; j < m_reward_info.drop_list.Count ; j++ ) {
					INFO.ItemDropRatio info = m_reward_info.drop_list[j];


					if(m_evenly_drop_check.Contains(info.item_key))
					{
						if(m_evenly_drop_check.Count >= m_reward_info.drop_list.Count)
						{
							m_evenly_drop_check.Clear();
						}
						else
						{
							dice -= info.drop_ratio;
							continue;
						}
					}

					cur += info.drop_ratio;
					if ( dice <= cur ) {

						Vector3 pos = transform.position;
						pos.x = pos.x + Random.Range( -1.5f, 1.5f );
						pos.x = Mathf.Clamp( pos.x, -DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius );
						pos.y = 0f;
						// Each successive drop is placed a further 0.5 ahead in z.
						pos.z += 1f + i * 0.5f;
						SCENE.CreateItem( info.item_key, pos, 1);
						m_evenly_drop_check.Add(info.item_key);
						break;
					}
				}
			}
		}
	}
	
	//------------------------------------------------------------------------------//
	#region __HIT__
	private Vector3 m_model_base_pos = Vector3.zero;
	private float m_damage_offset_y = 1.5f;
	private void ProcessHit( float deltaTime ) {
		if ( m_left_hit_time > 0f ) {
			m_left_hit_time = Mathf.Max( 0f, m_left_hit_time - deltaTime );

			// Amplitude shrinks with the timer, from 0.1 just after a hit to zero, while the sine
			// terms give a fast wobble on each axis.
			float amplitude = m_left_hit_time * 0.1f;
			float shake_x = Mathf.Sin( Mathf.PI * m_left_hit_time * 20f ) * amplitude;
			float shake_y = Mathf.Sin( Mathf.PI * m_left_hit_time * 25f ) * amplitude;
			float shake_z = Mathf.Cos( Mathf.PI * m_left_hit_time * 20f ) * amplitude;

			m_model.transform.localPosition = m_model_base_pos + new Vector3( shake_x, shake_y, shake_z );

			// Max above makes the timer land exactly on zero, so the model is reset and
			// OnEnemyHit_End fires once.
			if ( m_left_hit_time == 0f ) {
				m_model.transform.localPosition = m_model_base_pos;
				OnEnemyHit_End();
			}
		}
	}
	#endregion
	//------------------------------------------------------------------------------//
}
