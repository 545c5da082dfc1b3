using System.Runtime.ExceptionServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using System.Linq;

/// <summary>
/// Horizontal level list that snaps to whole entries. Normalized position maps to index over Length
/// - 4 steps, so 10 entries give indices 0-6 and position 0.5 is index 3.
/// </summary>
public class MapEntryListPanelUIController : MonoBehaviour
{
	[SerializeField]
	private IsDraggingScrollRect _scrollRect;

	private bool _isDragging;

	[SerializeField]
	private SelectedMapEntryPanelUIController _selectedMapEntryPanelUIController;

	[SerializeField]
	private HorizontalLayoutGroup _layoutGroup;

	private LayoutElement[] _mapEntryItems;

	private int _currentSelectedIndex = -1;
	private int _approximatedCorrespondingIndex = -1;

	private float _previousVelocity;
	private float _previousMouseScrollMagnitude = 0f;
	private float _lastMouseScrollEndedAtTimeStamp = 0f;

	public SelectedMapEntryPanelUIController SelectedMapEntryController => _selectedMapEntryPanelUIController;

	private void Awake()
	{
		_mapEntryItems = _layoutGroup.GetComponentsInChildren<LayoutElement>();
	}

	private void Start()
	{
		// Avoid scrollbar reset on window losefocus
		_scrollRect.horizontalNormalizedPosition = .001f;
	}

	/// <summary>
	/// Snaps when not dragging and inertia is slowing below 500 units/s. Otherwise, a wheel scroll
	/// snaps after 0.1 s without wheel movement.
	/// </summary>
	private void Update()
	{
		// Screen dragging fully stopped because of low end velocity
		if(!_scrollRect.IsDragging &&
			Mathf.Abs(_previousVelocity) > Mathf.Abs(_scrollRect.velocity.x) &&
			Mathf.Abs(_scrollRect.velocity.x) < 500)
		{
			_scrollRect.StopMovement();
			ForceScrollToNearestIndex();
		}
		// Screen scroll with wheel mouse stopped because no updates for 100ms
		else
		{
			float timeStamp = Time.unscaledTime;

			// The wheel end time is taken on the first still frame after a moving one.
			if(_previousMouseScrollMagnitude > 0)
			{
				if(Input.mouseScrollDelta.magnitude <= 0.01f)
				{
					_lastMouseScrollEndedAtTimeStamp = timeStamp;
				}
			}

			// 0 means no wheel scroll is pending.
			if(_lastMouseScrollEndedAtTimeStamp != 0 &&
				timeStamp - _lastMouseScrollEndedAtTimeStamp > 0.1f)
			{
				ForceScrollToNearestIndex();
				_lastMouseScrollEndedAtTimeStamp = 0;
			}
		}

		// Previous velocity is used to ensure that the nearest index is applied when acceleration decreases
		// Same logic for scroll delta but with timer to let the mouse some time to scroll again
		_previousMouseScrollMagnitude = Input.mouseScrollDelta.magnitude;
		_previousVelocity = _scrollRect.velocity.x;
	}

	private void ForceScrollToNearestIndex()
	{
		int nearestIndex = Mathf.RoundToInt(Mathf.Clamp(_scrollRect.horizontalNormalizedPosition * (_mapEntryItems.Length - 4), 0, _mapEntryItems.Length - 4));

		ForceScrollToSelectedIndex(nearestIndex);
	}

	public void ForceScrollToSelectedIndex(int index)
	{
		_currentSelectedIndex = index;

		// Inverse of the index mapping: index 3 of 10 entries gives 3 / 6 = 0.5. OutBack
		// overshoots slightly before settling.
		var normalizedPosition = (float)_currentSelectedIndex / (float)(_mapEntryItems.Length - 4);

		DOTween.To(() => _scrollRect.horizontalNormalizedPosition,
				x => _scrollRect.horizontalNormalizedPosition = x,
				normalizedPosition,
				0.5f
		).SetEase(Ease.OutBack);
	}

	public void OnScrollValueChanged(Vector2 value)
	{
		// Unrounded index. Its distance to the nearest whole index (0 to 0.5) drives the fade.
		var futureIndex = Mathf.Clamp(_scrollRect.horizontalNormalizedPosition * (_mapEntryItems.Length - 4), 0, _mapEntryItems.Length - 4);
		int approximatedCorrespondingIndex = Mathf.RoundToInt(futureIndex);

		// Values refresh only when the rounded index changes. In between, only the opacity
		// updates.
		if(approximatedCorrespondingIndex != _approximatedCorrespondingIndex)
		{
			_approximatedCorrespondingIndex = approximatedCorrespondingIndex;

			_selectedMapEntryPanelUIController.UpdateValues(_approximatedCorrespondingIndex);
		}
		else
		{
			float fadePercentTrigger = Mathf.Abs(approximatedCorrespondingIndex - futureIndex);

			_selectedMapEntryPanelUIController.UpdateOpacity(fadePercentTrigger);
		}
	}

	public bool SelectedMapEntryIsTheFirst => _currentSelectedIndex == 0;

	/// <summary>
	/// Returns null and reports locked while dragging, moving faster than 500, or before any snap.
	/// Otherwise the lock comes from the selected entry panel.
	/// </summary>
	public MapEntryConfigSO GetPlayableMapEntry(out bool isSelectedMapEntryLocked)
	{
		// Those checks came from the _previousVelocity logic in Update, wich stops the scrolling on
		// the nearest index when the acceleration stops decreasing (ie to soon)
		if(_scrollRect.IsDragging)
		{
			isSelectedMapEntryLocked = true;
			return null;
		}

		if(Mathf.Abs(_scrollRect.velocity.x) > 500)
		{
			isSelectedMapEntryLocked = true;
			return null;
		}

		if(_currentSelectedIndex == -1)
		{
			isSelectedMapEntryLocked = true;
			return null;
		}

		// If scrolling has completely stopped... then we can allow the user to query the selected map entry
		isSelectedMapEntryLocked = _selectedMapEntryPanelUIController.IsLocked;
		return ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryConfigAtIndex(_currentSelectedIndex);
	}

	/// <summary>
	/// Called through a button event
	/// </summary>
	public void OnMoveToPreviousButtonClick()
	{
		int toIndex = Mathf.Clamp(_currentSelectedIndex - 1, 0, _mapEntryItems.Length - 1);
		ForceScrollToSelectedIndex(toIndex);
	}

	/// <summary>
	/// Called through a button event
	/// </summary>
	public void OnMoveToNextButtonClick()
	{
		int toIndex = Mathf.Clamp(_currentSelectedIndex + 1, 0, _mapEntryItems.Length - 4);
		ForceScrollToSelectedIndex(toIndex);
	}

	/// <summary>
	/// Called through a button event
	/// </summary>
	public void OnMoveToAfterNextButtonClick()
	{
		// Skips two entries, clamped to the last snap index.
		int toIndex = Mathf.Clamp(_currentSelectedIndex + 2, 0, _mapEntryItems.Length - 4);
		ForceScrollToSelectedIndex(toIndex);
	}
}
