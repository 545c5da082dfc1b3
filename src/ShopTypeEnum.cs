/// <summary>
/// Shop types matched against each ShopConfig.ShopType when a shop opens.
/// </summary>
public enum ShopTypeEnum
{
    None,
    HorizontalLine,
    Rectangle,
    HalfSquare,
    Triangle,
    Square,
    Dot,
    VerticalLine2Stack,
    Diamond,
    HorizontalLine2Stack
}
