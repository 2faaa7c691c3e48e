using System.Collections.Generic;
using System.Reflection;

namespace TABLE
{
	/// <summary>
	/// One data table: the rows of one XML text, bound into V objects by LOAD.BindObject. There is
	/// one instance a (K, V) pair; K is only a tag type (INFO.BODY ...).
	/// </summary>
	public class ITable<K, V> where V : class, new()
	{
		static ITable<K, V>			m_inst		= new ITable<K, V>();
		public static ITable<K, V>	Inst		{ get { return m_inst; } }

		List<V>						m_rows		= new List<V>();
		Dictionary<string, V>		m_keys		= new Dictionary<string, V>();
		Dictionary<int, V>			m_ids		= new Dictionary<int, V>();

		public int					Count		{ get { return m_rows.Count; } }

		/// <summary>
		/// Row by its "key" field; null when no row has that key.
		/// </summary>
		public V this[string key]
		{
			get
			{
				V row;
				if (key != null && m_keys.TryGetValue(key, out row))
				{
					return row;
				}
				return null;
			}
		}

		/// <summary>
		/// Row by its "id" field (not its position); null when no row has that id.
		/// </summary>
		public V this[int id]
		{
			get
			{
				V row;
				if (m_ids.TryGetValue(id, out row))
				{
					return row;
				}
				return null;
			}
		}

		/// <summary>
		/// Row by position, in file order.
		/// </summary>
		public V GetByIndex(int index)
		{
			return m_rows[index];
		}

		/// <summary>
		/// Replaces the rows with those of the XML text: the root's child elements named rowName,
		/// or every child element when rowName is "". The first row of a key or id wins a lookup; a
		/// row without a key is found by id and index only.
		/// </summary>
		public void BindFromString(string text, string rowName)
		{
			m_rows.Clear();
			m_keys.Clear();
			m_ids.Clear();

			FieldInfo key_field = typeof(V).GetField("key");
			FieldInfo id_field = typeof(V).GetField("id");

			Node[] nodes = LOAD.LoadXmlTablesFromString(text, rowName);
			for (int i = 0; i < nodes.Length; ++i)
			{
				V row = new V();
				LOAD.BindObject(row, nodes[i]);
				m_rows.Add(row);

				if (key_field != null)
				{
					string key = (string)key_field.GetValue(row);
					if (key != string.Empty && !m_keys.ContainsKey(key))
					{
						m_keys.Add(key, row);
					}
				}

				if (id_field != null)
				{
					int id = (int)id_field.GetValue(row);
					if (!m_ids.ContainsKey(id))
					{
						m_ids.Add(id, row);
					}
				}
			}
		}
	}

	// Short names that PLAYER uses; they share the instance of the ITable they derive from.
	public class BODY : ITable<INFO.BODY, INFO.BodyInfo> {}
	public class WEAPON : ITable<INFO.WEAPON, INFO.WeaponInfo> {}
	public class DRONE : ITable<INFO.DRONE, INFO.DroneInfo> {}
	public class BOOSTER : ITable<INFO.BOOSTER, INFO.BoosterInfo> {}
	public class MISSION : ITable<INFO.MISSION, INFO.MissionInfo> {}
}
