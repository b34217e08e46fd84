/// <summary>
/// Two stand kinds: Broom, the default, or Tower.
/// </summary>
public enum StandType
{
    Broom,
    Tower
}
