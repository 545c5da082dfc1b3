/// <summary>
/// Static slots for the shared managers and the scene transition controller. Each stays null until
/// something assigns it, which is why AchievementManager and LeaderboardManager check StoreManager
/// for null.
/// </summary>
public static class PersistenceManager
{
    public static SceneTransitionUIController SceneTransitionUIController { get; set; }

    public static SoundManager SoundManager { get; set; }

    public static StoreManager StoreManager { get; set; }

    public static LeaderboardManager LeaderboardManager { get; set; }

    public static AchievementManager AchievementManager { get; set; }

    public static NotificationManager NotificationManager { get; set; }
}
