using System.Collections.Generic;
using UnityEngine;

public static class SCENE
{
	private const int DEFAULT_BULLET_POOL_COUNT = 50;	// 기본 풀 개수
	
	private static int				m_bg_count					= 3;				// 배경 개수
	private static float			m_bg_start_offsetZ			= -20;				// 배경 에 플레이어가 진입하는 Z 간격
	private static float			m_bg_length					= 155;				// 배경 간 간격
	private static Transform[]		m_background				= new Transform[m_bg_count];
	
	private static Transform		m_root_bullet;
	private static Transform		m_root_enemy;
	private static Transform		m_root_item;

	private static HitInfo 			m_hit_info 					= new HitInfo();
	private static List<ISceneObject> 	hit_enemy_list 		= new List<ISceneObject>();
	private static List<ISceneObject>	critical_enemy_list		= new List<ISceneObject>();
	/// <summary>
	/// Used as the Z multiplier in the coarse distance check of CheckHit_Cylinder_Safe.
	/// </summary>
	private static float 			m_collision_scale_z 		= 5.0f;				// 충돌 검사에서 Z 값의 영향을 얼마나 줄것인가?
	
	private static int 				m_uid_token 				= 1;
	private static Dictionary<int, ISceneObject>	m_objects				= new Dictionary<int, ISceneObject>();	// 클래스 관리가 필요한 개체들
	private static Queue<ISceneObject>				m_pool_bullet_particle	= new Queue<ISceneObject>();			// 총알(파티클 형태)의 오브젝트 풀
	private static Dictionary<string, Queue<Object_Enemy>> m_pool_enemy		= new Dictionary<string, Queue<Object_Enemy>>();	// 적기의 오브젝트 풀
	
	public static Object_Breaker player 			= null;			// 플레이어의 breaker 를 class 화 하여 보관
	private static List<ISceneObject>	m_new_objects		= new List<ISceneObject>();		// 생성된 개체들을 모아둠 ( m_objects 는 process 도중 수정할 수 없기에 )
	
	/// <summary>
	/// Pooled and fresh objects wait here, far outside the playfield.
	/// </summary>
	private static Vector3			m_hide_position 			= new Vector3(0, 10000, 0);
	
	//-----------------------------------------------------------------
	//                              Scene
	//-----------------------------------------------------------------
	public static void InitScene(bool is_create_pool, bool is_lobby)
	{
		// 부모 root 설정
		if(GameObject.Find("Group_Bullet") != null)		m_root_bullet 	= GameObject.Find("Group_Bullet").transform;
		if(GameObject.Find("Group_Enemy") != null)		m_root_enemy	= GameObject.Find("Group_Enemy").transform;
		if(GameObject.Find("Group_Item") != null)		m_root_item		= GameObject.Find("Group_Item").transform;

		// 안개 색상 세팅
		SetFogColor( new Color(0.039215688f, 0.0f, 0.0f, 1.0f));
		
		// 초기화
		m_uid_token 	= 1;
		if(is_create_pool)
		{
			CreatePool();
		}
		
		// 플레이어 캐릭터 생성
		CreatePlayer(is_lobby);
	}
	
	public static void TerminateScene()
	{
		// Clearing the pools only drops the references; pooled objects are not destroyed here.
		if(player != null)
		{
			player.Destroy();
			player = null;
		}
		
		ClearPool();
		// The background objects are not destroyed here, only released.
		ClearBackground(false);
	}
	
	//-----------------------------------------------------------------
	//                            배경 처리
	//-----------------------------------------------------------------
	public static void ClearBackground(bool is_destroy = true)
	{
		for(int i = 0; i < m_background.Length; ++i)
		{
			if(m_background[i] != null)
			{
				if(is_destroy)	GameObject.Destroy(m_background[i].gameObject);
				m_background[i] = null;
			}
		}
	}
		
	//-----------------------------------------------------------------
	//                            풀 처리
	//-----------------------------------------------------------------
	private static void CreatePool()
	{
		for(int i = 0; i < DEFAULT_BULLET_POOL_COUNT; ++i)
		{
			ISceneObject obj = CreateBullet(ISceneObject.TYPE.BULLET_PARTICLE, "Bullet_Particle");
			obj.gameObject.SetActive(false);
			m_pool_bullet_particle.Enqueue(obj);
		}
	}		
	
