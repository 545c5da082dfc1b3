/*
 * Drives the scene's weather inside a rectangle read from GameViewController at Awake: rain,
 * thunder, snow and shooting stars. Rain is a set of sprite children under a runtime parent.
 * Update moves these drops each frame and wraps them at the rectangle's edges, and while any drop
 * exists it may start a thunder strike. A new day waits for the old rain to fade out, stops snow,
 * then rolls for rain and, only if that fails, for snow. A new night stops both and may play one
 * shooting star after a delay. Awake must run before any other call, since it creates the rain
 * parent and reads the bounds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class WeatherController : MonoBehaviour
{
    /// <summary>
    /// Chance per new day that rain starts, compared against Random.value.
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float _rainRiskPct = 0.1f;

    /// <summary>
    /// Chance of snow, rolled only after the rain roll fails, so with both at 0.1 snow comes on 0.9
    /// × 0.1 = 0.09 of new days.
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float _snowRiskPct = 0.1f;

    [SerializeField]
    [Range(0, 1)]
    private float _shootingStarPct = 0.2f;

    [SerializeField]
    private Transform _parentTransform;
    private Transform _rainParentTransform;
    /// <summary>
    /// Thunder chance per check, taken from the last applied rain settings; it only matters while
    /// raindrops exist.
    /// </summary>
    private float _thunderRiskPct;
    private Vector3 _rainDirection;
    private float _rainSpeed;
    /// <summary>
    /// Bounds as (minX, minY, maxX, maxY): raindrops are placed between x and z horizontally and
    /// between y and w vertically.
    /// </summary>
    private Vector4 _bounds;

    private GameObject _snowGO;
    private ParticleSystem _snowPS;

    private void Awake()
    {
        var rainParent = new GameObject("Rain Parent");
        _rainParentTransform = rainParent.transform;
        // The children of this parent are the current set of drops for Update, DoApplyRainSettings
        // and DoWaitStopRain.
        _rainParentTransform.SetParent(_parentTransform);
        
        var gameViewController = GetComponent<GameViewController>();
        _bounds = gameViewController.GetBounds();
    }

    /// <summary>
    /// Rain movement and the thunder roll run only while the rain parent has children. The test
    /// Time.time % ThunderCheckEveryXSeconds &lt; Time.deltaTime passes on about one frame per
    /// period: with a period of 10 and a 0.016 s frame, the frame at 10.01 passes. A strike then
    /// also needs Random.value below _thunderRiskPct.
    /// </summary>
    private void Update()
    {
        // Add movement
        if (_rainParentTransform != null && _rainParentTransform.childCount > 0)
        {
            foreach (Transform tr in _rainParentTransform)
            {
                var newPos = tr.position;
                // Each drop moves along _rainDirection at _rainSpeed units per second, scaled by
                // the frame time.
                newPos += _rainDirection * (_rainSpeed * Time.deltaTime);

                // A drop leaving one side reappears on the opposite side with its other coordinate
                // kept; with bounds (-5, -3, 5, 3), a drop moved to y = -3.1 jumps to y = 3.
                if (newPos.x < _bounds.x)
                    newPos.x = _bounds.z;
                if (newPos.x > _bounds.z)
                    newPos.x = _bounds.x;
                if (newPos.y < _bounds.y)
                    newPos.y = _bounds.w;
                if (newPos.y > _bounds.w)
                    newPos.y = _bounds.y;

                tr.position = newPos;
            }
            
            // Thunder
            if (Time.time % ScriptableObjectsManager.Settings.ThunderCheckEveryXSeconds < Time.deltaTime
                && Random.value < _thunderRiskPct)
                Thunderstruck();
        }
    }

    public void StopAnySounds()
    {
        PersistenceManager.SoundManager.StopRainSound(.3f);
    }
    
    public void ApplyRainSettings(int index)
    {
        StartCoroutine(DoApplyRainSettings(index));
    }

    private IEnumerator DoApplyRainSettings(int index)
    {
        // Waiting here lets the previous drops fade and be destroyed before new ones spawn, so the
        // old and new sets don't overlap.
        yield return StartCoroutine(DoWaitStopRain());
        DebugHelper.Log("Rain settings n°" + index);

        // index must lie within RainSettings; DoSetupNewDayWeather picks one at random.
        var rainSettings = ScriptableObjectsManager.Settings.RainSettings[index];
        PersistenceManager.SoundManager.PlayRainSound(rainSettings.SoundVolume);

        var nbRaindrops = rainSettings.Quantity;
        var angle = rainSettings.Angle;
        // angle is in degrees from straight down: 0 gives (0, -1, 0) and 30 gives about (0.5,
        // -0.87, 0). Drops are rotated by the same angle so they point along their motion.
        _rainDirection = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), -Mathf.Cos(angle * Mathf.Deg2Rad), 0);
        _rainSpeed = rainSettings.Speed;
        var scaleY = rainSettings.ScaleY;
        _thunderRiskPct = rainSettings.ThunderRiskPct;

        // One drop spawns per frame because of the yield at the end of the loop, so a Quantity of
        // 200 takes about 200 frames to fill in.
        for (var i = 0; i < nbRaindrops; i++)
        {
            // Spawn
            var raindropGO = Instantiate(ScriptableObjectsManager.PrefabLibrary.RaindropPrefab);
            var raindrop = raindropGO.transform;

            // Set position
            var pos = new Vector3(Random.Range(_bounds.x, _bounds.z), Random.Range(_bounds.y, _bounds.w),
                0);
            raindrop.position = pos;
            raindrop.localScale = new Vector3(1, scaleY, 1);
            raindrop.rotation = Quaternion.Euler(0, 0, angle);

            // Set parent
            raindrop.SetParent(_rainParentTransform);

            // Fade in
            var sprite = raindropGO.GetComponent<SpriteRenderer>();
            // Each drop starts transparent and reaches the settings alpha over 2 seconds.
            sprite.SetAlpha(0f);
            sprite.DOFade(rainSettings.Alpha, 2f);
            
            // Dynamism
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetupNewNightWeather()
    {
        StartCoroutine(DoSetupNewNightWeather());
    }

    /// <summary>
    /// Starts the fade-out without waiting for it; DoSetupNewDayWeather and DoApplyRainSettings
    /// yield on DoWaitStopRain instead when they need the old drops gone first.
    /// </summary>
    public void StopRain()
    {
        StartCoroutine(DoWaitStopRain());
    }

    /// <summary>
    /// Only drops present when this starts are faded. All fades start in the same frame, and each
    /// destroys its drop on completion. The coroutine then yields their completions in turn, so it
    /// ends after about 0.3 seconds, once every one has finished.
    /// </summary>
    private IEnumerator DoWaitStopRain()
    {
        // Fade out
        if (_rainParentTransform != null)
        {
            PersistenceManager.SoundManager.StopRainSound(3f);
            
            // Destruction happens in callbacks after this loop, so childCount and the child
            // indices stay stable while the fades are set up.
            var destroyPreviousYieldInstructions = new YieldInstruction[_rainParentTransform.childCount];
            for (var i = 0; i < _rainParentTransform.childCount; i++)
            {
                var child = _rainParentTransform.GetChild(i);
                var sprite = child.GetComponent<SpriteRenderer>();
                destroyPreviousYieldInstructions[i] = sprite.DOFade(0, .3f).OnComplete(() =>
                {
                    if (child != null && child.gameObject != null)
                        Destroy(child.gameObject);
                }).WaitForCompletion();
            }

            for (var i = 0; i < destroyPreviousYieldInstructions.Length; i++)
            {
                yield return destroyPreviousYieldInstructions[i];
            }
        }
    }

    public void Thunderstruck()
    {
        StartCoroutine(DoThunderstruck());
    }
    
    private IEnumerator DoThunderstruck()
    {
        // Position and prefab are picked independently at random; Random.Range with ints excludes
        // the upper bound, so every array index can come up.
        var index = Random.Range(0, ScriptableObjectsManager.Settings.ThunderPositions.Length);
        var thunderIndex = Random.Range(0, ScriptableObjectsManager.PrefabLibrary.ThunderPrefabs.Length);
        var thunderPrefab = ScriptableObjectsManager.PrefabLibrary.ThunderPrefabs[thunderIndex];
        
        var thunder = Instantiate(thunderPrefab);
        thunder.transform.SetParent(_parentTransform);
        thunder.transform.position = ScriptableObjectsManager.Settings.ThunderPositions[index];
        
        PersistenceManager.SoundManager.PlayThunderSound();
        
        yield return new WaitForSeconds(ScriptableObjectsManager.Settings.ThunderDuration);
        // The strike object is removed after ThunderDuration seconds.
        Destroy(thunder);
    }

    public void StartSnow()
    {
        var index = Random.Range(0, ScriptableObjectsManager.Settings.SnowSettings.Length);
        ApplySnowSettings(index);
    }

    public void ApplySnowSettings(int index)
    {
        // The snow object is created once and reused. Each call rewrites its rotation, emission
        // rate, start speed, noise strength and position before playing.
        if (_snowGO == null)
            _snowGO = Instantiate(ScriptableObjectsManager.PrefabLibrary.SnowPrefab);

        _snowPS = _snowGO.GetComponent<ParticleSystem>();
        var snowSettings = ScriptableObjectsManager.Settings.SnowSettings[index];
        DebugHelper.Log("Snow settings n°" + index);

        var angle = snowSettings.Angle;
        _snowPS.transform.rotation = Quaternion.Euler(0, 0, angle);

        // emission, main and noise are module structs whose property setters write to the particle
        // system, so assigning through these local copies takes effect.
        var emission = _snowPS.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(snowSettings.Quantity);

        var speed = snowSettings.Speed;
        var main = _snowPS.main;
        main.startSpeed = new ParticleSystem.MinMaxCurve(speed);

        var strength = snowSettings.NoiseStrength;
        var noise = _snowPS.noise;
        noise.strength = new ParticleSystem.MinMaxCurve(strength);

        _snowGO.transform.position = snowSettings.Position;

        _snowPS.Play();
    }

    public void StopSnow()
    {
        // Stop leaves _snowGO in place for the next ApplySnowSettings call.
        if (_snowPS != null)
            _snowPS.Stop();
    }

    public void PlayShootingStar()
    {
        var shootingStar = Instantiate(ScriptableObjectsManager.PrefabLibrary.ShootingStarPrefab);
        shootingStar.transform.SetParent(_parentTransform);

        var startPosition = new Vector2(
            Random.Range(ScriptableObjectsManager.Settings.ShootingStarStartPositionMin.x,
                ScriptableObjectsManager.Settings.ShootingStarStartPositionMax.x),
            Random.Range(ScriptableObjectsManager.Settings.ShootingStarStartPositionMin.y,
                ScriptableObjectsManager.Settings.ShootingStarStartPositionMax.y)
        );
        shootingStar.transform.position = startPosition;

        // side flips the horizontal direction at random, so a star heads left or right with equal
        // chance.
        var side = Random.value < .5f ? 1 : -1;

        var direction = new Vector2(side *
                                    Random.Range(ScriptableObjectsManager.Settings.ShootingStarDirectionMin.x,
                                        ScriptableObjectsManager.Settings.ShootingStarDirectionMax.x),
            Random.Range(ScriptableObjectsManager.Settings.ShootingStarDirectionMin.y,
                ScriptableObjectsManager.Settings.ShootingStarDirectionMax.y));
        var duration = Random.Range(ScriptableObjectsManager.Settings.ShootingStarMoveDurationMin,
            ScriptableObjectsManager.Settings.ShootingStarMoveDurationMax);
        // The control point sits 40% of the way along x and 60% along y from start to end. With
        // start (0, 0) and end (10, -5) it is (4, -3), and the Catmull-Rom path through it bends
        // the flight.
        var endPosition = shootingStar.transform.position + direction.ToVector3();

        // Control point which will make a nice curve
        var controlPoint = startPosition +
                           new Vector2((endPosition.x - startPosition.x) * .4f,
                               (endPosition.y - startPosition.y) * .6f);

        shootingStar.transform.DOPath(new Vector3[] { controlPoint, endPosition }, duration,
                PathType.CatmullRom, PathMode.Full3D, resolution: 10)
            .OnComplete(() =>
            {
                // The star is destroyed 2 seconds after its path ends, leaving time for the lead
                // sprite's flicker and fade-out that follow.
                if (shootingStar != null)
                    Destroy(shootingStar, 2f);
            });

        // The first child is the lead sprite. Its alpha rises from 0 to 1 over the flight with a
        // bounce ease, then yoyos to 0.5 six times at 0.1 s each. It then fades to 0 over 0.4 s,
        // about 1 s in all after the path ends.
        var lead = shootingStar.transform.GetChild(0).GetComponent<SpriteRenderer>();
        var spriteIndex = Random.Range(0, ScriptableObjectsManager.Settings.ShootingStarSprites.Length);
        lead.sprite = ScriptableObjectsManager.Settings.ShootingStarSprites[spriteIndex];
        lead.color = new Color(1, 1, 1, 0);
        lead.DOColor(new Color(1, 1, 1, 1), duration)
            .SetEase(Ease.OutBounce)
            .OnComplete(() =>
            {
                // The null checks skip further tweens once the star has been destroyed.
                if (lead != null)
                    lead.DOColor(new Color(1, 1, 1, .5f), .1f).SetLoops(6, LoopType.Yoyo)
                        .OnComplete(() =>
                        {
                            if (lead != null)
                                lead.DOColor(new Color(1, 1, 1, 0), .4f);
                        });
            });
    }

    public void StopCurrentDayWeather()
    {
        // Neither call waits: rain starts its fade and snow stops in the same frame.
        StopRain();
        StopSnow();
    }
    
    public void SetupNewDayWeather()
    {
        StartCoroutine(DoSetupNewDayWeather());
    }

    private IEnumerator DoSetupNewDayWeather()
    {
        yield return StartCoroutine(DoWaitStopRain());
        StopSnow();
        // At most one of rain or snow starts per day, and each roll uses a fresh Random.value.
        if (Random.value < _rainRiskPct)
        {
            ApplyRainSettings(Random.Range(0, ScriptableObjectsManager.Settings.RainSettings.Length));
        }
        else if (Random.value < _snowRiskPct)
        {
            StartSnow();
        }
    }
    private IEnumerator DoSetupNewNightWeather()
    {
        // The day's weather stops at once; a shooting star, if rolled, plays
        // ShootingStarTimeStartingFromNight seconds later.
        StopCurrentDayWeather();
        
        if (Random.value < _shootingStarPct)
        {
            yield return new WaitForSeconds(ScriptableObjectsManager.Settings.ShootingStarTimeStartingFromNight);
            PlayShootingStar();
        }
    }
}
