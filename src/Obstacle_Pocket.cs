/*
 * Obstacle that, on reaching the player, gives the player a Shock buff and removes itself. Killing
 * it through damage rolls item rewards.
 */
using UnityEngine;

public class Obstacle_Pocket : Object_Enemy
{
    
    public float duration = 3f;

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
                SCENE.player.AddBuff("Shock", duration);

				// SetDestroy rather than Dead, so OnEnemyDead and its item rewards do not run.
				SetDestroy();
			}
		}
	}
	protected override void OnEnemyDead() {
        CheckRewardItem();
	}
}
