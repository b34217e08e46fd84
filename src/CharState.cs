/// <summary>
/// Character states; NONE is zero, so it is the default value.
/// </summary>
public enum CharState
{
    NONE,
    SCROLL,
    IDLE,
    DYING,
    DEAD
}
