/// <summary>
/// Where a bullet landed: a wall or the ground, a body, a head, or a bonus item.
/// </summary>
public enum BulletHit
{
    Wall,
    Body,
    Head,
    Bonus
}
