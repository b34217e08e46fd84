/// <summary>
/// Six enemy spawn variants, with Spawn1 as the zero default.
/// </summary>
public enum EnemySpawnType
{
    Spawn1,
    Spawn2,
    Spawn3,
    Spawn4,
    Spawn5,
    Spawn6
}
