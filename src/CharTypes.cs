/// <summary>
/// Character roles: None as the default, two enemy kinds, and Player.
/// </summary>
public enum CharTypes
{
    None,
    Enemy_Boss,
    Enemy_Minion,
    Player
}
