/// <summary>
/// Door states: NONE by default, then CLOSED, OPENED and an ACTION phase.
/// </summary>
public enum DoorState
{
    NONE,
    CLOSED,
    OPENED,
    ACTION
}
