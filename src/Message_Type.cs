/// <summary>
/// Message severities with an explicit int type: message, warning and error.
/// </summary>
public enum Message_Type : int
{
    MESSAGE,
    WARNING,
    ERROR
}
