/*
 * Holds gameplay tuning values in one static class: energy regeneration rates, a pinch ratio under
 * the Buff heading, and the level caps, damage scales and prices for the critical and overpower
 * upgrades.
 */
using UnityEngine;

namespace DEF
{
	public static class BALANCE
	{
		/// <summary>
		/// The two energy values are compile-time constants, but every field below is a mutable
		/// static, so other code can change it at runtime.
		/// </summary>
		public const float energy_regen = 4;
		public const float energy_regen_bonus_speed = 2.5f;

		// Buff
		public static float pinch_ratio = 0.15f;

		public static int critical_max_level = 10;
		public static float critical_range = 0.2f;
		public static float critical_base_damagescale = 1.5f;
		public static float critical_damagescale_level = 0.1f;
		public static int critical_base_price = 3000;
		public static int critical_price_level = 1000;

		public static float powerup_scale_by_destroy = 0.005f;
		public static float powerup_scale_by_destroy_level = 0.0001f;
		public static float powerup_scale_by_time = 0.005f;

		public static int overpower_max_level = 10;
		public static float overpower_duration = 10.0f;
		public static float overpower_base_damagescale = 1.5f;
		public static float overpower_damagescale_level = 0.1f;
		public static int overpower_base_price = 3000;
		public static int overpower_price_level = 1000;
	}
}
