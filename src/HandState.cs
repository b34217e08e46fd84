/// <summary>
/// Hand input phases: targeting, touch down, shooting, shoot end and touch up.
/// </summary>
public enum HandState
{
    TARGETING,
    TOUCH_DOWN,
    SHOOTING,
    SHOOT_END,
    TOUCH_UP
}
