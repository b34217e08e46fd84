/// <summary>
/// Game states: NONE by default, then MOVING, GAME, PAUSE and FINISH.
/// </summary>
public enum GameState
{
    NONE,
    MOVING,
    GAME,
    PAUSE,
    FINISH
}
