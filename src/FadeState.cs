/// <summary>
/// Fade states: none, fading in, fading out and idle.
/// </summary>
public enum FadeState
{
    NONE,
    FADE_IN,
    FADE_OUT,
    IDLE
}
