/*
 * Inspector-editable asset holding game-wide settings. It covers per-emitter colours, day speed
 * time scales, UI and weather colours, save file names with cloud flags, click and gesture
 * thresholds, camera speeds, audio, scene transitions, background day/night timing and ambient
 * effect timing. Only the two emitter colour lookups contain logic; every other member is a plain
 * public field.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "SettingsSO", menuName = "Scriptable Objects/Settings SO" )]
public class SettingsSO : ScriptableObject
{
    [Header( "Game" )]
    public Color[] _emitterTypeColors;

    public Color[] _emitterTypeFrequencyLineColors;

    public float[] TimeScaleDaySpeed;

    public int UnLockMapEntryIndex;

    /// <summary>
    /// Unknown falls back to grey without indexing. Any other type whose value is at or past the
    /// array's length throws IndexOutOfRangeException.
    /// </summary>
    public Color GetEmitterTypeColor(EmitterTypeEnum emitterType)
    {
        if (emitterType != EmitterTypeEnum.Unknown)
        {
            return this._emitterTypeColors[(int)emitterType];
        }
        return Color.grey;
    }

    /// <summary>
    /// Uses the same lookup rule as GetEmitterTypeColor, applied to the frequency line colour
    /// array.
    /// </summary>
    public Color GetEmitterTypeFrequencyLineColor(EmitterTypeEnum emitterType)
    {
        if (emitterType != EmitterTypeEnum.Unknown)
        {
            return this._emitterTypeFrequencyLineColors[(int)emitterType];
        }
        return Color.grey;
    }

    [Header( "UI" )]
    public Color HighlightColor;

    public Color DarkGrayColor;
    public Color ShopBrowserItem_BGColor;

    public Color ShopBrowserItem_ManagedColor;

    public Color EntryMapCompleted_BGColor;

    public Color NegativeColor;

    [Header( "Weather" )]
    public RainSettings[] RainSettings;
    [Space( 6 )]
    public SnowSettings[] SnowSettings;

    [Space( 6 )]
    public Vector2[] ThunderPositions;

    [Space( 6 )]
    public Sprite[] ShootingStarSprites;

    [Header( "Application" )]
    public string SavedGameSessionFileName = "SavedGameSession";
    public string SavedMapCompletionFileName = "SavedMapCompletion";
    public string SavedGameDataFileName = "SavedGameData";
    public bool GameSessionSaveToCloudIfPossible = true;
    public bool MapCompletionSaveToCloudIfPossible = true;
    public bool GameDataSaveToCloudIfPossible = true;
    public int TargetFPS = 30;

    /// <summary>
    /// Two clicks form a double click only within this many seconds (0.35 by default, kept between
    /// 0.1 and 0.8 in the inspector). They must also be no farther apart than the distance below.
    /// </summary>
    [Range( 0.1f, 0.8f )]
    public float MaxDurationBetweenClicksForDoubleClick = 0.35f;
    public float MaxDistanceBetweenClicksForDoubleClick = 5f;
    public float MinDistanceForPanning = 1f;
    public float MinDistanceForZooming = 1f;

    [Header( "Preferences" )]
    [HideInInspector]
    public bool IsMusicOn = true;
    [HideInInspector]
    public bool IsSoundOn = true;

    [Header( "Camera" )]
    [Tooltip( "for bounds calculation" )]
    public float CameraReferenceScreenRatio = (16.0f / 9.0f);
    public float CameraPanSpeed = 14;
    public float CameraPanSpeedJoystick = 14;
    public float CameraZoomSpeedTouch = 0.05f;
    public float CameraZoomSpeedMouse = 8;
    public float CameraZoomSpeedJoystick = 0.1f;
    [Range( 0, 0.5f )]
    public float CameraPanTweenDuration = 0.15f;
    [Range( 0, 0.5f )]
    public float CameraZoomTweenDuration = 0.15f;
    public bool DoubleClickToResetCamera = true;
    [Range( 0.5f, 3 )]
    public float CameraOutOfBoundsPanResist = 1;

    [Header( "Audio" )]
    [Range( 0, 1 )]
    public float AudioAmbientVolume = 0.05f;

    [Header( "Scene Transition" )]
    public float SceneTransitionDefaultFadeInDuration = 0.4f;
    public float SceneTransitionDefaultFadeOutDuration = 0.8f;
    public Color SceneTransitionDefaultColor = Color.black;

    [Header( "Background" )]
    public Color DayColorMapSprite = Color.white;
    public float DayToBrightColorMapSpriteAnimationDuration = 1;
    public float DayColorBackgroundGradientDuration = 1;
    public float DayColorBackgroundGradientDelay = 0.1f;

    [Space( 6 )]
    public Color BrightColorMapSprite = Color.white;
    public float BrightToNightColorMapSpriteAnimationDuration = 1;

    [Space( 6 )]
    public Color NightColorMapSprite = Color.blue;
    public float NightToBrightColorMapSpriteAnimationDuration = 1.5f;
    public float BrightToDayColorMapSpriteAnimationDuration = 1.5f;
    public float NightColorBackgroundGradientDuration = 1.5f;
    public float NightColorBackgroundGradientDelay = 0.7f;

    [Space( 6 )]
    public Vector2 StarsScaleMinMax = new Vector2( 1f, 1.5f );
    public Vector2 StarsRotationMinMax = new Vector2( -50, 50 );
    public Vector2 StarsAlphaMinMax = new Vector2( 0.2f, 1f );
    public Vector2 StarsFadeDurationMinMax = new Vector2( 0.5f, 2f );

    [Header( "Lost Animation" )]
    public float LostLightingCheckEveryXSeconds = 0.5f;
    /// <summary>
    /// Kept between 0 and 1 despite the Pct name, so 0.15 stands for 15 percent.
    /// </summary>
    [Range( 0, 1 )]
    public float LostLightingRiskPct = 0.15f;
    public float LostLightingDurationMin = 0.1f;
    public float LostLightingDurationMax = 0.5f;

    public float ThunderCheckEveryXSeconds = 15f;
    public float ThunderDuration = 0.1f;

    public float ShootingStarTimeStartingFromNight = 4f;
    public Vector2 ShootingStarDirectionMin = new Vector2( 1, 1 );
    public Vector2 ShootingStarDirectionMax = new Vector2( 2, 2 );
    public Vector2 ShootingStarStartPositionMin = new Vector2( -4f, 3f );
    public Vector2 ShootingStarStartPositionMax = new Vector2( 4f, 5f );
    public float ShootingStarMoveDurationMin = 1f;
    public float ShootingStarMoveDurationMax = 2f;
}
