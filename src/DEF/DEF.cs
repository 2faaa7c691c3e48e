/*
 * Groups shared constants under nested static classes: string keys for items and results, phase
 * timing values, a 720 by 1280 reference screen size, and names of reward unlock types.
 */
using UnityEngine;

namespace DEF
{
	public static class ITEM
	{
		public const string Cell = "Cell";
	}

	public static class TIME
	{
		public const float Phase_Ready = 1.5f;
		public const float Phase_GameOver = 2f;
		/// <summary>
		/// Equal to Duration_Clear_Stage yet separate, so editing one leaves the other unchanged.
		/// </summary>
		public const float Phase_ClearStage = 6f;
		public const float Duration_Clear_Stage = 6f;
	}

	public static class UI
	{
		public const float ScreenWidth = 720f;
		public const float ScreenHeight = 1280f;
	}

	public static class RESULT
	{
		public const string OK = "OK";
		public const string LOGIN_FAILED = "LOGIN_FAILED";
	}
	
	public static class REWARD_UNLOCK_TYPE
	{
		public const string PowerMode = "PowerMode";
		public const string Critical = "Critical";
		public const string WeaponSlot = "WeaponSlot";
		public const string DroneSlot = "DroneSlot";
		public const string BoosterSlot = "BoosterSlot";
	}
}
