/*
 * Drone that restores its value in player energy once per cooltime, with an effect and a sound.
 */
using UnityEngine;

public class Object_Drone_Energy : Object_Drone
{
	float m_elapsed_restore_time;



	protected override void CheckOnProcess( float deltaTime )
	{
		m_elapsed_restore_time += deltaTime;

		if( m_elapsed_restore_time >= m_info.Info.cooltime )
		{
			m_elapsed_restore_time = 0;

			float restore_energy = m_info.GetValue();

			// Logic.
			PLAYER.DeltaEnergy( restore_energy );

			EFF.CreateEffectObject( "Particle/Drone/Eff_Drone_Energy_Get", m_model.transform, 2 );

			// The sound is skipped when the player is the lobby model, but the energy and the
			// effect still apply.
			if( SCENE.player.Is_LobbyModel )
				return;

			SOUND.PlaySound( "Sound/Effect/Play/Drone/drone_energy_get" );
		}
	}
}
