/// <summary>
/// Each state sends the animator trigger of the same role (Character.SetCharacterAnimState).
/// Idle is 0, the default.
/// </summary>
public enum CharAnimationState
{
    Idle,
    Walk,
    Shoot,
    Dead,
    DeadHead,
    Reset
}
