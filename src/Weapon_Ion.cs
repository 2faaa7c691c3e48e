/*
 * A charge-and-release weapon on the upper dummy. Once the tick has elapsed, OnPress aims, raises
 * m_aim_ratio and starts the aim effect and loop sound; OnProcess lowers the ratio when no press
 * arrived and, whenever it changes, rescales the aim-point guides and updates the camera zoom.
 * OnPressEnd fires only if an aim effect exists and energy suffices: it resets the tick timer, and
 * ReleaseShot adds horizontal spread that shrinks with aim, checks hits from above the camera,
 * plays the shot effect and clears the aim state. A null m_eff_aim marks the weapon as reloading.
 */
using UnityEngine;

public class Weapon_Ion : IWeapon
{
    float m_elapsed_time;
    float m_aim_ratio;
    float m_aim_ratio_old;

    bool m_is_zoom_in;

    float m_zoom_maxratio = 1f;
    float m_zoom_fov = 30f;
    float m_zoom_speed = 1f;
    float m_random_range = 0.50f;

    Effect m_eff_aim = null;
    AudioSource m_sound_aim = null;

    Transform m_aimpoint;
    Transform m_aimpoint_top;
    Transform m_aimpoint_bottom;
    Transform m_aimpoint_left;
    Transform m_aimpoint_right;

    bool m_is_piercing;

