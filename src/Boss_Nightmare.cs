/*
 * Runs a boss that cycles through tiered attack patterns, all driven by per-frame timers inside
 * OnProcessPlay. ChangeNextPattern walks m_step through tier 1, tier 2 and tier 3 attacks and then
 * a patrol, picking a random pattern inside each tier. ChangePattern resets shared timers and
 * calls the matching On…Begin handler, and the matching Process_… method then advances it until it
 * calls ChangeNextPattern again. The laser helpers hold the two beam objects and the looping
 * sound, which are shared by the blink-flash and laser-shot patterns. The orbiting bullets built
 * in OnBindBoss are ticked every frame and fired one by one by the debuff-shot pattern.
 */
using UnityEngine;
using System;

public class Boss_Nightmare : IBoss {

    //=========================================
    // 패턴상태
    enum Pattern
    {
        /// <summary>
        /// The numeric values matter: ChangeNextPattern casts random integers from the ranges
        /// 10–12, 20–23 and 30–32 straight into this enum, so a new or renumbered pattern needs a
        /// matching change to those ranges.
        /// </summary>
        REST = 0,
        PATROL = 1,

        SHOT_DEBUFF_1 = 10,
        BLINK_FLASH_1 = 11,
        SUMMON_1 = 12,

        SHOT_DEBUFF_2 = 20,
        SHOT_LASER_2 = 21,
        BLINK_FLASH_2 = 22,
        SUMMON_2 = 23,

        SHOT_DEBUFF_3 = 30,
        SHOT_LASER_3 = 31,
        BLINK_FLASH_3 = 32,
    }
    /// <summary>
    /// Defaults to REST, so play begins in Process_Rest until the first ChangeNextPattern call.
    /// </summary>
    Pattern m_current_pattern;

    float m_elapsed_pattern_time;
    /// <summary>
    /// Tier cursor for ChangeNextPattern: 0 selects a patrol, 1–3 select an attack tier. Starting
    /// at 1 makes the first pick after the opening rest a tier 1 attack.
    /// </summary>
    int m_step = 1;

    float m_duration_rest = 2f;
    float m_duration_patrol = 4f;       // 시간차 공격을 위한 이동시간

    //=========================================
    // Eye For Laser
    Transform[] m_dummy_eyes = new Transform[2];

    //=========================================
    // 방벽생성

    string[] m_bullet_path = {
        "Bullet_Nightmare_Burning",
        "Bullet_Nightmare_Energy",
        "Bullet_Nightmare_Shock",
        "Bullet_Nightmare_Slow",
        "Bullet_Nightmare_Energy",
        "Bullet_Nightmare_Shock",
    };
    /// <summary>
    /// Holds 3 + m_level bullets, each built from the path at the same index in m_bullet_path;
    /// their count is also the modulus that PlayShotDebuff uses to cycle through them.
    /// </summary>
    Bullet_Nightmare[] m_bullets;

    //------------------------------------
    // Enemy 생성

    float m_elapsed_enemy_create_time = 0f;
    float m_enemy_create_tick = 5f;
    float m_enemy_create_tick_min = 2f;

    string m_emit_enemy_key = "Enemy_24";

	//=========================================
    // 강제 디버프

    float m_forcedebuff_ready_time = 1.5f;
    float m_forcedebuff_elapsed_time;
    bool m_is_shot_forcedebuff;
    float m_forcedebuff_duration = 5f;

    //=========================================
    // Blink + Flash

    enum BLINK_STEP
    {
        BLINK = 0,
        FLASH_READY,
        FLASH_PLAYING,
        RETURN,
    }

    /// <summary>
    /// Sub-state of the blink-flash patterns, advanced by Process_Blink in the order BLINK,
    /// FLASH_READY, FLASH_PLAYING, RETURN.
    /// </summary>
    BLINK_STEP m_blink_step;

    float m_elapsed_blink_time;
    float m_duration_blink = 1.5f;
    float m_elapsed_flash_time;
    float m_duration_flash = 3f;        // 빔쏘기 유지시간

