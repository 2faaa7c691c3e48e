// Stand-in for the Wayward Logic XMLParser class (the rest of that small library is in src: XMLNode.cs, IXMLNode.cs ...).
// The parsing is handed to System.Xml; the result is built from the library's own XMLElement / XMLText nodes.
using System.Xml;

public class XMLParser
{
	string m_text;

	public XMLParser(string xmlText)
	{
		m_text = xmlText;
	}

	/// <summary>A root element whose children are the document's top elements; attributes, text and nested elements kept in order.</summary>
	public XMLElement Parse()
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(m_text);

		XMLElement root = new XMLElement("root", null);
		AddChildren(document, root);
		return root;
	}

	static void AddChildren(XmlNode source, XMLElement parent)
	{
		foreach (XmlNode node in source.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element)
			{
				XMLElement element = new XMLElement(node.Name, parent);
				foreach (XmlAttribute attribute in node.Attributes)
					element.Attributes.Add(new XMLAttribute(attribute.Name, attribute.Value));
				AddChildren(node, element);
			}
			else if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA)
			{
				new XMLText(node.Value, parent);
			}
		}
	}
}
