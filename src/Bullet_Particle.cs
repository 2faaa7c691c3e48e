/*
 * Shot of the player's "Particle" weapon: it flies straight, removes the world scroll from its z,
 * and either bounces off the tunnel side walls (addon 0) or dies there with a sound and effect.
 * Each frame it tests the path swept since the last frame against the weapon's width. On a hit,
 * addon 1 adds a small splash, and a weapon with zero pierce destroys the shot. Whether it shows
 * the normal or the overpower look is chosen once, at bind time.
 */
using INFO;
using UnityEngine;

public class Bullet_Particle : ISceneObject
{
    private INST.Weapon m_weapon;

    private float m_elapsed_time;
    private Vector3 m_direction;
    private Vector3 m_old_position;

    private GameObject m_group_normal;
    private GameObject m_group_power;

    public Bullet_Particle()
        : base()
    {
    }

    protected override void OnCreate()
    {
        m_type = TYPE.BULLET_PARTICLE;
        m_weapon = PLAYER.GetWeapon("Particle");

        m_group_normal = transform.FindChild("Normal").gameObject;
        m_group_power = transform.FindChild("Power").gameObject;
        m_group_power.SetActive(false);
    }

    protected override void OnDestroy()
    {
    }

    protected override void OnBind()
    {
        m_direction = transform.forward;
        m_old_position = transform.position;

        m_elapsed_time = 0;

        // Exactly one of the two visual groups is active, picked from the overpower state at bind;
        // it does not change mid-flight.
        m_group_normal.SetActive(!PLAYER.IsActive_OverPower);
        m_group_power.SetActive(PLAYER.IsActive_OverPower);
    }

    private void CheckHit()
    {
        // Sweeps a cylinder as wide as the weapon between last frame's position and the current
        // one, then moves the sweep start forward.
        HitInfo hit = SCENE.CheckHit_Cylinder(m_weapon, transform.position, m_old_position, m_weapon.Info.width, true, null);
        m_old_position = transform.position;

        if (hit.is_hit == true)
        {
            // Addon slot 1 adds a splash: a sphere of radius 1.5 dealing a quarter of the weapon
            // damage, so 40 damage gives 10 splash; the effect colour follows overpower.
            if (m_weapon.GetAddonState(1) == ADDON_STATE.HAVE)
            {
                string effect_path = "Particle/Crash/Eff_Particle_Explosion_Blue";

                if (PLAYER.IsActive_OverPower == true)
                    effect_path = "Particle/Crash/Eff_Particle_Explosion_Red";

                Effect eff = EFF.PlayEffect(effect_path, transform.position, Quaternion.identity, 2.0f);
                eff.SetStreamSpeedScale(0.25f);

                float hit_radius = 1.5f;
                float damage = m_weapon.GetDamage() * 0.25f;
                SCENE.CheckHit_Sphere(transform.position, damage, hit_radius);
            }

            // Any nonzero pierce lets the shot survive a hit and keep flying.
            if (m_weapon.Info.pierce == 0.0f)
            {
                // 파괴됨
                SetDestroy();
            }
        }
    }

    protected override void OnProcess(float deltaTime)
    {
        m_elapsed_time += deltaTime;

        // Past the weapon's range the shot is marked dead without moving; every dead path is
        // destroyed at the end of the method.
        if (transform.position.z >= m_weapon.Info.range)
            m_isDead = true;
        else
        {
            // Side-wall limit on x for shots; a shot whose next x falls outside it either bounces
            // or dies.
            float tunnel_radius = DEF.ENV.tunnel_radius_collide;

            // 우주 이동제거.
            Vector3 prev_pos = transform.position;
            prev_pos.z -= PLAYER.speed * deltaTime;

            Vector3 direct = m_speed * m_direction * deltaTime;
            Vector3 position = prev_pos + direct;

            // 벽 반사
            if (position.x < -tunnel_radius || position.x > tunnel_radius)
            {
                if (m_weapon.GetAddonState(0) == ADDON_STATE.HAVE)
                {
                    // Mirrors only the x part of this frame's step and rebuilds the position from
                    // prev_pos, so the shot stays inside this frame; for example, step (0.5, 0, 2)
                    // becomes (-0.5, 0, 2). The normalized step becomes the new direction, so
                    // speed is unchanged.
                    direct.x *= -1.0f;
                    position = prev_pos + direct;

                    Vector3 new_direct = direct;
                    new_direct.Normalize();
                    m_direction = new_direct;

                    // 반사.
                }
                else
                {
                    // 벽 충돌
                    m_isDead = true;
                    SOUND.PlaySound("Sound/Effect/Play/Crash/hit_blood_1", 0.75f, false);

                    EFF.PlayEffect("Particle/Crash/Eff_Wall_Hit_Particle", position, Quaternion.identity, 2.0f);
                }
            }

            // A shot that died on the wall neither moves nor checks hits this frame.
            if (m_isDead == false)
            {
                transform.position = position;
                transform.forward = m_direction;

                CheckHit();
            }
        }

        // Single place where dead shots are destroyed, whether from range or from the wall.
        if (m_isDead == true)
            SetDestroy();
    }
}