    /// <summary>
    /// The boss returns to z 50 after a flash and appears at z 14, close to the origin, while the
    /// flash is playing.
    /// </summary>
    float m_blink_base_z = 50f;
    float m_blink_play_z = 14f;

    //=========================================
    // 연속공격

    int m_shotdebuff_index;
    int m_shotdebuff_count = 3;
    float m_elapsed_shotdebuff_time;
    float m_shotdebuff_tick = 0.5f;
    float m_shotdebuff_end_delay = 1.5f;   // 마지막 디버프 후딜 시간

    //=========================================
    // 레이저 미사일

    string m_path_lasershot = "Eff_Ghost_Laser_Shot";
    float m_elapsed_lasershot_time;
    float m_duration_shotlaser = 1f;
    bool m_is_shot_laser;
    float m_lasershot_radius = 0.3f;
    float m_lasershot_length = 100f;
    /// <summary>
    /// Seconds for a beam to grow from zero to full radius and length; the same ratio also blends
    /// its direction from the eye's facing toward the aim.
    /// </summary>
    float m_laser_fadein_time = 1.5f;

    float m_elapsed_lasershot_damage;
    float m_lasershot_damage_tick = 0.1f;

    /// <summary>
    /// One beam per eye; index i of this array pairs with m_dummy_eyes[i] in PlayLaser and
    /// ProcessLaser.
    /// </summary>
    Eff_Ghost_Laser[] m_lasershot = new Eff_Ghost_Laser[2];

    enum LaserType
    {
        AIM = 0,
        DRAG,
    }
    LaserType m_laser_type;

    /// <summary>
    /// DRAG beams swing their aim points between px − 3 and px + 3 in mirror image.
    /// </summary>
    float m_laser_x_from = -3f;
    float m_laser_x_to = 3f;

    AudioSource m_sound_laser;

    /// <summary>
    /// Smoothed aim point used by AIM beams; PlayLaser seeds it with the player position and
    /// ProcessLaser eases it toward the player each frame.
    /// </summary>
    Vector3 m_current_target_pos = Vector3.zero;


    //=========================================
    // 소환

    string m_spawn_enemy_key = "Enemy_22";
    string m_spawn_enemy_ability = "CLOAK";
    int m_spawn_enemy_count = 5;


    float m_elapsed_summon_time;
    float m_summon_ready_time = 1.5f;
    float m_summon_radius = 4f;
    /// <summary>
    /// Summoned enemies appear at a random depth between these two z values.
    /// </summary>
    float m_summon_z_min = 50f;
    float m_summon_z_max = 80f;

    bool m_is_summoned;

	//=========================================

    protected override void OnBindBoss()
    {
        m_is_boss = true;

        // Patrol orbits around this point, and it is also where the boss faces from between
        // patterns.
        m_position_ref = new Vector3(0f, 0f, 50f);

        //--------------------------------
        // Eye For Laser 

        m_dummy_eyes[0]     = UTIL.BONE.SearchHierarchyForBone(m_model, "eff_eye_L");
        m_dummy_eyes[1]     = UTIL.BONE.SearchHierarchyForBone(m_model, "eff_eye_R");

        //--------------------------------
        // Cylinder
        int count           = 3 + m_level;
        float bullet_dmg    = this.Damage;
        float bullet_duration = 1f;

        m_bullets           = new Bullet_Nightmare[count];
        for ( int i = 0; i < count; i++)
        {
            GameObject cur_pillar       = SCENE.CreateEnemyBullet(m_bullet_path[i], transform.position);
            m_bullets[i]                = cur_pillar.GetComponent<Bullet_Nightmare>();
            m_bullets[i].Bind( "Nightmare_Bullet_" + i);
            // Each bullet gets the boss transform, its own index and the total count.
            m_bullets[i].BindNightmareInfo( transform, i, count);
            m_bullets[i].BindInfo(bullet_dmg, true);
            m_bullets[i].BindDebuff(bullet_duration, 1f);
        }

        m_duration_start    = 2f;
        PlayAnim( anim_born);
    }

