/// <summary>
/// Video outcomes: none, watched, error or cancel.
/// </summary>
public enum VIDEO_STATE
{
    NONE,
    WATCHED,
    ERROR,
    CANCEL
}
