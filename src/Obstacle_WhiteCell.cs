/*
 * Cell that spins about its up axis, eases its speed near the player and keeps the base wall
 * bounce and crash. Killing it rolls item rewards; passing behind reports no life value.
 */
using UnityEngine;

public class Obstacle_WhiteCell : Object_Enemy
{
	float m_rotation_angle_speed = 180f;

	protected override void OnEnemyBind()
	{
		m_end_z = -10;
		m_is_modulate_speed = true;
	}

	protected override void OnEnemyProcess(float deltaTime)
	{
		m_model.transform.Rotate( Vector3.up, deltaTime * m_rotation_angle_speed );
	}

    // 위치에 따른 플레이어 파괴 검사
    protected override void CheckEnemyRelease()
    {
		if (transform.position.z <= m_end_z) {

			RemoveBuffAll();
			SetDestroy();
		}
    }
	protected override void OnEnemyDead()
    {
        CheckRewardItem();
    }
}
