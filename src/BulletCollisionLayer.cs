/// <summary>
/// The side a character's bullets belong to.
/// </summary>
public enum BulletCollisionLayer
{
    Enemy,
    Player
}
