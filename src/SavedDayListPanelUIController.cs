/*
 * Runs a horizontal, snapping carousel of saved-day slots for the selected map. OnEnable destroys
 * every item between index 2 and the last, clones item 1 once per saved day of the last played
 * map, and moves the last item back to the end. Update snaps to the nearest slot when a released
 * drag slows down or a mouse-wheel scroll ends. OnScrollValueChanged passes the nearest index to
 * the selected-day panel, and the move and restart methods work in the same index range, 0 to
 * Length - 3.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SavedDayListPanelUIController : MonoBehaviour
{
  [SerializeField]
  IsDraggingScrollRect _scrollRect = default;
  bool _isDragging;

  [SerializeField]
  SelectedSavedDayPanelUIController _selectedSavedDayPanelUIController = default;
  public SelectedSavedDayPanelUIController SelectedSavedDayController { get { return _selectedSavedDayPanelUIController; } }

  [SerializeField]
  HorizontalLayoutGroup _layoutGroup = default;
  LayoutElement[] _savedDayItems;
  int _totalDaysGoal;
  int _currentSelectedIndex = -1;
  int _approximatedCorrespondingIndex = -1;
  float _previousVelocity;
  float _previousMouseScrollMagnitude;
  float _lastMouseScrollEndedAtTimeStamp;

  bool _initialized = false;

  private void Awake()
  {
    // Awake runs before OnEnable, so the item array and the total-day goal are ready for the first
    // SetupSavedGameSlots.
    _savedDayItems = _layoutGroup.GetComponentsInChildren<LayoutElement>();

    _initialized = true;
    SetupMapConfigInfo();
  }

  /// <summary>
  /// Reads the selected map's total-day goal and shows it on the template item at index 1, which
  /// the clones copy. The _initialized guard stops RefreshMapConfig from running before Awake has
  /// collected the items.
  /// </summary>
  private void SetupMapConfigInfo()
  {
    if (_initialized)
    {
      MapConfigSO mapConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapConfigFromEntryAndMapIDs(UserDataManager.GameSession_SelectedMapEntryID, UserDataManager.GameSession_SelectedMapID, true);
      _totalDaysGoal = mapConfig.TotalDaysGoal;
      _savedDayItems[1].GetComponent<SavedDayItemUIController>().Setup(1, _totalDaysGoal);
    }
  }

  private void Start()
  {
    _scrollRect.horizontalNormalizedPosition = 0.001f;
  }

  private void OnEnable()
  {
    SetupSavedGameSlots();
  }

  void SetupSavedGameSlots()
  {
    // The last child is kept and moved back to the end after the new clones are appended.
    LayoutElement addMorePlaceHolder = _savedDayItems[_savedDayItems.Length - 1];

    // Items 0 and 1 and the last item survive. Every clone from an earlier call is destroyed
    // immediately, so the array re-read below does not include it.
    for (int i = 2; i < _savedDayItems.Length - 1; i++)
    {
      GameObject.DestroyImmediate(_savedDayItems[i].gameObject);
    }

    // The bound is inclusive: a last day index of 2 creates three clones, labelled DayIndex + 1.
    for (int i = 0; i <= UserDataManager.GameSession_LastPlayedMapLastDayIndex; i++)
    {
      MapDayModel mapDay = UserDataManager.GetLastPlayedMapDayAtIndex(i);

      LayoutElement newSavedItem = GameObject.Instantiate(_savedDayItems[1], new Vector3(), Quaternion.identity);
      SavedDayItemUIController newSavedItemController = newSavedItem.GetComponent<SavedDayItemUIController>();
      newSavedItemController.Setup(mapDay.DayIndex + 1, _totalDaysGoal);
      newSavedItem.transform.SetParent(_layoutGroup.transform);
      // SetParent keeps world scale by default, so local scale is reset to one afterwards.
      newSavedItem.transform.localScale = Vector3.one;
    }

    addMorePlaceHolder.transform.SetAsLastSibling();

    // Re-read so that Length reflects the new count for all of the index maths below.
    _savedDayItems = _layoutGroup.GetComponentsInChildren<LayoutElement>();
  }

  private void Update()
  {
    // Snaps after a release: not dragging, velocity lower than on the previous frame, and a
    // magnitude under 500.
    if (_scrollRect.IsDragging == false
      && Mathf.Abs(_previousVelocity) > Mathf.Abs(_scrollRect.velocity.x)
      && Mathf.Abs(_scrollRect.velocity.x) < 500f)
    {
      _scrollRect.StopMovement();

      ForceScrollToNearestIndex();
    }
    else
    {
      float currentTs = Time.unscaledTime;

      //Compute velocity from global values: doesn't work for mouse wheel scrolling
      if (_previousMouseScrollMagnitude > 0f)
      {
        // A wheel scroll counts as ended on the first near-zero delta after a nonzero frame. The
        // snap follows 0.1 s later in unscaled time, and the stamp is reset to 0 so it fires only
        // once.
        if (Input.mouseScrollDelta.magnitude <= .01f)
        {
          _lastMouseScrollEndedAtTimeStamp = currentTs;
        }
      }

      if (_lastMouseScrollEndedAtTimeStamp != 0f && (currentTs - _lastMouseScrollEndedAtTimeStamp) > .1f)
      {
        ForceScrollToNearestIndex();
        _lastMouseScrollEndedAtTimeStamp = 0f;
      }
    }
    _previousMouseScrollMagnitude = Input.mouseScrollDelta.magnitude;
    _previousVelocity = _scrollRect.velocity.x;
  }

  public void RefreshMapConfig()
  {
    SetupMapConfigInfo();

    _selectedSavedDayPanelUIController.RefreshMapConfig();
  }

  void ForceScrollToNearestIndex()
  {
    // Maps the normalized position onto indices 0 to Length - 3 and rounds. Example: 7 items give
    // 4 steps, so position 0.6 gives 2.4 and index 2.
    int nearestIndex = Mathf.RoundToInt(Mathf.Clamp(_scrollRect.horizontalNormalizedPosition * (_savedDayItems.Length - 3), 0, _savedDayItems.Length - 3));
    ForceScrollToSelectedIndex(nearestIndex);
  }

  public void ForceScrollToSelectedIndex(int index)
  {
    _currentSelectedIndex = index;
    float endValue = 0;
    if (_savedDayItems.Length > 3)
    {
      // The inverse mapping: index 2 of 7 items gives 2/4 = 0.5, and three items or fewer give 0.
      // The tween runs on unscaled time, so it still moves while Time.timeScale is 0, and OutBack
      // briefly overshoots.
      endValue = (float)_currentSelectedIndex / (_savedDayItems.Length - 3);
    }
    DOTween.To(() => _scrollRect.horizontalNormalizedPosition, x => _scrollRect.horizontalNormalizedPosition = x, endValue, .5f)
      .SetEase(Ease.OutBack)
      .SetUpdate(UpdateType.Normal, true);
  }

  public void ForceScrollToPenultimate()
  {
    // Length - 4 is one step before the last reachable index, Length - 3.
    if (_savedDayItems.Length > 4)
    {
      ForceScrollToSelectedIndex(_savedDayItems.Length - 4);
    }
    else
    {
      ForceScrollToSelectedIndex(0);
    }
  }

  public void OnScrollValueChanged(Vector2 value)
  {
    float scrollRawValue = Mathf.Clamp(_scrollRect.horizontalNormalizedPosition * (_savedDayItems.Length - 3), 0, _savedDayItems.Length - 3);
    int approximatedIndex = Mathf.RoundToInt(scrollRawValue);

    //Update the panel if the index changed
    if (approximatedIndex != _approximatedCorrespondingIndex)
    {
      _approximatedCorrespondingIndex = approximatedIndex;
      _selectedSavedDayPanelUIController.UpdateValues(_approximatedCorrespondingIndex);
    }
    else
    {
      //or update the opacity according to ScrollRect dragging progression
      float opacityPercent = Mathf.Abs(approximatedIndex - scrollRawValue);
      _selectedSavedDayPanelUIController.UpdateOpacity(opacityPercent);
    }
  }

  public bool SelectedSavedDayIsTheFirst
  {
    get
    {
      return _currentSelectedIndex == 0;
    }
  }

  public bool SelectedSavedDayIsTheLast
  {
    get
    {
      return _currentSelectedIndex >= (_savedDayItems.Length - 3);
    }
  }

  /// <summary>
  /// Returns -1 while the list is being dragged, moving faster than 500, or has nothing selected
  /// yet; otherwise returns the selected index.
  /// </summary>
  public int GetRestartableDayIndex()
  {
    if (_scrollRect.IsDragging == true
      || Mathf.Abs(_scrollRect.velocity.x) > 500f
      || _currentSelectedIndex == -1)
    {
      return -1;
    }

    return _currentSelectedIndex;
  }

  public void OnMoveToPreviousButtonClick()
  {
    // The clamp makes repeated clicks stop at either end instead of scrolling past it.
    int targetIndex = Mathf.Clamp(_currentSelectedIndex - 1, 0, _savedDayItems.Length - 3);
    ForceScrollToSelectedIndex(targetIndex);
  }

  public void OnMoveToNextButtonClick()
  {
    int targetIndex = Mathf.Clamp(_currentSelectedIndex + 1, 0, _savedDayItems.Length - 3);
    ForceScrollToSelectedIndex(targetIndex);
  }
}
