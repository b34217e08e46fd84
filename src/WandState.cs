/// <summary>
/// Two wand states, with LIGHT as the zero default.
/// </summary>
public enum WandState
{
    LIGHT,
    DARK
}
