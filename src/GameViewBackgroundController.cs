/*
 * Tints the map sprite, the extra sprites, the mesh renderers found under given parents and the
 * particle systems between day and night colours with DOTween. It also drives the gradient
 * background's "_Percent" shader float, where 0 is day and 1 is night, and switches day-only and
 * night-only particle systems. Awake flattens the renderers into lists and takes the gradient's
 * material. The two Play methods then tween every tinted material through the bright colour before
 * the final colour, while SetEndOfDay jumps straight to night. Awake must run before any public
 * method, because each one uses _gradientMaterial without a null check.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Use this router to setup background in day and night
/// Startup is DAY
/// </summary>
[DisallowMultipleComponent]
public class GameViewBackgroundController : MonoBehaviour
{
    #region EDITOR

    /// <summary>
    /// Always the first entry of _allSpriteRenderers. Awake adds it without a null check, but the
    /// tint loops skip null entries.
    /// </summary>
    [SerializeField] private SpriteRenderer _mapSpriteRenderer = default;
    /// <summary>
    /// Awake takes its material and sets "_Percent" to 0, so the scene starts in the day state.
    /// </summary>
    [SerializeField] private SpriteRenderer _gradientSpriteRenderer = default;

    [Header("Sprites tint colors")]
    [SerializeField] private Color _backgroundDayColor = Color.white;
    /// <summary>
    /// Intermediate colour for both transitions: the tint goes to this colour first and only then
    /// to the day or night colour.
    /// </summary>
    [SerializeField] private Color _backgroundBrightColor = Color.white;
    [SerializeField] private Color _backgroundNightColor = Color.blue;

    [Header("Night")]
    [SerializeField] private List<SpriteRenderer> _spriteRenderersToTintAtNight = default;
    /// <summary>
    /// Awake collects MeshRenderers in these parents and their children once. Renderers added
    /// later, or on GameObjects that are inactive at that moment, are not tinted.
    /// </summary>
    [SerializeField] private List<Transform> _parentMeshRenderersToTintAtNight = default;
    /// <summary>
    /// Only the main module's start colour is tweened, so only newly emitted particles take the
    /// colour. The loops dereference entries without a null check, so entries must be non-null.
    /// </summary>
    [SerializeField] private List<ParticleSystem> _particleSystemsToTintAtNight = default;

    [Header("Particle Systems")] 
    [SerializeField] private List<ParticleSystem> _psDayOnly = default;
    [SerializeField] private List<ParticleSystem> _psNightOnly = default;

    #endregion // EDITOR

    /// <summary>
    /// Map renderer plus _spriteRenderersToTintAtNight, built in Awake; null entries are kept and
    /// skipped later.
    /// </summary>
    private List<SpriteRenderer> _allSpriteRenderers = default;
    private List<MeshRenderer> _allMeshRenderers = default;
    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so tweening it does not
    /// change the shared asset.
    /// </summary>
    private Material _gradientMaterial = default;

    /// <summary>
    /// GameViewController rescales this transform whenever the camera zoom changes.
    /// </summary>
    public Transform GradientBackgroundTransform => _gradientSpriteRenderer.transform; 

    private void Awake()
    {
        _allSpriteRenderers = new List<SpriteRenderer>();
        _allSpriteRenderers.Add(_mapSpriteRenderer);
        if (_spriteRenderersToTintAtNight != null)
        {
            _allSpriteRenderers.AddRange(_spriteRenderersToTintAtNight);
        }

        _allMeshRenderers = new List<MeshRenderer>();
        if (_parentMeshRenderersToTintAtNight != null)
        {
            foreach(Transform t in _parentMeshRenderersToTintAtNight)
            {
                if (t != null)
                {
                    _allMeshRenderers.AddRange(t.GetComponentsInChildren<MeshRenderer>());
                }
            }
        }

        _gradientMaterial = _gradientSpriteRenderer.material;
        _gradientMaterial.SetFloat("_Percent", 0f);
    }

    private void OnDestroy()
    {
        // Forces the color tint back to the default value when quitting game (/!\ only happens in editor/dev because material created in instance)
        if (_gradientSpriteRenderer != null)
        {
            _gradientSpriteRenderer.material.SetFloat("_Percent", 0f);
        }
    }

    public void PlayStartDayAnimation()
    {
        // Update the sprite of the scene to day (tinted to compensate night color) 
        if (_allSpriteRenderers != null)
        {
            foreach (SpriteRenderer sr in _allSpriteRenderers)
            {
                if (sr != null)
                {
                    // The material is captured by the OnComplete closure, so the second stage
                    // tweens the same instance.
                    Material mat = sr.material;
                    // DOKill without completion drops a running first or second stage without
                    // firing its OnComplete, so a transition still in progress cannot later
                    // overwrite this one.
                    mat.DOKill();
                    // Two stages: for example, with NightToBright 1 s and BrightToDay 2 s, the
                    // tint reaches bright at 1 s and the day colour at 3 s.
                    mat.DOColor(_backgroundBrightColor, "_Tint", ScriptableObjectsManager.Settings.NightToBrightColorMapSpriteAnimationDuration)
                        .OnComplete(() =>
                        {
                            // A material destroyed before the first stage ends compares equal to
                            // null in Unity, so the second stage is skipped.
                            if (mat != null)
                            {
                                mat.DOColor(_backgroundDayColor, "_Tint", ScriptableObjectsManager.Settings.BrightToDayColorMapSpriteAnimationDuration);
                            }
                        });
                }
            }
        }

        // Update the color of the gradient Background
        _gradientMaterial.DOKill();
        // The gradient waits until the first sprite stage ends plus its own delay: with
        // NightToBright 1 s and a delay of 0.5 s, it starts at 1.5 s.
        _gradientMaterial.DOFloat(0, "_Percent", ScriptableObjectsManager.Settings.DayColorBackgroundGradientDuration)
            .SetDelay(ScriptableObjectsManager.Settings.NightToBrightColorMapSpriteAnimationDuration + ScriptableObjectsManager.Settings.DayColorBackgroundGradientDelay);

        if (_allMeshRenderers != null)
        {
            foreach (MeshRenderer sr in _allMeshRenderers)
            {
                if (sr != null)
                {
                    Material mat = sr.material;
                    mat.DOKill();
                    mat.DOColor(_backgroundBrightColor, "_Tint", ScriptableObjectsManager.Settings.NightToBrightColorMapSpriteAnimationDuration)
                        .OnComplete(() =>
                        {
                            if (mat != null)
                            {
                                mat.DOColor(_backgroundDayColor, "_Tint", ScriptableObjectsManager.Settings.BrightToDayColorMapSpriteAnimationDuration);
                            }
                        });
                }
            }
        }

        if (_particleSystemsToTintAtNight != null)
        {
            foreach (ParticleSystem ps in _particleSystemsToTintAtNight)
            {
                ParticleSystem.MainModule psMain = ps.main;
                ps.DOKill();
                // MainModule is a struct that forwards to its particle system, so the setter on
                // this copy still changes the system. The tween starts at once and runs for the
                // gradient's duration.
                DOTween.To(() =>
                    {
                        // Reads the constant colour of the MinMaxGradient. The setter stores a
                        // Color, which converts to a constant-colour gradient.
                        return psMain.startColor.color;
                    },
                    x => psMain.startColor = x,
                    _backgroundDayColor, ScriptableObjectsManager.Settings.DayColorBackgroundGradientDuration
                ).SetTarget(ps);
            }
        }
        
        if (_psDayOnly != null)
        {
            foreach (ParticleSystem ps in _psDayOnly)
            {
                ps.Play();
            }
        }
        
        if (_psNightOnly != null)
        {
            foreach (ParticleSystem ps in _psNightOnly)
            {
                ps.Stop();
            }
        }
    }

    public void PlayEndDayAnimation()
    {
        // Update the sprite of the scene to night 
        if (_allSpriteRenderers != null)
        {
            foreach (SpriteRenderer sr in _allSpriteRenderers)
            {
                if (sr != null)
                {
                    Material mat = sr.material;
                    mat.DOKill();
                    // Mirror of the day sequence, using the DayToBright and BrightToNight
                    // durations and ending on the night colour.
                    mat.DOColor(_backgroundBrightColor, "_Tint", ScriptableObjectsManager.Settings.DayToBrightColorMapSpriteAnimationDuration)
                        .OnComplete(() =>
                        {
                            if (mat != null)
                            {
                                mat.DOColor(_backgroundNightColor, "_Tint", ScriptableObjectsManager.Settings.BrightToNightColorMapSpriteAnimationDuration);
                            }
                        });
                }
            }
        }

        // Update the color of the gradient Background
        _gradientMaterial.DOKill();
        // Goes to 1 (full night gradient), delayed by the first sprite stage plus
        // NightColorBackgroundGradientDelay.
        _gradientMaterial.DOFloat(1, "_Percent", ScriptableObjectsManager.Settings.NightColorBackgroundGradientDuration)
            .SetDelay(ScriptableObjectsManager.Settings.DayToBrightColorMapSpriteAnimationDuration + ScriptableObjectsManager.Settings.NightColorBackgroundGradientDelay);

        if (_allMeshRenderers != null)
        {
            foreach (MeshRenderer sr in _allMeshRenderers)
            {
                if (sr != null)
                {
                    Material mat = sr.material;
                    mat.DOKill();
                    mat.DOColor(_backgroundBrightColor, "_Tint", ScriptableObjectsManager.Settings.DayToBrightColorMapSpriteAnimationDuration)
                        .OnComplete(() =>
                        {
                            if (mat != null)
                            {
                                mat.DOColor(_backgroundNightColor, "_Tint", ScriptableObjectsManager.Settings.BrightToNightColorMapSpriteAnimationDuration);
                            }
                        });
                }
            }
        }
        
        if (_particleSystemsToTintAtNight != null)
        {
            foreach (ParticleSystem ps in _particleSystemsToTintAtNight)
            {
                ParticleSystem.MainModule psMain = ps.main;
                ps.DOKill();
                DOTween.To(() =>
                    {
                        return psMain.startColor.color;
                    },
                    x => psMain.startColor = x,
                    _backgroundNightColor, ScriptableObjectsManager.Settings.NightColorBackgroundGradientDuration
                ).SetTarget(ps);
            }
        }
        
        if (_psDayOnly != null)
        {
            foreach (ParticleSystem ps in _psDayOnly)
            {
                ps.Stop();
            }
        }
        
        if (_psNightOnly != null)
        {
            foreach (ParticleSystem ps in _psNightOnly)
            {
                ps.Play();
            }
        }
    }

    /// <summary>
    /// Applies the final night state with no animation, for example when entering directly at
    /// night. The kills make sure a pending second stage cannot repaint the colours afterwards.
    /// </summary>
    public void SetEndOfDay()
    {
        // Update the sprite of the scene to night 
        if (_allSpriteRenderers != null)
        {
            foreach (SpriteRenderer sr in _allSpriteRenderers)
            {
                if (sr != null)
                {
                    Material mat = sr.material;
                    mat.DOKill();
                    mat.SetColor("_Tint", _backgroundNightColor);
                }
            }
        }

        // Update the color of the gradient Background
        _gradientMaterial.DOKill();
        // Same end value that PlayEndDayAnimation tweens towards.
        _gradientMaterial.SetFloat("_Percent", 1);

        if (_allMeshRenderers != null)
        {
            foreach (MeshRenderer sr in _allMeshRenderers)
            {
                if (sr != null)
                {
                    Material mat = sr.material;
                    mat.DOKill();
                    mat.SetColor("_Tint", _backgroundNightColor);
                }
            }
        }
        
        if (_particleSystemsToTintAtNight != null)
        {
            foreach (ParticleSystem ps in _particleSystemsToTintAtNight)
            {
                ParticleSystem.MainModule psMain = ps.main;
                ps.DOKill();
                // Sets the start colour directly through the struct copy, which writes through to
                // the particle system.
                psMain.startColor = _backgroundNightColor;
            }
        }
    }
}
