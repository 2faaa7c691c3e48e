/*
 * A flamethrower weapon on the forward dummy. OnPress, when energy allows, aims the weapon and
 * creates the flame effect under Dummy_Shot if none exists, replacing it when over-power changes
 * the effect path. While that effect is alive, OnProcess grows the reach ratio over one second and
 * keeps a loop sound. On each tick with enough energy it spends energy and runs a cylinder hit
 * check of range times that ratio. OnPressEnd detaches and stops the effect and sound; it also
 * runs when shooting is disabled or the weapon is deselected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_Flame : IWeapon
{
    Effect m_particle = null;
    ParticleSystem m_flame = null;
    List<int> m_hit_list = new List<int>();

    float m_flame_speed = 1f;

    float m_range_ratio;

    string m_current_effect = "Particle/Weapon/Eff_Flame_Shot";
    bool m_is_oil;

    AudioSource m_sound = null;

    protected override void OnBind()
    {
        bool is_far = m_weapon.GetAddonState(0) == INFO.ADDON_STATE.HAVE;
        // The far addon (index 0) replaces the flame particle speed with its arg_1; otherwise the
        // property speed is used.
        m_flame_speed = is_far ? m_weapon.Info.addons[0].arg_1 : m_weapon.Property.speed;
        // The oil addon (index 1) makes each hit check add a Burning buff.
        m_is_oil = m_weapon.GetAddonState(1) == INFO.ADDON_STATE.HAVE;

        if (m_dummy_forward != null)
        {
            transform.parent = m_dummy_forward;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
    }

    protected override void OnSelect()
    {
        gameObject.SetActive(true);
    }

    protected override void OnDeselect()
    {
        OnPressEnd();
        gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(m_sound!=null)
        {
            m_sound.Stop();
            m_sound = null;
        }
    }

    protected override void OnProcess(float deltaTime)
    {
        if (gameObject.activeSelf)
        {
            if (m_particle != null && m_particle.IsAlive)
            {
                // Example: with range 10, after 0.4 s of live flame the check reaches 4 units, and
                // full range after one second.
                m_range_ratio = Mathf.Clamp01(m_range_ratio + deltaTime);

                if(m_sound==null)
                {
                    m_sound = SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_flame_loop", 0.75f);
                }

                if (m_last_shot_time >= m_weapon.Property.tick && PLAYER.energy >= m_weapon.EnergyCost)
                {
                    PLAYER.energy -= m_weapon.EnergyCost;
                    m_last_shot_time = 0f;

                    CheckHit();
                }
            }
            else
            {
                // Resetting here makes each new flame start short again.
                m_range_ratio = 0f;
            }

            if(!PLAYER.IsEnable_Shot)
            {
                OnPressEnd();
            }
        }
    }

    void CheckHit()
    {
        float range = m_weapon.Info.range * m_range_ratio;
        Vector3 end = m_dummy_shot.position + m_direction * range;

        // Cleared before each check, so the oil pass only sees ids from this check.
        m_hit_list.Clear();
        SCENE.CheckHit_Cylinder(m_weapon, m_dummy_shot.position, end, m_weapon.Info.width, false, m_hit_list);

        if(m_is_oil)
        {
            for(int i=0; i< m_hit_list.Count; i++)
            {
                Object_Enemy enemy = SCENE.GetEnemy(m_hit_list[i]);
                if(enemy!=null)
                {
                    // Reapplied on every tick the enemy appears in the list.
                    enemy.AddBuff("Burning", 3f, 0f);
                }
            }
        }
    }

    public override void OnPress(Vector3 direction, float deltaTime)
    {
        if(PLAYER.energy>=m_weapon.EnergyCost)
        {
            m_weapon = PLAYER.CurrentWeapon;

            // Doubling x before normalising widens sideways aim, so (0.2, 0, 1) becomes about
            // (0.37, 0, 0.93).
            direction.x *= 2f;
            direction.Normalize();

            SetDirection(direction);
            transform.localRotation = m_rot;

            string eff = "Particle/Weapon/Eff_Flame_Shot";
            if(PLAYER.IsActive_OverPower)
            {
                eff = "Particle/Weapon/Eff_Flame_Shot_P";
            }

            // Toggling over-power changes the wanted path; the old effect is stopped so a new one
            // is created below.
            if (m_particle!=null && (m_current_effect != eff))
            {
                m_particle.Stop(false);
                m_particle = null;
            }

            if (m_particle == null)
            {
                m_current_effect = eff;
                m_particle = EFF.CreateEffect(m_current_effect);
                m_particle.transform.parent = m_dummy_shot;
                m_particle.transform.localPosition = Vector3.zero;
                m_particle.transform.localRotation = Quaternion.identity;
                m_particle.SetStreamSpeedScale(0f);
                m_particle.Play();

                // The Flame child's start speed is set each time a new effect is created.
                m_flame = m_particle.transform.FindChild("Flame").GetComponent<ParticleSystem>();
                m_flame.startSpeed = m_flame_speed;
            }
        }
    }

    public override void OnPressEnd()
    {
        if(m_particle!=null)
        {
            // Unparenting first means the stopping effect no longer moves with the weapon.
            m_particle.transform.parent = null;
            m_particle.Stop(false);
            m_particle = null;
        }

        if(m_sound!=null)
        {
            m_sound.Stop();
            m_sound = null;
        }

        // The weapon's facing returns to the mount's forward.
        if (m_dummy_forward != null)
            transform.forward = m_dummy_forward.forward;
    }
}
