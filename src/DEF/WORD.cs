/*
 * Holds shared display strings: an unknown-value placeholder, a requirement prefix and the
 * difficulty names.
 */
using UnityEngine;

namespace DEF
{
	public static class WORD
	{
		public const string UnknownValue = "???";
		public const string Comment_Require_Score = "Available by\nscore ";
		public static string[] Levels = { "Normal", "Hard", "Crazy" };
	}
}
