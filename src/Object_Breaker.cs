/*
 * Drives the player's ship. Each frame it resets and reapplies buffs, rolls and levitates the
 * model, and slides it sideways inside the tunnel with a bounce at the walls; unless it is a lobby
 * model, it also runs boosters, energy regeneration and weapons. OnBind builds weapons, drones and
 * boosters from the PLAYER slot arrays, and OnDestroy tears down boosters and weapons. Hits and
 * crashes both go through OnDamaged, which is skipped while the shield is active and notifies
 * drones and PLAYER. Input arrives through OnMoveX, which sets acceleration for one frame, and
 * OnPress/OnPressEnd, which fire and start energy recharging.
 */
using System.Collections.Generic;
using INFO;

using UnityEngine;

public class Object_Breaker : ISceneObject
{
    /// <summary>
    /// A lobby model gets no weapons from BindWeapons, and OnProcess only moves it; boosters,
    /// energy and weapons are not processed.
    /// </summary>
    public bool Is_LobbyModel = false;

    /// <summary>
    /// Set by OnMoveX and zeroed by the next ProcessMoveX, so input has to arrive every frame to
    /// keep accelerating.
    /// </summary>
    private float m_side_accel = 0.0f;
    private float m_side_speed = 0.0f;
    private Vector3 m_direction = Vector3.zero;

    /// <summary>
    /// Both are reset to defaults by PreCheckBuff each frame and only lowered by CheckBuff.
    /// </summary>
    private float m_speed_scale = 1.0f;

    private bool m_is_enable_fire = true;

    private float m_angle = 0.0f;
    private float m_elapsed_roll = 0.0f;
    private float m_elapsed_levitate = 0.0f;

    /// <summary>
    /// Energy thresholds with a gap between them: recharging begins at or below 5 after firing, and
    /// ends at or above 40.
    /// </summary>
    private float m_energy_recharge_begin = 5.0f;
    private float m_energy_recharge_end = 40.0f;

    private Transform m_model = null;
    private Transform m_dummy_weapon_forward = null;
    private Transform m_dummy_weapon_upper = null;

    private List<IBooster> m_boosters = new List<IBooster>();
    private List<Object_Drone> m_drones = new List<Object_Drone>();

    private IWeapon m_current_weapon = null;
    private List<IWeapon> m_weapons = new List<IWeapon>();

    public Object_Breaker()
        : base()
    {
    }

    public Transform Dummy_Forward
    {
        get { return m_dummy_weapon_forward; }
    }

    public Transform Dummy_Upper
    {
        get { return m_dummy_weapon_upper; }
    }

    protected override void OnCreate()
    {
        m_type = TYPE.PLAYER;
        m_model = transform.FindChild("Model");
        m_dummy_weapon_forward = m_model.FindChild("Dummy_Weapon_Forward");
        m_dummy_weapon_upper = m_model.FindChild("Dummy_Weapon_Upper");

        m_radius = 0.5f;
    }

    protected override void OnDestroy()
    {
        DestroyBooster();
        ClearWeapons();
    }

    protected override void OnBind()
    {
        m_side_accel = 0.0f;
        m_side_speed = 0.0f;

        BindWeapons();
        BindDrones();

        BindBoosters();
    }

    protected override void OnProcess(float deltaTime)
    {
        // Defaults are restored before buffs are processed, so Slow or Shock from an earlier frame
        // does not carry over.
        PreCheckBuff();
        ProcessBuff(deltaTime);

        ProcessDirection(deltaTime);
        ProcessPosition(deltaTime);

        // Drones are not updated here; this method only creates, clears and notifies them.
        if (Is_LobbyModel == false)
        {
            ProcessBoosters(deltaTime);

            ProcessRechargingEnergy(deltaTime);

            for (int i = 0; i < m_weapons.Count; ++i)
                m_weapons[i].Process(deltaTime);
        }
    }

    protected override void OnHit(HitInfo hit_info, float final_damage)
    {
        // 스킬 무적 상태일때
        if (PLAYER.IsActive_Shield == true)
            return;

        OnDamaged(transform.position, final_damage);
    }

    public void OnCrash(Object_Enemy enemy)
    {
        // 스킬 무적 상태일때
        if (enemy != null && PLAYER.IsActive_Shield == false)
            OnDamaged(enemy.transform.position, enemy.Damage);
    }

