/// <summary>
/// Token kinds for XML text, with None as the default value 0.
/// </summary>
public enum XMLTokenType
{
    None,
    Declaration,
    EntityElement,
    StartElement,
    EndElement,
    Attribute,
    Text,
    Entity
    }
