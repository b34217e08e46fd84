/// <summary>
/// Same three members and ordinals as POPUP_STATE: passive, active and in process.
/// </summary>
public enum SOURCE_STATE : int
{
    PASSIVE,
    ACTIVE,
    IN_PROCESS
}
