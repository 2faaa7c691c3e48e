/*
 * Obstacle that, on reaching the player, applies a Slow buff with power 0.5 for duration seconds
 * and removes itself. It drops nothing when killed and reports no life value when it passes
 * behind.
 */
using UnityEngine;

public class Obstacle_Web : Object_Enemy
{
    public float duration = 5f;

	protected override void OnEnemyBind()
	{
		m_end_z = -10;
        m_is_modulate_speed = false;
	}
	protected override void OnEnemyProcess(float deltaTime)
	{

	}
    protected override void CheckEnemyRelease()
    {
		if (transform.position.z <= m_end_z) {

			RemoveBuffAll();
			SetDestroy();
		}
    }
	protected override void OnCheckCrash()
	{
		if ( SCENE.player != null && m_is_crashed == false )
		{
			
			Vector3 offset = (this.transform.position - SCENE.player.transform.position); 
			float dist = offset.magnitude;
			
			
			if ( dist <= m_radius )
			{
				m_is_crashed = true;

                PLAYER.OnHitDebuff();
				SCENE.player.AddBuff( "Slow", duration, 0.5f );

				SetDestroy();
			}
		}
	}
}