    private void OnDamaged(Vector3 position, float damage)
    {
        Vector3 direction = position - transform.position;
        // The z part is reduced to a quarter, so the effect is placed more to the side of or above
        // the ship than in front of or behind it.
        direction.z *= 0.25f;
        direction.Normalize();

        Vector3 pos = transform.position + direction * 0.3f;
        Effect eff = EFF.PlayEffect("Particle/Crash/Eff_Enemy_Crash_1", pos, Quaternion.identity, 3.0f);
        // Parented to the ship so the effect follows it.
        eff.transform.parent = transform;

        Damaged(damage);

        for (int i = 0; i < m_drones.Count; ++i)
            m_drones[i].CheckOnHit();

        PLAYER.OnHit();
    }

    private void Damaged(float damage)
    {
        // Armor is subtracted, with a floor of 1: damage 10 with armor 3 gives 7, and with armor
        // 12 gives 1.
        float final_damage = Mathf.Max(1, damage - PLAYER.Armor);
        PLAYER.DeltaBattery(-final_damage);
    }

    public void OnGetItem(ITEM_TYPE type, int value)
    {
        for (int i = 0; i < m_drones.Count; ++i)
            m_drones[i].CheckOnGetItem(type, value);
    }

    protected override void OnDead()
    {
    }

    public void OnBeginStage()
    {
    }

    public void OnProcessEndStage(float deltaTime)
    {
        for (int i = 0; i < m_weapons.Count; ++i)
            m_weapons[i].Process(deltaTime);
    }

    public void OnPlayReward()
    {
        for (int i = 0; i < m_drones.Count; ++i)
            m_drones[i].OnPlayReward();
    }

    /// <summary>
    /// Booster slots keep the index of PLAYER.boosters: a null or unknown entry holds null.
    /// </summary>
    private void BindBoosters()
    {
        // The list is rebuilt with the same indices as PLAYER.boosters; an empty or unrecognized
        // slot is added as null to keep the indices aligned.
        m_boosters.Clear();

        for (int i = 0; i < PLAYER.boosters.Length; ++i)
        {
            INST.Booster info = PLAYER.boosters[i];
            IBooster booster = null;

            if (info != null)
            {
                if (info.Info.key == "Battery")
                    booster = new Booster_Battery();
                else if (info.Info.key == "Energy")
                    booster = new Booster_Energy();
                else if (info.Info.key == "Magnetic")
                    booster = new Booster_Magnetic();
                else if (info.Info.key == "Vaccine")
                    booster = new Booster_Vaccine();
                else if (info.Info.key == "Barrier")
                    booster = new Booster_Barrier();
                else if (info.Info.key == "WebGate")
                    booster = new Booster_WebGate();

                if (booster != null)
                    booster.Bind(transform, info);
            }
            // Added even when null, so GetBooster and PlayBooster can use the same index as
            // PLAYER.boosters.
            m_boosters.Add(booster);
        }
    }

    private void DestroyBooster()
    {
        for (int i = 0; i < m_boosters.Count; ++i)
            if (m_boosters[i] != null)
                m_boosters[i].OnDestroy();
    }

    public IBooster GetBooster(int index)
    {
        if (index < 0 || index >= m_boosters.Count)
            return null;

        return m_boosters[index];
    }

    public void PlayBooster(int index)
    {
        if (index < 0 || index >= m_boosters.Count)
            return;

        // Reads the same index from PLAYER.boosters, relying on the alignment made in
        // BindBoosters.
        INST.Booster info = PLAYER.boosters[index];

        // A charge is spent only when the slot has a booster and at least one charge remains.
        if (m_boosters[index] != null && info.count > 0)
        {
            info.count--;

            m_boosters[index].Play();
        }
    }

    private void ProcessBoosters(float deltaTime)
    {
        for (int i = 0; i < m_boosters.Count; ++i)
            if (m_boosters[i] != null)
                m_boosters[i].Process(deltaTime);
    }

    private void PreCheckBuff()
    {
        m_speed_scale = 1.0f;
        m_is_enable_fire = true;
    }

    protected override void CheckBuff(INST.Buff buff, float deltaTime)
    {
        if (buff.Info.key == "Burning")
        {
            // Power is treated as damage per second, but Damaged applies its 1-point floor on
            // every call, so each frame of burning costs at least 1.
            Damaged(buff.power * deltaTime);
        }
        else if (buff.Info.key == "Energy")
        {
            float dv = buff.power * deltaTime;
            // Drains energy by power per second, never below zero.
            PLAYER.energy = Mathf.Max(0.0f, PLAYER.energy - dv);
        }
        else if (buff.Info.key == "Shock")
        {
            // Blocks firing for this frame only; PreCheckBuff re-enables it next frame.
            m_is_enable_fire = false;
        }
        else if (buff.Info.key == "Slow")
        {
            // Replaces the scale instead of multiplying it, so with several Slow buffs the one
            // processed last decides.
            m_speed_scale = buff.power;
        }
    }

