using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;

namespace TABLE
{
	/// <summary>
	/// Reads XML tables into Nodes, and fills objects from Nodes by field name.
	///
	/// Filling rules (BindObject):
	/// - An attribute sets the public field of the same name: string as is; int and float parsed with
	///   the invariant culture; bool "1"/"true" is true; Vector2 and float[] written "a,b[,c]";
	///   ValueSetInt through the Base of the instance the field already holds. Attributes that
	///   name no field are skipped.
	/// - A child element fills the field that m_child_fields names for it (the first of them that
	///   the object has): an array field gets a new array of those children in order, a List field
	///   gets a new List of them, any other class field gets the single child. Each child is filled by the
	///   same rules, so nesting goes to any depth.
	/// - String fields left null become "", so a missing string column reads as empty.
	/// </summary>
	public static class LOAD
	{
		static string[,] m_child_fields =
		{
			{ "Property",	"properties" },			// WeaponInfo.properties (WeaponProperty[10])
			{ "Property",	"property" },			// EnemyAbilityInfo.property (List<EnemyAbilityProperty>)
			{ "Addon",		"addons" },				// WeaponInfo.addons (WeaponAddon[2])
			{ "Wave",		"sector_wave_list" },	// StageInfo.sector_wave_list (List<WaveInfo>)
			{ "Reward",		"reward" },				// WaveInfo.reward (ItemRewardInfo)
			{ "Drop",		"drop_list" },			// ItemRewardInfo.drop_list (List<ItemDropRatio>)
		};

		/// <summary>
		/// The root's child elements named rowName (every child element when rowName is "") of the
		/// XML file at path; null when there is no such file.
		/// </summary>
		public static Node[] LoadXmlTablesFromFile(string path, string rowName)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			return LoadXmlTablesFromString(File.ReadAllText(path), rowName);
		}

		public static Node[] LoadXmlTablesFromString(string text, string rowName)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text);

			List<Node> rows = new List<Node>();
			foreach (XmlNode child in doc.DocumentElement.ChildNodes)
			{
				if (child is XmlElement && (rowName == string.Empty || child.Name == rowName))
				{
					rows.Add(ReadNode((XmlElement)child));
				}
			}
			return rows.ToArray();
		}

		static Node ReadNode(XmlElement element)
		{
			Node node = new Node(element.Name);
			foreach (XmlAttribute attribute in element.Attributes)
			{
				node.AddAttribute(attribute.Name, attribute.Value);
			}
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child is XmlElement)
				{
					node.AddChild(ReadNode((XmlElement)child));
				}
			}
			return node;
		}

		public static void BindObject(object target, Node node)
		{
			Type type = target.GetType();

			for (int i = 0; i < node.Attributes.Count; ++i)
			{
				FieldInfo field = type.GetField(node.Attributes[i].Name);
				if (field != null)
				{
					SetField(target, field, node.Attributes[i]);
				}
			}

			// Children of one element name, in file order.
			Dictionary<string, List<Node>> groups = new Dictionary<string, List<Node>>();
			for (int i = 0; i < node.Children.Count; ++i)
			{
				Node child = node.Children[i];
				if (!groups.ContainsKey(child.Name))
				{
					groups.Add(child.Name, new List<Node>());
				}
				groups[child.Name].Add(child);
			}

			foreach (KeyValuePair<string, List<Node>> group in groups)
			{
				FieldInfo field = GetChildField(type, group.Key);
				if (field != null)
				{
					SetChildField(target, field, group.Value);
				}
			}

			FieldInfo[] fields = type.GetFields();
			for (int i = 0; i < fields.Length; ++i)
			{
				if (fields[i].FieldType == typeof(string) && fields[i].GetValue(target) == null)
				{
					fields[i].SetValue(target, string.Empty);
				}
			}
		}

		static FieldInfo GetChildField(Type type, string elementName)
		{
			for (int i = 0; i < m_child_fields.GetLength(0); ++i)
			{
				if (m_child_fields[i, 0] == elementName)
				{
					FieldInfo field = type.GetField(m_child_fields[i, 1]);
					if (field != null)
					{
						return field;
					}
				}
			}
			return null;
		}

		static void SetChildField(object target, FieldInfo field, List<Node> nodes)
		{
			Type type = field.FieldType;

			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), nodes.Count);
				for (int i = 0; i < nodes.Count; ++i)
				{
					array.SetValue(CreateObject(type.GetElementType(), nodes[i]), i);
				}
				field.SetValue(target, array);
			}
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < nodes.Count; ++i)
				{
					list.Add(CreateObject(type.GetGenericArguments()[0], nodes[i]));
				}
				field.SetValue(target, list);
			}
			else
			{
				field.SetValue(target, CreateObject(type, nodes[0]));
			}
		}

		static object CreateObject(Type type, Node node)
		{
			object obj = Activator.CreateInstance(type);
			BindObject(obj, node);
			return obj;
		}

		static void SetField(object target, FieldInfo field, NodeAttribute attribute)
		{
			Type type = field.FieldType;
			string text = attribute.ValueString;

			if (type == typeof(string))
			{
				field.SetValue(target, text);
			}
			else if (type == typeof(int))
			{
				field.SetValue(target, int.Parse(text, CultureInfo.InvariantCulture));
			}
			else if (type == typeof(float))
			{
				field.SetValue(target, ParseFloat(text));
			}
			else if (type == typeof(bool))
			{
				field.SetValue(target, attribute.ValueBool);
			}
			else if (type == typeof(Vector2))
			{
				float[] values = ParseFloats(text);
				field.SetValue(target, new Vector2(values[0], values[1]));
			}
			else if (type == typeof(float[]))
			{
				field.SetValue(target, ParseFloats(text));
			}
			else if (type == typeof(ValueSetInt))
			{
				((ValueSetInt)field.GetValue(target)).Base = int.Parse(text, CultureInfo.InvariantCulture);
			}
		}

		static float ParseFloat(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		static float[] ParseFloats(string text)
		{
			string[] parts = text.Split(',');
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; ++i)
			{
				values[i] = ParseFloat(parts[i].Trim());
			}
			return values;
		}
	}
}
