/// <summary>
/// Calendar special event types: the default one or Halloween.
/// </summary>
public enum CalendarSpecialEventTypeEnum
{
    Default,
    Halloween
}
