using UnityEngine;

/// <summary>
/// Base for boosters: Play starts a run, the subclass calls Deactivate to end it, and the cooldown
/// in m_left_time must reach zero before the next Play.
/// </summary>
public class IBooster
{
	protected INST.Booster			m_booster_inst			= null;
	protected Transform				m_owner					= null;
	protected float					m_left_time				= 0;
	protected bool					m_is_playing			= false;
	protected float					m_elapsed_playtime		= 0;
	protected float					m_duration				= 0;
	
	public float					LeftTime				{ get { return m_left_time; } }
	/// <summary>
	/// Divides by the bonus-reduced cooldown; a bonus equal to the cooldown makes the divisor zero.
	/// </summary>
	public float					LeftTimeRatio			{ get { return m_left_time / (m_booster_inst.Info.cooltime - PLAYER.booster_cooltime_bonus); } }
	public bool						IsAvailable				{ get { return LeftTime == 0; } }
	
	public float					ProgressTime			{ get { return m_elapsed_playtime; } }
	public float					Duration				{ get { return m_duration; } }
	
	
	public void DeltaLeftTime(float delta_time) { CheckTime( delta_time ); }
	
	public void Bind(Transform owner, INST.Booster booster_info)
	{
		m_owner				= owner;
		m_booster_inst		= booster_info;
		OnBind();
	}
	
	public virtual void OnDestroy()
	{
		
	}
	
	public void Play()
	{
		if(!m_is_playing && IsAvailable)
		{
			// begin playing
			m_is_playing				= true;
			m_elapsed_playtime			= 0;

			OnBeginPlay();
		}
	}
	
	/// <summary>
	/// The cooldown only counts down while not playing, and OnProcess runs every frame either way.
	/// </summary>
	public void Process(float delta_time)
	{
		if(m_is_playing)
		{
			m_elapsed_playtime			+= delta_time;
		}
		else // if isn't playing
		{
			CheckTime(delta_time);
		}
		
		OnProcess(delta_time);
	}
	
	void CheckTime(float delta)
	{
		if(m_left_time > 0)
		{
			// Clamped to zero so the exact equality check below and IsAvailable see zero.
			m_left_time						= Mathf.Max(0, m_left_time - delta);
			
			if(m_left_time == 0)			Activate();
		}
	}
	
	void Activate()
	{
	}
	
	protected void Deactivate()
	{
		m_is_playing		= false;
		m_elapsed_playtime	= 0;
		// Cooldown is truncated to whole seconds before the bonus is subtracted, e.g. 10.7 with
		// bonus 2 gives 8; a bonus above the cooldown leaves none.
		m_left_time			= Mathf.Max(0, (int)m_booster_inst.Info.cooltime - PLAYER.booster_cooltime_bonus);
		
		OnEndPlay();
	}
	
	// template method pattern
	
	protected virtual void OnBind() { }
	protected virtual void OnBeginPlay() { }
	protected virtual void OnEndPlay() { }
	
	protected virtual void OnProcess(float deltaTime) { }
}
