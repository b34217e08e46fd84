/// <summary>
/// Gift kinds: none, free, or video, with NONE at zero.
/// </summary>
public enum GIFT_TYPE
{
    NONE,
    FREE,
    VIDEO
}
