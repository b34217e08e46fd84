/// <summary>
/// Gift availability states: NONE, then countdown, opened and not available.
/// </summary>
public enum GIFT_STATE
{
    NONE,
    COUNT_DOWN,
    OPENED,
    NOT_AVAILABLE
}
