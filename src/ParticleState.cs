/// <summary>
/// Particle states, with ACTIVE at zero as the default, then REMOVING and PASSIVE.
/// </summary>
public enum ParticleState
{
    ACTIVE,
    REMOVING,
    PASSIVE
}
