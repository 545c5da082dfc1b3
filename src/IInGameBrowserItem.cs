/// <summary>
/// A browser row item; browsers step Left and Right by its Index.
/// </summary>
public interface IInGameBrowserItem
{
    InGameElementTypeEnum ElementType { get; }

    int Index { get; }
}
