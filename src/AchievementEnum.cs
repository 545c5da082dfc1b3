/// <summary>
/// Achievements the game can complete; AchievementManager ignores NONE.
/// </summary>
public enum AchievementEnum
{
    NONE,
    WatchedCreditsTillTheEnd,
    Map001Souvenir
}
