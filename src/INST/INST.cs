using UnityEngine;

namespace INST
{
	// WEAPON
	public class Weapon
	{
		/// <summary>
		/// The table row. Weapon_Laser and Weapon_Ion write width and pierce into it when bound.
		/// </summary>
		public INFO.WeaponInfo Info;

		/// <summary>
		/// 0 means not bought; buying sets 1 and upgrades go up to 10.
		/// </summary>
		public int level;

		/// <summary>
		/// One slot per add-on of Info.addons; 1 means bought.
		/// </summary>
		public int[] addons = new int[DEF.EQUIP.MaxAddon];

		/// <summary>
		/// Plazma charge of the last shot (0.15 to 1), written by Weapon_Plazma before the bullet
		/// is made and read by Bullet_Plazma to scale it.
		/// </summary>
		public float ratio;

		/// <summary>
		/// An unbought weapon (level 0) reads the level 1 row, the stats it would have once
		/// bought.
		/// </summary>
		int PropertyLevel
		{
			get { return Mathf.Max(1, level); }
		}

		public INFO.WeaponProperty Property
		{
			get { return Info.GetProperty(PropertyLevel); }
		}

		/// <summary>
		/// Energy per shot or per tick.
		/// </summary>
		public float EnergyCost
		{
			get { return Property.cost; }
		}

		/// <summary>
		/// Energy a full Plazma charge takes: total_cost at level 1, plus total_cost_grade for
		/// each level above it.
		/// </summary>
		public float TotalEnergyCost
		{
			get { return Info.total_cost + Info.total_cost_grade * (PropertyLevel - 1); }
		}

		/// <summary>
		/// A new roll in the damage range of the current level on every call.
		/// </summary>
		public float GetDamage()
		{
			return Property.Damage;
		}

		/// <summary>
		/// HAVE when bought; LOCK when not bought but buyable, the weapon having reached the
		/// add-on's require_level; UNKNOWN otherwise, and always for a weapon not bought.
		/// </summary>
		public INFO.ADDON_STATE GetAddonState(int index)
		{
			if (level <= 0)
			{
				return INFO.ADDON_STATE.UNKNOWN;
			}

			if (addons[index] == 1)
			{
				return INFO.ADDON_STATE.HAVE;
			}

			if (level >= Info.addons[index].require_level)
			{
				return INFO.ADDON_STATE.LOCK;
			}

			return INFO.ADDON_STATE.UNKNOWN;
		}

		public INFO.ADDON_STATE GetAddonState(INFO.ADDON_TYPE type)
		{
			return GetAddonState((int)type);
		}
	}

	// DRONE
	public class Drone
	{
		public INFO.DroneInfo Info;

		/// <summary>
		/// 0 means not bought; buying sets 1 and upgrades go up to 10.
		/// </summary>
		public int level;

		/// <summary>
		/// value_base at level 1, plus value_upgrade_step for each level above it.
		/// </summary>
		public float GetValue()
		{
			return Info.value_base + Info.value_upgrade_step * (level - 1);
		}
	}

	// BOOSTER
	public class Booster
	{
		public INFO.BoosterInfo Info;

		/// <summary>
		/// Charges owned.
		/// </summary>
		public int count;

		/// <summary>
		/// The table value; boosters have no level.
		/// </summary>
		public float GetValue()
		{
			return Info.value;
		}
	}

	// BUFF
	public class Buff
	{
		public INFO.BuffInfo Info;
		public float elapsed_time;
		public float duration;
		public float power;

		/// <summary>
		/// Played by EFF when the buff is added and destroyed through EFF when it ends; null when
		/// the buff has no effect.
		/// </summary>
		public Effect effect;

		/// <summary>
		/// Part of the duration gone by; 1 or more means the buff is over. A buff without a
		/// duration is over at once.
		/// </summary>
		public float Ratio
		{
			get
			{
				if (duration <= 0f)
				{
					return 1f;
				}

				return elapsed_time / duration;
			}
		}

		public void Process(float deltaTime)
		{
			elapsed_time += deltaTime;
		}
	}

	// MISSION
	public class MissionProgress
	{
		/// <summary>
		/// Set when a play begins with a mission still to do.
		/// </summary>
		public bool is_begin;
	}
}
