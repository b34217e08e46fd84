/// <summary>
/// Two chest kinds, with SIMPLE as the zero default value.
/// </summary>
public enum ChestType 
{
    SIMPLE,
    SPECIAL
}
