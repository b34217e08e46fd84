/// <summary>
/// PASSIVE is 0, the default, so a pooled bullet is idle until shot. Only an ACTIVE bullet moves
/// and hits.
/// </summary>
public enum BulletState
{
    PASSIVE,
    ACTIVE,
    PROGRESS
}
