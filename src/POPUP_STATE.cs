/// <summary>
/// Popup states: PASSIVE as the zero default, then ACTIVE and IN_PROCESS.
/// </summary>
public enum POPUP_STATE : int
{
    PASSIVE,
    ACTIVE,
    IN_PROCESS
}
