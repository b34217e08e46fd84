/// <summary>
/// Earning channels with an explicit int backing type and FREE at zero.
/// </summary>
public enum EARN_TYPE : int
{
    FREE,
    BUY,
    FACEBOOK,
    RATE,
    TWEETER
}
