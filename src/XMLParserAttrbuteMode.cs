/// <summary>
/// Three attribute modes, for an attribute's name, its assignment and its value.
/// </summary>
public enum XMLParserAttrbuteMode
{
    Name,
    Assignment,
    Value,
}
