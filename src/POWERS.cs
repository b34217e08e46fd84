/// <summary>
/// Power levels from None through LOW, MEDIUM and HIGH up to SUPPER.
/// </summary>
public enum POWERS
{
    None,
    LOW,
    MEDIUM,
    HIGH,
    SUPPER
}
