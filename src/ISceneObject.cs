/*
 * Base component for scene objects. It holds type, uid, key, radius, speed and the dead and
 * destroyed flags, and turns public calls into protected virtual hooks for subclasses. Awake runs
 * OnCreate once. Bind clears both flags, stores the key and runs OnBind, so one instance can be
 * bound again. Process runs OnProcess and then OnCheckCrash, and Hit scales damage by type before
 * OnHit. Timed buffs are kept in a list that ProcessBuff steps, checking each one through
 * CheckBuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class ISceneObject : MonoBehaviour
{
	/// <summary>
	/// PLAYER is fixed at 0 and the rest follow in order, so inserting a member shifts the values
	/// of every member after it.
	/// </summary>
	public enum TYPE {
		PLAYER = 0,

		BULLET_PARTICLE,
		BULLET_PLAZMA,
        BULLET_DRONE_ROCKET,
        BULLET_DRONE_STALKER,
        BULLET_BOOSTER_VACCINE,

		ENEMY,
		ENEMY_BULLET,

		ITEM,
        DRONE
	}

	protected TYPE m_type;
	public TYPE Type { 
		get {
			return m_type;
		}
	}

	private int m_uid;
	public int UID { get { return m_uid; } }

	protected float m_radius = 1f;
	public float Radius {
		get {
			return m_radius;
		}
	}

	protected float m_radius_base = 1f;
	protected float m_speed = 2f;
	protected string m_key = string.Empty;

	protected bool m_isDead;
	protected bool m_isDestroyed = false;
	protected bool m_is_safetarget;

    public bool IsSafeTarget
    {
        get
        {
            return m_is_safetarget;
        }
    }
	/// <summary>
	/// Holds at most one buff per key, because AddBuff refreshes an existing entry instead of
	/// adding a second.
	/// </summary>
	List<INST.Buff> m_buff_list = new List<INST.Buff>();
	/// <summary>
	/// Scratch list, so finished buffs are removed after the loop rather than while m_buff_list is
	/// being iterated.
	/// </summary>
	List<INST.Buff> m_remove_buff_list = new List<INST.Buff>();

	// Interface method
	protected virtual void OnBind() {}
	protected virtual void OnCreate() {}
	/// <summary>
	/// Because this hook is named OnDestroy, Unity also calls it as a message when the component is
	/// destroyed, besides the explicit Destroy() call.
	/// </summary>
	protected virtual void OnDestroy() {}
	protected virtual void OnProcess( float deltaTime ) {}
	protected virtual void OnHit( HitInfo hit_info, float damage ) {}

	protected virtual void OnDead() {}
	protected virtual void OnCheckCrash() {}
	protected virtual void OnMoveX( float delta ) {}
	protected virtual void OnMoveZ( float delta ) {}

	// Unity Method
	private void Awake() {
		OnCreate();
	}

	// Public Method
	public void Destroy() {
		OnDestroy();
	}

	public void SetUid( int uid ) {
		m_uid = uid;
	}

	public void SetSpeed( float speed ) {
		m_speed = speed;
	}

	public void Bind( string key ) {
		m_isDead = false;
		m_isDestroyed = false;
		m_key = key;

		OnBind();
	}
	
	public void Process( float deltaTime ) {
		// The crash check runs after the object's own update, so it sees the position moved this
		// frame.
		OnProcess( deltaTime );
		OnCheckCrash();
	}

	public void Hit( HitInfo hit_info ) {
		float final_damage = hit_info.damage;
		// Enemies take damage scaled by the player's damage_scale, and the player takes damage
		// scaled by the account's enemy scale. Any other type gets the raw damage. For example, 10
		// damage with a damage_scale of 1.5 reaches an enemy's OnHit as 15.
		if ( Type == TYPE.ENEMY ) {
			final_damage *= PLAYER.damage_scale;
		}
		else if ( Type == TYPE.PLAYER ) {
			final_damage *= ACCOUNT.GetEnemyDamageScale();
		}

		OnHit( hit_info, final_damage );
	}

	/// <summary>
	/// Only sets the flag read through IsDestroyed; no hook is called.
	/// </summary>
	public void SetDestroy() {
		m_isDestroyed = true;
	}

	public void Dead() {
		OnDead();
	}

	public void MoveX( float delta ) {
		OnMoveX( delta );
	}

	public void MoveZ( float delta ) {
		OnMoveZ( delta );
	}

	public bool IsDead {
		get {
			return m_isDead;
		}
	}
	
	public bool IsDestroyed {
		get {
			return m_isDestroyed;
		}
	}
	// 입력
	public virtual void OnPress( float directionX, float directionY, float deltaTime ) {}
	public virtual void OnPressEnd() {}
	public virtual void SelectWeapon( int index ) { }

	// 버프
	protected void ProcessBuff( float deltaTime ) {

		m_remove_buff_list.Clear();
		
		for ( int i = 0 ; i < m_buff_list.Count ; i++ ) {

			INST.Buff buff = m_buff_list[i];
			buff.Process( deltaTime );

			// CheckBuff still runs on the step where the buff finishes, so its effect applies for
			// that last frame too.
			CheckBuff( buff, deltaTime );
			if ( buff.Ratio >= 1f ) {
				m_remove_buff_list.Add( buff );
			}
		}

		for( int i = 0 ; i < m_remove_buff_list.Count ; i++ ) {
			INST.Buff buff = m_remove_buff_list[i];
			EFF.DestroyEffect( buff.effect );
			m_buff_list.Remove( buff );
		}
		m_remove_buff_list.Clear();
	}

	protected void RemoveBuffAll() {

		for( int i = 0 ; i < m_buff_list.Count ; i++ ) {
			EFF.DestroyEffect( m_buff_list[i].effect );
		}

		m_buff_list.Clear();
	}

	public void AddBuff( string key, float duration, float power = 0f ) {
		for ( int i = 0 ; i < m_buff_list.Count ; i++ ) {
			// A buff with the same key is refreshed in place: its timer restarts, duration and
			// power are replaced, and no second effect is spawned.
			if ( m_buff_list[i].Info.key == key ) {
				m_buff_list[i].elapsed_time = 0f;
				m_buff_list[i].duration = duration;
				m_buff_list[i].power = power;
				return;
			}
		}

		INFO.BuffInfo info = TABLE.ITable<INFO.BUFF, INFO.BuffInfo>.Inst[key];
		// Keys missing from the buff table add nothing.
		if ( info != null ) {
			INST.Buff buff = new INST.Buff();
			buff.elapsed_time = 0f;
			buff.Info = info;
			buff.duration = duration;
			buff.power = power;
			
			// Effect
			buff.effect = EFF.PlayEffect( "Particle/Buff/" + buff.Info.effect_path, transform.position );
			if ( buff.effect != null ) {
				buff.effect.SetParentPosition( transform );
			}

			m_buff_list.Add( buff );
		}
	}
	protected virtual void CheckBuff( INST.Buff buff, float deltaTime ) {

	}
}
