/// <summary>
/// Reward actions, with GO_AND_BACK as the zero default, then rating or sharing.
/// </summary>
public enum RewardType
{
    GO_AND_BACK,
    RATE,
    SHARE_FACEBOOK,
    SHARE_TWITTER
}
