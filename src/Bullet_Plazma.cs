/*
 * A plasma projectile scene object. OnCreate scales its sphere, light, trail and shock visuals and
 * its collision radius by the current weapon's ratio, and shows the shock visual only when addon 1
 * is owned. OnBind resets the direction, the previous position and both id lists. Each OnProcess
 * tick then moves the bullet, destroys it past the weapon range or outside the tunnel's x bounds,
 * and otherwise calls CheckHit. CheckHit sweeps a cylinder from the last position to the current
 * one and gives a Shock buff to each listed enemy not shocked before.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet_Plazma : ISceneObject
{
    INST.Weapon m_weapon ;
    float m_elapsed_time;
    Vector3 m_direction;
    Vector3 m_old_position;
    ParticleSystem m_particle_sphere;
    ParticleSystem m_particle_light;
    Trail m_trail;
    ParticleSystem m_particle_shock;
    bool m_is_shock;

    /// <summary>
    /// Unscaled sizes, captured from the child systems before the weapon ratio is applied to them.
    /// </summary>
    float m_size_sphere = 1f;
    float m_size_light = 1f;
    float m_size_shock = 1f;
    float m_trail_width = 1f;

    /// <summary>
    /// Passed to the cylinder check; m_shocked_list records which of those ids already got the
    /// Shock buff, so each enemy is buffed at most once per bind.
    /// </summary>
    List<int> m_damaged_list = new List<int>();
    List<int> m_shocked_list = new List<int>();

    protected override void OnCreate()
    {
        m_type = ISceneObject.TYPE.BULLET_PLAZMA;

        m_weapon = PLAYER.GetWeapon("Plazma");
        m_particle_sphere = transform.FindChild("Sphere").GetComponent<ParticleSystem>();
        m_particle_light = transform.FindChild("Particle_Light").GetComponent<ParticleSystem>();
        m_trail = transform.FindChild("Trail").GetComponent<Trail>();
        m_particle_shock = transform.FindChild("Particle_Shock").GetComponent<ParticleSystem>();

        m_size_sphere = m_particle_sphere.startSize;
        m_size_light = m_particle_light.startSize;
        m_trail_width = m_trail.defaultWidth;
        m_size_shock = m_particle_shock.startSize;

        // Scaling, radius and hits all use the player's current weapon. Example: ratio 1.5 turns a
        // start size of 2 into 3, and with width 0.4 gives a radius of 0.6.
        m_weapon = PLAYER.CurrentWeapon;
        float ratio = m_weapon.ratio;
        m_particle_sphere.startSize = m_size_sphere * ratio;
        m_particle_light.startSize = m_size_light * ratio;
        m_trail.defaultWidth = m_trail_width * ratio;
        m_particle_shock.startSize = m_size_shock*ratio;

        m_radius = m_weapon.Info.width*ratio;

        // The shock addon is index 1; its arg_1 is later passed as the Shock buff's value.
        m_is_shock = m_weapon.GetAddonState(1) == INFO.ADDON_STATE.HAVE;
        m_particle_shock.gameObject.SetActive(m_is_shock);
    }

    protected override void OnDestroy()
    {
        m_trail.OnEndTrail();
    }

    protected override void OnBind()
    {
        m_direction = transform.forward;
        m_old_position = transform.position;
        m_elapsed_time = 0.0f;

        // Both lists are cleared on bind, so a reused bullet can damage and shock again.
        m_damaged_list.Clear();
        m_shocked_list.Clear();
    }

    void CheckHit()
    {
        // Sweeping from the previous tick's position to the current one covers the whole path
        // moved this tick, not just the end point.
        HitInfo hit = SCENE.CheckHit_Cylinder(m_weapon, transform.position, m_old_position, m_radius, true, m_damaged_list);
        m_old_position = transform.position;

        if (m_is_shock)
        {
            for (int i = 0; i < m_damaged_list.Count; i++)
            {
                int id = m_damaged_list[i];
                if (!m_shocked_list.Contains(id))
                {
                    m_shocked_list.Add(id);
                    Object_Enemy enemy = SCENE.GetEnemy(id);

                    if(enemy!=null)
                    {
                        enemy.AddBuff("Shock", m_weapon.Info.addons[1].arg_1, 0.0f);
                    }
                }
            }
        }
        
        if (hit.is_hit)
        {
            // With zero pierce the bullet is removed on its first hit; any other pierce value lets
            // it keep flying.
            if (m_weapon.Info.pierce==0.0f)
            {
                SetDestroy();
            }
        }
    }

    protected override void OnProcess(float deltaTime)
    {
        m_elapsed_time += deltaTime;
        
        // Range is compared against world z, not against distance travelled.
        if(transform.position.z>= m_weapon.Info.range)
        {
            m_isDead = true;
            SetDestroy();
        }
        else
        {
            float tunnel_radius = DEF.ENV.tunnel_radius_collide;
            Vector3 old_position = transform.position;
            // The bullet is first shifted back by the player's travel this tick, then advanced
            // along its direction. Example: player speed 20, bullet speed 50 straight ahead and
            // deltaTime 0.1 give a net +3 in z.
            old_position.z -= PLAYER.speed * deltaTime;

            Vector3 step = m_speed * m_direction * deltaTime;
            Vector3 new_position = old_position + step;
            // Leaving the tunnel sideways kills the bullet and plays a wall-hit effect at the
            // would-be position; the move and the hit check are then skipped.
            if (new_position.x<-tunnel_radius || new_position.x>tunnel_radius)
            {
                m_isDead = true;

                EFF.PlayEffect("Particle/Crash/Eff_Wall_Hit_Plazma", new_position, Quaternion.identity, 2.0f);
            }

            if(!m_isDead)
            {
                transform.position = new_position;
                transform.forward = m_direction;

                CheckHit();
            }
        }

        // Handles the wall case; past range, SetDestroy has already been called above.
        if(m_isDead)
        {
            SetDestroy();
        }
    }
}
