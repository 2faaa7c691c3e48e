/*
 * Safe-target cell that drifts sideways and bobs up and down inside the round tunnel, spins about
 * a random axis and shows a warning text every second. Passing the end line removes it with no
 * report. Killing it drops cells and reports a life value of 1 to PLAYER.OnReleaseEnemy.
 */
using UnityEngine;

public class Obstacle_RedCell : Object_Enemy
{
    float m_elapsed_time;
    float m_elapsed_warning;
    float m_rotation_angle_speed = -180f;
    Vector3 m_rotation_axis = Vector3.right;

	protected override void OnEnemyBind()
    {
	    m_is_safetarget = true;

		// Starts drifting left or right at 1 unit per second with equal chance.
		m_speed_x = Random.Range(0, 2) == 0? -1f : 1f;
		m_end_z = -10f;
		m_is_modulate_speed = true;
        m_rotation_axis.x = Random.Range(-1.0f, 1.0f);
        m_rotation_axis.y = Random.Range(-1.0f, 1.0f);
        m_rotation_axis.z = Random.Range(-1.0f, 1.0f);
        m_rotation_axis.Normalize();
        m_rotation_angle_speed = -180f;

		m_elapsed_time = 0.0f;
        m_elapsed_warning = 0.0f;
    }

    protected override void OnProcessMove( float deltaTime )  {

        // 이동
        m_elapsed_time += deltaTime;

        float global_scale = m_speed_scale * PLAYER.global_enemy_speed_scale;

        if ( m_is_modulate_speed ) {
			if ( transform.position.z <= 50f ) {
				global_scale *= Mathf.Clamp01( transform.position.z / 80f ) * 0.2f + 0.8f;
			}
		}
        var tunnel_radius = DEF.ENV.tunnel_radius;

		float forward_move_speed = Mathf.Min(0f, (m_speed + m_speed_offset - PLAYER.speed) * global_scale);
		Vector3 pos = transform.position;
		pos.x += m_speed_x  * deltaTime;
		pos.z += forward_move_speed * deltaTime;

        // Height is set, not accumulated: a sine with a period of 2 / 0.3, about 6.7 s, swinging
        // up to 0.75 of the tunnel radius.
        pos.y = Mathf.Sin(m_elapsed_time * Mathf.PI * 0.3f) * tunnel_radius * 0.75f;

        // 벽 체크
        Vector3 pos_xy = pos;
        pos_xy.z = 0.0f;
        // The wall here is the tunnel's round cross section, measured in x and y only. Touching it
        // reverses the sideways drift without pushing the cell back.
        if(pos_xy.magnitude + m_radius >= tunnel_radius)
        {
	        m_speed_x = -m_speed_x;  
        }

		// 방향 전환
		Vector3 dir = pos - transform.position;
		if ( dir.magnitude != 0f ) {
			dir.Normalize();
			transform.forward = dir;
            // Position is written only inside this check, so a frame with no movement leaves it
            // unchanged.
            transform.position  = pos;
		}
    }

	protected override void OnEnemyProcess(float deltaTime)
	{

		m_model.transform.Rotate( m_rotation_axis, deltaTime * m_rotation_angle_speed );

       	m_elapsed_warning += deltaTime;
        if (m_elapsed_warning >= 1.0f)
        {
            m_elapsed_warning = 0.0f;

            var item = UI.CreateWorldItem<WorldItem_Text>();
            item.BindInfo(transform.position, "Don't Shot", false, false);
        }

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
        CheckRewardCell();
        PLAYER.OnReleaseEnemy(1);
    }
}
