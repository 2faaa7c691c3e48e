/*
 * Defines an in-memory XML tree: XMLElement carries a tag name, an attribute list and a child
 * list, and XMLText carries text, both as IXMLNode. A constructor given a parent adds the new node
 * to parent.Children, so creating children links the tree; because XMLText's Children returns a
 * new empty list on each get, a node given a text parent is not kept by it. Element lookups search
 * only direct children by tag name, and attribute getters take the first name match in list order.
 */
using System.Collections.Generic;

[System.Serializable]
public struct XMLAttribute {
    public string name;
    public string value;
    public XMLAttribute(string name, string value) {
        this.name = name;
        this.value = value;
    }
    public XMLAttribute(string name) {
        this.name = name;
        value = string.Empty;
    }
    /// <summary>
    /// Yields the attribute's value, not its name.
    /// </summary>
    public override string ToString() {
        return value;
    }
}
[System.Serializable]
public class XMLElement : IXMLNode {
    protected string valueString;
    protected IXMLNode parentNode;
    protected List<IXMLNode> childList;
    protected List<XMLAttribute> attributeList;


    /// <summary>
    /// The children and attributes lists are stored as passed, so later changes by the caller show
    /// in the element.
    /// </summary>
    public XMLElement(string name, IXMLNode parent, List<IXMLNode> children, List<XMLAttribute> attributes) {
        valueString = name;
        parentNode = parent;
        childList = children;
        attributeList = attributes;
        if (parent != null) {
            parent.Children.Add(this);
        }
    }
   

    public XMLElement(string name, IXMLNode parent, List<IXMLNode> children) {
        valueString = name;
        parentNode = parent;
        childList = children;
        attributeList = new List<XMLAttribute>();
        if (parent != null) {
            parent.Children.Add(this);
        }
    }
    
    public XMLElement(string name, IXMLNode parent) {
        valueString = name;
        parentNode = parent;
        childList = new List<IXMLNode>();
        attributeList = new List<XMLAttribute>();
        if (parent != null) {
            parent.Children.Add(this);
        }
    }

    /// <summary>
    /// For an element this is the tag name, which FindChildren and FindChildrens match against.
    /// </summary>
    public string value {
        get {
            return valueString;
        }
        set {
            valueString = value;
        }
    }
    public XMLNodeType type {
        get {
            return XMLNodeType.Element;
        }
    }
    public IXMLNode Parent {
        get {
            return parentNode;
        }
    }
    public List<IXMLNode> Children {
        get {
            return childList;
        }
        set {
            childList = value;
        }
    }
    public List<XMLAttribute> Attributes {
        get {
            return attributeList;
        }
        set {
            attributeList = value;
        }
    }

    public bool IsExistAttribute(string attrName) {
        for (int ii = 0; ii < Attributes.Count; ii++) {
            XMLAttribute attr = Attributes[ii];
            // An attribute that is present with an empty value counts as absent.
            if (attr.name == attrName && attr.value != string.Empty) {
                return true;
            }
        }
        return false;
    }

    public string GetAttribute(string attrName) {
        for (int ii = 0; ii < Attributes.Count; ii++) {
            XMLAttribute attr = Attributes[ii];
            if (attr.name == attrName) {
                return attr.value;
            }
        }
        // On a miss this logs and returns an empty string; GetAttribute_string returns the same
        // without logging.
        UnityEngine.Debug.Log("== [XML Parse Error] attribute not found: '" + attrName + "'");
        return string.Empty;
    }
    public object GetAttribute_enum(System.Type enumType, string attrName) {
        for (int ii = 0; ii < Attributes.Count; ii++) {
            XMLAttribute attr = Attributes[ii];
            if (attr.name == attrName) {
                object obj = null;
                try {
                    // Enum.Parse matches names case-sensitively and also accepts numeric text; a
                    // failed parse logs and returns null, as does a missing attribute.
                    obj = System.Enum.Parse(enumType, attr.value);
                } catch (System.Exception) {
                    UnityEngine.Debug.Log("== [XML Parse Error] Enum Type is wrong : '" + attr.value + "' (to " + enumType + ")");
                }
                return obj;
            }
        }
        UnityEngine.Debug.Log("== [XML Parse Error] attribute not found: '" + attrName + "'");
        return null;
    }

