/// <summary>
/// Static slots for the shared ScriptableObject assets read by the managers and UI controllers.
/// Each is null until something assigns it, which is why Shell checks Audio for null before reading
/// its mixer snapshot.
/// </summary>
public static class ScriptableObjectsManager
{
    public static SettingsSO Settings { get; set; }

    public static MapEntryConfigLibrarySO MapEntryConfigLibrary { get; set; }

    public static PrefabLibrarySO PrefabLibrary { get; set; }

    public static SpriteLibrarySO SpriteLibrary { get; set; }

    public static AudioSO Audio { get; set; }

    public static CutsceneLibrarySO CutsceneLibrary { get; set; }

    public static SentenceLibrarySO SentenceLibrary { get; set; }

    public static AchievementsSO Achievements { get; set; }
}