	private static void ClearPool()
	{
		m_new_objects.Clear();
		m_objects.Clear();
		m_pool_bullet_particle.Clear();
		m_pool_enemy.Clear();
	}
	
	public static void CreateBackground(string path)
	{
		ClearBackground();
		
		float offset	= 0.0f;
		// The backgrounds are laid out end to end at Z = -20, 135, 290 for the default three.
		for(int i = 0; i < m_background.Length; ++i)
		{
			GameObject go = OBJ.CreateObject(path);
			m_background[i] = go.transform;
			m_background[i].position = new Vector3(0, 0, m_bg_start_offsetZ + offset);
			offset += m_bg_length;
		}
	}
	
	//==================================================================================================
	//                                       프로세싱
	//==================================================================================================
	public static void Process(float deltaTime)
	{
		ProcessBackground(deltaTime);
		ProcessObjects(deltaTime);
	}
	
	private static void ProcessBackground(float deltaTime)
	{
		// The scroll speed is the player speed plus the scroll offset, times the scale; the
		// backgrounds move toward -Z so the player appears to advance.
		float speed	= (PLAYER.speed + PLAYER.speed_scroll_offset) * PLAYER.speed_scale;
		float delta_z	= (-speed) * deltaTime;
		
		for(int i = 0; i < m_background.Length; ++i)
		{
			if(m_background[i] != null)
			{
				Vector3		pos	= m_background[i].position;
				pos.z			+= delta_z;
				// A background is recycled once it has scrolled a full length behind its start
				// slot (-155 + -20 = -175). It is placed one length after its predecessor in the
				// array; index 0 wraps to the last entry, which has not been moved yet this frame,
				// so this frame's step delta_z is added to keep the spacing exact.
				if(pos.z <= -m_bg_length + m_bg_start_offsetZ)		// z 위치가 원하는 위치보다 이후에 있다면 끝에 배치하고 offset 조정.
				{
					float z_offset = 0;
					// This relies on the array order matching the Z order, which CreateBackground
					// sets up; m_bg_count must equal m_background.Length.
					int idx = i - 1;
					if(idx < 0 )
					{
						idx = m_bg_count - 1;
						z_offset = delta_z;
					}
					pos = m_background[idx].position;
					pos.z += m_bg_length + z_offset;
				}
				m_background[i].position	= pos;
			}
		}
	}
	
	//==================================================================================================
	//                                       보조 함수
	//==================================================================================================
	public static void SetFogColor(Color color)
	{
		RenderSettings.fogColor 		= color;
		if(CameraController.Instance != null)
		{
			CameraController.Instance.SetFogColor(color);		
		}
	}
	
	public static Object_Enemy GetNearestEnemy(Vector3 position, float range, List<int> exception_list = null)
	{
		ISceneObject	nearest_enemy	= null;
		// This start value also caps the search: enemies 10000 or more away are never returned.
		float 			nearest_distance		= 10000;

		foreach(KeyValuePair<int, ISceneObject> pair in m_objects)
		{
			ISceneObject enemy = pair.Value;
			if(enemy.IsDead == false && enemy.Type == ISceneObject.TYPE.ENEMY)
			{
				if(enemy.IsSafeTarget == false)
				{
					if(exception_list != null)
					{
						if(exception_list.Contains(enemy.UID))	continue;
					}
					Vector3 target_position	= enemy.transform.position;
					// Only enemies ahead of the position (greater Z) count; distance must be both
					// the smallest seen and within range.
					if(target_position.z > position.z)				// 상공에 있으면 제외
					{
						Vector3 diff	= position - target_position;
						float distance	= diff.magnitude;
						if(nearest_distance > distance)
						{
							if(distance <= range)
							{
								nearest_enemy		= enemy;
								nearest_distance	= distance;
							}
						}
					}
				}
			}
		}
		return (Object_Enemy)nearest_enemy;
	}
	
