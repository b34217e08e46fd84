/// <summary>
/// Shield states: NONE by default, then active, process and passive.
/// </summary>
public enum ShieldState
{
    NONE,
    ACTIVE,
    PROCESS,
    PASSIVE
}
