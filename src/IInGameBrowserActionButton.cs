/// <summary>
/// Marks a browser action button; the influencer browser navigates Up from one.
/// </summary>
public interface IInGameBrowserActionButton
{
    InGameBrowserActionTypeEnum ActionType { get; }
}