    protected override void OnBossDead()
    {
        // Bullets are separate scene objects, so they are destroyed here along with any active
        // beams and the laser sound.
        for ( int i = 0; i < m_bullets.Length; i++ )
        {
            GameObject.Destroy(m_bullets[i].gameObject);
            m_bullets[i] = null;
        }

        ClearLaser();
    }

    void ChangeNextPattern()
    {
        Pattern next_pattern = Pattern.REST;
        // Tier order after the opening rest: tier 1, tier 2, tier 3, patrol, then back to tier 1.
        // REST is never chosen here.
        if ( m_step == 0 )
        {
            next_pattern    = Pattern.PATROL;
            // Each patrol lasts a random 2 to 4 seconds, so the gap before the next tier 1 attack
            // varies.
            m_duration_patrol = UnityEngine.Random.Range(2f, 4f);
            m_step++;
        }
        else if ( m_step == 1)
        {
            // The integer Random.Range excludes its maximum, so this yields 10, 11 or 12, i.e. one
            // of the three tier 1 patterns.
            next_pattern    = (Pattern)UnityEngine.Random.Range(10, 13);
            m_step++;
        }
        else if ( m_step == 2)
        {
            next_pattern    = (Pattern)UnityEngine.Random.Range(20, 24 );
            m_step++;
        }
        else // m_step == 3
        {
            // Range 30..32 picks a tier 3 pattern, and resetting m_step to 0 makes the next choice
            // a patrol.
            next_pattern    = (Pattern)UnityEngine.Random.Range(30, 33);
            m_step          = 0;
        }

        ChangePattern( next_pattern );
    }

    //=========================================

    void ChangePattern( Pattern pattern )
    {
        m_current_pattern           = pattern;
        // Every Process_ method measures its phases from this reset or from its own timers, so a
        // pattern never inherits time left over from the previous one.
        m_elapsed_pattern_time      = 0f;
        m_shotdebuff_index          = 0;

        Debug.Log("=========== m_current_pattern : " + m_current_pattern);

        // Only the begin handler runs here; the per-frame work is dispatched from OnProcessPlay by
        // the same pattern value.
        if (m_current_pattern == Pattern.REST || m_current_pattern == Pattern.PATROL)
        {
            PlayAnim( anim_idle );
        }
        else if ( m_current_pattern == Pattern.BLINK_FLASH_1 || m_current_pattern == Pattern.BLINK_FLASH_2 || m_current_pattern == Pattern.BLINK_FLASH_3 )
        {
            OnBlinkBegin();
        }
        else if (m_current_pattern == Pattern.SHOT_DEBUFF_1 || m_current_pattern == Pattern.SHOT_DEBUFF_2 || m_current_pattern == Pattern.SHOT_DEBUFF_3 )
        {
            OnShotDebuff();
        }
        else if ( m_current_pattern == Pattern.SHOT_LASER_2 || m_current_pattern == Pattern.SHOT_LASER_3 )
        {
            OnShotLaser();
        }
        else if ( m_current_pattern == Pattern.SUMMON_1 || m_current_pattern == Pattern.SUMMON_2 )
        {
            OnSummonBegin();
        }
    }

    protected override void OnProcessPlay(float deltaTime)
    {
        m_elapsed_pattern_time += deltaTime;

        switch (m_current_pattern)
        {
            case Pattern.REST:
                Process_Rest(deltaTime);
                break;

            case Pattern.PATROL:           
                Process_Patrol(deltaTime);
                break;

            case Pattern.SUMMON_1:
            case Pattern.SUMMON_2:
                Process_Summon(deltaTime);
                break;

            case Pattern.SHOT_LASER_2:
            case Pattern.SHOT_LASER_3:
                Process_ShotLaser(deltaTime);
                break;

            case Pattern.SHOT_DEBUFF_1:
            case Pattern.SHOT_DEBUFF_2:
            case Pattern.SHOT_DEBUFF_3:
                Process_ShotDebuff(deltaTime);
                break;

            case Pattern.BLINK_FLASH_1:
            case Pattern.BLINK_FLASH_2:
            case Pattern.BLINK_FLASH_3:
                Process_Blink(deltaTime);
                break;
        }

        // Bullets advance every frame whatever the pattern; during a flash, CheckFlashDamage ticks
        // them a second time.
        for ( int i = 0; i < m_bullets.Length; i++ )
            m_bullets[i].Process(deltaTime);
    }

