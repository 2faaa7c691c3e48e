/*
 * Moves a projectile straight along the direction it had when bound, removing the player's forward
 * speed from its z each frame, and applies damage along the segment swept since the previous frame
 * until it reaches z 200. OnCreate takes the player's drone keyed "Photon" as the source of the
 * damage value and caches two trail children, both of which are ended in OnDestroy. OnBind resets
 * direction, sweep start and the damaged list for each reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet_Drone_Photon : ISceneObject
{
    private INST.Drone m_info;
    private float m_elapsed_time;
    private Vector3 m_direction;
    private Vector3 m_old_position;

    private float m_range = 200.0f;

    private Trail m_trail;
    private Trail m_trail_short;

    private List<int> m_damaged_list = new List<int>();

    public Bullet_Drone_Photon()
        : base()
    {
    }

    protected override void OnCreate()
    {
        m_type = TYPE.BULLET_DRONE_ROCKET;
        m_trail = transform.FindChild("Trail").GetComponent<Trail>();
        m_trail_short = transform.FindChild("Trail_Short").GetComponent<Trail>();

        foreach (INST.Drone drone in PLAYER.drones)
        {
            if (drone != null && drone.Info.key == "Photon")
            {
                m_info = drone;
                break;
            }
        }
    }

    protected override void OnDestroy()
    {
        m_trail.OnEndTrail();
        m_trail_short.OnEndTrail();
    }

    protected override void OnBind()
    {
        m_direction = transform.forward;
        m_old_position = transform.position;

        m_elapsed_time = 0;
        m_damaged_list.Clear();
    }

    private void CheckHit()
    {
        // Sweeps from last frame's position to the current one with the shared damaged list, then
        // moves the sweep start forward so the next frame tests only new ground.
        SCENE.CheckHit_Cylinder_Safe(m_info.GetValue(), transform.position, m_old_position, m_radius, ref m_damaged_list);

        m_old_position = transform.position;
    }

    protected override void OnProcess(float deltaTime)
    {
        m_elapsed_time += deltaTime;

        if (transform.position.z >= m_range)
        {
            m_isDead = true;
            SetDestroy();
            return;
        }

        // 우주 이동제거.
        Vector3 prev_pos = transform.position;
        // The scene scrolls toward the player, so z is first pulled back by player speed times
        // deltaTime, then the bullet's own step is added.
        prev_pos.z -= PLAYER.speed * deltaTime;

        Vector3 direct = m_speed * m_direction * deltaTime;
        Vector3 position = prev_pos + direct;

        transform.position = position;
        // Keeps the model pointed along the fixed flight direction, unlike a spinning bullet.
        transform.forward = m_direction;

        CheckHit();
    }
}
