using UnityEngine;

/// <summary>
/// Unlocks the platform achievements listed in the AchievementsSO. It goes no further than the
/// StoreManager lets it: without an authenticated store that has achievements, nothing is sent.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public void Init()
    {
        DebugHelper.Log("AchievementManager init");
    }

    public void CompleteAchievement(AchievementEnum achievement)
    {
        if (achievement == AchievementEnum.NONE)
            return;

        if (!CanUseAchievements())
        {
            DebugHelper.Log("(AchievementManager) " + achievement + " not sent: the store has no achievements");
            return;
        }

        AchievementConfig config = ScriptableObjectsManager.Achievements.GetAchievementConfig(achievement);
        DebugHelper.Log("(AchievementManager) Complete " + achievement + " (Steam: " + config?.SteamID + ")");
    }

    public void DisplayNativeUI()
    {
        if (!CanUseAchievements())
        {
            DebugHelper.Log("(AchievementManager) No native UI: the store has no achievements");
            return;
        }
    }

    private bool CanUseAchievements()
    {
        StoreManager store = PersistenceManager.StoreManager;
        return store != null && store.IsAuthenticated && store.HasAchievements;
    }
}