	public static Object_Enemy GetEnemy(int uid)
	{
		ISceneObject	target	= null;

		foreach(KeyValuePair<int, ISceneObject> pair in m_objects)
		{
			ISceneObject enemy = pair.Value;
			if(enemy.IsDead == false && enemy.Type == ISceneObject.TYPE.ENEMY)
			{
				if(enemy.UID == uid)
				{
					target		= enemy;
					break;
				}
			}
		}
		return (Object_Enemy)target;
	}
	
	public static void DestroyAllEnemy()
	{
		foreach(KeyValuePair<int, ISceneObject> pair in m_objects)
		{
			ISceneObject obj	= pair.Value;
			if (obj.IsDead == false && obj.IsDestroyed == false && obj.Type == ISceneObject.TYPE.ENEMY)
			{
				obj.Dead();
			}
		}
	}
		
	public static void OnChangeStage()
	{
	}
	
	
	// span attack result
	public static bool CheckPlayerCrash_Cylinder(float damage, Vector3 origin, Vector3 end, float radius, float scale_z = 2.0f)
	{
		// offset to cylinder
		Vector3 ray		= origin - end;
		float ray_mag	= ray.magnitude;
		
		// calculate direction to player position
		Vector3 forward = (player.transform.position - origin);
		// Z is stretched by scale_z so that the coarse range check reaches less far along the
		// scroll axis.
		forward.z *= scale_z;
		// The distances are measured to the player's surface, so a larger Radius gives an earlier
		// hit.
		float player_diff_mag = forward.magnitude - player.Radius;
		
		// distance check
		if(player_diff_mag <= ray_mag + radius)								// detect enemy in forward axis
		{
			float distance = 0.0f;
			// With a zero-length ray the distance stays 0, so only the range check decides the
			// hit.
			if(ray_mag > 0.0f)			distance = DistanceToLine(new Ray(origin, ray), player.transform.position) - player.Radius;	// 광선 - 평면 충돌
			
			if(distance <= radius)
			{
				// hit to player
				m_hit_info.Reset();
				m_hit_info.is_hit			= true;
				m_hit_info.damage			= damage;			// 원본 데미지 설정
				player.Hit(m_hit_info);
				return true;
			}
		}
		return false;
	}
	
