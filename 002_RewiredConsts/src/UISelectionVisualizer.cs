using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Selection frame of a UI button chosen with the keyboard or a joystick.
/// </summary>
public class UISelectionVisualizer : MonoBehaviour
{
    public event EventHandler<BaseEventData> OnDeselectEvent;
}