    void ProcessEmitEnemy(float deltaTime)
    {
        m_elapsed_enemy_create_time += deltaTime;

        if (m_elapsed_enemy_create_time >= m_enemy_create_tick)
        {
            m_elapsed_enemy_create_time = 0f;
            m_enemy_create_tick = Mathf.Max( m_enemy_create_tick_min, m_enemy_create_tick - 0.1f);

            Vector3 p = transform.position;
            p.x = UnityEngine.Random.Range( -DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius );
            p.y = 0;
            p.z = 100f;

            SCENE.CreateEnemy(m_emit_enemy_key, p);
        }
    }

    void Process_Rest(float deltaTime)
    {
        // Only reached at the start of play, since ChangeNextPattern never returns to REST.
        if (m_elapsed_pattern_time >= m_duration_rest)
        {
            ChangeNextPattern();
        }
    }

    void Process_Patrol(float deltaTime)
    {
        float spread_x      = 4.5f;
        float spread_y      = 1.5f;
        float spread_z      = 15f;

        Vector3 p           = m_position_ref;
        // r advances π per second, so one full loop takes 2 seconds. E.g. at 0.5 s the boss is at
        // (4.5, 0, 50); at 0 s it is at (0, 0, 65). The y term uses 2r and so traces a
        // figure-eight.
        float  r           = m_elapsed_pattern_time * Mathf.PI;

        p.x                += Mathf.Sin(r) * spread_x;
        p.y                += Mathf.Sin(r * 2f ) * spread_y;
        p.z                += Mathf.Cos(r) * spread_z;

        Vector3 dir         = p - transform.position;

        transform.position  = p;

        // Facing follows the frame's movement direction, and the check skips a zero vector that
        // cannot be normalized.
        if (dir.magnitude != 0f)
        {
            dir.Normalize();
            transform.forward = dir;
        } 


        if (m_elapsed_pattern_time >= m_duration_patrol)
        {
            // Faces back toward the origin again before the next attack starts.
            transform.forward = Vector3.back;
            ChangeNextPattern();
        }
    }

    //---------------------------------------------------------
    // FORCE DEBUFF
    void OnForceDebuffBegin()
    {
        m_forcedebuff_elapsed_time = 0f;
        m_is_shot_forcedebuff = false;

        PlayAnim(anim_atk_2_cast);
        m_forcedebuff_duration = 5.0f;
    }

    void Process_ForceDebuff(float deltaTime)
    {
        m_forcedebuff_elapsed_time += deltaTime;
        if ( m_forcedebuff_elapsed_time >= m_forcedebuff_ready_time && m_is_shot_forcedebuff == false )
        {
            m_forcedebuff_elapsed_time = 0f;
            m_is_shot_forcedebuff = true;

            PlayForceDebuff();
        }

        if (m_is_shot_forcedebuff)
        {
            if (m_animation.IsPlaying(anim_atk_2_shot) == false)
            {
                ChangeNextPattern();
            }
        }
    }

    void PlayForceDebuff()
    {
        PlayAnim(anim_atk_2_shot);

        int attack_index = UnityEngine.Random.Range(0, 2);
        string key = "DarkScreeen";

        if (attack_index == 0)
        {
            key = "ReverseControl";
        }

        Debug.Log("===== FOrce Debuff : " + key + " - " + m_forcedebuff_duration);

        SCENE.player.AddBuff(key, m_forcedebuff_duration, 0f);
    }

