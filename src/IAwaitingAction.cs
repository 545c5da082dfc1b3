/// <summary>
/// A pending shop action: its kind, its cost and its shop type.
/// </summary>
public interface IAwaitingAction
{
    AwaitingActionTypeEnum ActionType { get; }

    int Cost { get; }

    ShopTypeEnum ShopType { get; }
}
