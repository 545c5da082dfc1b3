/// <summary>
/// Day speed levels with explicit values 0, 1 and 2.
/// </summary>
public enum DaySpeedEnum
{
    Normal = 0,
    Speed = 1,
    ExtraSpeed = 2
}
