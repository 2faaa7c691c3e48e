/*
 * Plain data classes, each holding one row of the game's definition tables: bodies, weapons,
 * drones, boosters, enemies, items, cell packages, buffs and missions. Most are only public
 * fields. The weapon, addon, drone and booster classes add read-only text properties. Each builds
 * a lookup key from its own key plus a suffix and reads it from the matching TEXT collection on
 * every access, so the text shown follows what TEXT holds rather than being stored in the row.
 * WeaponInfo also keeps per-level stats in WeaponProperty and per-slot addons in WeaponAddon.
 */
using UnityEngine;
using System.Collections.Generic;

namespace INFO
{
    // BODY
    public class BodyInfo
    {
        public int id;
        public string key;
        public string caption;
        public string sprite_name;
        public string path;
        public int required_level;
        public int power;
        public int armor;
        public int battery;
        public int energy;
        public float magnetic;
        public string special_key_1;
        public string special_desc_1;
        public string special_key_2;
        public string special_desc_2;
    }

    // WEAPON
    public class WeaponInfo
    {
        public int id;
        public string key;
        public string path;
        public string sprite_icon;
        public string sprite_icon_on;
        public string hit_eff;
        public string hit_sound;
        public int require_slots;
        public float width;
        public float range;
        public float pierce;
        public float total_cost;
        public float total_cost_grade;
        public int price;

        /// <summary>
        /// Per-level stats, with level one at index zero. The fixed size of 10 bounds the levels
        /// GetProperty can serve, and each entry starts null until something fills it.
        /// </summary>
        public WeaponProperty[] properties = new WeaponProperty[10];
        /// <summary>
        /// Addon definitions, one per slot. The length comes from DEF.EQUIP.MaxAddon and every
        /// entry is null until assigned.
        /// </summary>
        public WeaponAddon[] addons = new WeaponAddon[DEF.EQUIP.MaxAddon];

        /// <summary>
        /// Looked up on every read: for a key K this reads TEXT.Weapon[K], and desc below reads
        /// TEXT.Weapon[K + "_desc"]. The drone, booster and addon text properties follow the same
        /// key-plus-suffix pattern.
        /// </summary>
        public string caption
        {
            get
            {
                return TEXT.Weapon[key];
            }
        }

        public string desc
        {
            get
            {
                return TEXT.Weapon[key + "_desc"];
            }
        }

        /// <summary>
        /// Converts a 1-based level to an array index: level 1 returns properties[0] and level 10
        /// returns properties[9]. A level of 0 or above 10 falls outside the array and throws
        /// IndexOutOfRangeException, and a slot never filled returns null. Called with no argument,
        /// it gives the level-1 stats.
        /// </summary>
        public WeaponProperty GetProperty(int level = 1)
        {
            return properties[level - 1];
        }
    }

    public class WeaponProperty
    {
        public Vector2 dmg;
        public float speed;
        public float tick;
        public float cost;
        public int upg_price;

        /// <summary>
        /// Rolls a fresh value on every read, using UnityEngine.Random.Range over the float range
        /// dmg.x to dmg.y with both ends included. For dmg = (10, 20), two reads may return 12.7
        /// and then 19.1. Read it once and keep the result when one hit must use a single number.
        /// </summary>
        public float Damage
        {
            get
            {
                return UnityEngine.Random.Range(dmg.x, dmg.y);
            }
        }
    }

    public class WeaponAddon
    {
        public int id;
        public string key;
        public string sprite_name_on;
        public string sprite_name_off;
        public int price;
        public int require_level;
        public float arg_1;
        public float arg_2;

        public string caption
        {
            get
            {
                return TEXT.WeaponAddon[key];
            }
        }

        public string desc
        {
            get
            {
                return TEXT.WeaponAddon[key + "_desc"];
            }
        }
    }

