/*
 * Controller navigation inside a browser: its first, popup and browsed-item elements, and the
 * element one move away from the current one, null where there is none.
 */
using UnityEngine.EventSystems;

public interface IInGameSelectableBrowser
{
    IInGameBrowserElementSelectable FirstSelectable();

    IInGameBrowserElementSelectable PopupSelectable();

    IInGameBrowserElementSelectable BrowsedItemSelectable();

    IInGameBrowserElementSelectable FindBrowserSelectable(IInGameBrowserElementSelectable currentBrowserElementSelected, MoveDirection moveDir);
}