	// radio type -> cylinder type
	public static HitInfo	CheckHit_Cylinder(INST.Weapon weapon, Vector3 origin, Vector3 end, float radius, bool is_allow_rear = false, List<int> exception_list = null)
	{
		hit_enemy_list.Clear();
		critical_enemy_list.Clear();
		m_hit_info.Reset();
		m_hit_info.is_hit 				= false;
		m_hit_info.is_critical 			= false;
		m_hit_info.count 				= 0;
		m_hit_info.nearest_distance 	= float.PositiveInfinity;
		m_hit_info.damage 				= 0.0f;
		m_hit_info.weapon 				= weapon;
		
		// deal 계산
		float damage		= weapon.GetDamage();
		// power_value is a percentage: at 150 a 10 damage weapon does 15.
		damage				*= PLAYER.power_value * 0.01f;						// 총기류는 플레이어의 power 값을 적용받는다.
		
		foreach (KeyValuePair<int, ISceneObject> pair in m_objects)				// Worst case : Native pointer return!
		{
			ISceneObject enemy		= pair.Value;
			if(enemy.Type == ISceneObject.TYPE.ENEMY && enemy.IsDead == false && enemy.IsDestroyed == false && enemy.gameObject.activeSelf)
			{
				// exception list
				if(exception_list != null)
				{
					if(exception_list.Contains(enemy.UID))				continue;
				}
				
				Vector3 target_position	= enemy.transform.position;
				// Unless rear hits are allowed, enemies behind the origin in Z are skipped.
				if(is_allow_rear == false && target_position.z < origin.z)			// 배후를 공격 할 수 없게 하였다면, Origin 보다 z 가 감소시?
				{
					continue;
				}
				
				// offset to cylinder
				Vector3 ray		= origin - end;
				float ray_mag	= ray.magnitude;
				
				// other radius
				float target_radius = enemy.Radius;
				
				// calculate direction to enemy position
				Vector3 forward = (target_position - origin);
				float forward_mag = forward.magnitude - target_radius;;
				
				// This coarse check uses the distance to the enemy's surface against the ray
				// length; the perpendicular test below then uses radius plus the enemy radius.
				if(forward_mag <= ray_mag)								// detect enemy in forward axis
				{
					float distance = DistanceToLine(new Ray(origin, ray), target_position);	// 광선 - 평면 충돌
					
					if(distance <= radius + target_radius)
					{
						
						// 크리티컬 판정
						if (ACCOUNT.critical_level.Value >= 0)
						{
							float critical_range = DEF.BALANCE.critical_range;			// 크리티컬 범위
							// Criticals are judged by the perpendicular distance to the ray center
							// line, not by the range.
							if(distance <= critical_range)
							{
								critical_enemy_list.Add(enemy);
							}
						}
						
						hit_enemy_list.Add(enemy);			// obj 에 대해 다인 공격 허용
					}
				}
			}
		}
			
		// sort
		hit_enemy_list.Sort
		(
			delegate(ISceneObject enemy_1, ISceneObject enemy_2)
		    {
		        // Targets are sorted by surface distance from the origin so the nearest is hit
		        // first; without piercing, only that one is hit.
		        float distance_1 = (enemy_1.transform.position - origin).magnitude - enemy_1.Radius;
				float distance_2 = (enemy_2.transform.position - origin).magnitude - enemy_2.Radius;
		        return distance_1.CompareTo(distance_2);
		    }
  		);
		
		
		// 관통 처리	( 이벤트 등 제한 처리 해제 )
		bool is_pierce			= weapon.Info.pierce > 0;					
		
		// 감지된 타겟들에게 데미지 적용
		for(int i = 0; i < hit_enemy_list.Count; ++i)
		{
			ISceneObject enemy		= hit_enemy_list[i];
			Vector3 target_position	= enemy.transform.position;
			float target_radius 	= enemy.Radius;
			float distance			= (target_position - origin).magnitude - target_radius;
			
			m_hit_info.count++;									// 히트 수 ++
			m_hit_info.is_hit			= true;
			// The same HitInfo instance is reused for every target and returned, so count and
			// nearest_distance build up over the loop.
			m_hit_info.is_critical		= critical_enemy_list.Contains(enemy);
			m_hit_info.nearest_distance	= Mathf.Min(m_hit_info.nearest_distance, distance);
			m_hit_info.damage			= damage;			// 원본 데미지 설정
			enemy.Hit(m_hit_info);
			
			// exception_list 에 등록
			if(exception_list != null)
			{
				// Hit enemies are recorded so later checks with the same list skip them.
				exception_list.Add(enemy.UID);
			}
			
			// 다인 공격이 아닐 경우 종료
			if(is_pierce == false)
			{
				break;
			}
		}
		
		return m_hit_info;
	}
	
	// compare to success and failure
	public static bool		CheckHit_Cylinder_Safe(float damage, Vector3 origin, Vector3 end, float radius		// variable is same like ray
		, ref List<int> exception_list)
	{
		m_hit_info.Reset();
		bool detect = false;
		
		foreach (KeyValuePair<int, ISceneObject> pair in m_objects)				// Worst case : Native pointer return!
		{
			ISceneObject enemy		= pair.Value;
			if(enemy.Type == ISceneObject.TYPE.ENEMY && enemy.IsSafeTarget == false && enemy.IsDead == false && enemy.IsDestroyed == false
				&& enemy.gameObject.activeSelf && exception_list.Contains(enemy.UID) == false)
			{
				// offset to cylinder
				Vector3 ray		= origin - end;
				// The ray length is at least the radius, so a very short ray still reaches as far
				// as its own radius.
				float ray_mag	= Mathf.Max(ray.magnitude, radius);
				
				// calculate direction to enemy position
				Vector3 target_position	= enemy.transform.position;
				float target_radius		= enemy.Radius;
				
				Vector3 forward	= (target_position - origin);
				// Z counts m_collision_scale_z times more in the coarse check, narrowing the reach
				// along the scroll axis.
				forward.z *= m_collision_scale_z;

				// filter
				if(forward.magnitude - target_radius <= ray_mag)							// detect enemy in forward axis
				{
					float distance = DistanceToLine(new Ray(origin, ray), target_position) - target_radius;	// 광선 - 평면 충돌
					
					if(distance <= radius)
					{
						m_hit_info.count++;
						m_hit_info.is_hit			= true;
						m_hit_info.is_critical		= false;
						m_hit_info.damage			= damage;			// 원본 데미지 설정
						enemy.Hit(m_hit_info);
						// This list is required here; every hit enemy is added so it is not hit
						// twice.
						exception_list.Add(enemy.UID);
						detect		= true;
					}
				}
			}
		}
		return detect;
	}
	
