/*
 * Keeps the player's run state and account-derived stats in static fields and drives the play
 * loop. OnBeginPlay resets the per-run values, and kill and hit callbacks feed the combo and the
 * overpower charge. CheckPlayResult turns a finished run into account rewards, mission progress,
 * body upgrades and slot unlocks. Stats such as power or battery combine the current body row with
 * account upgrade levels, so body_info, which starts null and is set by CheckBodyInfo, must be set
 * before they are read. OnCheckSample fills the account with test data once, unless OnLogin has
 * already cleared is_need_sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PLAYER
{
	/// <summary>
	/// Bonuses from body special abilities. These initial values are the defaults that
	/// ClearSpecialAbility restores before CheckBodyInfo applies abilities again.
	/// </summary>
	public static float damagescale_to_boss = 1f;
	public static float visiblerange_enemy_hp = 30f;
	public static float score_bonus = 1f;
	public static float booster_cooltime_bonus = 0f;

	public static int current_weapon_index = 0;

	/// <summary>
	/// Equipped items by slot, sized from DEF.EQUIP. Entries may be null, and GetWeapon and the
	/// battery-drone scan in OnBeginPlay skip null entries.
	/// </summary>
	public static INST.Weapon[] weapons = new INST.Weapon[DEF.EQUIP.MaxSlot_Weapon];
	public static INST.Drone[] drones = new INST.Drone[DEF.EQUIP.MaxSlot_Drone];
	public static INST.Booster[] boosters = new INST.Booster[DEF.EQUIP.MaxSlot_Booster];

	public static INFO.BodyInfo body_info;
	public static float speed;
	public static float speed_scroll_offset;
	public static float speed_scale;

	public static float side_accel;
	public static float side_brake;
	public static float side_speed_max;

	/// <summary>
	/// battery_max_offset is extra capacity from a Battery drone on top of battery_max. battery may
	/// run up to their sum, and the ratio properties split that total into normal and reserved
	/// parts.
	/// </summary>
	public static float battery;
	public static float battery_max;
	public static float battery_max_offset;

	public static float energy;
	public static float energy_max;
	public static float energy_regen_chargingmode;
	public static float energy_regen_scale;
	public static float energy_regen_powerup_bonus;
	public static float energy_regen_bonus;

	public static float direction_sensitivity;

	public static float magnetic_offset;
	
	public static float shield;
	public static bool IsActive_Shield = false;
	public static float shield_radius;
	public static float magnetic_booster;
	public static float global_enemy_speed_scale = 1f;

	/// <summary>
	/// Real time of the last kill, which OnDestroyEnemy uses to reward fast follow-up kills. It
	/// starts at 0 and is not reset per run, so the first kill of a run usually measures a gap over
	/// 3 seconds.
	/// </summary>
	private static float m_last_destroy_time = 0f;
    public static bool IsEnable_Move = true;
    public static bool IsRecharging_Energy = false;

	/// <summary>
	/// current_combo and both bonus fractions reset when an enemy is released, while total_combo
	/// resets only at the start of a run.
	/// </summary>
	public static int total_combo = 0;
	public static int current_combo = 0;
	public static float current_bonus_score = 0f;
	public static float current_bonus_power = 0f;
	public static float overpower_duration = 10f;
	/// <summary>
	/// overpower_charge_ratio must reach 1 before OnOverPower_Begin starts overpower, which sets
	/// overpower_lefttime to overpower_duration and raises damage_scale.
	/// </summary>
	public static float overpower_lefttime = 0f;
	public static float overpower_charge_ratio = 0f;
	public static float damage_scale = 1f;
	public static bool IsActive_OverPower = false;


	/// <summary>
	/// While this is true, OnCheckSample replaces the account with test data. OnLogin and
	/// OnCheckSample both clear it, so this happens at most once.
	/// </summary>
	public static bool is_need_sample = true;
    #region STATUS

    /// <summary>
    /// Each stat is the body row's base value plus the account upgrade level times a fixed step.
    /// For example, base 10, level 3 and step 5 give 25.
    /// </summary>
    public static int power_value
    {
        get { return body_info.power + ACCOUNT.power_level.Value * DEF.EQUIP.Body_Power_Step; }
    }
    public static int armor_value
    {
        get { return body_info.armor + ACCOUNT.armor_level.Value * DEF.EQUIP.Body_Armor_Step;  }
    }
    public static int battery_value
    {
        get { return body_info.battery + ACCOUNT.battery_level.Value * DEF.EQUIP.Body_Battery_Step;  }
    }
    public static int energy_value
    {
        get { return body_info.energy + ACCOUNT.energy_level.Value * DEF.EQUIP.Body_Energy_Step;  }
    }
    /// <summary>
    /// Adds run-only bonuses to the body value. OnBeginPlay zeroes both of these bonuses.
    /// </summary>
    public static float Magnetic
    {
        get { return body_info.magnetic + magnetic_offset + magnetic_booster; }
    }

    #endregion

    #region PROPERTY

    public static INFO.MissionInfo CurrentMission
    {
        get { return TABLE.MISSION.Inst[ACCOUNT.MissionId.Base]; }
    }
    /// <summary>
    /// With battery_max 100 and an offset of 20, a battery of 120 gives 1 here, 1 for
    /// ReservedBatteryRatio and 1.2 for TotalBatteryRatio. A battery of 60 gives 0.4, 0.6 and 0.6,
    /// because only the total ratio is left unclamped above 1.
    /// </summary>
    public static float BatteryRatio
    {
       get { return Mathf.Clamp01((battery - battery_max_offset) / battery_max); }
    }
    public static float ReservedBatteryRatio
    {
       get { return Mathf.Clamp01(battery / battery_max); }
    }
    public static float TotalBatteryRatio
    {
        get { return Mathf.Max(0f, battery / battery_max); }
    }
    public static float EnergyRatio
	{
        get { return Mathf.Clamp01(energy / energy_max); }
	}
	public static float Armor
	{
		get { return armor_value + shield; }
	}
    public static INST.Weapon CurrentWeapon
    {
        get { return weapons[current_weapon_index]; }
    }
	/// <summary>
	/// Scans the equipped slots in order, skips empty ones and returns the first weapon whose table
	/// key matches. Returns null when no equipped weapon has that key.
	/// </summary>
	public static INST.Weapon GetWeapon(string key)
	{
		for (int i = 0; i < weapons.Length; ++i)
		{
			if (weapons[i] != null && weapons[i].Info.key == key)
				return weapons[i];
		}
		return null;
	}
    /// <summary>
    /// Reads the weapon in the current slot directly, so current_weapon_index must point at a
    /// filled slot before EnergyCost or IsEnable_Shot is used.
    /// </summary>
    public static float EnergyCost
    {
        get { return CurrentWeapon.EnergyCost; }
    }
    public static bool IsEnable_Shot
    {
        // Shooting stays blocked for the whole recharge, even when energy would already cover the
        // cost.
        get { return !IsRecharging_Energy && energy >= EnergyCost; }
    }

    #endregion

    #region JUDGE

    /// <summary>
    /// The upper bound includes the drone offset, so gains can refill the reserved part. For
    /// example, max 100, offset 20, battery 110 and delta 30 end at 120.
    /// </summary>
    public static void DeltaBattery(float delta)
    {

        battery = Mathf.Clamp(battery + delta, 0, battery_max + battery_max_offset);
    }
    public static void DeltaEnergy(float delta)
    {
        energy = Mathf.Clamp(energy + delta, 0, energy_max);
    }
	/// <summary>
	/// Picks the highest body row whose required_level the account meets, scanning from the end so
	/// the first match wins; rows are assumed sorted by required_level. Returns true only when the
	/// body changed from the previous one, which also rebuilds the player.
	/// </summary>
	public static bool CheckBodyInfo()
	{
		// 우선 0레벨 리스트에 대한 정보로 지정
		if (body_info == null)
			body_info = TABLE.BODY.Inst[0];

		bool b_updated = false;
		int count = TABLE.BODY.Inst.Count;
		for (int i = count - 1; i >= 0; --i)
		{
			if (ACCOUNT.Total_Level >= TABLE.BODY.Inst[i].required_level)
			{
				if (body_info != TABLE.BODY.Inst[i])
				{
					body_info = TABLE.BODY.Inst[i];
					b_updated = true;
				}
				break;
			}
		}
		
		// Special abilities are rebuilt on every call. Defaults are restored first, then the keys
		// of every body row whose id is at most the current body's id are applied, so abilities of
		// earlier bodies are kept after an upgrade.
		ClearSpecialAbility();
		for (int i = 0; i < TABLE.BODY.Inst.Count; ++i)
		{
			var info = TABLE.BODY.Inst[i];
			if (info.id <= body_info.id)
			{
				CheckSpecialAbility(info.special_key_1);
				CheckSpecialAbility(info.special_key_2);
			}
		}
		
		if (b_updated)
			SCENE.CreatePlayer(true);

		return b_updated;
	}
	/// <summary>
	/// Slot counts are recomputed from the score on each call rather than incremented, so repeated
	/// calls give the same result: weapons get 1 to 3 slots, drones 0 to 3 and boosters 0 to 2. A
	/// level of -1 marks a locked feature and is raised to 0 once the score threshold is met;
	/// higher levels are left as they are.
	/// </summary>
	public static void CheckUnlocks()
	{
        // Overpower unlock check
        if (ACCOUNT.Score.Base >= DEF.EQUIP.OverPower_Requires && ACCOUNT.overpower_level.Value == -1)
            ACCOUNT.overpower_level.Base = 0;

        // Critical unlock check
        if (ACCOUNT.Score.Base >= DEF.EQUIP.Critical_Requires && ACCOUNT.critical_level.Value == -1)
            ACCOUNT.critical_level.Base = 0;

		// Weapon slot unlock step
		ACCOUNT.weapon_slots.Base = 1;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Weapon_Slot2_Requires)
			ACCOUNT.weapon_slots.Base += 1;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Weapon_Slot3_Requires)
			ACCOUNT.weapon_slots.Base += 1;

		// Drone slot unlock step
		ACCOUNT.drone_slots.Base = 0;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Drone_Slot1_Requires)
			ACCOUNT.drone_slots.Base += 1;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Drone_Slot2_Requires)
			ACCOUNT.drone_slots.Base += 1;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Drone_Slot3_Requires)
			ACCOUNT.drone_slots.Base += 1;

		// Booster slot unlock step
		ACCOUNT.booster_slots.Base = 0;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Booster_Slot1_Requires)
			ACCOUNT.booster_slots.Base += 1;
		if (ACCOUNT.Score.Base >= DEF.EQUIP.Booster_Slot2_Requires)
			ACCOUNT.booster_slots.Base += 1;

	}
    /// <summary>
    /// Completes at most one mission per call. The reward panel is bound before MissionId advances,
    /// so it shows the finished mission; then cells are granted and the lobby is refreshed.
    /// PLAY.mission_progress is cleared whether or not the mission completed.
    /// </summary>
    public static void CheckMissionComplete()
    {
        if (CurrentMission != null && ACCOUNT.Score.Value >= CurrentMission.require_score.Value)
        {
			SOUND.PlaySound("Sound/Effect/UI/on_equip_2", 0.75f);

            var panel = UI.SetVisiblePanel<Panel_MissionReward>(true);
			panel.BindInfo(CurrentMission, PLAY.mission_progress);

            ACCOUNT.Cell.Base += CurrentMission.reward_cells.Value;
            ACCOUNT.MissionId.Base += 1;

            UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
        }

        PLAY.mission_progress = null;
    }
	private static void ClearSpecialAbility()
	{
		damagescale_to_boss = 1f;
		visiblerange_enemy_hp = 30f;
		score_bonus = 1f;
		booster_cooltime_bonus = 0f;
	}
	/// <summary>
	/// Each known key sets its bonus to a fixed value instead of adding to it, so a key shared by
	/// several bodies counts once. Unknown or null keys change nothing.
	/// </summary>
	private static void CheckSpecialAbility(string key)
	{
		// Enemy HP Visible Range Scale
		if (key == "Analyzer")
			visiblerange_enemy_hp = 60f;

		// Boss Damage Scale
		if (key == "Find weak")
			damagescale_to_boss = 1.2f;

		// plus 10% score
		if (key == "More score")
			score_bonus = 1.1f;

		// booster cooltime bonus
		if (key == "Booster reload")
			booster_cooltime_bonus = 10f;
	}
    /// <summary>
    /// After the first call sets m_is_loaded, later calls return at once.
    /// </summary>
    public static void OnInit()
    {
        if (m_is_loaded)
            return;

        m_is_loaded = true;
    }
    /// <summary>
    /// Saves before any feedback, then plays one of two voice lines chosen at random with equal
    /// odds, a purchase sound and a white glow.
    /// </summary>
    public static void OnUpgrade()
    {
        SAVE.Save();

	    if (UnityEngine.Random.Range(0, 2) == 0)
		    SOUND.PlayVoice("voice_Ok", 2f);
	    else
		    SOUND.PlayVoice("voice_YouGotIt", 2f);
		
	    SOUND.PlaySound("Sound/Effect/UI/ui_buy", 0.75f);

	    UI.Effect_Glow(Color.white);
    }
    public static void OnAddOn()
    {
        SAVE.Save();

		SOUND.PlaySound("Sound/Effect/UI/ui_buy", 0.75f);
	    SOUND.PlayVoice("voice_ResearchComplete", 2f);
	    UI.Effect_Glow(Color.white);
    }
    #endregion

    #region UPDATE

    /// <summary>
    /// Baseline movement values. The combo and overpower methods move speed and speed_scroll_offset
    /// away from these values and later set them back to 20 and 10.
    /// </summary>
    public static void BindFixedInfo()
    {
        speed = 20f;
        speed_scroll_offset = 10f;
        speed_scale = 1f;

        side_accel = 50f;
        side_brake = 40f;
        side_speed_max = 4f;
    }

    /// <summary>
    /// Resets per-run state. The battery drone is looked up first because the battery starts full
    /// including its capacity: battery_value 100 with a drone value of 20 starts at 120. Only the
    /// first drone keyed Battery counts.
    /// </summary>
    public static void OnBeginPlay()
    {
	    BindFixedInfo();
	    battery_max_offset = 0f;
        for (int i = 0; i < drones.Length; ++i)
        {
            if (drones[i] != null && drones[i].Info.key == "Battery")
            {
                battery_max_offset = drones[i].GetValue();
                break;
            }
        }
        battery_max = battery_value;
        battery = battery_max + battery_max_offset;
        energy_max = energy_value;
        energy = energy_max;
        energy_regen_chargingmode = 15f;
        energy_regen_scale = 1f;
        energy_regen_powerup_bonus = 40f;
        energy_regen_bonus = 0f;
        direction_sensitivity = 0.12f;

        magnetic_offset = 0f;

        shield = 0f;
        IsActive_Shield = false;
		shield_radius = 0f;
		magnetic_booster = 0f;
        global_enemy_speed_scale = 1f;
	    
        InitCombo();
        InitOverPower();

        IsEnable_Move = true;
        IsRecharging_Energy = false;
    }

    /// <summary>
    /// Kills count only while the battery is above 0. Charge grows with enemy level and with how
    /// soon the kill follows the previous one: combo_scale is 2 for an instant follow-up, 1.8 after
    /// 0.6 seconds and 1 from 3 seconds on.
    /// </summary>
    public static void OnDestroyEnemy(INFO.EnemyInfo enemy_info)
    {
        if (battery > 0f)
        {
            OnAddCombo();

            // Real time is used, so a changed time scale does not stretch the gap between kills.
            float time = Time.realtimeSinceStartup;
            float delta = time - m_last_destroy_time;
            m_last_destroy_time = time;

            // multiply combo_scale
            float combo_scale = 2f - Mathf.Clamp01(delta / 3f);

            float powerup_scale = DEF.BALANCE.powerup_scale_by_destroy + enemy_info.level * DEF.BALANCE.powerup_scale_by_destroy_level;
            PowerUp(powerup_scale * combo_scale, false);
        }
    }

    /// <summary>
    /// Full hit feedback. OnHitDebuff gives the same sounds and crash UI, but without vibration or
    /// camera shake.
    /// </summary>
    public static void OnHit()
    {
        // NOTE : Voice sound + SE sound
		SOUND.PlayVoice("voice_Ouch", 2f);
		SOUND.PlaySound("Sound/Effect/Play/Crash/player_hit", 0.75f);

		UI.GetPanel<UIPanel_Game_Main>().OnCrash();

		if (CFG.INPUT.is_vibe)
			Handheld.Vibrate();
        
		CameraController.Instance.SetShake(1f);
    }
    public static void OnHitDebuff()
    {
        // NOTE : Voice sound + SE sound
		SOUND.PlayVoice("voice_Ouch", 2f);
		SOUND.PlaySound("Sound/Effect/Play/Crash/player_hit", 0.75f);

		UI.GetPanel<UIPanel_Game_Main>().OnCrash();
    }
    /// <summary>
    /// Letting an enemy through breaks the combo, which also drops speed back to 20, and adds
    /// delta_life to the run's mistake count.
    /// </summary>
    public static void OnReleaseEnemy(int delta_life)
    {
        SOUND.PlaySound("Sound/Effect/Play/sound_on_enemy_released", 0.75f);
        SOUND.PlayVoice("voice_OhNo", 2f);

        OnStopCombo();

		PLAY.Mistakes.Base += delta_life;
    }
    public static void OnRechargingBegin()
    {
        // While this flag is set, IsEnable_Shot is false until OnRechargingEnd clears it.
        IsRecharging_Energy = true;
        UI.GetPanel<UIPanel_Game_Main>().SetRechargingEnergy(true);
		SOUND.PlayVoice("voice_Reload", 2f);
    }
    public static void OnRechargingEnd()
    {
        IsRecharging_Energy = false;
        UI.GetPanel<UIPanel_Game_Main>().SetRechargingEnergy(false);
    }
   
    #endregion

    #region PLAY

    /// <summary>
    /// Rewards are granted only when the run was not cancelled, but PLAY.Reset runs in both cases,
    /// so anything needed from PLAY must be read before that reset.
    /// </summary>
    private static void CheckPlayReward()
	{
		if(!PLAY.is_cancel_play)
		{
			// Get Stage Rewards
			ACCOUNT.Score.Base += PLAY.Score.Value;
            
            MANAGER.SubmitScore();

			ACCOUNT.Cell.Base += PLAY.Cell.Value;
			ACCOUNT.BreakCount.Base += PLAY.Breaks.Value;
			ACCOUNT.CheckStageRecord(ACCOUNT.selected_level, PLAY.Cleared_StageId.Value, PLAY.clear_rank);

			// Unlocking needs a successful clear on the highest unlocked difficulty, of a stage at
			// or past the furthest unlocked one. At Infection, stage 30 and beyond ends
			// progression.
			bool locked_next = ACCOUNT.selected_level >= (int) CFG.Account_Level.Infection &&	ACCOUNT.StageId.Value >= 30;
			
			// 현재 클리어한 스테이지가 가장 마지막 스테이지일 경우
			if (!locked_next && PLAY.is_clear_success &&
				ACCOUNT.selected_level == ACCOUNT.Level.Value &&
				PLAY.Cleared_StageId.Value >= ACCOUNT.StageId.Value)
			{
				// Clearing the last stage opens the next difficulty at stage 0, capped at
				// Infection. The message keys use the level before it is raised, so level 1 reads
				// UNLOCK_LEVEL_1_TITLE. Any other stage unlocks the stage after the one just
				// cleared.
				if (STAGE.CurrentStageInfo.IsLastStage)
				{
					// 다음 레벨 단계해금
					string postfix = "UNLOCK_LEVEL_" + ACCOUNT.Level.Value;
					string title =  TEXT.Comment[postfix + "_TITLE"];
					string desc = TEXT.Comment[postfix + "_DESC"];
					UI.MessageBox_Comment(title, desc);
					ACCOUNT.Level.Base = Mathf.Min((int) CFG.Account_Level.Infection, ACCOUNT.Level.Base+1);
					ACCOUNT.StageId.Base = 0;
				}
				else
				{
					// 다음 스테이지 해금
					ACCOUNT.StageId.Base = PLAY.Cleared_StageId.Value + 1;
				}
			}
        
			// Analytics names are built from the selected difficulty, the cleared stage and the
			// rank; for example, difficulty 2 and stage 5 give Level2 and Stage5.
			string category = "Level" + ACCOUNT.selected_level;
			string action = "Stage" + PLAY.Cleared_StageId.Value;
			string label = "Rank" + PLAY.clear_rank;
			MANAGER.Analytics_Event(category, action, label);

			// Check Show Ads
			MANAGER.CheckShowAds(PLAY.Cell.Value);
		}
		
		PLAY.Reset();
	}

	/// <summary>
	/// Order matters. Run rewards add the score before the mission check reads it, the save follows
	/// both, and the body and unlock checks then use the new totals. CheckBodyInfo can still
	/// rebuild the player after the save.
	/// </summary>
	public static void CheckPlayResult()
    {
        CheckPlayReward();
        CheckMissionComplete();
        
        // Save
        SAVE.Save();

        CheckBodyInfo();
        CheckUnlocks();
        
		UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
    }
	#endregion

	#region COMBO

	// score bonus
	public static float GetScoreBonusScale()
	{
		// The bonus grows by 0.01 per combo kill up to 1, so this scale runs from 1 to 2; 30 kills
		// give about 1.3.
		return 1f + current_bonus_score;
	}

	// overpower bonus
	public static float GetPowerBonusScale()
	{
		return 1f + current_bonus_power;
	}

	private static void InitCombo()
	{
		total_combo = 0;
		current_combo = 0;

		current_bonus_score = 0f;
		current_bonus_power = 0f;
	}

	/// <summary>
	/// Speed rises by 0.05 per combo kill above 20 and reaches its cap of 30 at 200 kills; a combo
	/// of 40 gives 22. Both bonuses reach their cap after 100 kills.
	/// </summary>
	private static void OnAddCombo()
	{
		++total_combo;
		++current_combo;

		current_bonus_score = Mathf.Min(1f, current_bonus_score + 0.01f);
		current_bonus_power = Mathf.Min(1f, current_bonus_power + 0.01f);

		speed = 20f + Mathf.Min(10f, current_combo * 0.05f);
	}

	private static void OnStopCombo()
	{
		current_combo = 0;
		current_bonus_score = 0f;
		current_bonus_power = 0f;
		speed = 20f;
	}

	#endregion

	#region OVERPOWER

	private static void InitOverPower()
	{
		overpower_duration = DEF.BALANCE.overpower_duration;
		overpower_lefttime = 0f;
		overpower_charge_ratio = 0f;
		damage_scale = 1f;
		IsActive_OverPower = false;
	}

	/// <summary>
	/// Adds passive charge over time, only while overpower is inactive.
	/// </summary>
	public static void OnCheckOverPower(float deltaTime)
	{
		if(!IsActive_OverPower)
			PowerUp(deltaTime * DEF.BALANCE.powerup_scale_by_time, false);
	}

	/// <summary>
	/// Before overpower, delta is scaled by the power combo bonus and added to the charge. Crossing
	/// 1 calls OnOverPower_Ready before the clamp, while the ratio is still below 1, so the ready
	/// sound plays once. For example, charge 0.9, delta 0.08 and bonus 0.5 give 0.12 and reach 1.
	/// During overpower only items count, adding half of delta times the duration: delta 0.4 with
	/// duration 10 adds 2.
	/// </summary>
	public static void PowerUp(float delta, bool is_item)
	{
		if (!IsActive_OverPower)
		{
			float final_delta = delta * GetPowerBonusScale();
			if (overpower_charge_ratio + final_delta >= 1f)
			{
				OnOverPower_Ready();
			}
			overpower_charge_ratio = Mathf.Clamp01(overpower_charge_ratio + final_delta);
		}
		else
		{
			if (is_item)
			{
				overpower_lefttime += overpower_duration * delta * 0.5f;
			}
		}
	}

	/// <summary>
	/// Fills the charge and plays the ready sound only if the charge was not yet full, so repeated
	/// calls stay silent.
	/// </summary>
	public static void OnOverPower_Ready()
	{
		if (overpower_charge_ratio < 1f)
		{
            overpower_charge_ratio = 1f;

            SOUND.PlaySound("Sound/Effect/Play/sound_on_overpower_ready", 1f);
		}
	}

	/// <summary>
	/// Does nothing until the charge is full. On start it refills energy and raises the scroll
	/// offset from 10 to 40. OnOverPower_End resets damage scale, charge and scroll offset, but not
	/// energy.
	/// </summary>
	public static void OnOverPower_Begin()
    {
        if (overpower_charge_ratio >= 1f)
        {
            IsActive_OverPower = true;
            overpower_lefttime = overpower_duration;

            damage_scale = ACCOUNT.GetOverpowerDamageScale();
            energy = PLAYER.energy_max;

            speed_scroll_offset = 40f;

            SOUND.PlaySound("Sound/Effect/Play/sound_on_overpower", 1f);
        }
    }

	public static void OnOverPower_End()
	{
		IsActive_OverPower = false;
		overpower_charge_ratio = 0f;
		overpower_lefttime = 0f;
		damage_scale = 1f;
	    speed_scroll_offset = 10f;
	    SOUND.PlaySound("Sound/Effect/Play/sound_on_overpower_end", 1f);
	}

    #endregion

    /// <summary>
    /// Clears is_need_sample first, so a later OnCheckSample leaves the loaded account alone, then
    /// derives the body and the slots from that account.
    /// </summary>
    public static void OnLogin()
    {
        is_need_sample = false;
        CheckBodyInfo();
        CheckUnlocks();
    }

    private static bool m_is_loaded = false;
	/// <summary>
	/// Order matters. Sample account values come first because CheckBodyInfo and CheckUnlocks read
	/// its level and score. CheckUnlocks then recomputes the slot counts that SampleAccount set,
	/// before the selections read them.
	/// </summary>
	public static void OnCheckSample()
	{
		if (is_need_sample)
		{
            is_need_sample = false;

            BindFixedInfo();
            
            SampleAccount();
			CheckBodyInfo();
			CheckUnlocks();

            SampleSelectWeapons();
			SampleSelectDrones();
			SampleSelectBoosters();
		}
	}

	/// <summary>
	/// Fills the account with high test values. The stage comes from the enum name on a _Sample
	/// scene object when one exists, and from a fixed stage key otherwise. Every table weapon and
	/// drone is owned at level 10, and every booster with a count of 8.
	/// </summary>
	private static void SampleAccount()
	{
		ACCOUNT.AccountName = "Tester";

		ACCOUNT.Score.Base = 10000000;
		ACCOUNT.Cell.Base = 23845;

		ACCOUNT.Level.Base = (int) CFG.Account_Level.Infection;
		ACCOUNT.StageId.Base = 30;

		ACCOUNT.BreakCount.Base = 0;

		ACCOUNT.MissionId.Base = 21;
		ACCOUNT.selected_level = (int) CFG.Account_Level.Infection;

        if (GameObject.Find("_Sample"))
            ACCOUNT.selected_stage = GameObject.Find("_Sample").GetComponent<SAMPLE_PROPERTY>().stage_name.ToString();
        else
            ACCOUNT.selected_stage = "Stage_Bowel_1";

		ACCOUNT.Record_Stages[0] = new Dictionary<int, int>();
		ACCOUNT.Record_Stages[1] = new Dictionary<int, int>();
		ACCOUNT.Record_Stages[2] = new Dictionary<int, int>();

		ACCOUNT.power_level.Base = 10;
		ACCOUNT.armor_level.Base = 10;
		ACCOUNT.battery_level.Base = 10;
		ACCOUNT.energy_level.Base = 10;
        ACCOUNT.critical_level.Base = 10;
        ACCOUNT.overpower_level.Base = 10;

		ACCOUNT.weapon_slots.Base = DEF.EQUIP.MaxSlot_Weapon;
		ACCOUNT.drone_slots.Base = DEF.EQUIP.MaxSlot_Drone;
		ACCOUNT.booster_slots.Base = DEF.EQUIP.MaxSlot_Booster;
        
		// 무기 샘플 정보
		ACCOUNT.weapons.Clear();
		for (int i = 0; i < TABLE.WEAPON.Inst.Count; ++i)
		{
			INST.Weapon info = new INST.Weapon();
			info.Info = TABLE.WEAPON.Inst.GetByIndex(i);
			info.level = 10;
			info.addons[0] = 1;
			info.addons[1] = 1;
			ACCOUNT.weapons.Add(info.Info.key, info);
		}

		// 드론 샘플 정보
		ACCOUNT.drones.Clear();
		for (int i = 0; i < TABLE.DRONE.Inst.Count; ++i)
		{
			INST.Drone info = new INST.Drone();
			info.Info = TABLE.DRONE.Inst.GetByIndex(i);
			info.level = 10;
			ACCOUNT.drones.Add(info.Info.key, info);
		}

        // 부스터 샘플 정보
		ACCOUNT.boosters.Clear();
        for(int i = 0; i < TABLE.BOOSTER.Inst.Count; ++i)
		{
			INST.Booster info = new INST.Booster();
			info.Info = TABLE.BOOSTER.Inst.GetByIndex(i);
			info.count = 8;
			ACCOUNT.boosters.Add(info.Info.key, info);
		}
	}
    /// <summary>
    /// Picks without repeats, since each chosen entry is removed from the pool. With 3 slots and 5
    /// eligible weapons, 3 distinct weapons fill slots 0 to 2. Only weapons with a level above 0
    /// qualify.
    /// </summary>
    private static void SampleSelectWeapons()
	{
		// 무기 종류 슬롯개수만큼 순회하면서 무작위 선택
		weapons.Initialize();
		List<INST.Weapon> unselect = new List<INST.Weapon>();
		foreach (KeyValuePair<string, INST.Weapon> pair in ACCOUNT.weapons)
		{
			INST.Weapon info = pair.Value;
			if (info.level > 0)
				unselect.Add(info);
		}

        // select random weapons
        int count = Mathf.Min(ACCOUNT.weapon_slots.Value, unselect.Count);
        for (int i = 0; i < count; ++i)
		{
			int pick = UnityEngine.Random.Range(0, unselect.Count);
			weapons[i] = unselect[pick];
			unselect.RemoveAt(pick);
		}
	}
	/// <summary>
	/// Same selection as for weapons, limited to drones with a level above 0.
	/// </summary>
	private static void SampleSelectDrones()
	{
		drones.Initialize();
		List<INST.Drone> unselect = new List<INST.Drone>();
		foreach (KeyValuePair<string, INST.Drone> pair in ACCOUNT.drones)
		{
			INST.Drone info = pair.Value;
			if (info.level > 0)
				unselect.Add(info);
		}
        int count = Mathf.Min(ACCOUNT.drone_slots.Value, unselect.Count);
        for (int i = 0; i < count; ++i)
		{
			int pick = UnityEngine.Random.Range(0, unselect.Count);
			drones[i] = unselect[pick];
			unselect.RemoveAt(pick);
		}
	}
    /// <summary>
    /// Same selection again, but every owned booster qualifies whatever its count.
    /// </summary>
    private static void SampleSelectBoosters()
	{
		boosters.Initialize();
		List<INST.Booster> unselect = new List<INST.Booster>();
		foreach (KeyValuePair<string, INST.Booster> pair in ACCOUNT.boosters)
		{
			INST.Booster info = pair.Value;
			unselect.Add(info);
		}
        int count = Mathf.Min(ACCOUNT.booster_slots.Value, unselect.Count);
        for (int i = 0; i < count; ++i)
		{
			int pick = UnityEngine.Random.Range(0, unselect.Count);
			boosters[i] = unselect[pick];
			unselect.RemoveAt(pick);
		}
	}
}
