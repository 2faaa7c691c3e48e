/*
 * Persists ACCOUNT and PLAYER state through one FILE.Storage instance as flat key-value numbers
 * and strings, and rebuilds that state from the file at m_path or from a byte buffer. Save copies
 * every field into storage under fixed key names, with per-item prefixes and indexed keys for
 * equipped slots and stage records, then writes the file. Load and LoadFromBuffer fill the storage
 * and call BindData only on success; BindData reads the same keys back and substitutes new-account
 * values for missing ones.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 저장과 관련된 클래스
/// </summary>
public static class SAVE
{
    /// <summary>
    /// 저장되지 않은 값
    /// </summary>
    const int INVALID_NUMBER = -314134321;

    /// <summary>
    /// 로컬에 저장된 데이터 Path
    /// </summary>
    static string m_path = "_s1_";

    /// <summary>
    /// 스토리지 
    /// </summary>
    static FILE.Storage m_storage = new FILE.Storage();

    /// <summary>
    /// 파일 버전
    /// </summary>
    static string VERSION = "VERSION";

    /// <summary>
    /// 디바이스 아이디(생성시 기록됨)
    /// </summary>
    static string DEVICEID = "DEVICEID";

    /// <summary>
    /// 획득 점수
    /// </summary>
    static string SCORE = "SCORE";

    /// <summary>
    /// 획득 세포
    /// </summary>
    static string CELL = "CELL";

    /// <summary>
    /// 파워 레벨
    /// </summary>
    static string BODY_POWER = "BODY_POWER";

    /// <summary>
    /// 아머 레벨
    /// </summary>
    static string BODY_ARMOR = "BODY_ARMOR";

    /// <summary>
    /// 배터리 레벨
    /// </summary>
    static string BODY_BATTERY = "BODY_BATTERY";

    /// <summary>
    /// 에너지 레벨
    /// </summary>
    static string BODY_ENERGY = "BODY_ENERGY";

    /// <summary>
    /// 치명타 레벨
    /// </summary>
    static string CRITICAL_LEVEL = "CRITICAL_LEVEL";

    /// <summary>
    /// 오버파워 레벨
    /// </summary>
    static string OVERPOWER_LEVEL = "OVERPOWER_LEVEL";

    /// <summary>
    /// 무기 슬롯갯수
    /// </summary>
    static string SLOTS_WEAPON = "SLOTS_WEAPON";

    /// <summary>
    /// 드론 슬롯 갯수
    /// </summary>
    static string SLOTS_DRONE = "SLOTS_DRONE";

    /// <summary>
    /// 부스터 슬롯 갯수
    /// </summary>
    static string SLOTS_BOOSTER = "SLOTS_BOOSTER";


    /// <summary>
    /// 장착한 무기
    /// </summary>
    static string EQUIP_WEAPON = "EQUIP_WEAPON";


    /// <summary>
    /// 장착한 드론
    /// </summary>
    static string EQUIP_DRONE = "EQUIP_DRONE";


    /// <summary>
    /// 장착한 부스터
    /// </summary>
    static string EQUIP_BOOSTER = "EQUIP_BOOSTER";

    /// <summary>
    /// 무기의 레벨
    /// </summary>
    static string LEVEL = "LEVEL";

    /// <summary>
    /// 무기의 첫번째 부스터
    /// </summary>
    static string ADDON_1 = "ADDON_1";

    /// <summary>
    /// 무기의 두번째 부스터
    /// </summary>
    static string ADDON_2 = "ADDON_2";

    /// <summary>
    /// 부스터 개수
    /// </summary>
    static string COUNT = "COUNT";
        
    /// <summary>
    /// 난이도별 스테이지 기록 정보의 갯수
    /// </summary>
    static string CLEAR_STAGES_NORMAL = "CLEAR_STAGES_NORMAL";

    /// <summary>
    /// 난이도별 스테이지 기록 정보의 갯수
    /// </summary>
    static string CLEAR_STAGES_HARD = "CLEAR_STAGES_HARD";

    /// <summary>
    /// 난이도별 스테이지 기록 정보의 갯수
    /// </summary>
    static string CLEAR_STAGES_CRAZY = "CLEAR_STAGES_CRAZY";

    /// <summary>
    /// 스테이지 아이디
    /// </summary>
    static string ID = "ID";

    /// <summary>
    /// 스테이지에 기록된 등급
    /// </summary>
    static string RANK = "RANK";

    /// <summary>
    /// 무기 정보 프리픽스
    /// </summary>
    static string PREFIX_WEAPON = "WEAPON_";

    /// <summary>
    /// 드론 정보 프리픽스
    /// </summary>
    static string PREFIX_DRONE = "DRONE_";

    /// <summary>
    /// 부스터 정보 프리픽스
    /// </summary>
    static string PREFIX_BOOSTER = "BOOSTER_";

    /// <summary>
    /// 난이도별 스테이지 정보
    /// </summary>
    static string PREFIX_CLEARSTAGE_NORMAL = "PREFIX_CLEARSTAGE_NORMAL";

    /// <summary>
    /// 난이도별 스테이지 정보
    /// </summary>
    static string PREFIX_CLEARSTAGE_HARD = "PREFIX_CLEARSTAGE_HARD";

    /// <summary>
    /// 난이도별 스테이지 정보
    /// </summary>
    static string PREFIX_CLEARSTAGE_CRAZY = "PREFIX_CLEARSTAGE_CRAZY";

    /// <summary>
    /// 현재 미션ID
    /// </summary>
    static string CURRENT_MISSIONID = "CURRENT_MISSIONID";

    /// <summary>
    /// 현재 선택된 난이도
    /// </summary>
    static string CURRENT_LEVEL = "CURRENT_LEVEL";

    /// <summary>
    /// 현재 선택된 스테이지 ID
    /// </summary>
    static string CURRENT_STAGEID = "CURRENT_STAGEID";

    /// <summary>
    /// 현재 파괴된 플레이어 횟수
    /// </summary>
    static string CURRENT_BREAKCOUNT = "CURRENT_BREAKCOUNT";

    /// <summary>
    /// 파일 데이터를 GET
    /// </summary>
    public static byte[] GetData()
    {
        // Returns storage content, not ACCOUNT fields. ACCOUNT values reach the storage only
        // through the SetNumber and SetString calls in Save.
        return  m_storage.GetData();
    }

    public static bool Load()
    {
        // BindData runs only when the storage load reports success. On failure ACCOUNT keeps its
        // current values, and ACCOUNT.LoadLocal then creates a new account.
        bool result = m_storage.Load(m_path);

        if(result)
        {
            BindData();
        }

        return result;
    }

    public static bool LoadFromBuffer(byte[] buffer)
    {
        // Same flow as Load, but from bytes, as the restore path uses it. After a successful
        // return, ACCOUNT.ActionGameSaveLoaded calls Save so the restored data reaches m_path.
        bool result = m_storage.LoadFromBuffer(buffer);

        if (result)
        {
            BindData();
        }

        return result;
    }

    /// <summary>
    /// Overwrites ACCOUNT and PLAYER in a fixed order: scalar values first, then the owned item
    /// dictionaries, then the equipped slots, then current progress and stage records. The equipped
    /// slots look up keys in the rebuilt dictionaries, so they must come after them. Returns true
    /// in every case.
    /// </summary>
    private static bool BindData()
    {
        // A key missing from an older file gets the value that a new account starts with.
        ACCOUNT.Score.Base = GetNumber(SCORE, 0);
        ACCOUNT.Cell.Base = GetNumber(CELL, CFG.PUBLISH.new_cell_amount.Value);

        ACCOUNT.power_level.Base = GetNumber(BODY_POWER, 0);
        ACCOUNT.armor_level.Base = GetNumber(BODY_ARMOR, 0);
        ACCOUNT.battery_level.Base = GetNumber(BODY_BATTERY, 0);
        ACCOUNT.energy_level.Base = GetNumber(BODY_ENERGY, 0);

        // -1 makes ACCOUNT's damage-scale getters return 1.0, because they apply their formula
        // only at level 0 or above.
        ACCOUNT.critical_level.Base = GetNumber(CRITICAL_LEVEL, -1);
        ACCOUNT.overpower_level.Base = GetNumber(OVERPOWER_LEVEL, -1);

        ACCOUNT.weapon_slots.Base = GetNumber(SLOTS_WEAPON, 1);
        ACCOUNT.drone_slots.Base = GetNumber(SLOTS_DRONE, 0);
        ACCOUNT.booster_slots.Base = GetNumber(SLOTS_BOOSTER, 0);

        ACCOUNT.weapons.Clear();

        // 저장된 무기 리스트 로드
        for (int i = 0; i < TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.Count; ++i)
        {
            // The dictionary is rebuilt from the current table, not from the save. Every table
            // weapon gets an entry, saved keys for weapons no longer in the table are never read,
            // and a table weapon absent from the save comes back at level 0.
            string key = TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.GetByIndex(i).key;

            LoadWeapon(key);
        }

        // 저장된 드론 리스트 로드
        ACCOUNT.drones.Clear();
        
        for (int i = 0; i < TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.Count; ++i)
        {
            string key = TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.GetByIndex(i).key;

            LoadDrone(key);
        }

        // 저장된 부스터 리스트 로드
        ACCOUNT.boosters.Clear();
        
        for (int i = 0; i < TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.Count; ++i)
        {
            string key = TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.GetByIndex(i).key;

            LoadBooster(key);
        }

        // 장착된 무기 복원
        for (int i = 0; i < PLAYER.weapons.Length; ++i)
        {
            // Slot keys are EQUIP_WEAPON_0, EQUIP_WEAPON_1 and so on, one per PLAYER.weapons
            // element. A null, the "None" marker that Save writes, or a key with no entry in
            // ACCOUNT.weapons each leave the slot empty. Otherwise the slot gets the entry from
            // ACCOUNT.weapons; the drone and booster loops below work the same way.
            string key = m_storage.GetString(EQUIP_WEAPON + "_" + i);

            if (key != null && key != "None" && ACCOUNT.weapons.ContainsKey(key))
            {
                PLAYER.weapons[i] = ACCOUNT.weapons[key];
            }
            else
            {
                PLAYER.weapons[i] = null;
            }
        }

        // 장착된 드론 복원
        for (int i = 0; i < PLAYER.drones.Length; ++i)
        {
            string key = m_storage.GetString(EQUIP_DRONE + "_" + i);

            if (key != null && key != "None" && ACCOUNT.drones.ContainsKey(key))
            {
                PLAYER.drones[i] = ACCOUNT.drones[key];
            }
            else
            {
                PLAYER.drones[i] = null;
            }
        }

        // 장착된 부스터 복원
        for (int i = 0; i < PLAYER.boosters.Length; ++i)
        {
            string key = m_storage.GetString(EQUIP_BOOSTER + "_" + i);

            if (key != null && key != "None" && ACCOUNT.boosters.ContainsKey(key))
            {
                PLAYER.boosters[i] = ACCOUNT.boosters[key];
            }
            else
            {
                PLAYER.boosters[i] = null;
            }
        }

        // 플레이어 정보
        ACCOUNT.MissionId.Base = GetNumber(CURRENT_MISSIONID, 1);
        ACCOUNT.Level.Base = GetNumber(CURRENT_LEVEL, 0);
        // The stage default here is 1, as in ACCOUNT.OnCreateNew, while ACCOUNT's field
        // initializer starts StageId at 0.
        ACCOUNT.StageId.Base = GetNumber(CURRENT_STAGEID, 1);
        ACCOUNT.BreakCount.Base = GetNumber(CURRENT_BREAKCOUNT, 0);

        // 난이도별 스테이지 기록을 새로 작성함
        ACCOUNT.Record_Stages[0].Clear();
        // Requires ACCOUNT.OnInit to have created the three dictionaries first, as
        // ACCOUNT.LoadLocal does before loading.
        ACCOUNT.Record_Stages[1].Clear();
        ACCOUNT.Record_Stages[2].Clear();

        // Index 0, 1 and 2 hold the normal, hard and crazy records. Each count says how many
        // indexed ID/RANK pairs Save wrote for that difficulty, and a count of zero or below reads
        // none.
        int count_normal = m_storage.GetNumber(SAVE.CLEAR_STAGES_NORMAL);
        int count_hard = m_storage.GetNumber(SAVE.CLEAR_STAGES_HARD);
        int count_crazy = m_storage.GetNumber(SAVE.CLEAR_STAGES_CRAZY);

        // 난이도별 스테이지 기록 정보
        ACCOUNT.Record_Stages[0].Clear();

        for (int i = 0; i < count_normal; ++i)
        {
            // For i = 0 the keys are PREFIX_CLEARSTAGE_NORMAL0_ID and
            // PREFIX_CLEARSTAGE_NORMAL0_RANK. The index only orders storage; the stage id itself
            // comes from the ID value.
            string prefix = SAVE.PREFIX_CLEARSTAGE_NORMAL + i.ToString() + "_";

            int stage_id = m_storage.GetNumber(prefix + SAVE.ID);
            int stage_rank = m_storage.GetNumber(prefix + SAVE.RANK);

            ACCOUNT.Record_Stages[0].Add(stage_id, stage_rank);
        }

        ACCOUNT.Record_Stages[1].Clear();

        for (int i = 0; i < count_hard; ++i)
        {
            string prefix = SAVE.PREFIX_CLEARSTAGE_HARD + i.ToString() + "_";

            int stage_id = m_storage.GetNumber(prefix + SAVE.ID);
            int stage_rank = m_storage.GetNumber(prefix + SAVE.RANK);

            ACCOUNT.Record_Stages[1].Add(stage_id, stage_rank);
        }

        ACCOUNT.Record_Stages[2].Clear();

        for (int i = 0; i < count_crazy; ++i)
        {
            string prefix = SAVE.PREFIX_CLEARSTAGE_CRAZY + i.ToString() + "_";

            int stage_id = m_storage.GetNumber(prefix + SAVE.ID);
            int stage_rank = m_storage.GetNumber(prefix + SAVE.RANK);

            ACCOUNT.Record_Stages[2].Add(stage_id, stage_rank);
        }
            
        return true;
    }

    /// <summary>
    /// Every value is first set into storage. The final m_storage.Save(m_path) call is the only
    /// write to the path in this method.
    /// </summary>
    public static void Save()
    {
        m_storage.SetNumber(LEVEL, ACCOUNT.Level.Value);

        m_storage.SetString(VERSION, CFG.PUBLISH.version);

        // 세이브 도중에 파일이 바뀌었을 경우를 대비하여 디바이스 UUID를 세팅
        m_storage.SetString(DEVICEID, SystemInfo.deviceUniqueIdentifier);

        m_storage.SetNumber(SCORE, ACCOUNT.Score.Value);
        m_storage.SetNumber(CELL, ACCOUNT.Cell.Value);

        m_storage.SetNumber(BODY_POWER, ACCOUNT.power_level.Value);
        m_storage.SetNumber(BODY_ARMOR, ACCOUNT.armor_level.Value);
        m_storage.SetNumber(BODY_BATTERY, ACCOUNT.battery_level.Value);
        m_storage.SetNumber(BODY_ENERGY, ACCOUNT.energy_level.Value);

        m_storage.SetNumber(CRITICAL_LEVEL, ACCOUNT.critical_level.Value);
        m_storage.SetNumber(OVERPOWER_LEVEL, ACCOUNT.overpower_level.Value);

        m_storage.SetNumber(SLOTS_WEAPON, ACCOUNT.weapon_slots.Value);
        m_storage.SetNumber(SLOTS_DRONE, ACCOUNT.drone_slots.Value);
        m_storage.SetNumber(SLOTS_BOOSTER, ACCOUNT.booster_slots.Value);
        
        // 무기 리스트
        foreach (KeyValuePair<string, INST.Weapon> item in ACCOUNT.weapons)
        {
            SaveWeapon(item.Value);
        }

        // 드론 리스트
        foreach (KeyValuePair<string, INST.Drone> item in ACCOUNT.drones)
        {
            SaveDrone(item.Value);
        }

        // 부스터 리스트
        foreach (KeyValuePair<string, INST.Booster> item in ACCOUNT.boosters)
        {
            SaveBooster(item.Value);
        }

        // 장착된 무기 기록
        for (int i = 0; i < PLAYER.weapons.Length; ++i)
        {
            INST.Weapon weapon = PLAYER.weapons[i];

            if (weapon != null)
            {
                m_storage.SetString(EQUIP_WEAPON + "_" + i, weapon.Info.key);
            }
            else
            {
                // An empty slot is stored as the "None" marker rather than left unset, so a slot
                // emptied since the last save overwrites the key it held before. BindData treats
                // "None" as empty.
                m_storage.SetString(EQUIP_WEAPON + "_" + i, "None");
            }
        }

        // 장착된 드론 기록
        for (int i = 0; i < PLAYER.drones.Length; ++i)
        {
            INST.Drone drone = PLAYER.drones[i];

            if (drone != null)
            {
                m_storage.SetString(EQUIP_DRONE + "_" + i, drone.Info.key);
            }
            else
            {
                m_storage.SetString(EQUIP_DRONE + "_" + i, "None");
            }
        }

        // 장착된 부스터 기록
        for (int i = 0; i < PLAYER.boosters.Length; ++i)
        {
            INST.Booster booster = PLAYER.boosters[i];

            if (booster != null)
            {
                m_storage.SetString(EQUIP_BOOSTER + "_" + i, booster.Info.key);
            }
            else
            {
                m_storage.SetString(EQUIP_BOOSTER + "_" + i, "None");
            }
        }

        // 플레이어 정보 기록
        m_storage.SetNumber(CURRENT_MISSIONID, ACCOUNT.MissionId.Value);
        m_storage.SetNumber(CURRENT_LEVEL, ACCOUNT.Level.Value);
        m_storage.SetNumber(CURRENT_STAGEID, ACCOUNT.StageId.Value);
        m_storage.SetNumber(CURRENT_BREAKCOUNT, ACCOUNT.BreakCount.Value);

        // 난이도별 스테이지 기록 정보
        m_storage.SetNumber(CLEAR_STAGES_NORMAL, ACCOUNT.Record_Stages[0].Count);
        m_storage.SetNumber(CLEAR_STAGES_HARD, ACCOUNT.Record_Stages[1].Count);
        m_storage.SetNumber(CLEAR_STAGES_CRAZY, ACCOUNT.Record_Stages[2].Count);

        int _counter = 0;

        foreach (KeyValuePair<int, int> item in ACCOUNT.Record_Stages[0])
        {
            // _counter gives each record a dense index from 0 to Count-1, in dictionary
            // enumeration order, matching the count written above. It is reset before each
            // difficulty.
            string prefix = SAVE.PREFIX_CLEARSTAGE_NORMAL + _counter.ToString() + "_";

            m_storage.SetNumber(prefix + SAVE.ID, item.Key);
            m_storage.SetNumber(prefix + SAVE.RANK, item.Value);

            _counter++;
        }

        _counter = 0;

        // 난이도별 스테이지 기록 정보
        foreach (KeyValuePair<int, int> item in ACCOUNT.Record_Stages[1])
        {
            string prefix = SAVE.PREFIX_CLEARSTAGE_HARD + _counter.ToString() + "_";

            m_storage.SetNumber(prefix + SAVE.ID, item.Key);
            m_storage.SetNumber(prefix + SAVE.RANK, item.Value);

            _counter++;
        }

        _counter = 0;

        // 난이도별 스테이지 기록 정보
        foreach (KeyValuePair<int, int> item in ACCOUNT.Record_Stages[2])
        {
            string prefix = SAVE.PREFIX_CLEARSTAGE_CRAZY + _counter.ToString() + "_";

            m_storage.SetNumber(prefix + SAVE.ID, item.Key);
            m_storage.SetNumber(prefix + SAVE.RANK, item.Value);

            _counter++;
        }

        m_storage.Save(m_path);
    }

    /// <summary>
    /// Writes a Node tree as an XML file at path; TABLE.LOAD.LoadXmlTablesFromFile reads it back.
    /// </summary>
    public static void SaveXmlTables(string path, TABLE.Node root)
    {
        // Indent adds line breaks and indentation to the output. The using block disposes the
        // writer, which flushes and closes the file at path; XmlWriter.Create creates that file or
        // overwrites an existing one.
        System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
        settings.Indent = true;

        using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(path, settings))
        {
            root.WriteTo(writer);
        }
    }

    /// <summary>
    /// The saved number, or default_value when the key is missing.
    /// </summary>
    static int GetNumber(string key, int default_value)
    {
        // Comparison with INVALID_NUMBER is the only missing-value test, so a stored value equal
        // to that constant also yields default_value. For example, GetNumber(SLOTS_WEAPON, 1)
        // gives 1 whenever the storage read matches INVALID_NUMBER.
        int value = m_storage.GetNumber(key);

        return value == INVALID_NUMBER ? default_value : value;
    }

    static void LoadWeapon(string key)
    {
        // When the table indexer gives null for the key, nothing is added. Level, addon1 and
        // addon2 each fall back to 0 separately when unsaved, so a weapon saved with a level but
        // no addons comes back with addons 0 and 0.
        if (TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst[key] != null)
        {
            string prefix = PREFIX_WEAPON + key + "_";

            INST.Weapon weapon = new INST.Weapon();
            weapon.Info = TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst[key];

            int level = m_storage.GetNumber(prefix + LEVEL);
            int addon1 = m_storage.GetNumber(prefix + ADDON_1);
            int addon2 = m_storage.GetNumber(prefix + ADDON_2);

            if (level == INVALID_NUMBER)
            {
                level = 0;
            }

            if (addon1 == INVALID_NUMBER)
            {
                addon1 = 0;
            }

            if (addon2 == INVALID_NUMBER)
            {
                addon2 = 0;
            }

            weapon.level = level;
            // Only the first two addon entries are persisted, matching ADDON_1 and ADDON_2 in
            // SaveWeapon.
            weapon.addons[0] = addon1;
            weapon.addons[1] = addon2;

            // Dictionary.Add throws ArgumentException on a duplicate key, which is why BindData
            // clears ACCOUNT.weapons before calling this. The drone and booster loaders rely on
            // the same clearing.
            ACCOUNT.weapons.Add(key, weapon);
        }
    }

    static void SaveWeapon(INST.Weapon weapon)
    {
        string prefix = PREFIX_WEAPON + weapon.Info.key + "_";

        // These keys must match the prefix plus LEVEL and ADDON names that LoadWeapon reads.
        // Renaming one side would make the next load find nothing and reset the values to 0.
        m_storage.SetNumber(prefix + LEVEL, weapon.level);
        m_storage.SetNumber(prefix + ADDON_1, weapon.addons[0]);
        m_storage.SetNumber(prefix + ADDON_2, weapon.addons[1]);
    }

    static void LoadDrone(string key)
    {
        // Same pattern as LoadWeapon, but a drone keeps only a level under DRONE_<key>_LEVEL, and
        // an unsaved level becomes 0.
        if (TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst[key] != null)
        {
            string prefix = PREFIX_DRONE + key + "_";

            INST.Drone drone = new INST.Drone();
            drone.Info = TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst[key];

            int level = m_storage.GetNumber(prefix + LEVEL);

            if (level == INVALID_NUMBER)
            {
                level = 0;
            }

            drone.level = level;

            ACCOUNT.drones.Add(key, drone);
        }
    }

    static void SaveDrone(INST.Drone drone)
    {
        string prefix = PREFIX_DRONE + drone.Info.key + "_";

        // Only the level is stored; the DroneInfo part is taken from the table again on load.
        m_storage.SetNumber(prefix + LEVEL, drone.level);
    }

    static void LoadBooster(string key)
    {
        if (TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst[key] != null)
        {
            string prefix = PREFIX_BOOSTER + key + "_";

            INST.Booster booster = new INST.Booster();
            booster.Info = TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst[key];

            // Boosters store a count instead of a level, under BOOSTER_<key>_COUNT, and an unsaved
            // count becomes 0.
            int count = m_storage.GetNumber(prefix + COUNT);

            if (count == INVALID_NUMBER)
            {
                count = 0;
            }

            booster.count = count;

            ACCOUNT.boosters.Add(key, booster);
        }
    }

    static void SaveBooster(INST.Booster booster)
    {
        string prefix = PREFIX_BOOSTER + booster.Info.key + "_";

        m_storage.SetNumber(prefix + COUNT, booster.count);
    }
}
