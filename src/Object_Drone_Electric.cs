/*
 * Drone that, once per cooltime, zaps the nearest enemy within 20 units for its value in damage
 * and shows a beam from itself to that enemy.
 */
using UnityEngine;

public class Object_Drone_Electric : Object_Drone
{
	Eff_Drone_Electric m_effect;
	float m_elapsed_shot_time;

	float m_range = 20;

	protected override void CheckOnProcess( float deltaTime )
	{
		m_elapsed_shot_time += deltaTime;


		if( m_effect != null )
		{
			if( m_effect.IsAlive == false )
			{
				Destroy( m_effect.gameObject );
				m_effect = null;
			}
		}

		// The timer resets only when a target is found, so once the cooldown has passed, the drone
		// fires on the first frame an enemy comes into range.
		if( m_elapsed_shot_time >= m_info.Info.cooltime )
		{
			Object_Enemy enemy = SCENE.GetNearestEnemy( transform.position, m_range, null );

			if( enemy != null )
			{
				m_elapsed_shot_time = 0;

				HitInfo hit = new HitInfo();
				hit.is_hit = true;
				hit.damage = m_info.GetValue();

				enemy.Hit( hit );

				// Each drone keeps at most one beam; an expired or older beam is destroyed before
				// a new one is created.
				if( m_effect != null )
				{
					Destroy( m_effect.gameObject );
					m_effect = null;
				}


				Effect hit_eff = EFF.PlayEffect( "Particle/Drone/Eff_Drone_Electric_Shot", m_model.position, Quaternion.identity, 0.2f );
				hit_eff.transform.parent = m_model;
				
				GameObject obj = OBJ.CreateObject( "Particle/Drone/Eff_Drone_Electric", null );
				m_effect = obj.GetComponent<Eff_Drone_Electric>();
				m_effect.Init( m_model, enemy.transform );

				SOUND.PlaySound( "Sound/Effect/Play/Drone/drone_electric" );
			}
		}
	}
}