    void SetVisible(bool is_visible)
    {
        // Hiding deactivates the boss object, turns off its gauge and deactivates every bullet.
        gameObject.SetActive(is_visible);
        m_is_visible_gauge = is_visible;

        for (int i = 0; i < m_bullets.Length; i++)
        {
            m_bullets[i].gameObject.SetActive( is_visible );
        }
    }

    //---------------------------------------------------------
    // Blink  & Flash

    void OnBlinkBegin()
    {
        m_elapsed_blink_time = 0f;
        m_blink_step = BLINK_STEP.BLINK;

        // Process_Blink leaves the BLINK step once this cast animation has stopped playing.
        PlayAnim(anim_atk_1_cast);
    }

    void OnBlinkEnd()
    {
        m_elapsed_blink_time = 0f;
        EFF.PlayEffect("Particle/Enemy/Eff_Ghost_Blink_start", transform.position, 2f);
        SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/blink_in", 0.75f);

        // The boss vanishes here and stays hidden for m_duration_blink seconds during FLASH_READY.
        SetVisible( false );

        m_blink_step = BLINK_STEP.FLASH_READY;
    }

    void OnFlashPlay()
    {
        m_blink_step = BLINK_STEP.FLASH_PLAYING;
        m_elapsed_flash_time = 0f;

        Vector3 pos = transform.position;
        // The integer overload excludes 3, so the boss reappears at an x from −3 to 2, at the near
        // z.
        pos.x = UnityEngine.Random.Range(-3, 3);
        pos.z = m_blink_play_z;
        transform.position = pos;

        SetVisible(true);

        EFF.PlayEffect("Particle/Enemy/Eff_Ghost_Blink", transform.position, 2f);
        SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/blink_out", 0.75f);

        // Flash always uses the sweeping DRAG beams and sets the shared laser state that
        // ProcessLaser reads.
        PlayLaser(LaserType.DRAG);
    }

    void OnBlinkReturnBegin()
    {
        m_elapsed_blink_time = 0f;
        m_blink_step = BLINK_STEP.RETURN;

        EFF.PlayEffect("Particle/Enemy/Eff_Ghost_Blink_start", transform.position, 2f);
        SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/blink_in", 0.75f);

        // The boss hides again and is moved back to the center at z 50 while it is hidden, so it
        // reappears at its base position.
        SetVisible(false);

        Vector3 pos = transform.position;
        pos.x = 0;
        pos.z = m_blink_base_z;
        transform.position = pos;

        PlayAnim( anim_idle );
    }

    void OnBlinkReturnEnd()
    {
        m_elapsed_blink_time = 0f;

        SetVisible(true);

        EFF.PlayEffect("Particle/Enemy/Eff_Ghost_Blink", transform.position, 2f);
        SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/blink_out", 0.75f);

        PlayAnim(anim_idle);

        // OnBlinkReturnEnd ends the pattern by showing the boss again and picking the next one.
        ChangeNextPattern();
    }

    void Process_Blink(float deltaTime)
    {
        // This timer is reset on entering FLASH_READY and RETURN, so each of those steps waits
        // m_duration_blink from its own start.
        m_elapsed_blink_time += deltaTime;

        if ( m_blink_step == BLINK_STEP.BLINK )
        {
            bool is_anim = m_animation.IsPlaying(anim_atk_1_cast);
            if (is_anim == false)
            {
                OnBlinkEnd();
            }
        }
        else if (m_blink_step == BLINK_STEP.FLASH_READY)
        {
            if (m_elapsed_blink_time >= m_duration_blink)
            {
                OnFlashPlay();
            }
        }
        else if (m_blink_step == BLINK_STEP.FLASH_PLAYING)
        {
            // Flash has its own timer: the beams run for m_duration_flash seconds and are then
            // cleared before the boss returns.
            m_elapsed_flash_time += deltaTime;
            CheckFlashDamage(deltaTime);

            if (m_elapsed_flash_time >= m_duration_flash)
            {
                ClearLaser();
                OnBlinkReturnBegin();
            }
        }
        else if ( m_blink_step == BLINK_STEP.RETURN )
        {
            if (m_elapsed_blink_time >= m_duration_blink)
            {
                OnBlinkReturnEnd();
            }
        }
    }

