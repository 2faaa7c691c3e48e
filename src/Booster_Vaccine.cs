/*
 * Fires a single vaccine bullet from a fixed point ten units back along -Z, heading +Z at speed
 * 50; there is no per-frame work.
 */
using UnityEngine;

public class Booster_Vaccine : IBooster
{
	string				m_path			= "Bullet_Booster_Vaccine";
	Vector3				m_pos			= new Vector3(0, 0, -10.0f);
	Vector3				m_direction		= Vector3.forward;
	float				m_speed			= 50.0f;

	protected override void OnBind()
	{
		
	}
	
	protected override void OnBeginPlay()
	{
		SCENE.ShotBullet( ISceneObject.TYPE.BULLET_BOOSTER_VACCINE, m_path, m_pos, m_direction, m_speed );
		
		// Ends at once, inside the same call, so the cooldown starts as the shot is fired.
		Deactivate();

		SOUND.PlaySound( "Sound/Effect/Play/Booster/Vaccine_Shot", 1.0f ); 
		SOUND.PlaySound( "Sound/Effect/Play/Booster/Vaccine_Play", 1.0f ); 
	}

	protected override void OnProcess(float deltaTime)
	{
		
	}
}
