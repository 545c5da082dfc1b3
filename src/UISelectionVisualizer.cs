using System;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Selection frame of a UI button chosen with the keyboard or a joystick.
/// </summary>
public class UISelectionVisualizer : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField]
        private GameObject _visualizerPrefab;

    private GameObject _visualizer;

    public event EventHandler<BaseEventData> OnDeselectEvent;
    private void RaiseOnDeselectEvent(BaseEventData eventData)
    {
        OnDeselectEvent?.Invoke(this, eventData);
    }

    #region implemented abstract members of IDeselectHandler

    /// <summary>
    /// Raises the deselect event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnDeselect(BaseEventData eventData)
    {
        if(_visualizer != null)
            _visualizer.SetActive(false);

        RaiseOnDeselectEvent(eventData);
    }

    #endregion

    #region implemented abstract members of ISelectHandler

    /// <summary>
    /// Raises the select event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnSelect(BaseEventData eventData)
    {
        // Must be joystick or keyboard selection
        if(InputControlsHelper.GetControllerType() == ControllerType.Joystick || InputControlsHelper.GetControllerType() == ControllerType.Keyboard)
        {
            if(_visualizer==null) _visualizer = Instantiate(_visualizerPrefab, transform.position, Quaternion.identity, transform);
            _visualizer.SetActive(true);
        }
    }

    #endregion
}
