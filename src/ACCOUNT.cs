using UnityEngine;
using System;
using System.Collections.Generic;


public static class ACCOUNT
{
    public static string AccountName;

    /// <summary>
    /// 최고 점수
    /// </summary>
    public static ValueSetInt Score = new ValueSetInt(0);

    /// <summary>
    /// 최고 획득 세포
    /// </summary>
    public static ValueSetInt Cell = new ValueSetInt(0);

    /// <summary>
    /// 총 레벨
    /// </summary>
    public static int Total_Level
    {
        get
        {
            return power_level.Value + battery_level.Value + armor_level.Value + energy_level.Value;
        }
    }

    /// <summary>
    /// 파워 업그레이드 레벨
    /// </summary>
    public static ValueSetInt power_level = new ValueSetInt(0);

    /// <summary>
    /// 배터리 업그레이드 레벨
    /// </summary>
    public static ValueSetInt battery_level = new ValueSetInt(0);

    /// <summary>
    /// 아머 업그레이드 레벨
    /// </summary>
    public static ValueSetInt armor_level = new ValueSetInt(0);

    /// <summary>
    /// 보호막 업그레이드 레벨
    /// </summary>
    public static ValueSetInt energy_level = new ValueSetInt(0);

    /// <summary>
    /// 몸체업그레이드 비용
    /// </summary>
    public static int body_upgrade_cost
    {
        get
        {
            // Cost grows by 400 per body level bought. With Total_Level 0 it is 500, and with
            // levels 2, 1, 0, 3 (total 6) it is 500 + 2400 = 2900.
            return DEF.EQUIP.Body_Upgrade_Cost_Base + DEF.EQUIP.Body_Upgrade_Cost_Step * ACCOUNT.Total_Level;
        }
    }

    /// <summary>
    /// 오버파워 업그레이드
    /// </summary>
    public static ValueSetInt overpower_level = new ValueSetInt(-1);

    /// <summary>
    /// 치명타 업그레이드
    /// </summary>
    public static ValueSetInt critical_level = new ValueSetInt(-1);
    

    /// <summary>
    /// 무기 슬롯 수
    /// </summary>
    public static ValueSetInt weapon_slots = new ValueSetInt(1);

    /// <summary>
    /// 드론 슬롯 수
    /// </summary>
    public static ValueSetInt drone_slots = new ValueSetInt(0);

    /// <summary>
    /// 부스터 슬롯 수
    /// </summary>
    public static ValueSetInt booster_slots = new ValueSetInt(0);

    /// <summary>
    /// 보유한 무기 리스트
    /// </summary>
    public static Dictionary<string, INST.Weapon> weapons = new Dictionary<string, INST.Weapon>();

    /// <summary>
    /// 보유한 드론 리스트
    /// </summary>
    public static Dictionary<string, INST.Drone> drones = new Dictionary<string, INST.Drone>();

    /// <summary>
    /// 보유한 부스터 리스트
    /// </summary>
    public static Dictionary<string, INST.Booster> boosters = new Dictionary<string, INST.Booster>();

    /// <summary>
    /// 현재 플레이 중인 미션ID
    /// </summary>
    public static ValueSetInt MissionId = new ValueSetInt(1);

    /// <summary>
    /// 현재 플레이 중인 난이도
    /// </summary>
    public static ValueSetInt Level = new ValueSetInt(0);

    /// <summary>
    /// 현재 플레이 중인 스테이지 ID
    /// </summary>
    public static ValueSetInt StageId = new ValueSetInt(0);

    /// <summary>
    /// 현재 파괴된 플레이어 횟수
    /// </summary>
    public static ValueSetInt BreakCount = new ValueSetInt(0);

    /// <summary>
    /// 스테이지별 기록
    /// </summary>
    public static Dictionary<int, int> [] Record_Stages = new Dictionary<int, int> [3];

    /// <summary>
    /// 선택된 난이도
    /// </summary>
    public static int selected_level = 0;

    /// <summary>
    /// 선택된 스테이지
    /// </summary>
    public static string selected_stage = "Stage_Vessel_1";

