/// <summary>
/// Product states: NONE by default, then OPENED, two lock levels and FAR.
/// </summary>
public enum ProductState
{
    NONE,
    OPENED,
    LOCKED1,
    LOCKED2,
    FAR
}
