/*
 * Sets the player's magnetic strength from the booster's scale for a duration given by the
 * instance value. It spawns a spinning model that follows the owner and loops a sound. Each frame
 * moves the object onto the owner, and Deactivate's OnEndPlay zeroes the strength and removes the
 * object and sound.
 */
using UnityEngine;

public class Booster_Magnetic : IBooster
{
	GameObject			m_magnetic			= null;
	Transform			m_model				= null;
	AudioSource			m_sound				= null;
	string				m_path				= "SceneObject/Booster/Booster_Magnetic";
	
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
		m_magnetic						= OBJ.CreateObject( m_path, null );
		m_magnetic.transform.localPosition	= Vector3.zero;
		m_magnetic.transform.localRotation	= Quaternion.identity;
		
		m_model							= m_magnetic.transform.FindChild("Model");
		
		// The strength stays on PLAYER until OnEndPlay sets it back to 0.
		PLAYER.magnetic_booster			= m_booster_inst.Info.scale;
		
		string soundkey				= "Sound/Effect/Play/Booster/Magnetic_Loop";
		m_sound						= SOUND.PlaySound( soundkey, 1.0f, true ); 
	}
	
	protected override void OnEndPlay()
	{
		PLAYER.magnetic_booster		= 0.0f;
		
		if(m_magnetic != null)
		{
			GameObject.Destroy(m_magnetic);
			m_magnetic				= null;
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
			// follow the owner
			m_magnetic.transform.position	= m_owner.position;
			// One full turn per second of play; e.g. 0.25 s elapsed gives 90 degrees about the up
			// axis.
			m_model.localRotation			= Quaternion.AngleAxis(m_elapsed_playtime * 360.0f, Vector3.up);
		
			if(m_elapsed_playtime >= m_duration)
				Deactivate();
		}
	}
}
