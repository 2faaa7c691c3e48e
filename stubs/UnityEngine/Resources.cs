// Stand-in for Unity's Resources and its asset types. Resources.Load(path) returns the asset at
// <Host.ResourcesPath>/<path>.<ext> by its extension (.xml/.txt/.bytes a TextAsset, .wav an AudioClip, .mat a Material,
// .png a Texture2D, .prefab a prefab), null when there is no file, as in Unity.
// A .prefab file is empty or lists one child path a line ("Model/Model"), optionally with the components that object
// carries after a colon, and public field values ("Slot_2: ListItem_Weapon_Slot index=1"; "field=@Child/Path" refers to
// an object of the prefab, "@" alone its root; on an asset field "field=Some/Path" loads that asset; a Vector3 is
// written "x;y;z", e.g. "AimPoint: Transform localPosition=0;0;50" places a child); a line
// ": ParticleSystem" is for the root. The root is named after the file and, where a class of the game has that name,
// carries that component; a class that has a prefab of its own is never added to another object on demand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!s_cache.TryGetValue(path, out asset))
			{
				asset = LoadFile(path);
				s_cache[path] = asset;
			}
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object LoadFile(string path)
		{
			string full = Path.Combine(Host.ResourcesPath, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string baseName = Path.GetFileName(full);
			foreach (string file in Directory.GetFiles(dir, baseName + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != baseName)
					continue;
				Object asset = null;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".xml":
					case ".txt":
					case ".bytes":
						asset = new TextAsset(File.ReadAllText(file));
						break;
					case ".wav":
						asset = new AudioClip();
						break;
					case ".mat":
						asset = new Material((Shader)null);
						break;
					case ".png":
						asset = new Texture2D(1, 1);
						break;
					case ".prefab":
						asset = LoadPrefab(baseName, File.ReadAllLines(file));
						break;
				}
				if (asset != null)
				{
					asset.name = baseName;
					return asset;
				}
			}
			return null;
		}

		static GameObject LoadPrefab(string name, string[] lines)
		{
			GameObject root = new GameObject(name, true);
			Type rootType = FindType(name);
			root.m_lazy = true;
			root.m_autoAdd = rootType == null;
			if (rootType != null)
				root.AddComponent(rootType);
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int colon = line.IndexOf(':');
				string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
				GameObject node = root;
				if (path.Length > 0)
				{
					foreach (string part in path.Split('/'))
					{
						Transform child = node.transform.FindChild(part);
						if (child == null)
						{
							GameObject go = new GameObject(part, true);
							go.m_lazy = true;
							go.m_autoAdd = true;
							go.transform.SetParentLocal(node.transform);
							child = go.transform;
						}
						node = child.gameObject;
					}
				}
				if (colon >= 0)
					ApplyComponents(root, node, line.Substring(colon + 1));
			}
			return root;
		}

		static void ApplyComponents(GameObject root, GameObject node, string spec)
		{
			Component last = null;
			foreach (string token in spec.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = token.IndexOf('=');
				if (eq < 0)
				{
					Type type = FindType(token);
					if (type == null)
						throw new Exception("prefab " + root.name + ": no component " + token);
					last = node.GetComponentNoAdd(type) ?? node.AddComponent(type);
					continue;
				}
				string fieldName = token.Substring(0, eq);
				string text = token.Substring(eq + 1);
				FieldInfo field = last.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
				Type ft = field.FieldType;
				object value;
				if (text.StartsWith("@"))
				{
					Transform target = text.Length > 1 ? root.transform.FindChild(text.Substring(1)) : root.transform;
					value = ft == typeof(GameObject) ? (object)target.gameObject : ft == typeof(Transform) ? (object)target : target.gameObject.GetComponentNoAdd(ft) ?? target.gameObject.AddComponent(ft);
				}
				else if (typeof(Object).IsAssignableFrom(ft))
					value = Load(text, ft);
				else if (ft.IsEnum)
					value = Enum.Parse(ft, text);
				else if (ft == typeof(Vector3))
				{
					string[] xyz = text.Split(';');
					value = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture),
						float.Parse(xyz[2], CultureInfo.InvariantCulture));
				}
				else
					value = Convert.ChangeType(text, ft, CultureInfo.InvariantCulture);
				field.SetValue(last, value);
			}
		}

		/// <summary>The component class of that name: the game's first, then the engine's.</summary>
		internal static Type FindType(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t) && (found == null || a.GetName().Name == "Assembly-CSharp"))
					found = t;
			}
			s_types[name] = found;
			return found;
		}

		static HashSet<string> s_prefabs;

		/// <summary>Whether a prefab of that name is under the Resources folder.</summary>
		internal static bool HasPrefab(string name)
		{
			if (s_prefabs == null)
			{
				s_prefabs = new HashSet<string>();
				if (Directory.Exists(Host.ResourcesPath))
				{
					foreach (string file in Directory.GetFiles(Host.ResourcesPath, "*.prefab", SearchOption.AllDirectories))
						s_prefabs.Add(Path.GetFileNameWithoutExtension(file));
				}
			}
			return s_prefabs.Contains(name);
		}

		/// <summary>A child that the code looks up on a prefab's object and that the missing prefab would have held.</summary>
		internal static Transform CreateLazyChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.m_lazy = true;
			go.m_autoAdd = true;
			go.transform.SetParentLocal(parent);
			return go.transform;
		}
	}

	public class TextAsset : Object
	{
		string m_text;

		public TextAsset(string text) { m_text = text; }

		public string text { get { return m_text; } }
	}

	public class AudioClip : Object
	{
		/// <summary>The placeholder clips are silent and last a second.</summary>
		public float length { get { return 1f; } }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
		public Material(Material source) { name = source.name; }

		public void SetColor(string propertyName, Color color) { }
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		RGB24,
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		/// <summary>There is no screen to read: the texture stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
}
