/// <summary>
/// Browser actions: buy, upgrade or exchange a shop; buy, destroy or exchange an influencer.
/// </summary>
public enum InGameBrowserActionTypeEnum
{
    BuyShop,
    UpgradeShop,
    ExchangeShop,
    BuyInfluencer,
    DestroyInfluencer,
    ExchangeInfluencer
}
