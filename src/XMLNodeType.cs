/// <summary>
/// Kinds of XML node, where Text is 0 and Element is 1.
/// </summary>
public enum XMLNodeType
{
    Text,
    Element,
}