    public class DroneInfo
    {
        public int id;
        public string key;
        public string path;
        public string sprite_icon;
        public int require_score;
        public int active_count;
        public float cooltime;
        public float value_base;
        public float value_upgrade_step;
        public int price;
        public int upg_price;

        public string caption
        {
            get
            {
                return TEXT.Drone[key];
            }
        }

        public string desc
        {
            get
            {
                return TEXT.Drone[key + "_desc"];
            }
        }

        public string upgrade_desc
        {
            get
            {
                return TEXT.Drone[key + "_desc_upgrade"];
            }
        }

        public string value_desc_1
        {
            get
            {
                return TEXT.Drone[key + "_value_1"];
            }
        }

        public string value_desc_2
        {
            get
            {
                // Unlike the other text properties, this one checks TEXT.Drone.IsContain before
                // indexing. A drone with no second value line therefore gets string.Empty instead
                // of an indexer lookup on a key that isn't there.
                if (TEXT.Drone.IsContain(key + "_value_2"))
                {
                    return TEXT.Drone[key + "_value_2"];
                }

                return string.Empty;
            }
        }
    }

    public class BoosterInfo
    {
        public int id;
        public string key;
        public string path;
        public string sprite_icon;
        public float cooltime;
        public float range;
        public float scale;
        public float value;
        public float value_per_level;
        public int price;

        public string caption
        {
            get
            {
                return TEXT.Booster[key];
            }
        }

        public string desc
        {
            get
            {
                return TEXT.Booster[key + "_desc"];
            }
        }

        public string desc_value
        {
            get
            {
                return TEXT.Booster[key + "_desc_value"];
            }
        }
    }

    // ENEMY
    public class EnemyInfo
    {
        public int id;
        public string key;
        public string caption;
        public int level;
        public string path;
        public string sprite_icon;
        public string material_base;
        public string material_hit;
        public string eff_dead;
        public float scale;
        public float speed_min;
        public float speed_max;
        public float damage;
        public int hp_min;
        public int hp_max;
        public int life;
        public int score;
        public float cell_dropratio;
        public int cell_amount;
    }

    public class EnemyAbilityProperty
    {
        public float arg_1;
        public float arg_2;
        public float arg_3;
        public float arg_4;
        public string arg_string;
    }

    public class EnemyAbilityInfo
    {
        public string key;
        /// <summary>
        /// One entry per ability property, starting empty. The list is created along with the
        /// object, so it is never null after construction.
        /// </summary>
        public List<EnemyAbilityProperty> property = new List<EnemyAbilityProperty>();
    }

    // ITEM
    public class ItemInfo
    {
        public int id;
        public string key;
        public string caption;
        public string path;
        public string sprite_icon;
        public int value;
        public float duration;
    }

    // PACKAGE
    public class CellInfo
    {
        public int id;
        public string key;
        public string caption;
        public int cells;
        public string price;
    }

    // BUFF
    public class BuffInfo
    {
        public string key;
        public string arg_string;
        public float arg_number;
        public string effect_path;
        public string sound_path;
    }
    
    /// <summary>
    /// Its numbers are wrapped in ValueSetInt, each made with the parameterless constructor, so
    /// none of those fields is null after construction; unlock_type starts as an empty string
    /// rather than null.
    /// </summary>
    public class MissionInfo
    {
        /// <summary>
        /// 미션 ID
        /// </summary>
        public int id;

        /// <summary>
        /// 미션 KEY
        /// </summary>
        public string key;

        /// <summary>
        /// 미션 완료 요구 점수
        /// </summary>
        public ValueSetInt require_score = new ValueSetInt();

        /// <summary>
        /// 최초 미션 완료 보상
        /// </summary>
        public ValueSetInt reward_cells = new ValueSetInt();

        /// <summary>
        /// 해금 타입
        /// </summary>
        public string unlock_type = string.Empty;

        /// <summary>
        /// 해금 타입에 대한 값
        /// </summary>
        public ValueSetInt unlock_value = new ValueSetInt();
    }
}
