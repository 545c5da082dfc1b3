/// <summary>
/// A browser's detail popup, adding nothing to its selectable base interface.
/// </summary>
public interface IInGameBrowserDetailPopup : IInGameBrowserElementSelectable
{
}