    void CheckFlashDamage( float deltaTime )
    {
        // Together with the regular tick in OnProcessPlay, bullets advance by three times
        // deltaTime per frame during a flash, e.g. 0.016 s becomes 0.048 s.
        float cylinder_deltaTime = deltaTime * 2f;
        for ( int i = 0; i < m_bullets.Length; i++ )
        {
            m_bullets[i].Process(cylinder_deltaTime);
        }

        ProcessLaser(deltaTime);
    }

    //---------------------------------------------------------
    // Shot Debuff

    void OnShotDebuff()
    {
        m_shotdebuff_index = 0;
        m_shotdebuff_count = 3;
        m_elapsed_shotdebuff_time = 0f;
        // Higher level shortens the gap between shots: level 0 gives 0.7 s, level 1 0.5 s, level 2
        // 0.3 s.
        m_shotdebuff_tick = 0.7f - m_level * 0.2f;

        if (m_current_pattern == Pattern.SHOT_DEBUFF_1)         m_shotdebuff_count = 3;
        else if(m_current_pattern == Pattern.SHOT_DEBUFF_2)     m_shotdebuff_count = 4;
        else if(m_current_pattern == Pattern.SHOT_DEBUFF_3)     m_shotdebuff_count = 5;

        // Shot count is the tier base plus level, e.g. SHOT_DEBUFF_2 at level 1 fires 5 shots.
        m_shotdebuff_count += m_level;

        PlayAnim(anim_atk_2_cast);
    }

    void PlayShotDebuff()
    {
        // Shots cycle through the bullets; with 4 bullets and 5 shots the order is 0, 1, 2, 3, 0.
        int bullet_index = m_shotdebuff_index % m_bullets.Length;

        m_bullets[bullet_index].Play();

        SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/shot_2", 0.75f);
    }

    void Process_ShotDebuff(float deltaTime)
    {
        m_elapsed_shotdebuff_time += deltaTime;
        // The first shot fires one tick after the pattern begins, not immediately.
        if (m_elapsed_shotdebuff_time >= m_shotdebuff_tick)
        {
            if (m_shotdebuff_index < m_shotdebuff_count)
            {
                m_elapsed_shotdebuff_time = 0f;
                PlayShotDebuff();
                m_shotdebuff_index++;
            }
            else
            {
                // After the last shot the timer keeps running from 0, so the pattern ends
                // m_shotdebuff_end_delay seconds after the final shot.
                if ( m_elapsed_shotdebuff_time >= m_shotdebuff_end_delay)
                {
                    ChangeNextPattern();
                }
            }
        }
    }

    //---------------------------------------------------------
    // Shot Laser

    void OnShotLaser()
    {
        m_elapsed_lasershot_time = 0f;
        m_is_shot_laser = false;

        // Tier 3 lasers last 3 seconds and tier 2 lasers last 2 seconds, counted from when the
        // beams appear.
        m_duration_shotlaser = 2f;
        if ( m_current_pattern == Pattern.SHOT_LASER_3 )
        {
            m_duration_shotlaser = 3f;
        }

        PlayAnim(anim_atk_1_cast);
    }

    void Process_ShotLaser(float deltaTime)
    {
        if (m_is_shot_laser == false)
        {
            m_elapsed_lasershot_time += deltaTime;

            // Beams start once the cast animation has stopped. PlayLaser sets m_is_shot_laser, so
            // this branch runs only once per pattern.
            if (m_animation.IsPlaying(anim_atk_1_cast) == false ) 
            {
                LaserType laser_type = LaserType.DRAG;
                if ( m_current_pattern == Pattern.SHOT_LASER_3 )
                {
                    laser_type = LaserType.AIM;
                }

                // Tier 2 sweeps with DRAG, and tier 3 tracks the player with AIM.
                PlayLaser(laser_type);
            }
        }
        else
        {
            ProcessLaser(deltaTime);

            //-----------------------------
            // 후딜레이
            if (m_elapsed_lasershot_time >= m_duration_shotlaser)
            {
                // The elapsed time checked here was reset by PlayLaser and is advanced inside
                // ProcessLaser.
                ClearLaser();
                ChangeNextPattern();
            }
        }
    }