    /// <summary>
    /// 난이도에 따른 적 출현 빈도에 대한 값
    /// </summary>
    public static float GetEnemyEmitTickScale()
    {
        // A smaller value means a shorter emit tick. Difficulty 0 gives 1.0, 1 gives 0.9, 2 gives
        // 0.8; a selected_level of 10 or more would give zero or a negative scale.
        return 1.0f - ACCOUNT.selected_level * 0.1f;
    }

    /// <summary>
    /// 난이도에 따른 몬스터 공격력의 스케일 값
    /// </summary>
    public static float GetEnemyDamageScale()
    {
        return 1.0f + ACCOUNT.selected_level * 1.0f;
    }

    /// <summary>
    /// 난이도에 따른 몬스터 HP 스케일 값
    /// </summary>
    public static float GetEnemyHPScale()
    {
        // Difficulty 2 gives 1 + 2 * 1.5 = 4.0 times the HP, and GetEnemyHPOffset adds a further
        // 80.
        return 1.0f + ACCOUNT.selected_level * 1.5f;
    }

    /// <summary>
    /// 난이도에 따른 몬스터 HP 오프셋 값
    /// </summary>
    public static float GetEnemyHPOffset()
    {
        return ACCOUNT.selected_level * 40.0f;
    }

    /// <summary>
    /// 난이도에 따른 몬스터 점수 스케일값
    /// </summary>
    public static float GetScoreScale()
    {
        return 1.0f + ACCOUNT.selected_level * 1.0f;
    }

    /// <summary>
    /// 난이도에 따른 세포 획득량 스케일값
    /// </summary>
    public static float GetCellScale()
    {
        return 1.0f + ACCOUNT.selected_level * 1.0f;
    }

    /// <summary>
    /// 오버파워 업그레이드 레벨에 따른 데미지 스케일값
    /// </summary>
    public static float GetOverpowerDamageScale()
    {
        // A level of -1 means the upgrade is not bought yet, so damage stays unscaled at 1.0.
        // Level 0 already gives the full base scale from DEF.BALANCE.
        if (overpower_level.Value >= 0)
        {
            return DEF.BALANCE.overpower_base_damagescale + DEF.BALANCE.overpower_damagescale_level * overpower_level.Value;
        }

        return 1.0f;
    }

    /// <summary>
    /// 치명타 업그레이드 레벨에 따른 데미지 스케일값
    /// </summary>
    public static float GetCriticalDamageScale()
    {
        // Same rule as overpower: -1 means not bought and gives 1.0, and level 0 gives
        // critical_base_damagescale.
        if (critical_level.Value >= 0)
        {
            return DEF.BALANCE.critical_base_damagescale + DEF.BALANCE.critical_damagescale_level * critical_level.Value;
        }

        return 1.0f;
    }

    /// <summary>
    /// 현재 선택된 난이도의 기록(난이도)
    /// </summary>
    public static string GetRecordStringLevel()
    {
        // Level.Base indexes DEF.WORD.Levels directly, so a stored difficulty outside that array's
        // range throws here.
        return DEF.WORD.Levels[Level.Base];
    }

    public static string GetRecordStringBreaks()
    {
        return STRING.ToNumberString(BreakCount.Base);
    }

    /// <summary>
    /// 현재 선택된 난이도의 기록(스테이지 캡션)
    /// </summary>
    public static string GetRecordStringStage()
    {
        TABLE.ITable<INFO.STAGE, INFO.StageInfo> stageTable = TABLE.ITable<INFO.STAGE, INFO.StageInfo>.Inst;
        INFO.StageInfo stage = stageTable[StageId.Base];

        if (stage != null)
        {
            return stage.caption;
        }

        return "--";
    }

    /// <summary>
    /// 난이도별 스테이지 기록
    /// </summary>
    public static int GetStageRecord(int level, int stage_id)
    {
        int result = 0;

        // Record_Stages slots are only created in OnInit, so calling this before LoadLocal throws
        // on the null dictionary. An unknown level or stage reads as rank 0.
        if (level >= 0 && level < ACCOUNT.Record_Stages.Length && ACCOUNT.Record_Stages[level].ContainsKey(stage_id))
        {
            result = ACCOUNT.Record_Stages[level][stage_id];
        }

        return result;
    }

