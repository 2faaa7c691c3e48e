// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and RequireComponent.
// A real hierarchy: AddComponent calls Awake, Destroy takes effect at the end of the frame (Host.Frame),
// and a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = string.Empty;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a), aliveB = IsAlive(b);
			if (!aliveA || !aliveB)
				return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !IsAlive(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// The type is given by its short name, so a GameObject prints as "Cube (GameObject)",
		/// where Unity writes the full name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Host.MarkDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Host.MarkDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (IsAlive(go))
				go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is Component)
			{
				Component c = (Component)original;
				GameObject copy = GameObject.Clone(c.gameObject);
				return copy.GetComponent(c.GetType());
			}
			return GameObject.Clone((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is Component ? ((Component)copy).transform : ((GameObject)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }

		/// <summary>The components of that type on this object and its children, in hierarchy order; unlike
		/// GetComponent it never adds one. Inactive objects count only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			List<T> list = new List<T>();
			if (includeInactive || m_gameObject.activeInHierarchy)
				CollectInChildren(transform, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list) where T : class
		{
			foreach (Component c in t.gameObject.m_components)
			{
				if (c is T && !c.m_destroyed)
					list.Add(c as T);
			}
			foreach (Transform child in t.Children)
			{
				if (includeInactive || child.gameObject.m_activeSelf)
					CollectInChildren(child, includeInactive, list);
			}
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		/// <summary>
		/// Setting enabled only stores the flag here; Unity also calls OnEnable or OnDisable on the
		/// behaviour when the value changes on an active object.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		// Prefab stand-in: an asset template is never ticked; a lazy object creates the children that
		// the code looks up and does not find, and an auto-adding object gives the components it is asked for.
		internal bool m_isAsset;
		internal bool m_lazy;
		internal bool m_autoAdd;
		Transform m_transform;

		/// <summary>
		/// Any string is accepted here, while Unity throws when the assigned tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag = "Untagged";


		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			m_transform = new Transform();
			Attach(m_transform);
			if (!isAsset)
				Host.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parent)
				{
					if (!t.gameObject.m_activeSelf)
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the behaviours of
		/// the object and its active children.
		/// </summary>
		public void SetActive(bool value) { m_activeSelf = value; }

		void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponentNoAdd(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (!m_isAsset)
				Host.Awake(c);
			return c;
		}

		internal Component GetComponentNoAdd(Type type)
		{
			for (int i = 0; i < m_components.Count; ++i)
			{
				Component c = m_components[i];
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = GetComponentNoAdd(type);
			// A class that has a prefab of its own lives on that prefab's root: asking another object for it is a type test.
			if (c == null && m_autoAdd && !m_isAsset && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)
				&& !Resources.HasPrefab(type.Name))
				c = AddComponent(type);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T)
					list.Add(c as T);
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			Component[] list = m_components.ToArray();
			for (int i = 0; i < list.Length; ++i)
			{
				if (list[i] is MonoBehaviour && IsAlive(list[i]))
					Host.CallMessage(list[i], methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			return Host.Find(name);
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> added = new List<Component>();
			GameObject copy = CloneNode(original, null, map, added);
			// References between objects of the copied hierarchy point into the copy, as Unity does.
			foreach (Component c in added)
			{
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						if (!typeof(Object).IsAssignableFrom(f.FieldType))
							continue;
						Object v = f.GetValue(c) as Object;
						Object mapped;
						if (!ReferenceEquals(v, null) && map.TryGetValue(v, out mapped))
							f.SetValue(c, mapped);
					}
				}
			}
			foreach (Component c in added)
				Host.Awake(c);
			return copy;
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> added)
		{
			// The copy keeps the source's name; Unity appends "(Clone)" to the name of the
			// instantiated root.
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.m_lazy = src.m_lazy;
			go.m_autoAdd = src.m_autoAdd;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
				go.transform.SetParentLocal(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				// A fresh instance (its field initializers run) with the public fields of the original, as
				// Unity copies serialized fields: a list or an array is copied too, not shared.
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				{
					// Only public fields are copied. Private [SerializeField] fields and a
					// Behaviour's enabled flag, which is kept in a private field, start at their
					// defaults, while Unity copies both.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Array)
							v = ((Array)v).Clone();
						else if (v is System.Collections.IList)
							v = Activator.CreateInstance(v.GetType(), v);
						f.SetValue(n, v);
					}
				}
				go.Attach(n);
				map[c] = n;
				added.Add(n);
			}
			foreach (Transform child in src.transform.Children)
				CloneNode(child.gameObject, go.transform, map, added);
			return go;
		}
	}
}