    void ClearLaser()
    {
        // Restores the rest facing, which AIM mode may have turned toward the player.
        transform.forward = Vector3.back;

        for (int i = 0; i < m_lasershot.Length; i++)
        {
            if (m_lasershot[i] != null)
            {
                GameObject.Destroy(m_lasershot[i].gameObject);
                m_lasershot[i] = null;
            }
        }

        if ( m_sound_laser != null)
        {
            m_sound_laser.Stop();
            m_sound_laser = null;
        }
    }

    void PlayLaser(LaserType laser_type)
    {
        m_laser_type = laser_type;
        m_elapsed_lasershot_time = 0f;

        // Clearing first makes sure a new call never leaves earlier beams or the earlier looping
        // sound behind.
        ClearLaser();

        m_is_shot_laser = true;

        PlayAnim(anim_atk_1_shot);

        //-----------------------------------
        string path = "Particle/Enemy/" + m_path_lasershot;
        // Both beams start at their eyes with zero radius and length; ProcessLaser grows them from
        // the next frame.
        m_lasershot[0] = OBJ.CreateObject(path, null).GetComponent<Eff_Ghost_Laser>();
        m_lasershot[1] = OBJ.CreateObject(path, null).GetComponent<Eff_Ghost_Laser>();

        m_lasershot[0].SetInfo(m_dummy_eyes[0].position, m_dummy_eyes[0].forward, 0, 0);
        m_lasershot[1].SetInfo(m_dummy_eyes[1].position, m_dummy_eyes[1].forward, 0, 0);

        // AIM turns the whole boss toward the player once, at the start; after that only the eased
        // target moves.
        if ( m_laser_type == LaserType.AIM )
        {
            Vector3 dir = SCENE.player.transform.position - transform.position;
            dir.Normalize();
            transform.forward = dir;

            m_current_target_pos = SCENE.player.transform.position;
        }
        else if (m_laser_type == LaserType.DRAG)
        {

        }

        m_sound_laser = SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/link_1_loop", 0.75f, true);
    }

    void ProcessLaser(float deltaTime)
    {
        m_elapsed_lasershot_time += deltaTime;

        //--------------------------------
        // 레이저의 적당한 값 계산
        float fade = Mathf.Clamp01(m_elapsed_lasershot_time / m_laser_fadein_time );
        // Radius and length scale with fade, e.g. at 0.75 s fade is 0.5, giving radius 0.15 and
        // length 50.
        float cur_radius = fade * m_lasershot_radius;
        float cur_length = fade * m_lasershot_length;

        //--------------------------------
        // 날아가야 할 방향 계산
        m_current_target_pos = Vector3.Lerp( m_current_target_pos, SCENE.player.transform.position, deltaTime);
        
        Vector3 vec = transform.forward;

        // sin 값의 범위는 [-1, 1]
        float sin_value = Mathf.Sin(m_elapsed_lasershot_time * Mathf.PI * 0.5f) * 0.5f + 0.5f;
        // sin_value has a 4 s period, so dx goes 0 → 3 at 1 s → 0 at 2 s → −3 at 3 s, starting
        // from the center.
        float dx = Mathf.Lerp(m_laser_x_from, m_laser_x_to, sin_value);
        float px = transform.position.x;
        for (int i = 0; i < m_dummy_eyes.Length; i++)
        {
            Transform eye = m_dummy_eyes[i];
            if (m_laser_type == LaserType.DRAG)
            {
                Vector3 p = eye.position;
                // Even eyes aim at px + dx and odd eyes at px − dx on the line y = 0, z = 0, so
                // the two beams sweep in mirror image.
                p.x = px + dx * (i % 2 == 0 ? 1 : -1);
                p.y = 0;
                p.z = 0;

                vec = p - eye.position;
                vec.Normalize();
            }
            else
            {
                vec = m_current_target_pos - eye.position;
                vec.Normalize();
            }


            // Blending by fade makes each beam start along the eye's own facing and reach the
            // computed aim only when fully faded in.
            Vector3 new_dir = Vector3.Lerp(eye.forward, vec, fade );

            if (eye != null)
            {
                m_lasershot[i].SetInfo(eye.position, new_dir, cur_radius, cur_length);
            }
        }

        //--------------------------------
        // 데미지를 준다.
        m_elapsed_lasershot_damage += deltaTime;
        if (m_elapsed_lasershot_damage >= m_lasershot_damage_tick)
        {
            m_elapsed_lasershot_damage = 0f;

            // Each beam deals a tenth of boss Damage every 0.1 s, so a player inside both beams is
            // hit twice per tick.
            float cur_dmg = this.Damage * 0.1f;
            for (int i = 0; i < m_lasershot.Length; i++)
            {
                Vector3 pos_from = m_lasershot[i].transform.position;
                Vector3 pos_to = pos_from + m_lasershot[i].transform.forward * cur_length;

                // The hit volume follows each beam's current transform and grown length, so the
                // beam is harmless at the very start and reaches full reach after the fade-in.
                SCENE.CheckPlayerCrash_Cylinder(cur_dmg, pos_from, pos_to, cur_radius, 1f);
            }
        }
    }

