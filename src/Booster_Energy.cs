/*
 * Refills the player's energy over a fixed two-second play, the same way the battery booster does
 * with battery. The per-frame gain is the instance value times deltaTime, and every quarter second
 * the summed gain, cut to an int, appears as a blue "+N" label above the owner. The effect is
 * parented to the owner and destroyed in OnEndPlay.
 */
using UnityEngine;

public class Booster_Energy : IBooster
{
	GameObject			m_effect			= null;
	string				m_path				= "SceneObject/Booster/Booster_Energy";
	float				m_tick				= 0.25f;
		
	float				m_elapsed_ticktime	= 0;
	float				m_tick_value		= 0;
	
	protected override void OnBind()
	{
		m_duration					= 2;
	}
	
	protected override void OnBeginPlay()
	{
		m_effect				= OBJ.CreateObject(m_path, null);
		m_effect.transform.parent		= m_owner;
		m_effect.transform.localPosition		= Vector3.zero;
		m_effect.transform.localRotation		= Quaternion.identity;
		
		string soundkey			= "Sound/Effect/Play/Booster/Energy_Play";
		SOUND.PlaySound( soundkey, 0.75f ); 
	}
	
	protected override void OnEndPlay()
	{
		if(m_effect != null)
		{
			// clear effect
			GameObject.Destroy(m_effect);
			m_effect			= null;
		}
	}
	
	protected override void OnProcess(float deltaTime)
	{
		if(m_is_playing)
		{
			// The value is a rate per second; e.g. 20 at a deltaTime of 0.05 gives 1 per frame, so
			// a 0.25 s tick shows "+5".
			float value			= m_booster_inst.GetValue() * deltaTime;
			
			PLAYER.DeltaEnergy(value);
			
			m_tick_value		+= value;
			
			m_elapsed_ticktime		+= deltaTime;
			
			if(m_elapsed_ticktime >= m_tick)
			{
				// Overshoot past the tick and any fraction below one are discarded when the timer
				// and the sum reset.
				m_elapsed_ticktime	= 0;
				
				Vector3 pos		= m_owner.position;
				pos.y			+= 0.5f;
				
				string content	= "+" + (int)m_tick_value;
				
				WorldItem_GetItem item = UI.CreateWorldItem<WorldItem_GetItem>();
				item.BindInfo(pos, content, new Color(0.3f, 0.3f, 1.0f));
				
				m_tick_value	= 0;
			}
			
			if(m_elapsed_playtime >= m_duration)
				Deactivate();
		}
	}
}
