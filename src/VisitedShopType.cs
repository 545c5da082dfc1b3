/// <summary>
/// Plain pairing of a shop type with a shop level.
/// </summary>
public class VisitedShopType
{
    public ShopTypeEnum ShopType;
    public int ShopLevel;
}
