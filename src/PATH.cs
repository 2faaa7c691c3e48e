/*
 * Resource path strings for particle effects, sounds and UI prefabs. Entries ending in a slash are
 * folder prefixes that callers complete with a name, as UI.SetVisiblePanel does by appending the
 * panel type's name to UI_Panel.
 */
using UnityEngine;

public static class PATH
{
	// Effect
	public const string EFF_Hit = "Particle/Common/Eff_Hit";
	public const string EFF_Hit_SWING = "Particle/Common/Eff_Hit_Swing";
	public const string EFF_Block = "Particle/Common/Eff_Block";
	public const string EFF_Animation = "Particle/Animation/";
	public const string EFF_Emit = "Particle/Emitter/";
	public const string EFF_Drone = "Particle/Drone/";
	public const string EFF_Enemy = "Particle/Enemy/";
	public const string EFF_Boss = "Particle/Boss/";
	public const string Eff_Area = "Particle/Util/EFF_Util_Area";

	// Sound
	public const string SOUND_Play = "Sound/Effect/Play/";
	/// <summary>
	/// Each folder below is built from SOUND_Play at compile time, so changing that prefix moves
	/// all seven of them.
	/// </summary>
	public const string SOUND_Item = SOUND_Play + "Item/";
	public const string SOUND_Weapon = SOUND_Play + "Weapon/";
	public const string SOUND_Crash = SOUND_Play + "Crash/";
	public const string SOUND_Booster = SOUND_Play + "Booster/";
	public const string SOUND_Drone = SOUND_Play + "Drone/";
	public const string SOUND_Boss = SOUND_Play + "Boss/";
	public const string SOUND_EnemyAbility = SOUND_Play + "EnemyAbility/";

	public const string SOUND_UI = "Sound/Effect/UI/";
	/// <summary>
	/// SOUND builds voice paths from its own literal with the same text, so editing this value does
	/// not move them.
	/// </summary>
	public const string SOUND_VOICE = "Sound/Voice/";

	// UI Path
	public static string UI_Panel = "UI/Prefabs/Panel/";
	/// <summary>
	/// The UI paths are static fields, not constants, so they can be reassigned at run time;
	/// SetVisiblePanel tries UI_Panel first and then this folder.
	/// </summary>
	public static string UI_Panel_Login = "UI/Prefabs/Panel/Login/";
	public static string UI_ListItem = "UI/Prefabs/ListItem/";
	public static string UI_WorldItem = "UI/Prefabs/WorldItem/";
	public static string UI_Event = "UI/Prefabs/Event/";
	public static string UI_Effect = "UI/Prefabs/Effect/";
}