    public void ClearDrones()
    {
        for (int i = 0; i < m_drones.Count; ++i)
            m_drones[i].SetDestroy();

        // Each drone is asked to destroy itself before the list is cleared.
        m_drones.Clear();
    }

    public void BindDrones()
    {
        ClearDrones();

        // Counting the valid drones first lets each drone know its place among them; slots [A,
        // null, B] give A index 0 and B index 1, both with a count of 2.
        int valid_count = 0;
        for (int i = 0; i < PLAYER.drones.Length; ++i)
        {
            INST.Drone info = PLAYER.drones[i];
            if (info != null)
                valid_count++;
        }

        int array_index = 0;
        for (int i = 0; i < PLAYER.drones.Length; ++i)
        {
            INST.Drone info = PLAYER.drones[i];
            if (info != null)
            {
                Object_Drone drone = SCENE.CreateDrone(array_index, valid_count, info);
                array_index++;

                drone.Bind("drone");
                m_drones.Add(drone);
            }
        }
    }

    public void DestroyDrone(Object_Drone drone)
    {
        // Only removes the drone from the list; it does not destroy the drone.
        m_drones.Remove(drone);
    }

    private void ProcessDirection(float deltaTime)
    {
        m_elapsed_roll += deltaTime;

        // A sway of ±10 degrees with a 4-second period, added to the bank angle from ProcessMoveX.
        float roll = Mathf.Sin(m_elapsed_roll * Mathf.PI * 0.5f) * 10.0f;
        roll += m_angle;

        Quaternion quat = Quaternion.AngleAxis(roll, Vector3.forward);
        Vector3 up = quat * Vector3.up;
        up.Normalize();

        // Forward is set first so the rolled up vector is applied against a fixed world forward.
        transform.forward = Vector3.forward;
        transform.up = up;
    }

    private void ProcessPosition(float deltaTime)
    {
        Vector3 position = transform.position;

        position.x = ProcessMoveX(deltaTime);
        position.y = ProcessMoveY(deltaTime);

        transform.position = position;
    }

    private float ProcessMoveX(float deltaTime)
    {
        // The speed scale affects only acceleration; braking is unscaled.
        m_side_speed += m_speed_scale * m_side_accel * deltaTime;

        // With no input this frame the ship brakes toward zero, clamped so it stops instead of
        // reversing.
        if (m_side_accel == 0.0f)
        {
            if (m_side_speed > 0.0f)
                m_side_speed = Mathf.Max(0.0f, m_side_speed - deltaTime * PLAYER.side_brake);
            else if (m_side_speed < 0.0f)
                m_side_speed = Mathf.Min(0.0f, m_side_speed + deltaTime * PLAYER.side_brake);
        }
        else
        {
            m_side_accel = 0.0f;
        }

        m_side_speed = Mathf.Clamp(m_side_speed, -PLAYER.side_speed_max, PLAYER.side_speed_max);

        float currx = transform.position.x;
        float tunnel_radius = DEF.ENV.tunnel_radius;

        float rebound = 0.75f; // slide 를 통한 충돌 반사 감

        float newx = currx + m_side_speed * deltaTime;

        if (m_side_speed < 0.0f)
        {
            if (newx <= -tunnel_radius)
            {
                // The overshoot past the wall is mirrored back inside: with radius 5 and newx
                // -5.4, outside is -0.4, so newx becomes -4.6, and the speed reverses at 75%.
                float outside = newx + tunnel_radius;
                newx = -tunnel_radius - outside;
                m_side_speed *= -rebound;
            }
        }
        else if (m_side_speed > 0.0f)
        {
            if (newx >= tunnel_radius)
            {
                float outside = newx - tunnel_radius;
                newx = tunnel_radius - outside;
                m_side_speed *= -rebound;
            }
        }

        // Banks opposite to the sideways motion, up to 30 degrees at maximum side speed.
        m_angle = 30.0f * Mathf.Clamp(-m_side_speed / PLAYER.side_speed_max, -1.0f, 1.0f);

        return newx;
    }

    protected override void OnMoveX(float delta)
    {
        // Turned into an acceleration that the next ProcessMoveX uses once and then clears.
        m_side_accel = delta * PLAYER.side_accel;
    }