	// sphere type
	public static bool		CheckHit_Sphere(Vector3 origin, float damage, float radius, List<int> exception_list = null)
	{
		m_hit_info.Reset();
		bool detect = false;
		
		foreach (KeyValuePair<int, ISceneObject> pair in m_objects)				// Worst case : Native pointer return!
		{
			ISceneObject enemy		= pair.Value;
			if(enemy.Type == ISceneObject.TYPE.ENEMY && enemy.IsSafeTarget == false && enemy.IsDead == false && enemy.IsDestroyed == false && enemy.gameObject.activeSelf)
			{
				// exception list
				if(exception_list != null)
				{
					if(exception_list.Contains(enemy.UID))							continue;
				}
				
				// calculate direction to enemy position
				Vector3 target_position	= enemy.transform.position;
				float target_radius		= enemy.Radius;
				
				Vector3 diff	= (target_position - origin);
				// An enemy counts when its surface is within radius of the origin; every such
				// enemy is hit, with no ordering or limit.
				if(diff.magnitude - target_radius <= radius)		// detect enemy in forward axis
				{
					m_hit_info.count++;
					m_hit_info.is_hit			= true;
					m_hit_info.is_critical		= false;
					m_hit_info.damage			= damage;			// 원본 데미지 설정
					enemy.Hit(m_hit_info);
					if(exception_list != null)
					{
						exception_list.Add(enemy.UID);
					}
					detect		= true;
				}
			}
		}
		return detect;
	}
	
	public static float 	DistanceToLine(Ray ray, Vector3 point)
	{
		// The cross product length equals the perpendicular distance only when the direction is
		// unit length; Unity's Ray normalizes its direction.
		return Vector3.Cross(ray.direction, point - ray.origin).magnitude;
	}
	
	//==================================================================================================
	//                                       기능 처리
	//==================================================================================================
	private static void		ProcessObjects(float deltaTime)
	{
		// 생성된 오브젝트 추가	( m_objects 를 for each 에서 add 할 수 없다고 하여 추가해주는 용도 )
		lock(m_objects)
		{
			foreach(ISceneObject obj in m_new_objects)
			{
				m_objects.Add(obj.UID, obj);
			}
			m_new_objects.Clear();

			// Removal is deferred to a second pass for the same enumeration reason.
			List<int> remove_list = new List<int>();
			foreach (KeyValuePair<int, ISceneObject> pair in m_objects)				// Worst case : Native pointer return!
			{
				pair.Value.Process(deltaTime);							// 검사, 이동 고려됨 but shallow pointer!
				if(pair.Value.IsDestroyed)
				{
					remove_list.Add(pair.Key);
				}
			}
			
			// 오브젝트 제거
			foreach(int uid in remove_list)
			{
				ISceneObject scene_object = null;
				if(m_objects.TryGetValue(uid, out scene_object))
				{
					// Destroy is called on every removed object, pooled or not; pooled ones are
					// then hidden, deactivated and queued instead of having their GameObject
					// destroyed.
					scene_object.Destroy();
					if(scene_object.Type == ISceneObject.TYPE.BULLET_PARTICLE)		// 파티클 총알의 경우 오브젝트 풀로 되돌림
					{
						scene_object.transform.position = m_hide_position;
						scene_object.gameObject.SetActive(false);
						m_pool_bullet_particle.Enqueue(scene_object);
						scene_object = null;
					}
					else if(scene_object.Type == ISceneObject.TYPE.ENEMY)			// 적기의 경우 오브젝트 풀로 되돌림
					{
						scene_object.transform.position = m_hide_position;
						scene_object.gameObject.SetActive(false);
						
						Object_Enemy enemy = (Object_Enemy)scene_object;
						// Enemy pools are keyed by the table key given to AddObject, which is the
						// same key CreateEnemy(key, position) dequeues with.
						if(m_pool_enemy.ContainsKey(enemy.Info.key) == false)
						{
							m_pool_enemy.Add(enemy.Info.key, new Queue<Object_Enemy>());
						}
						m_pool_enemy[enemy.Info.key].Enqueue(enemy);
						scene_object = null;
					}
					
					// 풀 수용이 없으면 파괴
					if(scene_object != null)
					{
						GameObject.Destroy(scene_object.gameObject);
					}
					
					m_objects.Remove(uid);
				}
			}
			remove_list.Clear();
		}
	}
	
