using System.Collections.Generic;
using System.Xml;

namespace TABLE
{
	/// <summary>
	/// One XML element: a name, attributes in order and child elements. Read by LOAD, written by
	/// SAVE.SaveXmlTables.
	/// </summary>
	public class Node
	{
		string						m_name;
		List<NodeAttribute>			m_attributes	= new List<NodeAttribute>();
		List<Node>					m_children		= new List<Node>();

		public string				Name			{ get { return m_name; } }
		public List<NodeAttribute>	Attributes		{ get { return m_attributes; } }
		public List<Node>			Children		{ get { return m_children; } }

		public Node(string name)
		{
			m_name = name;
		}

		/// <summary>
		/// The attribute of that name; null when the element has none.
		/// </summary>
		public NodeAttribute this[string name]
		{
			get
			{
				for (int i = 0; i < m_attributes.Count; ++i)
				{
					if (m_attributes[i].Name == name)
					{
						return m_attributes[i];
					}
				}
				return null;
			}
		}

		public void AddAttribute(string name, string value)
		{
			m_attributes.Add(new NodeAttribute(name, value));
		}

		/// <summary>
		/// Written "true" or "false".
		/// </summary>
		public void AddAttribute(string name, bool value)
		{
			AddAttribute(name, value ? "true" : "false");
		}

		public void AddChild(Node child)
		{
			m_children.Add(child);
		}

		public void WriteTo(XmlWriter writer)
		{
			writer.WriteStartElement(m_name);
			for (int i = 0; i < m_attributes.Count; ++i)
			{
				writer.WriteAttributeString(m_attributes[i].Name, m_attributes[i].ValueString);
			}
			for (int i = 0; i < m_children.Count; ++i)
			{
				m_children[i].WriteTo(writer);
			}
			writer.WriteEndElement();
		}
	}

	public class NodeAttribute
	{
		string						m_name;
		string						m_value;

		public string				Name			{ get { return m_name; } }
		public string				ValueString		{ get { return m_value; } }

		/// <summary>
		/// "1" and "true" (any case) are true; anything else is false.
		/// </summary>
		public bool					ValueBool		{ get { return m_value == "1" || m_value.ToLowerInvariant() == "true"; } }

		public NodeAttribute(string name, string value)
		{
			m_name = name;
			m_value = value;
		}
	}
}
