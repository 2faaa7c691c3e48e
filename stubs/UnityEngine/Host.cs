// Stand-in for the Unity player loop: the host program calls Host.Frame once a frame. A frame runs Start of the new
// components, Update of every active one in creation order, the due Invoke calls, then removes the destroyed objects,
// then carries out a scene change that Application.LoadLevel asked for (the host builds the named scene).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> s_objects = new List<GameObject>();
		static List<Component> s_components = new List<Component>();
		static List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> s_invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_pendingScene;
		static bool s_placing;

		/// <summary>The host's part: builds the scene of that name (its objects, placed with Place).</summary>
		public static Action<string> SceneBuilder;

		/// <summary>The folder behind Application.persistentDataPath; the host sets it.</summary>
		public static string PersistentDataPath;

		/// <summary>The folder that Resources.Load reads; by default Resources beside the program.</summary>
		public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Set by Application.Quit; the host ends then.</summary>
		public static bool QuitRequested;

		/// <summary>The scene that was built last.</summary>
		public static string CurrentScene { get; private set; }

		internal static void Register(GameObject go)
		{
			go.m_lazy = s_placing;
			s_objects.Add(go);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour && !c.m_awoken)
			{
				s_components.Add(c);
				c.m_awoken = true;
				Call(c, "Awake");
			}
		}

		/// <summary>Objects created inside build are placed by the scene: their missing children are made on demand.</summary>
		public static void Place(Action build)
		{
			s_placing = true;
			try { build(); }
			finally { s_placing = false; }
		}

		/// <summary>Destroys every object not kept with DontDestroyOnLoad and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray())
			{
				if (Object.IsAlive(go) && go.transform.parent == null && !go.transform.root.gameObject.m_keepOnLoad)
					MarkDestroy(go, 0);
			}
			s_invokes.Clear();
			RemoveDestroyed();
			CurrentScene = name;
			if (SceneBuilder != null)
				SceneBuilder(name);
		}

		internal static void RequestScene(string name) { s_pendingScene = name; }

		/// <summary>The host's part: the app goes to the background (true) or comes back (false); every running script
		/// gets OnApplicationPause, as in Unity.</summary>
		public static void ApplicationPause(bool paused)
		{
			Component[] list = s_components.ToArray();
			for (int i = 0; i < list.Length; ++i)
			{
				if (IsRunning(list[i]))
					CallMessage(list[i], "OnApplicationPause", paused);
			}
		}

		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();

			StartNew();

			Component[] list = s_components.ToArray();
			for (int i = 0; i < list.Length; ++i)
			{
				Component c = list[i];
				if (c.m_started && IsRunning(c))
					Call(c, "Update");
			}

			RunInvokes();
			RemoveDestroyed();
			if (s_pendingScene != null)
				LoadScene(s_pendingScene);
		}

		static void StartNew()
		{
			bool any = true;
			while (any)
			{
				any = false;
				Component[] list = s_components.ToArray();
				for (int i = 0; i < list.Length; ++i)
				{
					Component c = list[i];
					if (!c.m_started && IsRunning(c))
					{
						c.m_started = true;
						any = true;
						Call(c, "Start");
					}
				}
			}
		}

		static bool IsRunning(Component c)
		{
			return c is MonoBehaviour && Object.IsAlive(c) && ((Behaviour)c).enabled && Object.IsAlive(c.gameObject)
				&& c.gameObject.activeInHierarchy;
		}

		internal static void Invoke(MonoBehaviour target, string method, float time)
		{
			s_invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(target, new KeyValuePair<string, float>(method, Time.time + time)));
		}

		static void RunInvokes()
		{
			foreach (var item in s_invokes.ToArray())
			{
				if (item.Value.Value <= Time.time)
				{
					s_invokes.Remove(item);
					if (Object.IsAlive(item.Key))
						Call(item.Key, item.Value.Key);
				}
			}
		}

		internal static void MarkDestroy(Object obj, float delay)
		{
			if (Object.IsAlive(obj))
				s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RemoveDestroyed()
		{
			foreach (var item in s_toDestroy.ToArray())
			{
				if (item.Value > Time.time)
					continue;
				s_toDestroy.Remove(item);
				if (!Object.IsAlive(item.Key))
					continue;
				if (item.Key is GameObject)
					DestroyObject((GameObject)item.Key);
				else if (item.Key is Component && !(item.Key is Transform))
					DestroyComponent((Component)item.Key);
			}
		}

		static void DestroyObject(GameObject go)
		{
			foreach (Transform child in go.transform.Children.ToArray())
				DestroyObject(child.gameObject);
			foreach (Component c in go.m_components.ToArray())
				DestroyComponent(c);
			go.transform.SetParentLocal(null);
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed)
				return;
			if (c is MonoBehaviour && c.m_awoken)
				Call(c, "OnDestroy");
			c.m_destroyed = true;
			s_components.Remove(c);
			if (!(c is Transform))
				c.gameObject.m_components.Remove(c);
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in s_objects)
			{
				if (go.name == name && Object.IsAlive(go) && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		/// <summary>The live components of a type, in hierarchy order of their objects (roots in creation order).</summary>
		public static List<T> FindAll<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (Object.IsAlive(go) && go.transform.parent == null)
					list.AddRange(go.transform.GetComponentsInChildren<T>(true));
			}
			return list;
		}

		/// <summary>Exceptions thrown by the game's scripts; as in Unity, each is logged and the frame goes on.</summary>
		public static int Exceptions { get; private set; }

		static void Call(Component c, string name)
		{
			CallMessage(c, name, null);
		}

		internal static void CallMessage(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Exceptions++;
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
		}

		/// <summary>The most derived method of that name, public or not, that takes no argument or the value given.</summary>
		static MethodInfo FindMethod(Type type, string name, object value)
		{
			string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 || (p.Length == 1 && value != null && p[0].ParameterType.IsInstanceOfType(value)))
					{
						found = m;
						if (p.Length == 1)
							break;
					}
				}
			}
			s_methods[key] = found;
			return found;
		}
	}
}
