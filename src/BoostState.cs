/// <summary>
/// PASSIVE is 0, the default: a boost is off until time is added to it.
/// </summary>
public enum BoostState
{
    PASSIVE,
    ACTIVE
}