    public string GetAttribute_string(string attrName) {
        for (int ii = 0; ii < Attributes.Count; ii++) {
            XMLAttribute attr = Attributes[ii];
            if (attr.name == attrName) {
                return attr.value;
            }
        }
        return string.Empty;
    }

    public uint GetAttribute_UInt32(string attrName, uint defaultValue = 0) {
        string str = GetAttribute(attrName);

        // Missing or empty text returns defaultValue; otherwise Convert parses with the current
        // culture and throws FormatException or OverflowException on bad text.
        if(str == null  || str.Length == 0 ) return defaultValue;

        return System.Convert.ToUInt32(GetAttribute(attrName));
    }

    public int GetAttribute_Int32(string attrName, int defaultValue = 0) {
        string str = GetAttribute(attrName);

        if(str == null || str.Length == 0 ) return defaultValue;

        return System.Convert.ToInt32(GetAttribute(attrName));
    }

    public float GetAttribute_float(string attrName, float defaultValue = 0) {
        string str = GetAttribute(attrName);

        if(str == null || str.Length == 0 ) return defaultValue;

        // Parsing uses the invariant culture, so "1.5" reads as 1.5 whatever the device locale.
        return (float)System.Convert.ToDouble(GetAttribute(attrName), System.Globalization.CultureInfo.InvariantCulture);
    }

    public bool GetAttribute_bool(string attrName, bool defaultValue = false) {
        string str = GetAttribute(attrName);

        if(str == null || str.Length == 0 ) return defaultValue;

        // The text is read as an integer, so "1" gives true, "0" gives false and "true" throws
        // FormatException.
        return System.Convert.ToBoolean(GetAttribute_Int32(attrName, 0));
    }

    public double GetAttribute_double(string attrName) {
        return System.Convert.ToDouble(GetAttribute(attrName), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns every direct child element with that tag, in order, possibly none; path is a single
    /// name, not nested, and unlike FindChildren a null child list is not checked.
    /// </summary>
    public List<XMLElement> FindChildrens(string path) {
        List<XMLElement> founds = new List<XMLElement>();
        for (int ii = 0; ii < Children.Count; ii++) {
            XMLElement element = Children[ii] as XMLElement;
            if (element != null && path == element.value) {
                founds.Add(element as XMLElement);
                continue;
            }
        }
        return founds;
    }

    public XMLElement FindChildren(string path) {
        // Returns the first matching direct child, or null.
        if (Children == null) return null;
        for (int ii = 0; ii < Children.Count; ii++) {
            XMLElement element = Children[ii] as XMLElement;
            if (element != null && path == element.value) {
                return element as XMLElement;
            }
        }
        return null;
    }
}
[System.Serializable]
public class XMLText : IXMLNode {
    protected string valueString;
    protected IXMLNode parentNode;

    public XMLText(string text, IXMLNode parent) {
        valueString = text;
        parentNode = parent;
        if (parent != null) {
            parent.Children.Add(this);
        }
    }
    public string value {
        get {
            return valueString;
        }
        set {
            valueString = value;
        }
    }
    public XMLNodeType type {
        get {
            return XMLNodeType.Text;
        }
    }
    public IXMLNode Parent {
        get {
            return parentNode;
        }
    }
    public List<IXMLNode> Children {
        get {
            // A new empty list is made on each get and the setters ignore their input, so adding
            // to a text node's Children or Attributes has no lasting effect.
            return new List<IXMLNode>();
        }
        set {
        }
    }
    public List<XMLAttribute> Attributes {
        get {
            return new List<XMLAttribute>();
        }
        set {
        }
    }

    public override string ToString() {
        return valueString;
    }
}
