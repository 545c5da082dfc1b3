/*
 * Pans and zooms an orthographic camera inside configured bounds and keeps the gradient background
 * of the sibling GameViewBackgroundController scaled to the zoom. It also forwards day and night
 * transitions to that background, the WeatherController and the sound manager. Awake enlarges the
 * orthographic size on screens narrower than the reference ratio and records the initial size and
 * position. SetupGame must run before ZoomCamera, because it computes _minZoom and _maxZoom; until
 * then both are 0 and every zoom clamps to 0.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class GameViewController : MonoBehaviour
{
    #region EDITOR

    [Header("Camera Configuration")]
    [SerializeField] private Camera _camera = default;
    /// <summary>
    /// World-space limits, with x as the minimum and y as the maximum; _cameraBoundsY uses the same
    /// layout.
    /// </summary>
    [SerializeField] private Vector2 _cameraBoundsX = new Vector2(-1, 1);
    [SerializeField] private Vector2 _cameraBoundsY = new Vector2(-1, 1);
    [SerializeField] private Vector2 _cameraBoundsZoom = new Vector2(0.75f, 5f); // X==MIN, Y==MAX
    /// <summary>
    /// Values above 1 start zoomed out; SetupGame then animates back to the initial size.
    /// </summary>
    [SerializeField] private float _cameraInitialZoomPercent = 1.25f;

    #endregion // EDITOR

    private GameViewBackgroundController _backgroundController = default;
    private WeatherController _weatherController = default;
    
    private float _initialCameraOrthoSize = default;
    private Vector3 _initialCameraPosition = default;
    
    private float _minZoom = default;
    private float _maxZoom = default;
    
    private void Awake()
    {
        _backgroundController = GetComponent<GameViewBackgroundController>();
        _weatherController = GetComponent<WeatherController>();
        
        // Checks to enforce camera max zoom for current screen ratio
        float currentOrthoSize = _camera.orthographicSize;
        float refRatio = ScriptableObjectsManager.Settings.CameraReferenceScreenRatio;
        float currentRatio = (float) Screen.width / Screen.height;
        if (currentRatio < refRatio)
        {
            // set ortho to keep correct screen ratio view
            float newOrthoSize = (refRatio * currentOrthoSize) / currentRatio;
            DebugHelper.Log($"Change camera ortho size from {currentOrthoSize} to {newOrthoSize}");
            currentOrthoSize = newOrthoSize;
            _camera.orthographicSize = currentOrthoSize;
        }
        
        _initialCameraOrthoSize = currentOrthoSize;
        _initialCameraPosition = _camera.transform.position;
    }

    public bool PanCamera(Vector3 offsetPosition, float speed)
    {
        // Greater than 1 when zoomed in: an initial size of 5 and a current size of 2.5 give 2,
        // which halves the pan distance.
        float zoomRatio = _initialCameraOrthoSize / _camera.orthographicSize;
        Vector3 dir = _camera.ScreenToViewportPoint(offsetPosition) * speed / zoomRatio;
        // Scaling x by the aspect ratio makes equal pixel drags move equal world distances on both
        // axes.
        dir.x *= (float) Screen.width / Screen.height; // translate in rectangular space
        
        bool isOutOfBounds = false;
        float distanceOutOfBounds = 0;
        Vector2 dest = _camera.transform.position + dir;
        if (dest.x <= _cameraBoundsX.x)
        {
            isOutOfBounds = true;
            distanceOutOfBounds = _cameraBoundsX.x - dest.x;
        }
        else if (dest.x >= _cameraBoundsX.y)
        {
            isOutOfBounds = true;
            distanceOutOfBounds = dest.x - _cameraBoundsX.y;
        }
        
        if (dest.y <= _cameraBoundsY.x)
        {
            isOutOfBounds = true;
            // Keeps the largest overshoot of the X and Y axes.
            distanceOutOfBounds = Mathf.Max(distanceOutOfBounds, _cameraBoundsY.x - dest.y);
        }
        else if (dest.y >= _cameraBoundsY.y)
        {
            isOutOfBounds = true;
            distanceOutOfBounds = Mathf.Max(distanceOutOfBounds, dest.y - _cameraBoundsY.y);
        }

        if (isOutOfBounds)
        {
            // Shortens pan if out of bounds
            float resist = 1 + distanceOutOfBounds * ScriptableObjectsManager.Settings.CameraOutOfBoundsPanResist;
            dir /= resist;
        }
        
        // Blendable moves add to pan tweens still running instead of replacing them.
        _camera.transform.DOBlendableMoveBy(dir,ScriptableObjectsManager.Settings.CameraPanTweenDuration);
        // True when the destination crossed a bound, even though the move was only shortened.
        return isOutOfBounds;
    }

    public void RepanCameraInsideBounds()
    {
        Vector3 repanPos = _camera.transform.position.Clamp(_cameraBoundsX, _cameraBoundsY);
        _camera.transform.DOMove(repanPos, ScriptableObjectsManager.Settings.CameraPanTweenDuration);
    }

    public void ZoomCamera(float offset, float speed)
    {
        if (offset == 0) return;

        // A positive offset lowers the orthographic size, which zooms in. With an initial size of
        // 5 and zoom bounds of (0.75, 5), the clamp range is 1 to about 6.67.
        float newOrthoSize = Mathf.Clamp(_camera.orthographicSize - (offset * speed), _minZoom, _maxZoom);
        _camera.DOOrthoSize(newOrthoSize, ScriptableObjectsManager.Settings.CameraZoomTweenDuration);
        // Same scale formula as ResetCamera and SetupGame; keep all three in step.
        _backgroundController.GradientBackgroundTransform.DOScale( new Vector3(newOrthoSize * 100f * _camera.aspect, newOrthoSize * 100f,1.0f), ScriptableObjectsManager.Settings.CameraZoomTweenDuration);
    }

    public void ResetCamera()
    {
        // SetUpdate with independentUpdate true uses unscaled time, so the reset also runs while
        // Time.timeScale is 0.
        _camera.DOOrthoSize(_initialCameraOrthoSize, 0.2f).SetUpdate(UpdateType.Normal, true);
        _camera.transform.DOMove(_initialCameraPosition, 0.2f).SetUpdate(UpdateType.Normal, true);
        _backgroundController.GradientBackgroundTransform.DOScale(new Vector3(_initialCameraOrthoSize * 100f * _camera.aspect, _initialCameraOrthoSize * 100f,1.0f), 0.2f).SetUpdate(UpdateType.Normal, true);
    }
    
    public IEnumerator SetupGame()
    {
        // The larger zoom factor gives the smallest size (closest zoom), and the smaller factor
        // gives the largest size.
        _minZoom = _initialCameraOrthoSize / _cameraBoundsZoom.y;
        _maxZoom = _initialCameraOrthoSize / _cameraBoundsZoom.x;
        
        // init zoom
        _camera.orthographicSize = _initialCameraOrthoSize * _cameraInitialZoomPercent;
        
        if(_backgroundController != null) {
            // Snaps the background to the zoomed-out camera first, then tweens it alongside the
            // camera for the same 2 s and ease.
            _backgroundController.GradientBackgroundTransform.localScale = new Vector3(_camera.orthographicSize * 100f * _camera.aspect, _camera.orthographicSize * 100f,1.0f);
            _backgroundController.GradientBackgroundTransform.DOScale(new Vector3(_initialCameraOrthoSize * 100f * _camera.aspect, _initialCameraOrthoSize * 100f,1.0f), 2f).SetEase(Ease.InOutExpo);
        }
        // The coroutine resumes only after the 2-second zoom-in finishes.
        yield return _camera.DOOrthoSize(_initialCameraOrthoSize, 2f).SetEase(Ease.InOutExpo).WaitForCompletion();
    }

    /// <summary>
    /// Usage of bounds: Vector4 -> x=min X, y=min Y, z=max X, w=max Y (scaled by max zoom)
    /// </summary>
    public Vector4 GetBounds()
    {
        // Every component is multiplied by the maximum zoom factor: X and Y bounds of (-1, 1) with
        // a factor of 5 give (-5, -5, 5, 5).
        return new Vector4(_cameraBoundsX.x, _cameraBoundsY.x, _cameraBoundsX.y, _cameraBoundsY.y) * _cameraBoundsZoom.y;
    }
    
    public void PlayStartDayAnimation()
    {
        _backgroundController.PlayStartDayAnimation();
        _weatherController.SetupNewDayWeather();
        PersistenceManager.SoundManager.SetDay(1.5f);
    }

    public void PlayEndDayAnimation()
    {
        _backgroundController.PlayEndDayAnimation();
        _weatherController.SetupNewNightWeather();
        PersistenceManager.SoundManager.SetNight(1.5f);
    }

    public void SetEndOfDay()
    {
        // Unlike the animated variants, this method checks the components for null; the sound
        // manager switches to night with 0 instead of 1.5.
        if (_backgroundController != null)
        {
            _backgroundController.SetEndOfDay();
        }

        if (_weatherController != null)
        {
            _weatherController.SetupNewNightWeather();
        }

        PersistenceManager.SoundManager.SetNight(0f);
    }

    public void StopAnySounds() {
        _weatherController.StopAnySounds();
    }
}
