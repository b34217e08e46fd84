/// <summary>
/// Body parts: head, body, two hands and two legs, with HEAD at zero.
/// </summary>
public enum PartType
{
    HEAD,
    BODY,
    LEFT_HAND,
    RIGHT_HAND,
    LEFT_LEG,
    RIGHT_LEG
}
