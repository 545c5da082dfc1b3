/*
 * Draws a trail along the linked path using pooled markers. While the trail is shown, Update adds
 * up time and, each time the total passes the interval, gets the path coordinate at the current
 * distance, sets a marker there and moves the distance forward. Once the distance passes the
 * path's end, the lookup fails and the trail stops by itself. Both the time and distance steps are
 * derived from the emitter interval passed to StartDisplayingTrail.
 */
using UnityEngine;

public class PathTrailController : MonoBehaviour
{
  [SerializeField] private PathController _pathController;

  private Color _color;
  private float _positionIntervalTime;
  private float _positionIntervalDistance;

  public bool IsDisplayingTrail { get; private set; }

  private float _currentDistancetoPlacePoint;
  private float _lastDisplayTimeStamp;

  private void Update()
  {
    if (IsDisplayingTrail)
    {
      // Holds the time elapsed since the last marker, not an absolute timestamp.
      _lastDisplayTimeStamp += Time.deltaTime;

      if (_lastDisplayTimeStamp > _positionIntervalTime)
      {
        // Set to zero rather than reduced by the interval, so leftover time is dropped and at most
        // one marker is placed per frame.
        _lastDisplayTimeStamp = 0;


        if (_pathController.GetCoordAtDistance(_currentDistancetoPlacePoint, out Vector2 coord))
        {
          PathTrailMarkerController pc = PathTrailMarkerPool.Current.GetNextUseableMarker();
          // Marker timings scale with the interval. With an interval time of 0.2, a marker fades
          // in over 0.2 s, stays 1.6 s and then fades out over 0.6 s.
          pc.Setup(coord, _color, 1f * _positionIntervalTime, 3f * _positionIntervalTime, 8f * _positionIntervalTime);

          _currentDistancetoPlacePoint += _positionIntervalDistance;
        }
        else
        {
          IsDisplayingTrail = false;
        }
      }
    }
  }

  public void StartDisplayingTrail(Color trailColor, float interval)
  {
    // A call made while a trail is already showing is ignored, and the current color and intervals
    // stay.
    if (!IsDisplayingTrail)
    {
      _positionIntervalTime = DataHelper.EmitterIntervalToPathTrailPositionTime(interval);
      _positionIntervalDistance = DataHelper.EmitterIntervalToPathTrailPositionDistance(interval);
      _color = trailColor;
      _lastDisplayTimeStamp = 0;
      _currentDistancetoPlacePoint = 0f;
      IsDisplayingTrail = true;
    }
  }


  public void ForceStopDisplayingTrail()
  {
    if (IsDisplayingTrail)
    {
      IsDisplayingTrail = false;
      _lastDisplayTimeStamp = 0;
      _currentDistancetoPlacePoint = 0f;
    }
  }
}