	//==================================================================================================
	//                                      오브젝트 생성
	//==================================================================================================
	#region 플레이어 처리
	//---------------------------------------------- 플레이어 캐릭터 ---------------------------------------------- 
	public static void CreatePlayer(bool is_lobby)
	{
		// 폼 프리뷰 씬 등에서 이미 캐릭터가 생성되어 있는 경우 지워준다.
		if (player != null)
		{
			m_new_objects.Remove(player);
			m_objects.Remove(player.UID);
			player.ClearDrones();	// 드론 제거
			GameObject.Destroy(player.gameObject);
			player = null;
		}

		// 플레이어 Body 생성
		string path 	= "SceneObject/Breaker/" + PLAYER.body_info.path;
		GameObject go 	= OBJ.CreateObject(path);
		go.transform.position		= Vector3.zero;
		go.transform.rotation		= Quaternion.identity;
		go.transform.localScale		= Vector3.one;
		
		player		= go.GetComponent<Object_Breaker>();
		player.Is_LobbyModel		= is_lobby;
		AddObject(player, "Breaker");
	}
	#endregion
	
	#region 구슬 총알 처리
	//---------------------------------------------------- 구슬 총알 생성 ----------------------------------------------------
	private static ISceneObject	CreateBullet(ISceneObject.TYPE type, string path)
	{
		GameObject go		= OBJ.CreateObject("SceneObject/Weapon/" + path);
		go.transform.parent				= m_root_bullet;
		go.transform.position = m_hide_position;
		go.transform.localScale			= Vector3.one;
		
		ISceneObject obj	= go.GetComponent<ISceneObject>();
		
		return obj;
	}
	
	//---------------------------------------------------- 구슬 총알 발사 ----------------------------------------------------
	public static ISceneObject	ShotBullet(ISceneObject.TYPE type, string path, Vector3 position, Vector3 direction, float speed)
	{
		ISceneObject obj	= null;
		
		// 파티클 총알의 경우 오브젝트 풀의 비어있는 총알이 있는지 검사
		if(type == ISceneObject.TYPE.BULLET_PARTICLE && m_pool_bullet_particle.Count > 0)
		{
			obj			= m_pool_bullet_particle.Dequeue();
		}
		
		// 비어있는 총알이 없는 경우 새로 생성
		if(obj == null)
		{
			obj			= CreateBullet(type, path);
		}
		
		// 위치/발사체 설정, 사용 및 리스트(추가할 곳)에 추가
		obj.transform.position  	= position;
		obj.transform.forward 		= direction;
		obj.gameObject.SetActive(true);
		obj.SetSpeed(speed);
		
		AddObject(obj, "Bullet");
		
		return obj;
	}
	
	//---------------------------------------------------- 적기 총알 생성 ----------------------------------------------------
	public static GameObject CreateEnemyBullet(string path, Vector3 position)
	{
		GameObject go		= OBJ.CreateObject("SceneObject/Enemy/Bullet/" + path, position, Quaternion.identity);
		go.transform.parent					= m_root_bullet;
		// The bullet is moved to the hide position here even though a position was given;
		// ShotEnemyBullet sets the real position afterwards.
		go.transform.position = m_hide_position;
		go.transform.localScale				= Vector3.one;
		return go;
	}
	
	public static ISceneObject ShotEnemyBullet(bool is_bounce, float damage, string path, Vector3 position, Vector3 direction, float speed, float debuff_duration, float debuff_power)
	{
		GameObject go = CreateEnemyBullet(path, position);
		Bullet_Enemy obj = go.GetComponent<Bullet_Enemy>();
		if(obj != null)
		{
			obj.transform.position		= position;
			obj.transform.forward		= direction;
			obj.gameObject.SetActive(true);
			obj.SetSpeed(speed);
			obj.BindInfo(damage, is_bounce);
			obj.BindDebuff(debuff_duration, debuff_power);
			AddObject(obj, "Enemy_Bullet");
		}
		// When the prefab has no Bullet_Enemy, null is returned and the GameObject stays at the
		// hide position.
		return obj;
	}
	#endregion

