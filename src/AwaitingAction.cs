/*
 * Holds a pending shop action: which kind it is, which shop it targets, what it costs and, for
 * buying or exchanging, which shop type is involved. Values are set once in the constructor and
 * only derived types can change them. Each subclass fixes the action type: buy and exchange take a
 * shop type, while upgrade always stores ShopTypeEnum.None.
 */
using DG.Tweening;

using UnityEngine;

public abstract class AwaitingActionBase : IAwaitingAction
{
    public AwaitingActionTypeEnum ActionType { get; protected set; }

    public ShopController Shop { get; protected set; }

    public int Cost { get; protected set; }

    public ShopTypeEnum ShopType { get; protected set; }

    public AwaitingActionBase(AwaitingActionTypeEnum actionType, ShopController shop, int cost, ShopTypeEnum shopType)
    {
        ActionType = actionType;
        Shop = shop;
        Cost = cost;
        ShopType = shopType;
    }
}
public class AwaitingActionBuyShop : AwaitingActionBase
{
    public AwaitingActionBuyShop(ShopController shop, int cost, ShopTypeEnum buyType)
        : base(AwaitingActionTypeEnum.Buy, shop, cost, buyType)
    { }
}
public class AwaitingActionUpgradeShop : AwaitingActionBase
{
    public AwaitingActionUpgradeShop(ShopController shop, int cost)
        : base(AwaitingActionTypeEnum.Upgrade, shop, cost, ShopTypeEnum.None)
    { }
}
public class AwaitingActionExchangeShop : AwaitingActionBase
{
    public AwaitingActionExchangeShop(ShopController shop, int cost, ShopTypeEnum exchangeType)
        : base(AwaitingActionTypeEnum.Exchange, shop, cost, exchangeType)
    { }
}
