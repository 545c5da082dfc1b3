/*
 * Event argument types that carry a selectable game element to handlers, plus the interface
 * browser elements implement to display their selection state.
 */
using System;

public class IInGameElementSelectableEventArgs : EventArgs
{
    public IInGameElementSelectable Value;

    public IInGameElementSelectableEventArgs(IInGameElementSelectable selectable)
    {
        Value = selectable;
    }
}

public class IInGameBrowserElementSelectableEventArgs : EventArgs
{
    public IInGameBrowserElementSelectable Selectable;

    public IInGameBrowserElementSelectableEventArgs(IInGameBrowserElementSelectable selectable)
    {
        Selectable = selectable;
    }
}

public interface IInGameBrowserElementSelectable
{
    /// <summary>
    /// Called with no argument, selected defaults to true.
    /// </summary>
    void DisplaySelectionVisualizer(bool selected = true);
}