	#region 적 처리
	//---------------------------------------------- 적기 생성 ---------------------------------------------- 
	private static ISceneObject			CreateEnemy(string path)
	{
		GameObject go		= OBJ.CreateObject("SceneObject/Enemy/" + path, m_hide_position, Quaternion.identity);
		go.transform.parent					= m_root_enemy;
		go.transform.localScale				= Vector3.one;
		ISceneObject obj	= go.GetComponent<ISceneObject>();
		return obj;
	}

	public static Object_Enemy	CreateEnemy(string key, Vector3 position)
	{
		Object_Enemy obj 			= null;
		
		INFO.EnemyInfo info	= TABLE.ITable<INFO.ENEMY, INFO.EnemyInfo>.Inst[key];
		if(info != null)
		{
			// A pooled enemy is reused as it was left when removed; only its position and active
			// state are set here.
			if(m_pool_enemy.ContainsKey(key) && m_pool_enemy[key].Count > 0)
			{
				obj			= m_pool_enemy[key].Dequeue();
			}
		
			// 풀에 적기가 없는 경우 새로 생성
			if(obj == null)
			{
				obj			= (Object_Enemy)CreateEnemy(info.path);
			}
		
			// 위치/발사체 설정, 사용 및 리스트(추가할 곳)에 추가
			obj.transform.position  	= position;
			obj.gameObject.SetActive(true);
			
			AddObject(obj, key);
		}
		else
		{
			// When the key is unknown, nothing is created and null is returned.
			Debug.Log("[Error] Enemy not exist : " + key);
		}
		
		return obj;
	}
	#endregion

	#region 아이템 처리
	//---------------------------------------------- 아이템 생성 ---------------------------------------------- 
	public static void CreateItem(string item_key, Vector3 pos, int value_scale = 1)
	{
		INFO.ItemInfo info	= TABLE.ITable<INFO.ITEM, INFO.ItemInfo>.Inst[item_key];
		if(info != null)
		{
			string path		= "SceneObject/Item/" + info.path;
			GameObject go	= OBJ.CreateObject(path, m_root_item);
		
			if(null != go)
			{
				go.transform.position			= pos;
				Object_Item obj					= go.GetComponent<Object_Item>();
				// The table value is multiplied, for example 10 times value_scale 3 gives 30.
				int value						= info.value * value_scale;
				obj.SetValue(value);
				AddObject(obj, path);
			}
		}
	}
	#endregion

	#region 드론 처리
	//---------------------------------------------- 드론 생성 ---------------------------------------------- 
	public static Object_Drone CreateDrone(int index, int count, INST.Drone drone_inst)
	{
		Object_Drone obj = null;
		GameObject go = OBJ.CreateObject("SceneObject/Drone/" + drone_inst.Info.path);
		if(go != null)	
		{
			obj	= go.GetComponent<Object_Drone>();
			obj.SetInfo(index, count, drone_inst);
			AddObject(obj, "Drone" + index);
		}
		return obj;
	}
	#endregion
	
	//---------------------------------------------------------
	private static void AddObject(ISceneObject scene_object, string key)
	{
		// UIDs are unique only until InitScene resets the token to 1; they are the keys of
		// m_objects.
		scene_object.SetUid(m_uid_token);
		m_uid_token++;
		
		scene_object.Bind(key);
		// The object is not visible to hit tests or lookups until the next ProcessObjects merges
		// it.
		m_new_objects.Add(scene_object);						// going to add in process
	}
	
	public static int GetEnemyAndItemCount()
	{
		// Objects waiting to be merged are counted regardless of type.
		int count = m_new_objects.Count;
		foreach (KeyValuePair<int, ISceneObject> pair in m_objects)
		{
			if(pair.Value.Type == ISceneObject.TYPE.ENEMY || pair.Value.Type == ISceneObject.TYPE.ITEM)
			{
				count++;
			}
		}
		return count;
	}
};
