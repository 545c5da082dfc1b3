/*
 * Maps each achievement enum value to its identifier string on each platform store, kept in an
 * editor-made asset and looked up by enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class AchievementConfig
{
    public AchievementEnum Achievement;
    public string SteamID;
    public string AppStoreID;
    public string GooglePlayID;
    public string XboxLiveID;
    public string MacAppStoreID;
}

[CreateAssetMenu(fileName = "AchievementsSO", menuName = "Scriptable Objects/Achievements SO")]
public class AchievementsSO : ScriptableObject
{
    [SerializeField]
    private List<AchievementConfig> _achievements;

    public AchievementConfig GetAchievementConfig(AchievementEnum achievementEnum)
    {
        // Returns null when no entry matches, and throws if two entries share the same enum value.
        return _achievements.SingleOrDefault(e=> e.Achievement == achievementEnum);
    }
}
