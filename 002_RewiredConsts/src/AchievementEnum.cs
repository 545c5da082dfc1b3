public enum AchievementEnum
{
    NONE,
    WatchedCreditsTillTheEnd
}
