/*
 * Keeps equipment limits: body level cap, body upgrade cost base and step, body stat steps per
 * level, upgrade and addon caps, slot counts, and the amount each unlock requires.
 */
using UnityEngine;

namespace DEF
{
	public static class EQUIP
	{
		public const int Body_MaxLevel = 10;
		public const int Body_Upgrade_Cost_Base = 500;
		public const int Body_Upgrade_Cost_Step = 400;

		public const int Body_Power_Step = 5;
		public const int Body_Armor_Step = 1;
		public const int Body_Battery_Step = 10;
		public const int Body_Energy_Step = 10;

		public const int MaxUpgrade = 10;
		public const int MaxAddon = 2;

		/// <summary>
		/// There are three weapon, three drone and two booster slots; the Requires fields below
		/// cover every drone and booster slot but only weapon slots 2 and 3.
		/// </summary>
		public const int MaxSlot_Weapon = 3;
		public const int MaxSlot_Drone = 3;
		public const int MaxSlot_Booster = 2;

		/// <summary>
		/// Unlike the const limits above, these thresholds are mutable statics.
		/// </summary>
		public static int OverPower_Requires = 10000;
		public static int Critical_Requires = 10000;
		public static int Weapon_Slot2_Requires = 100000;
		public static int Weapon_Slot3_Requires = 1000000;
		public static int Drone_Slot1_Requires = 10000;
		public static int Drone_Slot2_Requires = 30000;
		public static int Drone_Slot3_Requires = 50000;
		public static int Booster_Slot1_Requires = 10000;
		public static int Booster_Slot2_Requires = 30000;
	}
}