    /// <summary>
    /// 전투해서 승리했을 경우 
    /// </summary>
    public static bool CheckStageRecord(int level, int stage_id, int new_rank)
    {
        bool result = false;

        if (level >= 0 && level < ACCOUNT.Record_Stages.Length)
        {
            if (ACCOUNT.Record_Stages[level].ContainsKey(stage_id))
            {
                int cur_rank = ACCOUNT.Record_Stages[level][stage_id];

                if (new_rank > cur_rank)
                {
                    ACCOUNT.Record_Stages[level][stage_id] = new_rank;
                    result = true;
                }
            }
            else
            {
                // 새로 생성
                ACCOUNT.Record_Stages[level].Add(stage_id, new_rank);
                result = true;
            }
        }

        return result;
    }

    static bool m_is_new_account = false;

    public static bool IsNewAccount
    {
        get
        {
            return m_is_new_account;
        }
        set
        {
            m_is_new_account = value;
        }
    }

    /// <summary>
    /// Must run before any bind or OnCreateNew, because both write into Record_Stages and PLAYER's
    /// slot arrays.
    /// </summary>
    static void OnInit()
    {
        Record_Stages[0] = new Dictionary<int, int>();
        Record_Stages[1] = new Dictionary<int, int>();
        Record_Stages[2] = new Dictionary<int, int>();

        PLAYER.BindFixedInfo();
    }

    /// <summary>
    /// 신규 시작(기존 데이터에 베이스 설정)
    /// </summary>
    public static void OnCreateNew()
    {
        // This sets Base on each value. A new account starts at StageId 1 and MissionId 1, while
        // the field initialisers use StageId 0.
        Score.Base = 0;
        Cell.Base = CFG.PUBLISH.new_cell_amount.Value;
        Level.Base = 0;
        StageId.Base = 1;
        BreakCount.Base = 0;

        MissionId.Base = 1;

        ACCOUNT.selected_stage = "Stage_Vessel_1";

        power_level.Base = 0;
        armor_level.Base = 0;
        battery_level.Base = 0;
        energy_level.Base = 0;

        // -1 marks overpower and critical as not yet bought; see GetOverpowerDamageScale.
        critical_level.Base = -1;
        overpower_level.Base = -1;
        
        weapon_slots.Base = 1;
        drone_slots.Base = 0;
        booster_slots.Base = 0;

        weapons.Clear();

        // 무기 초기화
        for (int i = 0; i < TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.Count; ++i)
        {
            INST.Weapon weapon = new INST.Weapon();
            weapon.Info = TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.GetByIndex(i);

            if (weapon.Info.key == "Particle")
            {
                weapon.level = 1;
                
                // 이쪽에서 슬롯을 추가할 경우에는 별도의 저장 필요
                PLAYER.weapons[0] = weapon;
            }

            // Dictionary.Add throws if the weapon table holds a duplicate key; the drone and
            // booster loops share this rule.
            ACCOUNT.weapons.Add(weapon.Info.key, weapon);
        }

        drones.Clear();

        // 드론 초기화
        for (int i = 0; i < TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.Count; ++i)
        {
            INST.Drone drone = new INST.Drone();
            drone.Info = TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.GetByIndex(i);
            drone.level = 0;

            ACCOUNT.drones.Add(drone.Info.key, drone);
        }

        boosters.Clear();

        // 부스터 초기화
        for (int i = 0; i < TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.Count; ++i)
        {
            INST.Booster booster = new INST.Booster();
            booster.Info = TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.GetByIndex(i);
            booster.count = 0;
            
            ACCOUNT.boosters.Add(booster.Info.key, booster);
        }

        // OnCreateNew does not save anything itself; IsNewAccount is left for the caller to act
        // on.
        IsNewAccount = true;
    }

    /// <summary>
    /// 로컬에 저장된 데이터가 있을 경우 로드
    /// </summary>
    public static void LoadLocal()
    {
        // OnInit must come first because BindData clears and fills Record_Stages.
        OnInit();

        bool loaded = SAVE.Load();

        if(loaded)
        {
            Debug.Log("==== Success load from local.. Binding Data");
        }
        else
        {
            Debug.Log("==== Failed load from local => New Account");

            // Any local load failure, whether the file is missing or unreadable, resets progress
            // to a fresh account.
            OnCreateNew();
        }

        // 플레이어 정보 바인딩
        PLAYER.OnLogin();
    }

