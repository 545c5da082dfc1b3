/*
 * Keeps reusable trail markers under a container and exposes them through the static Current,
 * which Awake sets. Start creates PooledAmount inactive markers. GetNextUseableMarker hands out
 * the first free one and marks it in use, or creates an extra in-use marker when growing is
 * allowed. StopUsingAllMarkers frees every busy marker at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathTrailMarkerPool : MonoBehaviour
{
  public static PathTrailMarkerPool Current;

  [SerializeField] private GameObject _pathTrailMarkerPrefab;

  [SerializeField] private Transform _poolContainer;

  [SerializeField] private bool WillGrow = true;

  [SerializeField] private int PooledAmount;

  private List<PathTrailMarkerController> Markers;

  private void Awake()
  {
    Current = this;
  }

  private void Start()
  {
    Markers = new List<PathTrailMarkerController>();

    for (var i = 0; i < PooledAmount; i++)
    {
      InstanciateMarker();
    }
  }

  public PathTrailMarkerController GetNextUseableMarker()
  {
    var length = Markers.Count;
    // Scans from the front, so the earliest created free marker is always reused first.
    for (var i = 0; i < length; i++)
    {
      if (!Markers[i].IsInUse)
      {
        Markers[i].SetInUse();
        return Markers[i];
      }
    }

    if (WillGrow)
    {
      return InstanciateMarker(true);
    }

    // Returned when every marker is busy and WillGrow is off.
    return null;
  }

  private PathTrailMarkerController InstanciateMarker(bool isInUse = false)
  {
    GameObject marker = Instantiate(_pathTrailMarkerPrefab, _poolContainer);
    PathTrailMarkerController pc = marker.GetComponent<PathTrailMarkerController>();
    pc.SetInUse(isInUse);

    Markers.Add(pc);

    return pc;
  }

  public void StopUsingAllMarkers()
  {
    foreach (PathTrailMarkerController marker in Markers)
    {
      if (marker.IsInUse)
      {
        marker.StopUsingAndReset();
      }
    }
  }
}
