/*
 * Spawns a shield capsule while the barrier booster plays, turns on the player's shield with a
 * fixed 1.25 radius and loops a sound. The inherited Process advances the play time before calling
 * OnProcess, which keeps the capsule between owner and camera and calls Deactivate once the
 * duration is reached. Deactivate's OnEndPlay then clears the shield and destroys the capsule and
 * sound.
 */
using UnityEngine;

public class Booster_Barrier : IBooster
{
	GameObject			m_capsule			= null;
	AudioSource			m_sound				= null;
	float				m_radius			= 1.25f;
	string				m_path				= "SceneObject/Booster/Booster_Capsule";

	protected override void OnBind()
	{
		// The play duration in seconds is the booster instance value itself.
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
		m_capsule						= OBJ.CreateObject( m_path, null );
		m_capsule.transform.position	= m_owner.position;
		m_capsule.transform.rotation	= Quaternion.identity;
		
		PLAYER.IsActive_Shield			= true;
		PLAYER.shield_radius			= m_radius;

		string soundkey				= "Sound/Effect/Play/Booster/Barrier_Loop";
		m_sound						= SOUND.PlaySound( soundkey, 0.75f, true ); 		
	}
	
	protected override void OnEndPlay()
	{
		PLAYER.IsActive_Shield		= false;
		PLAYER.shield_radius		= 0.0f;
		
		if(m_capsule != null)
		{
			GameObject.Destroy(m_capsule);
			m_capsule				= null;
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
			// follow the camera
			Vector3 cam_pos					= CameraController.Instance.transform.position;
			Vector3 direction				= cam_pos - m_owner.position;
			direction.Normalize();
			
			// The capsule sits half a unit from the owner toward the camera; e.g. camera at
			// (0,0,-10) and owner at the origin give direction (0,0,-1), so the capsule is placed
			// at (0,0,-0.5).
			m_capsule.transform.position	= m_owner.position + (direction * 0.5f);
		
			if(m_elapsed_playtime >= m_duration)
				Deactivate();
		}
	}
}
