/*
 * A spinning blade weapon on the forward dummy whose reach grows while fire is held. OnPress, when
 * energy allows, sets the aim and raises m_power_ratio; each time the tick elapses it spends
 * energy and clears m_damaged_list. OnProcess lowers the ratio when no press arrived, stretches
 * the bar and moves the tip between base length and weapon range, spins faster with power, swaps
 * to the over-power blade model and checks hits while power is above zero. It resets the pressed
 * flag at its end, so only an OnPress since the previous OnProcess counts as held.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_Blade : IWeapon
{
    Transform m_blade;
    Transform m_blade_p;
    Transform m_model;
    Transform m_bar;
    Transform m_wheel;

    /// <summary>
    /// Ids passed to every hit check; cleared on each energy tick in OnPress.
    /// </summary>
    List<int> m_damaged_list = new List<int>();

    float m_power_ratio;
    /// <summary>
    /// Per-second rates for m_power_ratio: 0 to 1 takes 0.5 s held, 1 back to 0 about 0.67 s
    /// released.
    /// </summary>
    float m_power_increase_speed = 2f;
    float m_power_decrease_speed = 1.5f;

    float m_base_length = 1f;

    float m_particle_scale = 1f;
    float m_particle_scale_p = 1f;
    float m_scale = 1f;
    bool m_is_pressed;
    bool m_is_great;
    bool m_is_magnetic;

    ParticleSystem m_particle_gathering;
    ParticleSystem m_particle_gear;
    ParticleSystem m_particle_gear_p;
    Vector3 m_blade_scale = Vector3.one;

    AudioSource m_sound = null;

    protected override void OnBind()
    {
        m_last_shot_time = 0f;

        m_blade = transform.FindChild("Blade");
        m_blade_p = transform.FindChild("Blade_P");
        m_model = transform.FindChild("Model");
        m_bar = m_model.FindChild("Bar");
        m_wheel = m_model.FindChild("Wheel");

        m_particle_gathering = transform.FindChild("Particle_Gathering").GetComponent<ParticleSystem>();

        m_particle_gear = m_blade.FindChild("Gear").GetComponent<ParticleSystem>();
        m_particle_gear_p = m_blade_p.FindChild("Gear").GetComponent<ParticleSystem>();

        m_blade.gameObject.SetActive(true);
        m_blade_p.gameObject.SetActive(false);

        if (m_dummy_forward != null)
        {
            transform.parent = m_dummy_forward;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        m_is_great = m_weapon.GetAddonState(0) == INFO.ADDON_STATE.HAVE;
        m_is_magnetic = m_weapon.GetAddonState(1) == INFO.ADDON_STATE.HAVE;

        // The great addon (index 0) scales the wheel and gear particles by its arg_1; y stays 1,
        // so only the horizontal footprint grows.
        m_scale = m_is_great ? m_weapon.Info.addons[0].arg_1 : 1f;
        m_blade_scale.x = m_scale;
        m_blade_scale.z = m_scale;
        // These scaled sizes are the full-power sizes that OnProcess rescales from each frame.
        m_particle_scale = m_particle_gear.startSize * m_scale;
        m_particle_scale_p = m_particle_gear_p.startSize * m_scale;
        m_particle_gear.startSize = m_particle_scale;
        m_particle_gear_p.startSize = m_particle_scale_p;

        m_wheel.localScale = m_blade_scale;

        m_particle_gathering.gameObject.SetActive(m_is_magnetic);
    }

    protected override void OnSelect()
    {
        gameObject.SetActive(true);
        m_power_ratio = 0f;
    }
    
    protected override void OnDeselect()
    {
        gameObject.SetActive(false);
        PLAYER.magnetic_offset = 0f;
        OnDestroy();
    }

    protected override void OnDestroy()
    {
        if (m_sound != null)
        {
            m_sound.Stop();
            m_sound = null;
        }
    }

    protected override void OnProcess(float deltaTime)
    {
        if (!gameObject.activeSelf)
            return;

        if(!m_is_pressed)
        {
            // Released power decays toward zero and never goes below it.
            m_power_ratio = Mathf.Max(0f, m_power_ratio - m_power_decrease_speed * deltaTime);

            PLAYER.magnetic_offset = 0f;

            if (m_particle_gathering.isPlaying)
            {
                m_particle_gathering.Stop();
            }

            if (m_sound != null)
            {
                m_sound.Stop();
                m_sound = null;
            }
        }
        else
        {
            // The magnetic addon (index 1) sets the player's magnetic offset from its arg_1 while
            // held; it returns to 0 on release or deselect.
            if (m_is_magnetic)
                PLAYER.magnetic_offset = m_weapon.Info.addons[1].arg_1;

            if(m_sound==null)
            {
                // The loop sound starts on the first held frame and is stopped and dropped when
                // the press stops.
                m_sound = SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_blade_loop", 0.75f);
                m_sound.pitch = 0.5f;
            }
        }

        // Only one of the two blades is active; the over-power state decides which, and each
        // branch acts only when a swap is needed.
        if(PLAYER.IsActive_OverPower && !m_blade_p.gameObject.activeSelf)
        {
            m_blade_p.gameObject.SetActive(true);
            m_blade.gameObject.SetActive(false);
        }

        if(!PLAYER.IsActive_OverPower && !m_blade.gameObject.activeSelf )
        {
            m_blade.gameObject.SetActive(true);
            m_blade_p.gameObject.SetActive(false);
        }

        // Example: base length 1, range 9 and power 0.5 give a reach of 5; the bar's z scale and
        // the tip position both use it.
        float current_range = Mathf.Lerp(m_base_length, m_weapon.Info.range, m_power_ratio);
        m_bar.localScale = new Vector3(1f, 1f, current_range);

        // Wheel and gear visuals run from half size at zero power to full size at power 1.
        float particle_ratio = 0.5f + 0.5f*m_power_ratio;
        m_wheel.localScale = m_blade_scale * particle_ratio;
        m_particle_gear.startSize = m_particle_scale * particle_ratio;
        m_particle_gear_p.startSize = m_particle_scale_p * particle_ratio;

        Vector3 tip_pos = new Vector3( 0f, 0f, current_range);

        m_wheel.localPosition = tip_pos;
        m_blade.localPosition = tip_pos;
        m_blade_p.localPosition = tip_pos;

        // Spin rate in degrees per second: 30 at rest up to 1110 at full power.
        float speed = 30f + m_power_ratio * 1080f;
        m_blade.Rotate(Vector3.up, speed * deltaTime);
        m_blade_p.Rotate(Vector3.up, speed * deltaTime);
        m_wheel.Rotate(Vector3.up, speed * deltaTime);

        if (m_power_ratio>0f)
        {
            CheckHit(current_range);
        }

        // At zero power the blade points along the mount; it swings toward the aimed direction as
        // power builds.
        Quaternion current_rot = Quaternion.Lerp(Quaternion.identity, m_rot, m_power_ratio);

        transform.localRotation = current_rot;

        m_is_pressed = false;
    }

    void CheckHit(float range)
    {
        m_weapon = PLAYER.CurrentWeapon;
        // Example: width 0.5 with a great arg_1 of 2 gives 1.0, and the check extends that far
        // past the tip.
        float real_width = m_weapon.Info.width * (m_is_great ? m_weapon.Info.addons[0].arg_1 : 1f);

        Vector3 start = transform.position;
        Vector3 end = start + m_direction * (range + real_width);

        SCENE.CheckHit_Cylinder(m_weapon, start, end, real_width, false, m_damaged_list);
    }

    public override void OnPress(Vector3 direction, float deltaTime)
    {
        if (PLAYER.energy >= m_weapon.EnergyCost)
        {
            m_is_pressed = true;

            if (m_is_magnetic && !m_particle_gathering.isPlaying)
                m_particle_gathering.Play();

            // Tripling x before normalising exaggerates sideways aim: (0.2, 0, 1) becomes about
            // (0.51, 0, 0.86).
            direction.x *= 3f;
            direction.Normalize();

            SetDirection(direction);
            m_power_ratio = Mathf.Clamp01(m_power_ratio + m_power_increase_speed * deltaTime);

            if (m_last_shot_time >= m_weapon.Property.tick)
            {
                m_last_shot_time = 0f;
                PLAYER.energy -= m_weapon.EnergyCost;

                // Flattened to the horizontal plane for the hit checks; m_rot keeps the rotation
                // SetDirection built.
                m_direction.y = 0;
                m_direction.Normalize();

                m_damaged_list.Clear();
            }
        }
    }

    public override void OnPressEnd()
    {

    }
}