    protected override void OnMoveZ(float delta)
    {
    }

    private float ProcessMoveY(float deltaTime)
    {
        // levitate
        m_elapsed_levitate += deltaTime;
        float y = transform.position.y;

        // y bobs between 0 and 0.2 with a 2-second period; the value read from the transform above
        // is not used.
        y = Mathf.Sin(m_elapsed_levitate * Mathf.PI * 1) * 0.1f + 0.1f;

        return y;
    }

    public IWeapon CurrentWeapon
    {
        get { return m_current_weapon; }
    }

    private void ClearWeapons()
    {
        for (int i = 0; i < m_weapons.Count; ++i)
        {
            m_weapons[i].Destroy();
            // Both the weapon's own teardown and the Unity object destruction run for each weapon.
            Destroy(m_weapons[i].gameObject);
        }

        m_weapons.Clear();
    }

    public void BindWeapons()
    {
        ClearWeapons();

        m_current_weapon = null;

        if (Is_LobbyModel == true)
            return;

        for (int i = 0; i < PLAYER.weapons.Length; ++i)
        {
            if (PLAYER.weapons[i] == null)
                continue;

            string path = "SceneObject/Weapon/" + PLAYER.weapons[i].Info.path;

            GameObject model_obj = OBJ.CreateObject(path, null);

            if (model_obj != null)
            {
                IWeapon weapon = model_obj.GetComponent<IWeapon>();
                weapon.Bind(PLAYER.weapons[i], Dummy_Forward, Dummy_Upper);
                // Every weapon starts inactive; SelectWeapon(0) then selects the first weapon that
                // was created.
                weapon.gameObject.SetActive(false);

                m_weapons.Add(weapon);
            }
        }

        // If no weapon was created, the index check fails and the current weapon stays null.
        SelectWeapon(0);
    }

    public override void SelectWeapon(int index)
    {
        if (index < 0 || index >= m_weapons.Count)
            return;

        // Selecting the weapon that is already current does nothing, so Deselect and Select are
        // not repeated.
        if (m_current_weapon != m_weapons[index])
        {
            if (m_current_weapon != null)
                m_current_weapon.Deselect();

            m_current_weapon = m_weapons[index];
            m_current_weapon.Select();
        }
    }

    private void ProcessRechargingEnergy(float deltaTime)
    {
        // Base regen times scale, replaced by the charging-mode rate while recharging, multiplied
        // by the overpower bonus, then a flat bonus is added. Example: base 2 and scale 1.5 give
        // 3; an overpower bonus of 2 gives 6; a flat bonus of 1 gives 7 per second.
        float dv = DEF.BALANCE.energy_regen * PLAYER.energy_regen_scale;
        if (PLAYER.IsRecharging_Energy == true)
        {
            dv = PLAYER.energy_regen_chargingmode * PLAYER.energy_regen_scale;

            // The end check uses energy from before this frame's gain, so recharging ends one
            // frame after energy reaches 40.
            if (PLAYER.energy >= m_energy_recharge_end)
                PLAYER.OnRechargingEnd();
        }

        if (PLAYER.IsActive_OverPower == true)
            dv *= PLAYER.energy_regen_powerup_bonus;

        dv += PLAYER.energy_regen_bonus;

        PLAYER.energy = Mathf.Min(PLAYER.energy_max, PLAYER.energy + dv * deltaTime);
    }

    public override void OnPress(float directionX, float directionY, float deltaTime)
    {
        if (PLAYER.IsEnable_Shot == true && m_is_enable_fire == true)
        {
            // Aim is forward plus the scaled stick input, normalized; for example, input (1, 0)
            // with sensitivity 1 gives about 45 degrees to the side.
            m_direction = Vector3.forward;
            m_direction.x = directionX * PLAYER.direction_sensitivity;
            m_direction.y = directionY * PLAYER.direction_sensitivity;
            m_direction.Normalize();

            // Requires a current weapon, which BindWeapons selects.
            m_current_weapon.OnPress(m_direction, deltaTime);

            if (PLAYER.energy <= m_energy_recharge_begin)
                PLAYER.OnRechargingBegin();
        }
    }

    public override void OnPressEnd()
    {
        m_current_weapon.OnPressEnd();

        if (PLAYER.IsRecharging_Energy == false)
        {
            // Releasing the trigger with energy at or below 5 starts recharging if it is not
            // already running.
            if (PLAYER.energy <= m_energy_recharge_begin)
                PLAYER.OnRechargingBegin();
        }
    }
}
