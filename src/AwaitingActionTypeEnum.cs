/// <summary>
/// Kinds of pending shop action: buying, upgrading or exchanging.
/// </summary>
public enum AwaitingActionTypeEnum
{
    Buy,
    Upgrade,
    Exchange
}
