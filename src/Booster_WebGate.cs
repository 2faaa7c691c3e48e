/*
 * Slows every enemy by setting the global enemy speed scale to the booster's scale for a duration
 * given by the instance value. A gate object appears at the world origin, and its ring is sized to
 * the tunnel. During play the gate grows from nothing to full size over half a second. OnEndPlay
 * restores the speed scale to 1 and removes the gate and its looping sound.
 */
using UnityEngine;

public class Booster_WebGate : IBooster
{
	GameObject			m_slow			= null;
	Transform			m_ring			= null;
	AudioSource			m_sound			= null;
	string				m_path			= "SceneObject/Booster/Booster_WebGate";
	
	protected override void OnBind()
	{
		m_duration					= m_booster_inst.GetValue();
	}
	
	public override void OnDestroy()
	{
		if(m_sound != null)
		{
			m_sound.Stop();
			m_sound				= null;
		}
	}
	
	protected override void OnBeginPlay()
	{
		m_slow						= OBJ.CreateObject( m_path, null );
		m_slow.transform.position	= Vector3.zero;
		m_slow.transform.rotation	= Quaternion.identity;
		// Starts at zero scale so that OnProcess can grow it.
		m_slow.transform.localScale	= Vector3.zero;
		
		m_ring						= m_slow.transform.FindChild("Ring");
		
		// The ring's X and Y are half a unit wider than the tunnel radius, so it frames the whole
		// tunnel.
		float size					= DEF.ENV.tunnel_radius + 0.5f;
		
		m_ring.localScale			= new Vector3(size, size, 1.0f);
		
		PLAYER.global_enemy_speed_scale				= m_booster_inst.Info.scale;
		
		string soundkey				= "Sound/Effect/Play/Booster/WebGate_Loop";
		m_sound						= SOUND.PlaySound( soundkey, 0.75f, true ); 		
	}
	
	protected override void OnEndPlay()
	{
		PLAYER.global_enemy_speed_scale				= 1.0f;
		
		if(m_slow != null)
		{
			GameObject.Destroy(m_slow);
			m_slow					= null;
		}
		
		if(m_sound != null)
		{
			m_sound.Stop();
			m_sound					= null;
		}
	}
	
	protected override void OnProcess(float deltaTime)
	{
		if(m_is_playing)
		{
			// scale animation
			float ratio					= Mathf.Clamp01(m_elapsed_playtime / 0.5f);
			
			// e.g. at 0.25 s the ratio is 0.5 and the gate is half size; from 0.5 s on, it stays
			// at full size.
			m_slow.transform.localScale	= Vector3.one * ratio;
		
			if(m_elapsed_playtime >= m_duration)
				Deactivate();
		}
	}
}
