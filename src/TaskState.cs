/// <summary>
/// Task states: NONE by default, then idle, active, passive and finished.
/// </summary>
public enum TaskState
{
    NONE,
    IDLE,
    ACTIVE,
    PASSIVE,
    FINISHED
}
