using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

class SelectedSavedDaySelectionVisualizer : MonoBehaviour, ISelectHandler, IDeselectHandler, IMoveHandler
{
    [SerializeField]
        private GameObject _visualizerPrefab;

    private GameObject _visualizer;
    private SelectedSavedDayPanelUIController _selectedSavedDayController;

    // deactivates the visualizer. calling OnDeselect() when its not activated causes errors
    private void OnDisable()
    {
        if(_visualizer != null)
        {
            _visualizer.SetActive(false);
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        _selectedSavedDayController = GetComponentInParent<SelectedSavedDayPanelUIController>();
    }

    #region implemented abstract members of IDeselectHandler

    /// <summary>
    /// Raises the deselect event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnDeselect(BaseEventData eventData)
    {
        DebugHelper.Log("ON DEEEEESELECT " + name, false);

        if(_visualizer != null)
            _visualizer.SetActive(false);
    }

    #endregion

    #region implemented abstract members of IMoveHandler

    /// <summary>
    /// Raises the move event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnMove(AxisEventData eventData)
    {
        DebugHelper.Log("MOVE", false);

        if(eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right)
        {
            _selectedSavedDayController.RaiseOnMoveHandlingEvent(eventData);
        }
    }

    #endregion

    #region implemented abstract members of ISelectHandler

    /// <summary>
    /// Raises the select event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnSelect(BaseEventData eventData)
    {
        DebugHelper.Log("ON SELECT " + name, false);

        // Must be joystick or keyboard selection
        if(InputControlsHelper.GetControllerType() == ControllerType.Joystick || InputControlsHelper.GetControllerType() == ControllerType.Keyboard)
        {
            if(_visualizer==null) _visualizer = Instantiate(_visualizerPrefab, transform.parent.position, Quaternion.identity, transform.parent);
            _visualizer.SetActive(true);
        }
    }

    #endregion
}
