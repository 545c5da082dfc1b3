/*
 * Keeps the music and sound on/off flags in the shared settings in sync with PlayerPrefs. Load
 * copies each stored int into settings and defaults to on when a key is missing. Each toggle
 * writes the setting and then saves PlayerPrefs at once, and Reset turns both back on through
 * those toggles.
 */
using UnityEngine;

public static class UserPreferencesManager
{
    private const string IS_MUSIC_ON = "IsMusicOn";
    private const string IS_SOUND_ON = "IsSoundOn";

    public static void Load()
    {
        // Any stored value other than 1, including 0, reads as off.
        if (PlayerPrefs.HasKey(IS_MUSIC_ON))
            ScriptableObjectsManager.Settings.IsMusicOn = PlayerPrefs.GetInt(IS_MUSIC_ON) == 1;
        else
            ScriptableObjectsManager.Settings.IsMusicOn = true;

        if (PlayerPrefs.HasKey(IS_SOUND_ON))
            ScriptableObjectsManager.Settings.IsSoundOn = PlayerPrefs.GetInt(IS_SOUND_ON) == 1;
        else
            ScriptableObjectsManager.Settings.IsSoundOn = true;
    }

    public static void Reset()
    {
        //default value
        ToggleMusic(true);
        ToggleSound(true);
    }

    public static void ToggleMusic(bool isOn)
    {
        ScriptableObjectsManager.Settings.IsMusicOn = isOn;

        // The value is written from the setting just assigned: 1 for on and 0 for off.
        PlayerPrefs.SetInt(IS_MUSIC_ON, ScriptableObjectsManager.Settings.IsMusicOn ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void ToggleSound(bool isOn)
    {
        ScriptableObjectsManager.Settings.IsSoundOn = isOn;

        PlayerPrefs.SetInt(IS_SOUND_ON, ScriptableObjectsManager.Settings.IsSoundOn ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void Init()
    {
        Load();
    }

    public static void Exit()
    {
    }
}
