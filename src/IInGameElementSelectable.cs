/*
 * Something on the map that controller navigation can select, with its position, kind, browser and
 * marker.
 */
using UnityEngine;

public interface IInGameElementSelectable
{
    void DisplaySelectionVisualizer(bool selected = true);

    InGameElementSelectableType ElementSelectableType { get; }

    IInGameSelectableBrowser Browser { get; }

    Vector2 Position { get; }
}
