/*
 * Homing projectile: it launches on a random upward arc, then each frame steers toward an enemy
 * looked up by uid, and if that enemy is gone it locks onto the nearest one within 100 units. Its
 * motion sums a constant drift with a homing velocity that ramps up to a cap. A hit is decided by
 * comparing the distance to the target with this frame's step length; on a hit it applies the
 * "Stalker" drone's value as damage directly and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet_Drone_Stalker : ISceneObject
{
    private INST.Drone m_info = null;

    private Vector3 m_start_speed = Vector3.zero;
    private Vector3 m_direction = Vector3.zero;

    /// <summary>
    /// Set through SetTarget; OnBind does not reset it, so the caller provides the target for each
    /// flight.
    /// </summary>
    private int m_target_uid;

    private float m_elapsed_time = 0.0f;
    private float m_current_velocity = 0.0f;

    private float m_max_speed = 75.0f;
    private float m_accel_totarget = 75.0f;

    private Trail m_trail;

    private List<int> m_damage_list = new List<int>();
    private bool m_is_fired = false;

    public Bullet_Drone_Stalker()
        : base()
    {
    }

    protected override void OnCreate()
    {
        m_type = TYPE.BULLET_DRONE_STALKER;
        m_trail = transform.FindChild("Trail").GetComponent<Trail>();

        foreach (INST.Drone drone in PLAYER.drones)
        {
            if (drone != null && drone.Info.key == "Stalker")
            {
                m_info = drone;
                break;
            }
        }
    }

    protected override void OnDestroy()
    {
        m_trail.OnEndTrail();
    }

    public void SetTarget(int uid)
    {
        m_target_uid = uid;
    }

    protected override void OnBind()
    {
        m_elapsed_time = 0.0f;
        m_current_velocity = 0.0f;

        // Launch drift of 4 up and 1 back, with a random sideways part between -6 and 6; this
        // drift keeps being added every frame on top of the homing motion.
        m_start_speed = new Vector3(0.0f, 4.0f, -1.0f);
        m_start_speed.x = UnityEngine.Random.Range(-6.0f, 6.0f);
        m_direction = m_start_speed;
        m_direction.Normalize();

        m_damage_list.Clear();
    }

    protected override void OnProcess(float deltaTime)
    {
        Object_Enemy enemy = SCENE.GetEnemy(m_target_uid);

        // 타겟이 없거나 파괴됐으면 다른놈을 찾아야됨..

        if (enemy == null)
        {
            enemy = SCENE.GetNearestEnemy(transform.position, 100.0f);

            if (enemy != null)
            {
                m_target_uid = enemy.UID;
                m_elapsed_time = 0.0f;

                // After the first lock, retargeting turns the current homing velocity into the new
                // drift, so the bullet keeps its momentum instead of falling back to the launch
                // arc.
                if (m_is_fired == true)
                    m_start_speed = m_direction * m_current_velocity;
            }
        }

        m_elapsed_time += deltaTime;

        // Ramps by 75 per second up to a cap of 75, so full homing speed comes one second after
        // binding.
        m_current_velocity = Mathf.Min(m_max_speed, m_current_velocity + m_accel_totarget * deltaTime);

        Vector3 pos = transform.position;
        // Large sentinel distance: with no enemy the hit branch cannot be taken and the bullet
        // keeps flying on its last direction.
        float dist = 100000.0f;

        if (enemy != null)
        {
            m_is_fired = true;

            m_direction = enemy.transform.position - pos;
            dist = m_direction.magnitude;
            m_direction.Normalize();
        }

        Vector3 direct1 = (m_start_speed) * deltaTime;
        Vector3 direct2 = (m_direction * m_current_velocity) * deltaTime;
        Vector3 next_off = direct1 + direct2;

        Vector3 position = pos + next_off;

        float step_length = next_off.magnitude;

        next_off.Normalize();

        // A target closer than this frame's step would be overshot, so damage is applied directly
        // instead of moving; for example, a step of 1.6 units against a target 1.2 away counts as
        // a hit.
        if (dist <= step_length)
        {
            HitInfo hit = new HitInfo();
            hit.is_hit = true;
            hit.damage = m_info.GetValue();

            enemy.Hit(hit);
            SetDestroy();
        }
        else
        {
            transform.position = position;
            transform.forward = next_off;
        }
    }
}
