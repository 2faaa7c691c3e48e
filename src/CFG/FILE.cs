/*
 * Keeps game-wide settings as mutable static fields grouped by concern, which other code reads and
 * writes directly. FILE saves only five of them to option.xml under the persistent data path:
 * music, sound effects, vibration, language and the Google Play flag. Every other field goes back
 * to the default shown here on each launch. SaveConfig writes one Config node under an Option
 * root, and LoadConfig copies back whatever attributes it finds, so it has to run before code that
 * reads those fields.
 */
using UnityEngine;
using TABLE;

namespace CFG
{
	public static class DEV
	{
		public static bool	isShowDev = false;
		public static bool	isShowAllTiles = false;
		public static bool	isLowFrame = false;
		public static bool	isShowPanel = false;
		public static bool	isClientOnly = true;
		public static bool	isShowFPS = true;

		public static bool	isEnableLoggerCallStack = true;
		public static bool	isEnableTestKey = true;
	}

	public static class LOGIN
	{
		public static string patch_server_ip = "203.0.113.10";
		public static string patch_server_port = "5881";
		public static string game_server_ip = "192.168.0.2";
		public static string game_server_port = "5882";

		public static string serverKey = "Server_1";
		public static string userKey = "testkey_2";
		public static string pw = "PASSWORD_PLACEHOLDER";
		public static string platform = "PC";

		public static bool is_connected_googleplay = false;

	}

	public static class PUBLISH
	{
		public static ValueSetInt new_cell_amount = new ValueSetInt(3000);
		
		public static string version = "1.0.1";

		public static string market_url	= string.Empty;

		public static string language = "eng";

		public static string market = "google";

	}
	
	public static class STATUS
	{
		public static int lastSelectedAreaId = 0;
	}

	public static class CITY
	{
		public static bool isVisibleDetails = true;

	}

	public static class WORLD
	{
		public static bool	isVisibleDetails = true;
	}

	public static class GRAPHIC
	{
		public static int qualityLevel = 0;
		public static bool	is_visible_number_damage = true;

	}
	
	public static class SOUND
	{
		public static bool isEnableMusic = true;
		public static bool isEnableSound = true;
		public static bool isEnableVoice = true;
	}
	
	public static class SYSTEM
	{
		public static float animationBlendTime = 0.25f;
	}
	
	public static class GRAVITY
	{
		public static float scale = 2.5f;
		public static float accel = -10f;
	}
	
	public static class RULES
	{
		public static float minDistance = 2f;
		public static float maxDistance = 30f;
	}
	
	public static class INPUT
	{
		public static bool	is_vibe = true;

		public static float moveKeyScale = 1f;
		public static float actionKeyScale = 1f;
		public static float actionSensitivity = 0.3f;
		public static float doubleTouchTime = 0.3f;
	}

	public static class FILE
	{
		/// <summary>
		/// Built once when FILE is first used, so the file location stays fixed for the whole run.
		/// </summary>
		static string path = Application.persistentDataPath + "/option.xml";

		/// <summary>
		/// Overwrites the file with the current values; SOUND.isEnableVoice is not saved, so voice
		/// goes back to its default after a restart.
		/// </summary>
		public static void SaveConfig()
		{
			Node root = new Node("Option");
			{
				Node config = new Node("Config");
				config.AddAttribute("sound_music", SOUND.isEnableMusic);
				config.AddAttribute("sound_effect", SOUND.isEnableSound);
				config.AddAttribute("vibe", INPUT.is_vibe);
				config.AddAttribute("language", PUBLISH.language);
				config.AddAttribute("is_connected_googleplay", LOGIN.is_connected_googleplay);

				root.AddChild(config);
			}

			SAVE.SaveXmlTables(path, root);
		}

		public static void LoadConfig()
		{
			// When the loader returns null, no field changes.
			Node[] nodes = TABLE.LOAD.LoadXmlTablesFromFile(path, string.Empty);
			
			if( nodes != null) {
				for( int i = 0 ; i < nodes.Length ; i ++) {
					Node node = nodes[i];
					// Only nodes named Config are read; if several come back, the last one's
					// attributes win.
					if( node.Name == "Config") {

						// Each key is applied only when present, so a file without an attribute
						// keeps that field's current value rather than resetting it.
						if( node["sound_music"] != null )
							SOUND.isEnableMusic = node["sound_music"].ValueBool;

						if( node["sound_effect"] != null )
							SOUND.isEnableSound = node["sound_effect"].ValueBool;

						if( node["vibe"] != null )
							INPUT.is_vibe = node["vibe"].ValueBool;

						if( node["language"] != null ) {
							PUBLISH.language = node["language"].ValueString;
						}

						if( node["is_connected_googleplay"] != null )
							LOGIN.is_connected_googleplay = node["is_connected_googleplay"].ValueBool;
					}
				}
			}
		}
	}
}
