/// <summary>
/// Four schools, plus None as the zero default.
/// </summary>
public enum Schools
{
    None,
    SCHOOL_1,
    SCHOOL_2,
    SCHOOL_3,
    SCHOOL_4
}
