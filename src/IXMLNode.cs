/*
 * Contract for an XML tree node that is either text or an element, with a parent link, attributes
 * and child nodes.
 */
using System.Collections.Generic;

public interface IXMLNode
{
    string value { get; set; }
    XMLNodeType type { get; }
    IXMLNode Parent { get; }
    List<XMLAttribute> Attributes { get; set; }
    List<IXMLNode> Children { get; set; }
}
