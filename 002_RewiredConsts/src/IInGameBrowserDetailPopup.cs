public interface IInGameBrowserDetailPopup : IInGameBrowserElementSelectable
{
}