    public static void Backup()
    {
        UI.MessageBox_YesNo(
            "BACKUP_CONFIRM", 
            (result) =>
            {
                if (result == MESSAGEBOX_RESULT.YES)
                {
                    MakeSaveGameData();
                }
            });
    }

    public static void MakeSaveGameData()
    {
        try
        {
            // The wait overlay is released by ActionGameSaveResult on completion, or here when
            // there is no data or on an exception.
            UI.Wait();

            string FileName = "ACCOUNTDATA";
            string Description = "saved_data_1";
            // The played time sent with every snapshot is this fixed value, not the real play
            // time.
            long TotalPlayedTime = 20000L;

            int width = Screen.width;
            int height = Screen.height;

            Texture2D screenImage = new Texture2D(width, height, TextureFormat.RGB24, false);
            // ReadPixels copies from the currently active render target into the snapshot
            // thumbnail.
            screenImage.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenImage.Apply();

            byte[] rawdata = SAVE.GetData();

            if (rawdata != null)
            {
                GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
                GooglePlaySavedGamesManager.instance.CreateNewSnapshot(FileName, Description, screenImage, rawdata, TotalPlayedTime);
            }
            else
            {
                UI.ReleaseWait();
                UI.MessageBox("BACKUP_FAILED");
            }
        }
        catch (System.Exception)
        {
            UI.ReleaseWait();
            UI.MessageBox("BACKUP_FAILED");
        }
    }

    static void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        UI.ReleaseWait();

        // The handler is added for each backup and removed on its first result, so repeated
        // backups do not stack handlers.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        Debug.Log("ActionGameSaveResult: " + result.message);

        if (result != null && result.isSuccess)
        {
            UI.MessageBox("BACKUP_SUCCESS");
        }
        else
        {
            UI.MessageBox("BACKUP_FAILED");
        }
    }

    public static void Restore()
    {
        // 파일을 읽어 들여서 적용한다.
        UI.MessageBox_YesNo(
            "RESTORE_CONFIRM", 
            (result) =>
            {
                if (result == MESSAGEBOX_RESULT.YES)
                {
                    UI.Wait();

                    // Unlike the save handler, this one is added on every restore and never
                    // removed.
                    GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
                    GooglePlaySavedGamesManager.instance.LoadAvailableSavedGames();
                }
            });
    }

    static void ActionAvailableGameSavesLoaded(GooglePlayResult result)
    {
        Debug.Log("ActionGameSaveLoaded: " + result.message);

        if (result != null && result.isSuccess)
        {
            if (GooglePlaySavedGamesManager.instance.AvailableGameSaves.Count > 0)
            {
                // Only the first snapshot in the list is restored, whatever the number of saves
                // available.
                GP_SnapshotMeta fileinfo = GooglePlaySavedGamesManager.instance.AvailableGameSaves[0];

                if (fileinfo != null)
                {
                    GooglePlaySavedGamesManager.ActionGameSaveLoaded += new System.Action<GP_SpanshotLoadResult>(ActionGameSaveLoaded);
                    GooglePlaySavedGamesManager.instance.LoadSpanshotByName(fileinfo.Title);
                }
                else
                {
                    UI.ReleaseWait();
                    UI.MessageBox("RESTORE_FAILED");
                }
            }
            else
            {
                UI.ReleaseWait();
                UI.MessageBox("RESTORE_FAILED_NOBACKUP");
            }
        }
        else
        {
            UI.ReleaseWait();
            UI.MessageBox("RESTORE_FAILED");
        }
    }

    static void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        UI.ReleaseWait();

        bool loaded = false;          

        if (result.isSuccess)
        {
            // LoadFromBuffer binds the data into ACCOUNT only when the storage accepts the buffer.
            loaded = SAVE.LoadFromBuffer(result.Snapshot.bytes);
        }

        if (loaded)
        {
            // The restored data is written to the local file at once, so the next LoadLocal reads
            // the restored progress.
            SAVE.Save();
            UI.InvalidateAll();
            UI.MessageBox("RESTORE_SUCCESS");
        }
        else
        {
            UI.MessageBox("RESTORE_FAILED");
        }
    }
}
