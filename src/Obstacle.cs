/*
 * Obstacle that spins its model, ignores side walls and speed easing, and is removed 10 units
 * behind without reporting a life value. It reaches the player on plain center distance with no
 * shield margin and takes no damage from it. When killed, it reports to PLAYER and PLAY and rolls
 * cell and item drops.
 */
using UnityEngine;

public class Obstacle : Object_Enemy
{
	float m_rotation_angle_speed = 180f;

	protected override void OnEnemyBind()
	{
		m_end_z = -10;
        m_is_modulate_speed = false;
        m_is_check_wall = false;
	}

	protected override void OnEnemyProcess(float deltaTime)
	{
       
        m_model.transform.Rotate( Vector3.right, deltaTime * m_rotation_angle_speed );
	}

    // 위치에 따른 플레이어 파괴 검사
    protected override void CheckEnemyRelease()
    {
		if (transform.position.z <= m_end_z) {

			RemoveBuffAll();
			SetDestroy();
		}
    }
	protected override void OnEnemyDead() {
		PLAYER.OnDestroyEnemy( m_info );
		PLAY.OnDestroyEnemy( m_info );

		CheckRewardCell();
		CheckRewardItem();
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

				SCENE.player.OnCrash( this );
			}
		}
	}

}