    protected override void OnBind()
    {
        m_aimpoint = transform.FindChild("AimPoint");
        m_aimpoint_top = m_aimpoint.FindChild("Guide_Top");
        m_aimpoint_bottom = m_aimpoint.FindChild("Guide_Bottom");
        m_aimpoint_left = m_aimpoint.FindChild("Guide_Left");
        m_aimpoint_right = m_aimpoint.FindChild("Guide_Right");

        m_elapsed_time = 0f;

        if (m_dummy_upper != null)
        {
            transform.parent = m_dummy_upper;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        m_is_piercing = m_weapon.GetAddonState(0) == INFO.ADDON_STATE.HAVE;
        // Writes the pierce value into the weapon info, 1 with the piercing addon and 0 without.
        m_weapon.Info.pierce = m_is_piercing?1f:0f; 

        bool is_quick_zoom = m_weapon.GetAddonState(1) == INFO.ADDON_STATE.HAVE;
        // Quick zoom (addon 1) speeds up aiming and lets zoom reach full strength; without it zoom
        // tops out at 0.7.
        m_zoom_speed = is_quick_zoom ? 1.2f : 0.75f;
        m_zoom_maxratio = is_quick_zoom ? 1f : 0.7f;
    }

    protected override void OnDestroy()
    {
        if (m_sound_aim != null)
        {
            m_sound_aim.Stop();
            m_sound_aim = null;
        }
    }

    public override string GetCastingTitle()
    {
        if (m_eff_aim != null)
        {
            return "Aiming";
        }
        else
        {
            return "Reloading";
        }
    }

    public override bool IsReloading()
    {
        return m_eff_aim == null;
    }

    public override float GetCastingRatio()
    {
        if (m_eff_aim != null)
        {
            return m_aim_ratio;
        }

        // While reloading this is progress toward the tick, dropping to 0 once ready. Example:
        // tick 2 and 1.5 s since the shot give 0.75.
        float ratio = Mathf.Clamp01(m_last_shot_time / m_weapon.Property.tick);
        if (ratio >= 1f)
        {
            ratio = 0;
        }

        return ratio;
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

    void CheckHit( Vector3 origin, Vector3 direction )
    {
        Vector3 end = origin + direction * m_weapon.Info.range;

        SCENE.CheckHit_Cylinder(m_weapon, origin, end, m_weapon.Info.width, false, null);
    }

    protected override void OnProcess(float deltaTime)
    {
        m_elapsed_time += deltaTime;
        m_aimpoint.rotation = Quaternion.identity;

        if (!m_is_zoom_in)
        {
            // Released aim decays at twice the charge speed.
            m_aim_ratio = Mathf.Max(0, m_aim_ratio - m_zoom_speed * 2f * deltaTime);
        }

        // Guides and camera are only updated when the ratio changed since the last frame.
        if (m_aim_ratio_old != m_aim_ratio)
        {
            m_aim_ratio_old = m_aim_ratio;

            float zoom_ratio = m_aim_ratio * m_zoom_maxratio;
            m_aimpoint.localScale = Vector3.one * (1f - 0.3f*zoom_ratio);

            // Guide offset from the centre: with a spread of 0.5 it is 0.8 at zoom 0 and 0.3 at
            // full zoom.
            float pos = (1f- zoom_ratio) * m_random_range + 0.3f;
            m_aimpoint_top.localPosition = new Vector3(0f, pos, 0f);
            m_aimpoint_bottom.localPosition = new Vector3(0f, -pos, 0f);
            m_aimpoint_left.localPosition = new Vector3(-pos, 0f, 0f);
            m_aimpoint_right.localPosition = new Vector3(pos, 0f, 0f);

            CameraController.Instance.SetZoomFocus(m_direction, zoom_ratio, m_zoom_fov);
        }

        // Cleared each frame, so the aim only holds while OnPress keeps setting it.
        m_is_zoom_in = false;
    }

    public override void OnPress(Vector3 direction, float deltaTime)
    {
        // Aiming is only possible once the tick has elapsed since the last shot.
        if(m_last_shot_time>=m_weapon.Property.tick)
        {
            m_is_zoom_in = true;
            m_weapon = PLAYER.CurrentWeapon;

            SetDirection(direction);
            transform.localRotation = m_rot;

            m_aim_ratio = Mathf.Min(1f, m_aim_ratio + m_zoom_speed* deltaTime);

            if(m_eff_aim==null)
            {
                string eff = "Particle/Weapon/Eff_Ion_Aim";
                if(PLAYER.IsActive_OverPower)
                {
                    eff = "Particle/Weapon/Eff_Ion_Aim_P";
                }

                Vector3 shot_pos = m_dummy_shot.position;

                // The aim effect is parented to the weapon and is stopped in ReleaseShot, not by a
                // duration.
                m_eff_aim = EFF.PlayEffect(eff, shot_pos, Quaternion.identity, 0);
                m_eff_aim.transform.parent = transform;
                m_eff_aim.transform.localPosition = Vector3.zero;
                m_eff_aim.transform.localRotation = Quaternion.identity;

                if (m_sound_aim == null)
                {
                    m_sound_aim = SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_ion_loop", 0.75f);
                }
            }
        }
    }

    public override void OnPressEnd()
    {
        if(m_eff_aim!=null && PLAYER.energy>= m_weapon.EnergyCost)
        {
            PLAYER.energy -= m_weapon.EnergyCost;
            m_last_shot_time = 0f;

            ReleaseShot();
        }
    }

    void ReleaseShot()
    {
        Vector3 target = m_aimpoint.position;

        // Example: spread 0.5, aim 0.5 and max zoom 0.7 give up to ±0.325 of x spread; an aim of 1
        // skips spread.
        if (m_aim_ratio<1f)
        {
            float range = m_random_range * (1f - m_aim_ratio * m_zoom_maxratio);
            target.x += Random.Range(-range, +range);
        }
        target.y *= 1.2f;

        // The hit check starts 0.4 above the camera and passes through the aim point, while the
        // visible shot starts at Dummy_Shot and is flattened to horizontal.
        Vector3 ray_origin = CameraController.Instance.transform.position;
        ray_origin.y += 0.4f;
        Vector3 ray_dir = target - ray_origin;
        ray_dir.Normalize();
        CheckHit(ray_origin, ray_dir);

        string eff = "Particle/Weapon/Eff_Ion_Shot";

        if(PLAYER.IsActive_OverPower)
        {
            eff = "Particle/Weapon/Eff_Ion_Shot_P";
        }

        Vector3 start = m_dummy_shot.position;
        Vector3 dir = target - start;
        dir.y = 0f;
        dir.Normalize();

        Effect shock = EFF.PlayEffect(eff, start, Quaternion.identity, 3f);
        shock.transform.position = start;
        shock.transform.forward = dir;
        shock.SetStreamSpeedScale(0.1f);

        // The piercing particle child is shown only with the piercing addon.
        Transform p_piercing = shock.transform.FindChild("Particle_Piercing");
        p_piercing.gameObject.SetActive(m_is_piercing);

        SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_ion", 0.75f, false);

        // Nulling m_eff_aim returns the weapon to the reloading state read by IsReloading,
        // GetCastingRatio and GetCastingTitle.
        if (m_eff_aim!=null)
        {
            m_eff_aim.Stop(true);
            m_eff_aim = null;
        }

        if(m_sound_aim!=null)
        {
            m_sound_aim.Stop();
            m_sound_aim = null;
        }
    }
}