    //---------------------------------------------------------
    // Summon

    void OnSummonBegin()
    {
        m_elapsed_summon_time = 0f;
        m_is_summoned = false;

        PlayAnim(anim_atk_2_cast);
        EFF.PlayEffect("Particle/Boss/Boss_Summon", transform.position, Quaternion.identity, 4f);

        SOUND.PlaySound("Sound/Effect/Play/EnemyAbility/whoosh_2", 0.75f);
    }

    void Process_Summon(float deltaTime)
    {
        m_elapsed_summon_time += deltaTime;
        if (m_is_summoned == false)
        {
            if (m_elapsed_summon_time >= m_summon_ready_time)
            {
                m_is_summoned = true;
                m_elapsed_summon_time = 0f;

                // SUMMON_2 spawns three enemies; the other summon pattern spawns two.
                m_spawn_enemy_count = 2;
                if (m_current_pattern == Pattern.SUMMON_2 )
                {
                    m_spawn_enemy_count = 3;
                }

                // Level 1 and 2 switch the enemy type and ability; any other level keeps the
                // values already held in the fields.
                if ( m_level == 1 )
                {
                    m_spawn_enemy_key = "Enemy_23";
                    m_spawn_enemy_ability = "BLINK";
                }
                else if (m_level == 2)
                {
                    m_spawn_enemy_key = "Enemy_24";
                    m_spawn_enemy_ability = "LINK";
                }

                for (int i = 0; i < m_spawn_enemy_count; i++)
                {
                    // Angles are whole degrees; x spans ±4 and y only ±0.75, e.g. 90° gives about
                    // (4, 0).
                    float angle = UnityEngine.Random.Range(0, 360) * Mathf.Deg2Rad;
                    float x = Mathf.Sin(angle) * m_summon_radius;
                    float y = Mathf.Cos(angle) * 0.75f;
                    float z = UnityEngine.Random.Range( m_summon_z_min, m_summon_z_max );

                    Vector3 p = transform.position;
                    p.x = x;
                    p.y = y;
                    p.z = z;

                    Object_Enemy enemy = SCENE.CreateEnemy(m_spawn_enemy_key, p);
                    enemy.BindAbility(m_spawn_enemy_ability, 2);
                }
            }
        }
        else
        {
            // After spawning, the timer restarts, so the pattern holds for another
            // m_summon_ready_time before moving on.
            if (m_elapsed_summon_time >= m_summon_ready_time)
            {
                m_elapsed_summon_time = 0f;
                ChangeNextPattern();
            }
        }
    }
}
