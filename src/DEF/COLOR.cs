/*
 * Defines shared Unity colors as mutable static fields: enable, disable, warning and area tints,
 * skill cast and shot tints, and one color per difficulty.
 */
using UnityEngine;

namespace DEF
{
	public static class COLOR
	{
		public static Color EnableGreen = new Color (0.0f, 0.8f, 0.0f);
		public static Color DisableRed = new Color (0.75f, 0f, 0f);
		public static Color WarningOrange = new Color (0.75f, 0.35f, 0);
		public static Color AreaGold = new Color (0.75f, 0.4f, 0);

		public static Color Skill_Cast = new Color (0.8f, 0.8f, 0.8f);
		public static Color Skill_Shot = new Color (1.0f,  0.75f, 0.0f);

		/// <summary>
		/// Normal, Hard and Crazy follow the names in WORD.Levels, in the same order.
		/// </summary>
		public static Color Normal = Color.green;
		public static Color Hard = new Color (1f, 0.7f, 0.0f);
		public static Color Crazy = Color.red;
	}
}
