// Stand-in for Unity's runtime services: Time, Input, Screen, Application, SystemInfo, Debug, Handheld, RenderSettings.
// The host sets the data folder (Host.PersistentDataPath) and the keys (Input.Hold); time advances by Host.Frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Fixed at 720 by 1280 in this stub, while Unity's Screen reports the real screen size.
	/// </summary>
	public static class Time
	{
		static float s_timeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

		internal static void Advance(float dt)
		{
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
	}

	public enum KeyCode
	{
		A,
		D,
		Escape,
		Return,
		Space,
	}

	public static class Input
	{
		static Dictionary<KeyCode, int> s_pending = new Dictionary<KeyCode, int>();
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_up = new HashSet<KeyCode>();

		/// <summary>The host's part: the key is held for the next frames, and released in the last of them.</summary>
		public static void Hold(KeyCode key, int frames) { s_pending[key] = frames; }

		internal static void BeginFrame()
		{
			s_held.Clear();
			s_up.Clear();
			foreach (KeyCode key in new List<KeyCode>(s_pending.Keys))
			{
				s_held.Add(key);
				if (--s_pending[key] <= 0)
				{
					s_pending.Remove(key);
					s_up.Add(key);
				}
			}
		}

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum RuntimePlatform
	{
		WindowsEditor,
		Android,
	}

	public enum SystemLanguage
	{
		English,
		Korean,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				if (Host.PersistentDataPath == null)
					Host.PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-player-data");
				Directory.CreateDirectory(Host.PersistentDataPath);
				return Host.PersistentDataPath;
			}
		}

		/// <summary>
		/// Always Android in this stub, whatever the host runs on, while Unity reports the platform
		/// the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static SystemLanguage systemLanguage
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
		}

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static bool runInBackground { get; set; }

		public static void LoadLevel(string name) { Host.RequestScene(name); }

		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				int hash = 17;
				foreach (char c in Environment.MachineName + "/" + Environment.UserName)
					hash = hash * 31 + c;
				return hash.ToString("x8");
			}
		}

		public static string deviceModel { get { return Environment.OSVersion.Platform.ToString(); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
	}

	public static class Handheld
	{
		/// <summary>
		/// Empty in this stub, while Unity vibrates the device on handheld platforms.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class RenderSettings
	{
		public static Color fogColor = Color.gray;
	}
}
