/*
 * Moves a spinning projectile straight along the direction it had when bound, removing the
 * player's forward speed from its z each frame, and applies damage along the path it swept since
 * the previous frame until it reaches z 100. OnCreate takes the player's booster keyed "Vaccine"
 * as the source of the damage value. OnBind resets the direction, the sweep start and the damaged
 * list, so a reused instance starts each flight fresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet_Booster_Vaccine : ISceneObject
{
    private INST.Booster m_info;
    private float m_elapsed_time;
    private Vector3 m_direction;
    private Vector3 m_old_position;

    private float m_range = 100.0f;

    private Trail m_trail;

    /// <summary>
    /// Passed by ref to the scene's cylinder check every frame and cleared in OnBind, so its
    /// contents last for one flight only.
    /// </summary>
    private List<int> m_damaged_list = new List<int>();

    public Bullet_Booster_Vaccine()
        : base()
    {
    }

    protected override void OnCreate()
    {
        m_type = TYPE.BULLET_BOOSTER_VACCINE;

        m_trail = transform.FindChild("Trail").GetComponent<Trail>();

        m_radius = 20.0f;

        foreach (INST.Booster booster in PLAYER.boosters)
        {
            if (booster != null && booster.Info.key == "Vaccine")
            {
                m_info = booster;
                break;
            }
        }
    }

    protected override void OnDestroy()
    {
        m_trail.OnEndTrail();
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
        // Tests the segment from last frame's position to the current one, so the whole distance
        // travelled this frame is checked, not only the end point; the start is then advanced for
        // the next frame.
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
        // Example: at player speed 50 and deltaTime 0.02, z first drops by 1, then the bullet's
        // own step is added.
        prev_pos.z -= PLAYER.speed * deltaTime;

        Vector3 direct = m_speed * m_direction * deltaTime;
        Vector3 position = prev_pos + direct;

        transform.position = position;
        // Spins 360 degrees per second around its own flight direction.
        transform.Rotate(m_direction, deltaTime * 360.0f);

        CheckHit();
    }
}
