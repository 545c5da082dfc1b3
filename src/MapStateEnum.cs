/// <summary>
/// Map states; AtEndDay shares AtNight's value, so both compare equal.
/// </summary>
public enum MapStateEnum
{
    AtNight,
    AtDay,
    AtEndDay = AtNight
}
