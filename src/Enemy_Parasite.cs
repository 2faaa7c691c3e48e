/*
 * Drives a parasite enemy: each frame it runs a fixed chain of ability checks, then goes back to
 * the idle clip once no shot or hit clip is playing. OnEnemyBindAbility caches each ability
 * property, where null turns that check off, and zeroes the timers the checks share. The spit
 * variants and the volley fire bullets through SCENE, the spawn ability emits Enemy_ParasiteSpawn
 * children, and the bind-wall and rotation abilities overwrite the enemy's x and y every frame.
 * Swarm members keep each other's UIDs in m_linked_list, which is filled when a swarm forms and
 * pruned when a member dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy_Parasite : Object_Enemy
{
	public string anim_idle;
	public string anim_shot;
	public string anim_hit;
	private Vector3 m_base_scale;
	private Vector3 m_scale_offset;
	private Animation m_animation;
	private INFO.EnemyAbilityProperty m_ability_spit;
	private INFO.EnemyAbilityProperty m_ability_spit_bounce;
	private INFO.EnemyAbilityProperty m_ability_spit_multiple;
	private INFO.EnemyAbilityProperty m_ability_spit_aim;
	private INFO.EnemyAbilityProperty m_ability_spawn;
	private INFO.EnemyAbilityProperty m_ability_bindwall;
	private INFO.EnemyAbilityProperty m_ability_swarm;
	private INFO.EnemyAbilityProperty m_ability_rotationz;
	private float m_elapsed_spit_time;
	private float m_elapsed_multispit_time;
	private float m_elapsed_spawn_time;
	private float m_elapsed_bindwall;
	private float m_elapsed_rotationz;
	private bool m_is_spitting;
	private float m_spit_anim_time;
	private float m_spit_time = 0.3f;					// 개별적인 시간이므로 뱉기전 0.3 초 대기시간.
	/// <summary>
	/// CheckSpit returns early while the enemy's z is below this, so both its timers pause,
	/// including a shot that is already winding up.
	/// </summary>
	private float m_spit_limit_distance = 15.0f;
	private int m_multispit_count = 0;
	/// <summary>
	/// Highest volley count before it wraps back to 0. With 5, the volley interval shrinks over six
	/// volleys and then resets.
	/// </summary>
	private int m_multispit_chain = 5;
	/// <summary>
	/// Anchor of the bind-wall line: y stays at the tunnel radius, x is set on first use and z
	/// follows the enemy every frame.
	/// </summary>
	private Vector3 m_bindwall_spot = new Vector3(0.0f, DEF.ENV.tunnel_radius, 0.0f);
	private LineRenderer m_bindwall_line;
	private float m_rotation_x;
	/// <summary>
	/// UIDs of this enemy's swarm mates. The swarm's creator fills every member's list and a dying
	/// member removes itself from each mate's list, so it is public; an empty list is what lets
	/// CheckSwarm form a new swarm.
	/// </summary>
	public List<int> m_linked_list = new List<int>();
	private string m_spit_bullet_path = "Bullet_Parasite";

	public Enemy_Parasite() : base()
	{
		anim_idle = "idle_1";
		anim_shot = "shot_1";
		anim_hit = "hit_1";
		m_base_scale = Vector3.one;
		m_scale_offset = Vector3.one;
	}

	protected override void OnEnemyBind()
	{
		m_animation = m_model.transform.FindChild("Model").animation;
		m_animation.Play(anim_idle);

		m_base_scale = Vector3.one;
		m_scale_offset = Vector3.one;
	}

	protected override void OnEnemyProcess( float deltaTime )
	{
		ProcessAbility(deltaTime);

		// Shot and hit clips are started elsewhere in this class; when none of the three is
		// playing, idle restarts so the model returns to idle after a shot or hit ends.
		if( !m_animation.IsPlaying(anim_idle) &&
			!m_animation.IsPlaying(anim_shot) &&
			!m_animation.IsPlaying(anim_hit) )
		{
			m_animation.Play(anim_idle);
		}

		// The model scale is the component-wise product of the two vectors, e.g. base (2,2,2)
		// times offset (1,0.5,1) gives (2,1,2).
		Vector3 base_scale = m_base_scale;
		base_scale.x *= m_scale_offset.x;
		base_scale.y *= m_scale_offset.y;
		base_scale.z *= m_scale_offset.z;
		m_model.localScale = base_scale;
	}
	
	protected override void OnEnemyHit()
	{
		m_animation.Play(anim_hit);
	}

	protected override void OnEnemyDead()
	{
		PLAYER.OnDestroyEnemy(m_info);
		PLAY.OnDestroyEnemy(m_info);

		CheckRewardCell();
		CheckRewardItem();

		CheckAbilityDead();
	}

	protected override void OnEnemyBindAbility()
	{
		// A null property means the enemy lacks that ability, and each Check method tests its
		// property before acting.
		m_ability_spit = GetAbilityProperty(ABILITY.SPIT);
		m_ability_spit_bounce = GetAbilityProperty(ABILITY.SPIT_BOUNCE);
		m_ability_spit_multiple = GetAbilityProperty(ABILITY.SPIT_MULTIPLE);
		m_ability_spit_aim = GetAbilityProperty(ABILITY.SPIT_AIM);
		m_ability_spawn = GetAbilityProperty(ABILITY.SPAWN);
		m_ability_bindwall = GetAbilityProperty(ABILITY.BINDWALL);
		m_ability_swarm = GetAbilityProperty(ABILITY.SWARM);
		m_ability_rotationz = GetAbilityProperty(ABILITY.ROTATIONZ);

		m_elapsed_spit_time = 0.0f;
		m_elapsed_multispit_time = 0.0f;
		m_elapsed_spawn_time = 0.0f;
		m_elapsed_bindwall = 0.0f;
		m_elapsed_rotationz = 0.0f;
		m_is_spitting = false;
		m_spit_anim_time = 0.0f;

		m_multispit_count = 0;
		m_multispit_chain = 5;

		// CheckBindWall creates a line only when this field is null, so destroying the leftover
		// line here makes it build a fresh one and re-randomise its phase and anchor.
		if( m_bindwall_line != null )
		{
			UnityEngine.Object.Destroy( m_bindwall_line.gameObject );
			m_bindwall_line = null;
		}

		// Clearing the links lets CheckSwarm form a new swarm for this enemy.
		m_linked_list.Clear();
	}

	/// <summary>
	/// CheckBindWall and CheckRotationZ both overwrite x and y, so with both abilities the rotation
	/// values, written last, are the ones that stand.
	/// </summary>
	private void ProcessAbility( float deltaTime )
	{
		CheckSpit(deltaTime);
		CheckSpitMultiple(deltaTime);
		CheckSpawn(deltaTime);
		CheckBindWall(deltaTime);
		CheckSwarm(deltaTime);
		CheckRotationZ(deltaTime);
	}

	/// <summary>
	/// On death, every live swarm mate leaps to a random spot around this one and drops the link to
	/// it. Its other links stay, so CheckSwarm forms no new swarm for it and the swarm scatters
	/// once.
	/// </summary>
	private void CheckAbilityDead()
	{
		if( m_ability_swarm != null && m_linked_list.Count > 0 )
		{
			float distance = m_ability_swarm.arg_2;
			for(int i=0; i<m_linked_list.Count; i++)
			{
				int uid = m_linked_list[i];
				Enemy_Parasite enemy = SCENE.GetEnemy(uid) as Enemy_Parasite;
				if( enemy != null )
				{
					Vector3 position = transform.position;
					position.x += Random.Range(-distance, distance);
					// Mates scatter sideways by up to ±arg_2 but only toward larger z, up to
					// 2·arg_2, with a ±0.25 height jitter.
					position.z += Random.Range(0.0f, distance*2.0f);
					position.y += Random.Range(-0.25f, 0.25f);
					enemy.Leap(position, true);

					enemy.m_linked_list.Remove(UID);
				}
			}
		}
	}

	private void CheckSpit( float deltaTime )
	{
		if( transform.position.z < m_spit_limit_distance )
			return;

		// Only one variant is used, in priority order plain, bounce, aim; the defaults below are
		// always overwritten, because reaching here means one of the three is set.
		if( m_ability_spit != null || m_ability_spit_bounce != null || m_ability_spit_aim != null )
		{
			Vector3 firepos = transform.position;
			// Shots leave at a fixed height of 0.2 whatever the enemy's own y.
			firepos.y = 0.2f;

			float ready_time = 3.0f;
			float bullet_speed = 30.0f;
			float bullet_size = 10.0f;
			Vector3 direction = Vector3.back;
			bool ignore_tunnelwall = false;

			if( m_ability_spit != null )
			{
				ready_time = m_ability_spit.arg_1;
				bullet_speed = m_ability_spit.arg_2;
				bullet_size = m_ability_spit.arg_3;
			}
			else if( m_ability_spit_bounce != null )
			{
				ready_time = m_ability_spit_bounce.arg_1;
				bullet_speed = m_ability_spit_bounce.arg_2;
				bullet_size = m_ability_spit_bounce.arg_3;

				// Bounce shots are yawed by a random angle within ±30° about the up axis and are
				// fired with ignore_tunnelwall set to true.
				float angle = Random.Range(-30.0f, 30.0f);
				direction = Quaternion.AngleAxis(angle, Vector3.up) * direction;
				ignore_tunnelwall = true;
			}
			else if( m_ability_spit_aim != null )
			{
				ready_time = m_ability_spit_aim.arg_1;
				bullet_speed = m_ability_spit_aim.arg_2;
				bullet_size = m_ability_spit_aim.arg_3;

				// The aim is recomputed every frame, so the bullet heads to where the player is in
				// the frame it fires, not where the player was when the wind-up began.
				direction = SCENE.player.transform.position - firepos;
				direction.Normalize();
			}

			// Two stages: once ready_time passes, the shot clip starts, and m_spit_time later the
			// bullet fires. With ready_time 3 the clip starts at 3.0s and the bullet fires at
			// 3.3s; the ready timer keeps running during the wind-up.
			m_elapsed_spit_time += deltaTime;
			if( m_elapsed_spit_time >= ready_time )
			{
				m_elapsed_spit_time = 0.0f;

				m_is_spitting = true;
				m_spit_anim_time = 0.0f;
				m_animation.Play(anim_shot);
			}

			if( m_is_spitting )
			{
				m_spit_anim_time += deltaTime;
				if( m_spit_anim_time >= m_spit_time )
				{
					m_is_spitting = false;
					m_spit_anim_time = 0.0f;
					SCENE.ShotEnemyBullet(ignore_tunnelwall, bullet_size, m_spit_bullet_path, firepos, direction, bullet_speed, 0.0f, 0.0f);
					SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_5", 0.75f);
				}
			}
		}
	}

	private void CheckSpitMultiple( float deltaTime )
	{
		if( m_ability_spit_multiple != null )
		{
			Vector3 direction = Vector3.back;
			float ready_time = m_ability_spit_multiple.arg_1;
			float bullet_speed = m_ability_spit_multiple.arg_2;
			float bullet_size = m_ability_spit_multiple.arg_3;

			// The interval shrinks by 15% of arg_1 per volley in the chain. For arg_1 = 2, the
			// counts 0..5 give waits of 2, 1.7, 1.4, 1.1, 0.8 and 0.5 seconds; the 0.1 floor is
			// not reached with a chain of 5.
			float speed_scale = Mathf.Max(0.1f, 1.0f - m_multispit_count*0.15f);
			ready_time *= speed_scale;

			m_elapsed_multispit_time += deltaTime;
			if( m_elapsed_multispit_time >= ready_time )
			{
				m_elapsed_multispit_time = 0.0f;

				m_multispit_count += 1;
				// After incrementing, the count runs 1..5 and wraps to 0 on the sixth volley.
				if( m_multispit_count > m_multispit_chain )
				{
					m_multispit_count = 0;
				}

				bool ignore_tunnelwall = true;

				Vector3 firepos = transform.position;
				firepos.y = 0.2f;

				// Three bullets fan out with a step of 10/3 ≈ 3.33°, starting at −3.33°, so they
				// fly at −3.33°, 0° and +3.33° around Vector3.back.
				int count = 3;
				float angle_range = 10.0f;
				float angle_step = angle_range / count;
				float angle = -angle_step * ((count-1) * 0.5f);
				for( int i=0; i<count; i++ )
				{
					float shot_angle = angle + i * angle_step;
					Vector3 shot_direction = Quaternion.AngleAxis(shot_angle, Vector3.up) * direction;
					SCENE.ShotEnemyBullet(ignore_tunnelwall, bullet_size, m_spit_bullet_path, firepos, shot_direction, bullet_speed, 0.0f, 0.0f);
				}

				SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_5", 0.75f);
			}
		}
	}

	private void CheckSpawn( float deltaTime )
	{
		if( m_ability_spawn != null )
		{
			float ready_time = m_ability_spawn.arg_1;
			
			string key = m_ability_spawn.arg_string;
			float radius = 2.0f;

			m_elapsed_spawn_time += deltaTime;
			if( m_elapsed_spawn_time >= ready_time )
			{
				m_elapsed_spawn_time = 0.0f;
				// arg_string must create an Enemy_ParasiteSpawn, because the cast result is used
				// without a null check.
				Enemy_ParasiteSpawn spawn_enemy = SCENE.CreateEnemy(key, transform.position) as Enemy_ParasiteSpawn;

				Vector3 to = transform.position;
				float rand_x = UnityEngine.Random.Range(-radius, radius);
				float rand_z = UnityEngine.Random.Range(-radius, radius);
				// Only x is clamped to the tunnel, while z may land anywhere within ±2.
				to.x = Mathf.Clamp(to.x+rand_x,-DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius);
				to.z = to.z+rand_z;
				spawn_enemy.Leap(to, true);

				EFF.PlayEffect("Particle/Enemy/Eff_Virus_Devide_1", transform.position,  Quaternion.identity, 2.0f);
				SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/cast_3", 0.5f);
			}
		}
	}

	private void CheckBindWall( float deltaTime )
	{
		if( m_ability_bindwall != null )
		{
			if( m_bindwall_line == null )
			{
				// This runs only on first use, because the line is created in the same branch. The
				// random phase puts parasites out of step, and the anchor x is the enemy's x as a
				// fraction of the tunnel radius times 2, so an enemy at half the radius gets 1.
				m_elapsed_bindwall = Random.Range(0.0f,10.0f);
				m_bindwall_spot.x = transform.position.x / DEF.ENV.tunnel_radius * 2.0f;

				GameObject bindwall_line = new GameObject("BindWall_Line");
				bindwall_line.transform.parent = transform;
				
				m_bindwall_line = bindwall_line.AddComponent<LineRenderer>();
				m_bindwall_line.SetVertexCount(2);
				m_bindwall_line.SetWidth(0.1f, 0.25f);
				m_bindwall_line.material = Resources.Load("SceneObject/Enemy/Model/Materials/tx_parasite_bindline_mtrl") as Material;
			}
			
			m_elapsed_bindwall += deltaTime;
			m_bindwall_spot.z = transform.position.z;
			
			float speed = m_ability_bindwall.arg_1;
			float width = m_ability_bindwall.arg_2;

			// The y cycle runs twice as fast as x, which gives y = height·(2(x/width)²−1): the
			// enemy swings along a U curve, lowest (−height) in the middle and highest (+height)
			// at x = ±width. One swing takes speed seconds.
			float height = width * 0.5f;
			float position_x = Mathf.Sin(m_elapsed_bindwall * Mathf.PI * 2.0f / speed) * width;
			float position_y = -Mathf.Cos(m_elapsed_bindwall * Mathf.PI * 2.0f / (speed/2.0f)) * height;
			
			Vector3 position = transform.position;
			position.x = m_bindwall_spot.x + position_x;
			position.y = position_y;
			transform.position = position;
			
			m_bindwall_line.SetPosition(0, m_bindwall_spot);
			m_bindwall_line.SetPosition(1, transform.position);
		}
	}

	private void CheckSwarm( float deltaTime )
	{
		if( m_ability_swarm != null && m_linked_list.Count == 0)
		{
			// The leader switches to idle_4 and copies it to each clone, so the whole swarm shares
			// that clip.
			anim_idle = "idle_4";
			m_animation.Play(anim_idle);

			List<int> uid_list = new List<int>();
			uid_list.Add(UID);

			float radius = 2.0f;
			// arg_1 is a float, so for positive values the clone count is arg_1 rounded up, e.g.
			// 2.5 makes 3.
			for( int i =0; i < m_ability_swarm.arg_1; i++ )
			{
				Vector3 position = Vector3.zero;
				position.x = Random.Range(-radius, radius);
				position.y = Random.Range(-radius*0.3f, radius*0.3f);
				position.z = Random.Range(-radius, radius);

				Enemy_Parasite enemy = SCENE.CreateEnemy(m_info.key, transform.position + position) as Enemy_Parasite;

				// Each clone's model faces outward from the leader along its spawn offset.
				position.Normalize();
				Quaternion rotation = Quaternion.LookRotation(position);
				enemy.m_model.transform.rotation = rotation;

				enemy.anim_idle = anim_idle;
				enemy.m_animation.Play(anim_idle);

				uid_list.Add(enemy.UID);
			}

			Vector3 rotation_dir = Vector3.zero;
			rotation_dir.x = Random.Range(-1.0f, 1.0f);
			rotation_dir.y = Random.Range(-1.0f, 1.0f);
			rotation_dir.z = Random.Range(-1.0f, 1.0f);
			Quaternion base_rotation = Quaternion.LookRotation(rotation_dir);
			m_model.transform.rotation = base_rotation;

			// Every member, leader included, gets the UIDs of all the others, so a leader with 3
			// clones leaves 3 UIDs in each list. Filling the clones' lists here keeps their own
			// CheckSwarm from forming another swarm.
			for( int i=0; i<uid_list.Count; i++ )
			{
				Enemy_Parasite swarm = SCENE.GetEnemy(uid_list[i]) as Enemy_Parasite;
				if( swarm != null )
				{
					for( int k=0; k<uid_list.Count; k++ )
					{
						int mate_uid = uid_list[k];
						if( mate_uid != swarm.UID )
						{
							swarm.m_linked_list.Add(mate_uid);
						}
					}
				}
			}
		}
	}

	private void CheckRotationZ( float deltaTime )
	{
		if( m_ability_rotationz != null )
		{
			// Zero marks the motion as not yet set up, and OnEnemyBindAbility resets it to zero.
			// The first call picks a random phase and a circle centre x equal to the enemy's x
			// over the tunnel radius times 3.
			if( m_elapsed_rotationz == 0.0f )
			{
				m_elapsed_rotationz = Random.Range(0.0f,10.0f);
				m_rotation_x = transform.position.x / DEF.ENV.tunnel_radius * 3.0f;
			}

			m_elapsed_rotationz += deltaTime;

			float speed = m_ability_rotationz.arg_1;
			float width = m_ability_rotationz.arg_2;

			// The enemy circles (m_rotation_x, 0) with radius width, one turn every speed seconds;
			// phase 0 is the top of the circle, at y = width.
			float position_x = Mathf.Sin(m_elapsed_rotationz * Mathf.PI * 2.0f / speed) * width;
			float position_y = Mathf.Cos(m_elapsed_rotationz * Mathf.PI * 2.0f / speed) * width;

			Vector3 position = transform.position;
			position.x = m_rotation_x + position_x;
			position.y = position_y;
			transform.position = position;
		}
	}
}
